using System.Collections.Generic;
using Zalsatra.Core.BaseTypes;
using Zalsatra.Core.Data.DataSource;

/// <summary>
/// The pick lists of the column filter page (ColumnFilterPage): LoadFrom walks a coordinates source
/// once and gathers the distinct values its points carry, one list a property: cadastre numbers
/// (HeaderSettings), number prefixes with their lowest number and point count (DatumSettings), code
/// parts (GroupSettings), precisions (PrecisionSettings) and point types (TypeSettings). Each list
/// keeps the order in which the values first occur and numbers its rows from 1; the page shows the
/// lists with a check box per row and selects the points that match any ticked row.
/// </summary>
public sealed class FilterLayerWork : DrawingElement
{
    /// <summary>
    /// The five pick lists, as the page's list views take them.
    /// </summary>
    public sealed class Pickers
    {
        private readonly EntryCollection headers = new EntryCollection();
        private readonly EntryCollection datums = new EntryCollection();
        private readonly EntryCollection groups = new EntryCollection();
        private readonly EntryCollection precisions = new EntryCollection();
        private readonly EntryCollection types = new EntryCollection();

        public EntryCollection HeaderSettings() { return headers; }
        public EntryCollection DatumSettings() { return datums; }
        public EntryCollection GroupSettings() { return groups; }
        public EntryCollection PrecisionSettings() { return precisions; }
        public EntryCollection TypeSettings() { return types; }

        internal void Clear()
        {
            headers.GetEntries().Clear();
            datums.GetEntries().Clear();
            groups.GetEntries().Clear();
            precisions.GetEntries().Clear();
            types.GetEntries().Clear();
        }
    }

    private readonly Pickers pickers = new Pickers();

    public Pickers GetPickers()
    {
        return pickers;
    }

    /// <summary>
    /// Fills the pick lists anew from the points of the source; a null source leaves them empty.
    /// </summary>
    public void LoadFrom(GDataSource source)
    {
        pickers.Clear();
        if (source == null)
        {
            return;
        }
        PointCodeTable codeTable = CodeTableRegistry.GetCodeTable();
        GDataSourceCursor cursor = new GDataSourceCursor(source, GDataSourceCursor.CursorTypes.SearchCursor, null);
        while (cursor.SkipForward())
        {
            IKeyedItem key = cursor.GetPointKey();
            if (key != null)
            {
                AddCadastre(key.GetCadastreNo());
                AddPrefix(key.GetNumPrefix(), key.GetNumber());
            }
            IPointData item = cursor.GetItem();
            if (item != null && codeTable != null)
            {
                foreach (string part in codeTable.SplitCodeOrEmpty(item.GetCode()))
                {
                    AddCodePart(part);
                }
            }
            IFullPointRecord record = cursor.GetFullRecord();
            if (record != null)
            {
                AddPrecision(record.GetPrecisionAlt());
                AddType(record.GetType());
            }
        }
    }

    private void AddCadastre(GCadastreNo number)
    {
        List<PointRecord5> list = pickers.HeaderSettings().GetEntries();
        foreach (PointRecord5 entry in list)
        {
            if ((int)((CadastreRecord)entry).CadastreNo() == (int)number)
            {
                return;
            }
        }
        CadastreRecord added = new CadastreRecord();
        added.SetNumber(list.Count + 1);
        added.SetCadastreNo(number);
        added.SetLabel(number.ToText());
        list.Add(added);
    }

    private void AddPrefix(GNumPrefix prefix, GNum number)
    {
        List<PointRecord5> list = pickers.DatumSettings().GetEntries();
        foreach (PointRecord5 entry in list)
        {
            NumberRecord known = (NumberRecord)entry;
            if (GNumPrefix.AreEqual(known.GetPrefix(), prefix))
            {
                known.SetTotal(new GNum(known.GetTotal().Value.GetValue() + 1));
                if (number.GetValue() < known.GetValue().Value.GetValue())
                {
                    known.SetValue(number);
                }
                return;
            }
        }
        NumberRecord added = new NumberRecord();
        added.SetIndex(list.Count + 1);
        added.SetPrefix(prefix);
        added.SetValue(number);
        added.SetTotal(new GNum(1L));
        list.Add(added);
    }

    private void AddCodePart(string part)
    {
        if (string.IsNullOrEmpty(part))
        {
            return;
        }
        List<PointRecord5> list = pickers.GroupSettings().GetEntries();
        foreach (PointRecord5 entry in list)
        {
            if (((SortableCode)entry).GetCode().GetCode() == part)
            {
                return;
            }
        }
        SortableCode added = new SortableCode();
        added.SetOrder(list.Count + 1);
        added.SetCode(new GPntCode(part));
        added.SetLabel(part);
        list.Add(added);
    }

    private void AddPrecision(GPntPrec precision)
    {
        List<PointRecord5> list = pickers.PrecisionSettings().GetEntries();
        foreach (PointRecord5 entry in list)
        {
            if (((SortKey)entry).GetPrecision() == precision)
            {
                return;
            }
        }
        SortKey added = new SortKey();
        added.SetRank(list.Count + 1);
        added.SetPrecision(precision);
        list.Add(added);
    }

    private void AddType(GPntType type)
    {
        List<PointRecord5> list = pickers.TypeSettings().GetEntries();
        foreach (PointRecord5 entry in list)
        {
            if (((IndexedPntType)entry).GetPntType() == type)
            {
                return;
            }
        }
        IndexedPntType added = new IndexedPntType();
        added.SetIndex(list.Count + 1);
        added.SetPntType(type);
        added.SetLabel(type.ToString());
        list.Add(added);
    }
}
