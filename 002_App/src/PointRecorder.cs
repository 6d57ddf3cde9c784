using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Resources;
using Zalsatra.Core.BaseTypes;

public sealed class PointRecorder : IRecordItem
{
    // Promenne
    private string _lastLine;
    private static IDefaultsProvider _configuration;
    private static ICodeResolver _session;
    private static IFormatter _formats;
    private static IMessageSink _output;
    private static IUnitSettings _license;
    private SurveyTable _records;
    private IEditableItem _editor;
    private IDocumentHost _source;
    private DocumentHandle _metadata;
    private System.DateTime _createdAt;
    private ValueFormatter _translator;
    private static string[] _descriptions;
    private bool _enabled = true;

    // Konstruktory
    public PointRecorder()
    {
        SetCreatedAt(DateTime.Now);
    }

    public PointRecorder(IDocumentHost host) : this()
    {
        SetSource(host);
        if (GetSource() != null)
        {
            SetMetadata(host.GetStatus());
        }
        ItemRegistry.Upsert(this);
    }

    public PointRecorder(string fileName) : this()
    {
        WriteWithFlags(fileName, ActionMode.Message);
        ItemRegistry.Upsert(this);
        GetOutput().Write(fileName);
    }

    private static string _defaultName = CacheDecoder.LookupString(1405699643);

    public static IDefaultsProvider GetConfiguration() { return _configuration; }
    public static void SetConfiguration(IDefaultsProvider value) { _configuration = value; }
    public static ICodeResolver GetSession() { return _session; }
    public static void SetSession(ICodeResolver value) { _session = value; }
    public static IFormatter GetFormats() { return _formats; }
    public static void SetFormats(IFormatter value) { _formats = value; }
    public static IMessageSink GetOutput() { return _output; }
    public static void SetOutput(IMessageSink value) { _output = value; }
    public static IUnitSettings GetLicense() { return _license; }
    public static void SetLicense(IUnitSettings value) { _license = value; }

    public bool IsLicensed()
    {
        return GetLicense().ShowLabels();
    }

    public SurveyTable GetRecords()
    {
        if (_records == null)
        { _records = new SurveyTable(this); }
        return _records;
    }

    private IEditableItem GetEditor()
    {
        if (_editor == null)
        { _editor = AdapterFactory.CreateAdapter(this); }
        return _editor;
    }

    public static string GetDefaultName() { return _defaultName; }
    public static void SetDefaultName(string value) { _defaultName = value; }

    public static int GetDefaultNameLength()
    {
        return GetDefaultName().Length;
    }

    public IDocumentHost GetSource() { return _source; }
    public void SetSource(IDocumentHost value) { _source = value; }

    public DocumentHandle GetStatus()
    {
        if (_metadata == null)
        {
            _metadata = new DocumentHandle();
        }
        return _metadata;
    }

    public void SetMetadata(DocumentHandle value) { _metadata = value; }

    public bool CanWrite()
    {
        return _enabled && GetLicense().ShowAxes();
    }

    public void SetEnabled(bool value) { _enabled = value; }

    public DateTime GetDate() { return _createdAt; }

    /// <summary>
    /// Version of the program that writes the record.
    /// </summary>
    public string GetVersion() { return typeof(PointRecorder).Assembly.GetName().Version.ToString(); }
    public void SetCreatedAt(DateTime value) { _createdAt = value; }

    public ValueFormatter GetTranslator()
    {
        if (_translator == null)
        {
            _translator = GetConfiguration().GetDefaultB();
        }
        return _translator;
    }

    public void SetTranslator(ValueFormatter value) { _translator = value; }

    public bool IsReady()
    {
        return GetEditor().IsDirty();
    }

    public string GetName()
    {
        return GetEditor().GetTitle();
    }

    public string GetText()
    {
        return GetEditor().GetText();
    }

    public void SetLabel(string label)
    {
        GetEditor().SetSource(label);
    }

    private static string[] GetDescriptions()
    {
        if (_descriptions == null)
        {
            _descriptions = new string[63];
            _descriptions[1] = MessageResources.GetMessage14();
            _descriptions[3] = MessageResources.GetMessage40();
            _descriptions[4] = MessageResources.GetMessage40();
            _descriptions[2] = MessageResources.GetMessage41();
            _descriptions[17] = MessageResources.GetMessage45();
            _descriptions[16] = MessageResources.GetMessage48();
            _descriptions[18] = MessageResources.GetMessage42();
            _descriptions[19] = MessageResources.GetMessage12();
            _descriptions[20] = MessageResources.GetMessage39();
            _descriptions[7] = MessageResources.GetMessage51();
            _descriptions[8] = MessageResources.GetMessage54();
            _descriptions[9] = MessageResources.GetMessage57();
            _descriptions[10] = MessageResources.GetMessage52();
            _descriptions[11] = MessageResources.GetMessage55();
            _descriptions[12] = MessageResources.GetMessage58();
            _descriptions[21] = MessageResources.GetMessage46();
            _descriptions[5] = MessageResources.GetMessage20();
            _descriptions[6] = MessageResources.GetMessage22();
            _descriptions[13] = MessageResources.GetMessage53();
            _descriptions[14] = MessageResources.GetMessage56();
            _descriptions[15] = MessageResources.GetMessage62();
            _descriptions[22] = MessageResources.GetMessage17();
            _descriptions[23] = MessageResources.GetMessage15();
            _descriptions[24] = MessageResources.GetMessage16();
            _descriptions[25] = MessageResources.GetMessage02();
            _descriptions[26] = MessageResources.GetMessage26();
            _descriptions[27] = MessageResources.GetMessage59();
            _descriptions[28] = MessageResources.GetMessage18();
            _descriptions[29] = MessageResources.GetMessage19();
            _descriptions[30] = MessageResources.GetMessage11();
            _descriptions[31] = MessageResources.GetMessage24();
            _descriptions[32] = MessageResources.GetMessage25();
            _descriptions[33] = MessageResources.GetMessage47();
            _descriptions[34] = MessageResources.GetMessage21();
            _descriptions[35] = MessageResources.GetMessage04();
            _descriptions[36] = MessageResources.GetMessage05();
            _descriptions[37] = MessageResources.GetMessage06();
            _descriptions[38] = MessageResources.GetMessage07();
            _descriptions[39] = MessageResources.GetMessage32();
            _descriptions[40] = MessageResources.GetMessage33();
            _descriptions[41] = MessageResources.GetMessage34();
            _descriptions[42] = MessageResources.GetMessage35();
            _descriptions[43] = MessageResources.GetMessage23();
            _descriptions[44] = MessageResources.GetMessage44();
            _descriptions[45] = MessageResources.GetMessage43();
            _descriptions[46] = MessageResources.GetMessage36();
            _descriptions[47] = MessageResources.GetMessage37();
            _descriptions[48] = MessageResources.GetMessage38();
            _descriptions[49] = MessageResources.GetMessage03();
            _descriptions[50] = MessageResources.GetMessage49();
            _descriptions[51] = MessageResources.GetMessage50();
            _descriptions[52] = MessageResources.GetMessage27();
            _descriptions[53] = MessageResources.GetMessage28();
            _descriptions[54] = MessageResources.GetMessage29();
            _descriptions[55] = MessageResources.GetMessage30();
            _descriptions[56] = MessageResources.GetMessage10();
            _descriptions[57] = MessageResources.GetMessage08();
            _descriptions[58] = MessageResources.GetMessage60();
            _descriptions[59] = MessageResources.GetMessage61();
            _descriptions[60] = MessageResources.GetMessage09();
            _descriptions[61] = MessageResources.GetMessage13();
            _descriptions[62] = MessageResources.GetMessage31();
        }
        return _descriptions;
    }

    public override string ToString()
    {
        return GetEditor().GetText().ToString();
    }

    public void ClearBuffer()
    {
        GetEditor().Clear();
    }

    public void BeginRecord(string text)
    {
        this.ClearBuffer();
        if (!string.IsNullOrWhiteSpace(text))
        {
            this.WriteWithFlags(text, ActionMode.Message);
        }
        GetOutput().Write(text);
        ItemRegistry.Upsert(this);
    }

    public void WriteMessage(string text)
    {
        this.WriteWithFlags(text, ActionMode.Message);
    }

    public void SetParent(IRecordItem parent)
    {
        GetEditor().Detach(parent);
    }

    public void WriteHeader()
    {
        FlushLastLine();
        WriteRaw(MessageResources.GetMessage65(), ActionMode.None);
    }

    public static string GetDescription(DataType t)
    {
        string txt = null;
        if ((int)t > 0 && (int)t < 63)
        {
            txt = GetDescriptions()[(int)t];
        }
        if (string.IsNullOrEmpty(txt))
        {
            Logger.Log(CacheDecoder.LookupString(1405767987) + t.ToString(CacheDecoder.LookupString(1405707067)));
            return string.Empty;
        }
        return txt;
    }

    public bool HasField(string values, SurveyTable table)
    {
        if (table == null)
        {
            table = GetRecords();
        }
        return table.AppendValues(values);
    }

    public bool TryWriteRow(ColumnDescriptor row, SurveyTable table)
    {
        if (table == null)
        {
            table = GetRecords();
        }
        if (!row.HasValue())
        {
            Logger.Log(CacheDecoder.LookupString(1405767539), this, null, Logger.LogOptions.None);
            return false;
        }
        table.Load(this, row);
        return true;
    }

    public bool SendRow(ColumnDescriptor row)
    {
        return GetRecords().Load(this, row);
    }

    public bool SetFieldFlag(int fieldId, bool value, SurveyTable table)
    {
        if (table == null)
        {
            table = GetRecords();
        }
        ExportField field = table.GetCells()[fieldId];
        if (field == null)
        {
            return false;
        }
        field.SetHidden(value);
        return true;
    }

    public bool SetFieldFlag(System.Enum fieldId, bool value, SurveyTable table) { return SetFieldFlag(Convert.ToInt32(fieldId), value, table); }

    public bool SetFieldFlag(ColumnKind kind, bool value, SurveyTable table)
    {
        if (table == null)
        {
            table = GetRecords();
        }
        ExportField field = table.GetCells().Where(c => c.GetKind() == kind).FirstOrDefault();
        if (field == null)
        {
            return false;
        }
        field.SetHidden(value);
        return true;
    }

    public bool SetFieldInt(int fieldId, int value, SurveyTable table)
    {
        if (table == null)
        {
            table = GetRecords();
        }
        ExportField field = table.GetCells()[fieldId];
        if (field == null)
        {
            return false;
        }
        field.SetDecimals(value);
        return true;
    }

    public bool SetFieldInt(System.Enum fieldId, int value, SurveyTable table) { return SetFieldInt(Convert.ToInt32(fieldId), value, table); }

    public bool SetFieldKind(int fieldId, ColumnKind kind, SurveyTable table)
    {
        if (table == null)
        {
            table = GetRecords();
        }
        ExportField field = table.GetCells()[fieldId];
        if (field == null)
        {
            return false;
        }
        field.SetKind(kind);
        return true;
    }

    public bool SetFieldKind(System.Enum fieldId, ColumnKind kind, SurveyTable table) { return SetFieldKind(Convert.ToInt32(fieldId), kind, table); }

    public void SetFieldIndex(System.Enum fieldId, int digits)
    {
        GetRecords().SetFloatDigits(fieldId, digits);
    }

    public void SetFieldOrder(int fieldId, int width, SurveyTable table)
    {
        if (table == null)
        {
            table = GetRecords();
        }
        ExportField field = table.GetCell(fieldId);
        if (field != null)
        {
            field.SetWidth(width);
        }
    }

    public void SetFieldOrder(System.Enum fieldId, int width, SurveyTable table) { SetFieldOrder(Convert.ToInt32(fieldId), width, table); }

    /// <summary>
    /// The cell spans count columns, itself first: FlushRecords merges them into one (0 ends the
    /// span).
    /// </summary>
    public void SetColumnSpan(int fieldId, int count, SurveyTable table)
    {
        if (table == null)
        {
            table = GetRecords();
        }
        ExportField field = table.GetCell(fieldId);
        if (field != null)
        {
            field.SetDeep(count);
        }
    }

    public void SetFieldAlign(int fieldId, ColumnFormat2 format, SurveyTable table)
    {
        if (table == null)
        {
            table = GetRecords();
        }
        ExportField field = table.GetCell(fieldId);
        if (field != null)
        {
            field.SetFormat(format);
            field.SetWidth(-Math.Abs(field.GetWidth()));
        }
    }

    public void SetFieldAlign(System.Enum fieldId, ColumnFormat2 format, SurveyTable table) { SetFieldAlign(Convert.ToInt32(fieldId), format, table); }

    public void SetFieldIndex(int fieldId, int digits)
    {
        GetRecords().SetFloatDigits(fieldId, digits);
    }

    public bool IsFieldSet(int fieldId)
    {
        return GetRecords().ClearCell(fieldId);
    }

    public bool SetValue(int fieldId, GAngle value) { return GetRecords().SetValue(fieldId, value); }
    public bool SetValue(System.Enum fieldId, GAngle value) { return GetRecords().SetValue(fieldId, value); }
    public bool SetValue(int fieldId, GDistance value) { return GetRecords().SetValue(fieldId, value); }
    public bool SetValue(System.Enum fieldId, GDistance value) { return GetRecords().SetValue(fieldId, value); }
    public bool SetValue(int fieldId, GHeight value) { return GetRecords().SetValue(fieldId, value); }
    public bool SetValue(System.Enum fieldId, GHeight value) { return GetRecords().SetValue(fieldId, value); }
    public bool SetValue(int fieldId, IKeyedItem value) { return GetRecords().SetValue(fieldId, value); }
    public bool SetValue(System.Enum fieldId, IKeyedItem value) { return GetRecords().SetValue(fieldId, value); }
    public bool SetValue(System.Enum fieldId, GNumPrefix value) { return GetRecords().SetValue(fieldId, value); }
    public bool SetValue(int fieldId, DateTime value) { return GetRecords().SetValue(fieldId, value); }
    public bool SetValue(System.Enum fieldId, DateTime value) { return GetRecords().SetValue(fieldId, value); }
    public bool SetValue(int fieldId, GCoordinate value) { return GetRecords().SetValue(fieldId, value); }
    public bool SetValue(System.Enum fieldId, GCoordinate value) { return GetRecords().SetValue(fieldId, value); }
    public bool SetValue(int fieldId, GPntCode value) { return GetRecords().SetValue(fieldId, value); }
    public bool SetValue(System.Enum fieldId, GPntCode value) { return GetRecords().SetValue(fieldId, value); }
    public bool SetValue(int fieldId, GPntType value) { return GetRecords().SetValue(fieldId, value); }
    public bool SetValue(System.Enum fieldId, GPntType value) { return GetRecords().SetValue(fieldId, value); }
    public bool SetValue(int fieldId, GPntPrec value) { return GetRecords().SetValue(fieldId, value); }
    public bool SetValue(System.Enum fieldId, GPntPrec value) { return GetRecords().SetValue(fieldId, value); }
    public bool SetValue(int fieldId, GPntOrigin value) { return GetRecords().SetValue(fieldId, value); }
    public bool SetValue(System.Enum fieldId, GPntOrigin value) { return GetRecords().SetValue(fieldId, value); }
    public bool SetValue(int fieldId, GZoneNumber value) { return GetRecords().SetValue(fieldId, value); }
    public bool SetValue(System.Enum fieldId, GZoneNumber value) { return GetRecords().SetValue(fieldId, value); }
    public bool SetValue(int fieldId, GCadastreNo value) { return GetRecords().SetValue(fieldId, value); }
    public bool SetValue(System.Enum fieldId, GCadastreNo value) { return GetRecords().SetValue(fieldId, value); }
    public bool SetValue(int fieldId, GWeight value) { return GetRecords().SetValue(fieldId, value); }
    public bool SetValue(System.Enum fieldId, GWeight value) { return GetRecords().SetValue(fieldId, value); }
    public bool SetValue(int fieldId, int value) { return GetRecords().SetValue(fieldId, value); }
    public bool SetValue(System.Enum fieldId, int value) { return GetRecords().SetValue(fieldId, value); }
    private bool SetValue(int fieldId, long value) { return GetRecords().SetValue(fieldId, value); }

    public bool SetValue(System.Enum fieldId, long value)
    {
        return GetRecords().SetValue(Convert.ToInt32(fieldId), value);
    }

    public bool SetValue(int fieldId, double value) { return GetRecords().SetValue(fieldId, value); }
    public bool SetValue(System.Enum fieldId, double value) { return GetRecords().SetValue(fieldId, value); }
    public bool SetValue(int fieldId, char value) { return GetRecords().SetValue(fieldId, value); }
    public bool SetValue(System.Enum fieldId, char value) { return GetRecords().SetValue(fieldId, value); }
    public bool SetValue(int fieldId, string value) { return GetRecords().SetValue(fieldId, value); }
    public bool SetValue(System.Enum fieldId, string value) { return GetRecords().SetValue(fieldId, value); }
    public bool SetTextValue(int fieldId, string value) { return GetRecords().SetTextValue(fieldId, value); }
    public bool SetTextValue(System.Enum fieldId, string value) { return GetRecords().SetTextValue(fieldId, value); }
    public bool SetValue(int fieldId, GDataObject value) { return GetRecords().SetValue(fieldId, value); }
    public bool SetValue(System.Enum fieldId, GDataObject value) { return SetValue(Convert.ToInt32(fieldId), value); }

    public void AddMeasurement(IFullPointRecord point, SurveyTable.UpdateMode mode)
    {
        GetRecords().FillFromPoint(point, mode);
    }

    public void SetCurrentDistance(GDistance value)
    {
        GetRecords().FillDistance(value);
    }

    public void AddMeasurement(GMeasData value)
    {
        GetRecords().FillFromMeasurement(value);
    }

    public string FormatField(string text, ExportField field)
    {
        int width;
        if (field.GetFixedWidth() != -1)
        {
            width = Math.Abs(field.GetFixedWidth());
        }
        else
        {
            width = Math.Abs(field.GetWidth());
        }
        string result;
        if (field.GetFormat() == ColumnFormat2.Center)
        {
            if (text == null)
            {
                text = string.Empty;
            }
            int before = (width - text.Length) / 2;
            int after = before;
            if (before + text.Length + after < width)
            {
                before++;
            }
            if (before < 0)
            {
                before = 0;
            }
            if (after < 0)
            {
                after = 0;
            }
            result = new string(' ', before);
            result += text;
            result += new string(' ', after);
        }
        else if (field.GetFormat() == ColumnFormat2.Left)
        {
            result = text.PadRight(width);
        }
        else
        {
            result = text.PadLeft(width);
        }
        return result;
    }

    public void FillMissingValues(SurveyTable table)
    {
        if (table == null)
        {
            table = GetRecords();
        }
        int rowCount = table.GetMaxCellCount();
        for (int row = 0; row < rowCount; row++)
        {
            for (int col = 0; col < table.GetCells().Count; col++)
            {
                ExportField field = table.GetCell(table.FindPairedIndex(col));
                if (row < field.GetValues().Count)
                {
                    ColumnDescriptor cell = field.GetValues()[row];
                    if (!string.IsNullOrEmpty((string)cell) && cell.GetLength() > Math.Abs(field.GetWidth()))
                    {
                        field.SetWidth(cell.GetLength() * Math.Sign(field.GetWidth()));
                    }
                }
            }
        }
    }

    public bool WriteRecords(SurveyTable table, ActionMode mode)
    {
        if (table == null)
        {
            table = GetRecords();
        }
        table.MarkHeightCells(this);
        table.SetCurrentPoint(null);
        FillMissingValues(table);
        int rowCount = table.GetMaxCellCount();
        for (int row = 0; row < rowCount; row++)
        {
            ColumnDescriptor line = new ColumnDescriptor();
            for (int col = 0; col < table.GetCells().Count; col++)
            {
                ExportField field = table.GetCell(table.FindPairedIndex(col));
                if (!field.IsHidden() && field.GetKind() != ColumnKind.Unknown)
                {
                    string value;
                    if (field.GetValues().Count > row)
                    {
                        value = (string)field.GetValues()[row];
                    }
                    else
                    {
                        Logger.Log(CacheDecoder.LookupString(1405768057) + col.ToString() + CacheDecoder.LookupString(1405767852) + row.ToString());
                        return false;
                    }
                    ColumnDescriptor cell = (ColumnDescriptor)FormatField(value, field);
                    if (line.HasValue())
                    {
                        line.Append(GetDefaultName());
                    }
                    line.Append((string)cell);
                    if (field.IsMergeable())
                    {
                        field.SetPending(!table.IsLastNonEmptyRow(col));
                    }
                }
            }
            if (string.IsNullOrEmpty((string)table.GetCurrentPoint()))
            {
                table.SetCurrentPoint(line);
            }
            if (row == 0 && (mode & ActionMode.FirstRowHeader) != 0)
            {
                WriteRaw((string)line, mode | ActionMode.Header);
            }
            if ((mode & ActionMode.Header) == 0)
            {
                WriteRaw((string)line, ActionMode.None);
            }
        }
        if (!string.IsNullOrEmpty((string)table.GetCurrentPoint()))
        {
            WriteRaw((string)table.GetCurrentPoint(), mode | ActionMode.Header);
        }
        return true;
    }

    public bool WriteRecords(ActionMode mode)
    {
        return WriteRecords(GetRecords(), mode);
    }

    public bool WriteTrailer(SurveyTable table, ActionMode mode)
    {
        if (!string.IsNullOrEmpty((string)table.GetCurrentPoint()))
        {
            WriteRaw((string)table.GetCurrentPoint(), mode | ActionMode.Header);
        }
        return true;
    }

    public bool WriteTrailer(ActionMode mode)
    {
        return WriteTrailer(GetRecords(), mode);
    }

    public bool FlushRecords(SurveyTable table)
    {
        if (table == null)
        {
            table = GetRecords();
        }
        table.MergeRepeatedCells();
        ColumnDescriptor line = new ColumnDescriptor();
        for (int col = 0; col < table.GetCells().Count; col++)
        {
            ExportField field = table.GetCell(table.FindPairedIndex(col));
            if (field.IsHidden())
            {
                field.ClearValues();
            }
            else if (field.GetKind() != ColumnKind.Unknown)
            {
                if (line.HasValue())
                {
                    line = (ColumnDescriptor)((string)line + GetDefaultName());
                }
                string text = FormatField(GetTranslator().GetMetadataValue(field.GetMetadataKey()), field);
                line.Append(text);
                field.ClearValues();
            }
        }
        WriteRaw((string)line, ActionMode.None);
        return true;
    }

    public void ClearFieldValues()
    {
        foreach (ExportField field in GetRecords().GetCells())
        {
            field.ClearValues();
        }
    }

    public void ApplyLayout(TextTable table, FormatOptions options)
    {
        foreach (TableRow row in table.GetRows())
        {
            row.SetName(GetTranslator().GetMetadataValue(row.GetName()));
            row.SetDefaultValue(GetTranslator().GetMetadataValue(row.GetDefaultValue()));
        }
        GetEditor().Attach(table, options);
    }

    public bool WriteFromSource(RowWriter writer)
    {
        ColumnDescriptor line = writer.Build();
        WriteRaw((string)line, ActionMode.None);
        return true;
    }

    public bool WriteBlankLines(int num)
    {
        for (int i1 = 0; i1 < num; i1++)
        {
            WriteRaw(string.Empty, ActionMode.None);
        }
        return true;
    }

    public void FlushLastLine()
    {
        if (_lastLine == null)
        {
            return;
        }
        if (!string.IsNullOrWhiteSpace(_lastLine))
        {
            WriteBlankLines(1);
        }
    }

    public bool WriteRaw(string text, ActionMode mode)
    {
        if ((mode & ActionMode.NewParagraph) != 0)
        {
            WriteBlankLines(1);
        }
        _lastLine = text;
        GetEditor().WriteLine(text, mode);
        return true;
    }

    public bool WriteFormatted(string format, ActionMode mode, string[] args)
    {
        string text = string.Format(format, (object[])args);
        return WriteRaw(text, mode);
    }

    public bool WriteFormatted(string format, string[] args)
    {
        string text = string.Format(format, (object[])args);
        return WriteRaw(text, ActionMode.None);
    }

    public bool WriteNumber(string format, double value, int digits)
    {
        string number = GetTranslator().Format(value, digits);
        string text = string.Format(format, number);
        return WriteRaw(text, ActionMode.None);
    }

    public bool WriteWithFlags(string text, ActionMode mode)
    {
        return WriteRaw(text, mode);
    }

    public bool AppendText(string text, ActionMode mode)
    {
        return WriteRaw(text, mode);
    }

    public void WritePoint(GPoint point)
    {
        WritePointHeader();
        WriteRecords(ActionMode.Table);
        WritePointData(point);
        WriteTrailer(ActionMode.Table);
    }

    public bool WritePointHeader()
    {
        TryWriteRow((ColumnDescriptor)MessageResources.GetMessage01(), null);
        SetFieldKind(PointField.PntId, ColumnKind.PntId, null);
        SetFieldKind(PointField.X, ColumnKind.Coord_X, null);
        SetFieldKind(PointField.Y, ColumnKind.Coord_Y, null);
        SetFieldKind(PointField.Z, ColumnKind.Coord_Z, null);
        SetFieldKind(PointField.Prec, ColumnKind.Prec, null);
        SetFieldKind(PointField.Code, ColumnKind.Code, null);
        if (!CanWrite())
        {
            SetFieldFlag((int)PointField.Z, true, null);
        }
        return true;
    }

    public bool WritePointData(IFullPointRecord point)
    {
        AddMeasurement(point, SurveyTable.UpdateMode.None);
        FlushRecords(null);
        return true;
    }

    public void WriteLicenseNotice()
    {
        WriteRaw(string.Format(MessageResources.GetMessage63() + CacheDecoder.LookupString(1405699992) + MessageResources.GetMessage64(), GetLicense().Scale(), (GetLicense().Scale() - 1d) * 100000d), ActionMode.None);
    }

    public string TranslateValue(IFileLocator value)
    {
        return GetTranslator().Format(value);
    }

    public string DescribeState()
    {
        return string.Format(CacheDecoder.LookupString(1405700742), GetStatus(), GetEditor().GetText());
    }

    private enum PointField : int
    {
        PntId = 0,
        X = 1,
        Y = 2,
        Z = 3,
        Prec = 4,
        Code = 5,
    }
}

public static class ReportCatalog
{
    private static EntryCollection _catalog;

    public static EntryCollection GetCatalog()
    {
        if (_catalog == null)
        {
            _catalog = new EntryCollection();
            EntryCollection h1 = _catalog;
            EnumFieldInfo t1 = new EnumFieldInfo();
            t1.SetEnumValue(CategoryVersion.CatR_2013);
            t1.Label = CacheDecoder.LookupString(1405713697);
            t1.Description = CacheDecoder.LookupString(1405713580);
            t1.Tooltip = CacheDecoder.LookupString(1405713599);
            t1.Category = CacheDecoder.LookupString(1405713551);
            h1.InsertEntry(t1, -1);
            EntryCollection h2 = _catalog;
            EnumFieldInfo t2 = new EnumFieldInfo();
            t2.SetEnumValue(CategoryVersion.CatR_2022);
            t2.Label = CacheDecoder.LookupString(1405713566);
            t2.Description = CacheDecoder.LookupString(1405698945);
            t2.Tooltip = CacheDecoder.LookupString(1405699052);
            t2.Category = CacheDecoder.LookupString(1405699069);
            h2.InsertEntry(t2, -1);
            EntryCollection h3 = _catalog;
            EnumFieldInfo t3 = new EnumFieldInfo();
            t3.SetEnumValue(CategoryVersion.CatR_2019);
            t3.Label = CacheDecoder.LookupString(1405699020);
            t3.Description = CacheDecoder.LookupString(1405698807);
            t3.Tooltip = CacheDecoder.LookupString(1405698754);
            t3.Category = CacheDecoder.LookupString(1405698771);
            h3.InsertEntry(t3, -1);
            EntryCollection h4 = _catalog;
            EnumFieldInfo t4 = new EnumFieldInfo();
            t4.SetEnumValue(CategoryVersion.CatR_2017);
            t4.Label = CacheDecoder.LookupString(1405698594);
            t4.Description = CacheDecoder.LookupString(1405698351);
            t4.Tooltip = CacheDecoder.LookupString(1405698361);
            t4.Category = CacheDecoder.LookupString(1405698313);
            h4.InsertEntry(t4, -1);
            EntryCollection h5 = _catalog;
            EnumFieldInfo t5 = new EnumFieldInfo();
            t5.SetEnumValue(CategoryVersion.CatInstr_2015);
            t5.Label = CacheDecoder.LookupString(1405698328);
            t5.Description = CacheDecoder.LookupString(1405698273);
            t5.Tooltip = CacheDecoder.LookupString(1405698254);
            t5.Category = CacheDecoder.LookupString(1405698270);
            h5.InsertEntry(t5, -1);
        }
        return _catalog;
    }

    [Marker(2)]
    public static EnumFieldInfo FindEntry(CategoryVersion version)
    {
        foreach (PointRecord5 entry in GetCatalog().GetEntries())
        {
            EnumFieldInfo info = entry as EnumFieldInfo;
            if (info == null)
            {
                Logger.Log(CacheDecoder.LookupString(1405698093), entry, null, Logger.LogOptions.None);
                return null;
            }
            if (info.GetEnumValue() == version)
            {
                return info;
            }
        }
        return null;
    }
}

public sealed class RuleSet2 : List<HeightProfile>
{
    public RuleSet2() { }

    public bool AllMatch(ProjectContext context)
    {
        bool res = true;
        foreach (HeightProfile profile in this)
        {
            res &= profile.Compute(context);
        }
        return res;
    }
}


[System.AttributeUsage(System.AttributeTargets.All)]
internal sealed class OptionAttribute : System.Attribute
{
    private bool _flag;

    public OptionAttribute() : base() { }

    public bool Flag
    {
        get { return _flag; }
        set { _flag = value; }
    }
}

[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0"), System.Diagnostics.DebuggerNonUserCodeAttribute]
public sealed class LocalizedText
{
    private static ResourceManager resourceMan;

    private static CultureInfo resourceCulture;

    internal LocalizedText() { }

    public static ResourceManager GetResourceManager()
    {
        if (resourceMan == null)
        {
            resourceMan = new ResourceManager(CacheDecoder.LookupString(1405798603), typeof(LocalizedText).Assembly);
        }
        return resourceMan;
    }

    public static CultureInfo GetResourceCulture()
    {
        return resourceCulture;
    }

    public static void SetResourceCulture(CultureInfo value)
    {
        resourceCulture = value;
    }

    public static string GetMessageText()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405798456), resourceCulture);
    }

    public static string GetCaptionText()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405798416), resourceCulture);
    }
}
