/*
 * Describes an export plugin type by creating a temporary instance and copying its export name and
 * extension; ToString shows that extension.
 */
using System;

public sealed class DocumentNode
{
    private readonly Type itemType;
    private readonly string pluginName;
    private readonly string pluginDescription;
    private string tag;
    private readonly Type activatedType;

    public DocumentNode(Type type)
    {
        itemType = type;
        // CreateInstance needs a parameterless constructor, while the as cast turns a type that is
        // not IExportOperations into null instead of throwing.
        IExportOperations operations = Activator.CreateInstance(type) as IExportOperations;
        if (operations == null)
        {
            // A rejected type keeps only its item type; the name, description and activated type
            // stay null.
            Logger.Log(CacheDecoder.LookupString(1405729040), type, null, Logger.LogOptions.None);
            return;
        }
        // Set only on success, so a null activated type marks a type that could not be used.
        activatedType = type;
        pluginName = operations.GetExportName();
        pluginDescription = operations.GetExportExtension();
    }

    public Type GetItemType()
    {
        return itemType;
    }

    public string GetPluginName()
    {
        return pluginName;
    }

    public string GetPluginDescription()
    {
        return pluginDescription;
    }

    public string GetTag()
    {
        return tag;
    }

    public void SetTag(string value)
    {
        tag = value;
    }

    public Type GetActivatedType()
    {
        return activatedType;
    }

    public override string ToString()
    {
        return GetPluginDescription();
    }
}
