using System.Collections.Generic;

/// <summary>
/// Stands in for the renderer that draws a paginated diagram table into the chosen drawing file
/// (the renderer is not part of the program): it takes the pages that the diagram was split into
/// and keeps them with the options they were rendered with.
/// </summary>
public sealed class BorderDrawer
{
    private readonly DiagramControl diagram;
    private readonly ImportOptions2 options;
    private readonly ExportSettings settings;
    private readonly List<Item> pages = new List<Item>();

    public BorderDrawer(DiagramControl diagram, ImportOptions2 options, ExportSettings settings)
    {
        this.diagram = diagram;
        this.options = options;
        this.settings = settings;
    }

    public DiagramControl GetDiagram()
    {
        return diagram;
    }

    public ImportOptions2 GetOptions()
    {
        return options;
    }

    public ExportSettings GetSettings()
    {
        return settings;
    }

    /// <summary>
    /// Pages taken by the last Render, each with its first and last row.
    /// </summary>
    public List<Item> GetPages()
    {
        return pages;
    }

    /// <summary>
    /// Takes the pages of the paginated diagram.
    /// </summary>
    public void Render(DiagramControl paginated, ImportOptions2 renderOptions)
    {
        pages.Clear();
        pages.AddRange(paginated.Format().GetItems());
    }
}
