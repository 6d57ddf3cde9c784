/*
 * Pairs an optional group name with a list of file type descriptors, each a prefix with
 * extensions. Constructors start with an empty list, build one descriptor from a prefix and an
 * extension, or wrap a list the caller passes in.
 */
using System.Collections.Generic;

/// <summary>
/// Kod grubu - grup adı ve alan tanımları
/// </summary>
public class CodeGroup
{
    private string groupName;

    private List<FieldDescriptor> entries = new List<FieldDescriptor>();

    public CodeGroup()
    {
    }

    public CodeGroup(string prefix, string extension)
    {
        FieldDescriptor descriptor = new FieldDescriptor();
        descriptor.SetPrefix(prefix);
        descriptor.SetSegments(new FileExtension[] { (FileExtension)extension });
        this.GetEntries().Add(descriptor);
    }

    public CodeGroup(List<FieldDescriptor> entryList)
    {
        // The list is kept by reference, not copied, so changes through GetEntries show up in the
        // caller's list.
        this.SetEntries(entryList);
    }

    public string GetGroupName()
    {
        return this.groupName;
    }

    public void SetGroupName(string value)
    {
        this.groupName = value;
    }

    public List<FieldDescriptor> GetEntries()
    {
        return this.entries;
    }

    public void SetEntries(List<FieldDescriptor> value)
    {
        this.entries = value;
    }
}
