/*
 * Describes a referenced project and builds one from XML. FromXml reads the root element's
 * attributes into name and path. It then reads the first child of each of three names for the
 * project options, the label and the version. It returns null only when a project child exists but
 * leaves the options without a document. FromXml never sets the enabled flag or the source, so
 * they stay false and null.
 */
using System.Linq;
using System.Xml.Linq;

public sealed class ProjectReference
{
    private string name;
    private string path;
    private string label;
    private MeasurementSet source;
    private string version;
    private bool enabled;
    /// <summary>
    /// Options start as an empty ProjectInfo so FromXml can fill them without a null check;
    /// SetOptions can still replace them with null.
    /// </summary>
    private ProjectInfo options = new ProjectInfo();

    public string GetName()
    {
        return name;
    }

    public void SetName(string name)
    {
        this.name = name;
    }

    public string GetPath()
    {
        return path;
    }

    public void SetPath(string path)
    {
        this.path = path;
    }

    public string GetLabel()
    {
        return label;
    }

    public void SetLabel(string label)
    {
        this.label = label;
    }

    public MeasurementSet GetSource()
    {
        return source;
    }

    public void SetSource(MeasurementSet source)
    {
        this.source = source;
    }

    public string GetVersion()
    {
        return version;
    }

    public void SetVersion(string version)
    {
        this.version = version;
    }

    public bool IsEnabled()
    {
        return enabled;
    }

    public void SetEnabled(bool enabled)
    {
        this.enabled = enabled;
    }

    public ProjectInfo GetOptions()
    {
        return options;
    }

    public void SetOptions(ProjectInfo options)
    {
        this.options = options;
    }

    public override string ToString()
    {
        return GetName();
    }

    public static ProjectReference FromXml(XElement element)
    {
        ProjectReference result = new ProjectReference();

        // Attribute names are lower-cased before comparison, so an attribute matches only if its
        // lowered name equals the looked-up key. Unmatched attributes are ignored, and if two
        // attributes lower to the same key, the later one wins.
        foreach (XAttribute attribute in element.Attributes())
        {
            string attributeName = attribute.Name.ToString().ToLower();
            if (attributeName == CacheDecoder.LookupString(1405695009))
            {
                result.SetName(attribute.Value);
            }
            else if (attributeName == CacheDecoder.LookupString(1405695131))
            {
                result.SetPath(attribute.Value);
            }
        }

        // Only the first child with this name is read, and element names are matched exactly,
        // without lower-casing. The same key also names one of this child's attributes.
        XElement projectElement = element.Elements(CacheDecoder.LookupString(1405696408)).FirstOrDefault();
        if (projectElement != null)
        {
            foreach (XAttribute attribute in projectElement.Attributes())
            {
                string attributeName = attribute.Name.ToString().ToLower();
                if (attributeName == CacheDecoder.LookupString(1405696692))
                {
                    result.GetOptions().SetFilePath(attribute.Value);
                }
                else if (attributeName == CacheDecoder.LookupString(1405696408))
                {
                    result.GetOptions().SetName(attribute.Value);
                }
                else if (attributeName == CacheDecoder.LookupString(1405696493))
                {
                    result.GetOptions().SetOwner(attribute.Value);
                }
                else if (attributeName == CacheDecoder.LookupString(1405683781))
                {
                    result.GetOptions().SetDescription(attribute.Value);
                }
            }
            // A missing document in the options rejects the whole reference with null. When the
            // project child is absent, this check is skipped and a reference with default options
            // is returned.
            if (result.GetOptions().Document == null)
            {
                return null;
            }
        }

        // The label and version children are optional; each supplies one attribute, and a missing
        // element or attribute leaves its field null.
        XElement labelElement = element.Elements(CacheDecoder.LookupString(1405683803)).FirstOrDefault();
        if (labelElement != null)
        {
            foreach (XAttribute attribute in labelElement.Attributes())
            {
                if (attribute.Name.ToString().ToLower() == CacheDecoder.LookupString(1405682096))
                {
                    result.SetLabel(attribute.Value);
                }
            }
        }

        XElement versionElement = element.Elements(CacheDecoder.LookupString(1405685672)).FirstOrDefault();
        if (versionElement != null)
        {
            foreach (XAttribute attribute in versionElement.Attributes())
            {
                if (attribute.Name.ToString().ToLower() == CacheDecoder.LookupString(1405685667))
                {
                    result.SetVersion(attribute.Value);
                }
            }
        }

        return result;
    }
}
