/*
 * Holds a profile's settings as plain get/set pairs. ToString shows the name, and
 * ResolveFilterText turns the filter into text for a given value.
 */
using System.Collections.Generic;

public sealed class ProfileSettings
{
    private ProjectDocument document;
    private LayerDefinition layer;
    private string name;
    private string path;
    private MarkedText filter;
    private IEnumerable<string> includes;
    private IEnumerable<string> excludes;
    private string description;

    public ProjectDocument GetDocument()
    {
        return document;
    }

    public void SetDocument(ProjectDocument document)
    {
        this.document = document;
    }

    public LayerDefinition GetLayer()
    {
        return layer;
    }

    public void SetLayer(LayerDefinition layer)
    {
        this.layer = layer;
    }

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

    public MarkedText GetFilter()
    {
        return filter;
    }

    public void SetFilter(MarkedText filter)
    {
        this.filter = filter;
    }

    public IEnumerable<string> GetIncludes()
    {
        return includes;
    }

    public void SetIncludes(IEnumerable<string> includes)
    {
        this.includes = includes;
    }

    public IEnumerable<string> GetExcludes()
    {
        return excludes;
    }

    public void SetExcludes(IEnumerable<string> excludes)
    {
        this.excludes = excludes;
    }

    public string GetDescription()
    {
        return description;
    }

    public void SetDescription(string description)
    {
        this.description = description;
    }

    /// <summary>
    /// Returns the name, which is null until SetName is called.
    /// </summary>
    public override string ToString()
    {
        return GetName();
    }

    /// <summary>
    /// The filter must be set before this call. A marked filter is rendered through a parser that
    /// maps one fixed key to the given value, so the value is substituted into the filter's text.
    /// An unmarked filter is returned as its plain string conversion.
    /// </summary>
    internal string ResolveFilterText(string value)
    {
        if (GetFilter().IsMarked())
        {
            TextParser parser = new TextParser();
            parser.SetPair(CacheDecoder.LookupString(1405682048), value);
            return GetFilter().Render(parser);
        }
        return (string)GetFilter();
    }
}
