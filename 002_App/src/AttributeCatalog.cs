/*
 * Stores text labels per attribute kind in a list and reads or writes them through an indexer
 * keyed by AttributeKind. The indexer adds an entry the first time a kind is set. A separate
 * SlotCollection is held as settings and can be replaced whole. The static AttributeDefinitions
 * table pairs each AttributeKind with its CurveSpec bit and a text, and it is the only link
 * between the two enums, since AttributeKind values are not bit positions.
 */
using System.Collections.Generic;
using System.Linq;

public sealed partial class AttributeCatalog
{
    /// <summary>
    /// Entries keep insertion order. The indexer reads or updates only the first entry of a kind
    /// and appends only when none exists, so through the indexer each kind gets at most one entry.
    /// </summary>
    private readonly List<TableEntry> items = new List<TableEntry>();
    private SlotCollection settings = new SlotCollection();
    public AttributeCatalog()
    {
    }
    /// <summary>
    /// Twenty-one entries, one for each AttributeKind member, listed in CurveSpec bit order
    /// (Description at bit 6 up to SecondaryGeometryName at bit 26) rather than enum order, which
    /// is why Observer comes sixth. Six entries (Comment, Creator, Company, CreateDate and both
    /// geometry names) pass an empty string instead of a localized text.
    /// </summary>
    public static readonly BoundElement[] AttributeDefinitions = new BoundElement[]
    {
        new BoundElement(AttributeKind.Description, CurveSpec.Description, LocalizedStrings3.GetText04()),
        new BoundElement(AttributeKind.Job, CurveSpec.Job, LocalizedStrings3.GetText07()),
        new BoundElement(AttributeKind.Locality, CurveSpec.Locality, LocalizedStrings3.GetText08()),
        new BoundElement(AttributeKind.Project, CurveSpec.Project, LocalizedStrings3.GetText14()),
        new BoundElement(AttributeKind.ObservedObject, CurveSpec.ObservedObject, LocalizedStrings3.GetText09()),
        new BoundElement(AttributeKind.Observer, CurveSpec.Observer, LocalizedStrings3.GetText10()),
        new BoundElement(AttributeKind.Comment, CurveSpec.Comment, string.Empty),
        new BoundElement(AttributeKind.Creator, CurveSpec.Creator, string.Empty),
        new BoundElement(AttributeKind.Company, CurveSpec.Company, string.Empty),
        new BoundElement(AttributeKind.Instrument, CurveSpec.Instrument, LocalizedStrings3.GetText06()),
        new BoundElement(AttributeKind.CoordinateSystem, CurveSpec.CoordinateSystem, LocalizedStrings3.GetText02()),
        new BoundElement(AttributeKind.HeightSystem, CurveSpec.HeightSystem, LocalizedStrings3.GetText05()),
        new BoundElement(AttributeKind.CreateDate, CurveSpec.CreateDate, string.Empty),
        new BoundElement(AttributeKind.ObservationDate, CurveSpec.ObservationDate, LocalizedStrings3.GetText03()),
        new BoundElement(AttributeKind.ObservationTime, CurveSpec.ObservationTime, LocalizedStrings3.GetText17()),
        new BoundElement(AttributeKind.ScaleFactor, CurveSpec.ScaleFactor, LocalizedStrings3.GetText15()),
        new BoundElement(AttributeKind.Temperature, CurveSpec.Temperature, LocalizedStrings3.GetText16()),
        new BoundElement(AttributeKind.Pressure, CurveSpec.Pressure, LocalizedStrings3.GetText13()),
        new BoundElement(AttributeKind.PrismConstant, CurveSpec.PrismConstant, LocalizedStrings3.GetText11()),
        new BoundElement(AttributeKind.PrimaryGeometryName, CurveSpec.PrimaryGeometryName, string.Empty),
        new BoundElement(AttributeKind.SecondaryGeometryName, CurveSpec.SecondaryGeometryName, string.Empty)
    };
    /// <summary>
    /// Returns the live list, not a copy, so entries added or edited through it are what the
    /// indexer sees. A duplicate kind added here is shadowed by the earlier entry of that kind.
    /// </summary>
    public List<TableEntry> GetItems()
    {
        return items;
    }
    /// <summary>
    /// Reading returns the label of the first entry whose kind matches, or null when there is none;
    /// writing updates that entry or appends a new one. Storing null makes the kind read back null,
    /// the same as a kind never set. Example: on an empty catalog, setting Job to "A" appends one
    /// entry, and setting it to "B" then changes that entry, so the list still holds one item.
    /// </summary>
    public string this[AttributeKind kind]
    {
        get
        {
            // Scans the whole list on every access; FirstOrDefault yields null when no entry
            // matches.
            TableEntry entry = GetItems().Where(item => item.GetKind() == kind).FirstOrDefault();
            if (entry == null)
            {
                return null;
            }
            return entry.GetLabel();
        }
        set
        {
            TableEntry entry = GetItems().Where(item => item.GetKind() == kind).FirstOrDefault();
            if (entry == null)
            {
                List<TableEntry> list = GetItems();
                TableEntry added = new TableEntry();
                added.SetKind(kind);
                added.SetLabel(value);
                list.Add(added);
                return;
            }
            entry.SetLabel(value);
        }
    }
    /// <summary>
    /// Returns the held instance itself, so edits made to it change this catalog's settings.
    /// </summary>
    public SlotCollection GetSettings()
    {
        return settings;
    }
    public void SetSettings(SlotCollection value)
    {
        settings = value;
    }
    /// <summary>
    /// Declaration order here is not CurveSpec order: Observer sits after PrismConstant, while its
    /// print bit (1 &lt;&lt; 11) follows ObservedObject. An AttributeKind cast to int is therefore
    /// no bit index; use AttributeDefinitions to pair the two.
    /// </summary>
    public enum AttributeKind
    {
        Description, Job, Locality, Project, ObservedObject, Comment, Creator,
        Company, Instrument, CoordinateSystem, HeightSystem, CreateDate, ObservationDate,
        ObservationTime, ScaleFactor, Temperature, Pressure, PrismConstant,
        Observer, PrimaryGeometryName, SecondaryGeometryName
    }

    /// <summary>
    /// What a printed list shows, one bit a part: the header, colour fill, page footer, group
    /// summaries and border, then the related parcel and, from there up to Last, each attribute of
    /// the header block (AttributeDefinitions links each attribute kind to its bit). Option1 to
    /// Option13 are the first thirteen bits under the names of the older print settings window.
    /// </summary>
    [System.Flags]
    public enum CurveSpec
    {
        None = 0,
        Header = 1 << 0,
        ColorFill = 1 << 1,
        FooterPages = 1 << 2,
        GroupSummary = 1 << 3,
        PrintBorder = 1 << 4,
        RelatedParcel = 1 << 5,
        Description = 1 << 6,
        Job = 1 << 7,
        Locality = 1 << 8,
        Project = 1 << 9,
        ObservedObject = 1 << 10,
        Observer = 1 << 11,
        Comment = 1 << 12,
        Creator = 1 << 13,
        Company = 1 << 14,
        Instrument = 1 << 15,
        CoordinateSystem = 1 << 16,
        HeightSystem = 1 << 17,
        CreateDate = 1 << 18,
        ObservationDate = 1 << 19,
        ObservationTime = 1 << 20,
        ScaleFactor = 1 << 21,
        Temperature = 1 << 22,
        Pressure = 1 << 23,
        PrismConstant = 1 << 24,
        PrimaryGeometryName = 1 << 25,
        SecondaryGeometryName = 1 << 26,
        /// <summary>
        /// Alias of the highest attribute bit, 1 &lt;&lt; 26, not a separate bit; a mask of every
        /// bit up to and including it is (Last &lt;&lt; 1) - 1.
        /// </summary>
        Last = SecondaryGeometryName,
        /// <summary>
        /// Each option shares its value with a named flag, so both names test the same bit. For
        /// example, Option7 equals Description (1 &lt;&lt; 6), Option13 equals Comment (1 &lt;&lt;
        /// 12), and Option1 | Header is just 1.
        /// </summary>
        Option1 = 1 << 0,
        Option2 = 1 << 1,
        Option3 = 1 << 2,
        Option4 = 1 << 3,
        Option5 = 1 << 4,
        Option6 = 1 << 5,
        Option7 = 1 << 6,
        Option8 = 1 << 7,
        Option9 = 1 << 8,
        Option10 = 1 << 9,
        Option11 = 1 << 10,
        Option12 = 1 << 11,
        Option13 = 1 << 12
    }
}
