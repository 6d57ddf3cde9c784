/*
 * Opens files in views chosen by extension. Five mappings pair an extension name with a caption, a
 * group and a view type. GetItems publishes one static viewer ArchiveEntry whose segments list the
 * same five names. CreateItem looks up the open file's extension among the mappings, then creates
 * that view, shows it and opens the file in it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using App.Views;

public sealed class ViewLauncher : FieldParserBase, IRepository
{
    /// <summary>
    /// Static, so every instance shares the entry list, which GetItems builds once.
    /// </summary>
    private static List<ArchiveEntry> m_items;
    private ViewMapping[] m_mappings;
    private PointRecorder m_host;

    public ViewLauncher()
    {
        // Each name uses the same lookup key as one segment in GetItems, so the two lists must be
        // kept in step when views are added or removed.
        m_mappings = new ViewMapping[]
        {
            new ViewMapping
            {
                name = CacheDecoder.LookupString(1405699616),
                caption = CacheDecoder.LookupString(1405699684),
                group = CacheDecoder.LookupString(1405699707),
                viewType = typeof(Codec24),
            },
            new ViewMapping
            {
                name = CacheDecoder.LookupString(1405704655),
                caption = CacheDecoder.LookupString(1405704516),
                group = CacheDecoder.LookupString(1405704533),
                viewType = typeof(VolumeCalculatorPage),
            },
            new ViewMapping
            {
                name = CacheDecoder.LookupString(1405704322),
                caption = CacheDecoder.LookupString(1405706160),
                group = CacheDecoder.LookupString(1405704244),
                viewType = typeof(TransformEditorWindow),
            },
            new ViewMapping
            {
                name = CacheDecoder.LookupString(1405699216),
                caption = CacheDecoder.LookupString(1405701102),
                group = CacheDecoder.LookupString(1405701119),
                viewType = typeof(PointListView),
            },
            new ViewMapping
            {
                name = CacheDecoder.LookupString(1405703265),
                caption = CacheDecoder.LookupString(1405705072),
                group = CacheDecoder.LookupString(1405705031),
                viewType = typeof(Codec15),
            },
        };
    }

    public List<ArchiveEntry> GetItems()
    {
        if (m_items == null)
        {
            List<ArchiveEntry> items = new List<ArchiveEntry>();
            ArchiveEntry entry = new ArchiveEntry();
            // The entry is configured once, and the same object is returned on every later call.
            entry.SetKind(FieldDescriptor.ColumnType.Viewer);
            entry.SetDataKind(MeasurementImporter2.ImportMode.Open);
            entry.SetFlags(FieldDescriptor.ColumnFlags.Default);
            entry.SetSegments(new FileExtension[]
            {
                (FileExtension)CacheDecoder.LookupString(1405699616),
                (FileExtension)CacheDecoder.LookupString(1405704655),
                (FileExtension)CacheDecoder.LookupString(1405704322),
                (FileExtension)CacheDecoder.LookupString(1405699216),
                (FileExtension)CacheDecoder.LookupString(1405703265),
            });
            entry.SetPrefix(ResourceStrings.ResourceText011());
            entry.SetBinding(new UniqueId());
            entry.SetContent(CacheDecoder.LookupString(1405643503));
            entry.SetIndex(20010);
            items.Add(entry);
            m_items = items;
        }
        return m_items;
    }

    public PointRecorder GetHost()
    {
        return m_host;
    }

    public void SetHost(PointRecorder host)
    {
        m_host = host;
    }

    public override IFileLocator CreateItem(ViewBase3 view)
    {
        // The view must be a DocumentState, since the cast throws otherwise. The first mapping
        // whose name matches the extension ignoring case is used.
        FileHandle file = ((DocumentState)view).GetFile();
        FileExtension extension = file.GetPathName().GetExtension();
        ViewMapping mapping = m_mappings
            .Where(item => string.Equals(item.name, extension.GetPath(), StringComparison.InvariantCultureIgnoreCase))
            .FirstOrDefault();
        if (mapping == null)
        {
            // An extension with no mapping opens nothing.
            return null;
        }

        // The view is created through its parameterless constructor, shown, and only then given
        // the file. The method returns null on this path too.
        ViewBase2 window = Activator.CreateInstance(mapping.viewType) as ViewBase2;
        window.Show();
        window.Open(file, null);
        return null;
    }

    /// <summary>
    /// One extension-to-view pairing, with a display caption and group alongside the view type.
    /// </summary>
    private sealed class ViewMapping
    {
        public string name;
        public string caption;
        public string group;
        public Type viewType;

        public ViewMapping()
        {
        }
    }
}
