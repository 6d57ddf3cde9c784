using Zalsatra.Core.BaseTypes;

/// <summary>
/// A field control that shows a number prefix itself (FieldFormWindow's prefix field): it takes
/// the prefix as it is, instead of the formatted text a plain TextBox gets.
/// </summary>
public interface IPrefixElement
{
    void SetPrefix(GNumPrefix prefix);
}
