/// <summary>
/// DXF output settings tied by Setting attributes to keys in the named INI file and section. Sheet
/// and font values live in fields, while the eight level and color keys go through to a four-row
/// TableRowList by position. The constructor fills defaults and builds the rows, and ToSettings
/// copies everything into a MappingTable.
/// </summary>
[Setting(FileName = "Levelling.ini", Section = "DXF")]
public sealed class PointModel : ConfigurableItem
{
    private double sheetWidth;
    private string fontName;
    private double fontWidth;
    private TableRowList layer;

    public PointModel(SyncService page) : base(page)
    {
        // Font name gets no default and stays null until set.
        sheetWidth = 200;
        fontWidth = 0.5;
        TableRowList list = new TableRowList();
        // Rows are added in the order the Table, TableThick, Text and TextRed property pairs read
        // them, positions 0 to 3; all four start with the same third argument.
        list.Add(new DrawContext2(0, CacheDecoder.LookupString(1405796417), CacheDecoder.LookupString(1405699136)));
        list.Add(new DrawContext2(1, CacheDecoder.LookupString(1405796442), CacheDecoder.LookupString(1405699136)));
        list.Add(new DrawContext2(2, CacheDecoder.LookupString(1405796435), CacheDecoder.LookupString(1405699136)));
        list.Add(new DrawContext2(3, CacheDecoder.LookupString(1405798308), CacheDecoder.LookupString(1405699136)));
        layer = list;
    }
    
    [Setting(Key = "SheetWidth")]
    public double SheetWidth
    {
        get
        {
            return this.sheetWidth;
        }
        set
        {
            this.sheetWidth = value;
        }
    }

    [Setting(Key = "FontName")]
    public string FontName
    {
        get
        {
            return this.fontName;
        }
        set
        {
            this.fontName = value;
        }
    }

    [Setting(Key = "FontWidth", IniType = IniTypeConvert.POINT)]
    public double FontWidth
    {
        get
        {
            return this.fontWidth;
        }
        set
        {
            this.fontWidth = value;
        }
    }

    [Setting(Key = "TableLevel")]
    public string TableLevel
    {
        get
        {
            // Rows are read by list position, not by the number each row was built with, so the
            // list must hold at least four rows for every property to work.
            return this.GetTableRows()[0].GetLevel();
        }
        set
        {
            this.GetTableRows()[0].SetLevel(value);
        }
    }

    [Setting(Key = "TableColor")]
    public string TableColor
    {
        get
        {
            return this.GetTableRows()[0].GetColor();
        }
        set
        {
            this.GetTableRows()[0].SetColor(value);
        }
    }

    [Setting(Key = "TableThickLevel")]
    public string TableThickLevel
    {
        get
        {
            return this.GetTableRows()[1].GetLevel();
        }
        set
        {
            this.GetTableRows()[1].SetLevel(value);
        }
    }

    [Setting(Key = "TableThickColor")]
    public string TableThickColor
    {
        get
        {
            return this.GetTableRows()[1].GetColor();
        }
        set
        {
            this.GetTableRows()[1].SetColor(value);
        }
    }

    [Setting(Key = "TextLevel")]
    public string TextLevel
    {
        get
        {
            return this.GetTableRows()[2].GetLevel();
        }
        set
        {
            this.GetTableRows()[2].SetLevel(value);
        }
    }

    [Setting(Key = "TextColor")]
    public string TextColor
    {
        get
        {
            return this.GetTableRows()[2].GetColor();
        }
        set
        {
            this.GetTableRows()[2].SetColor(value);
        }
    }

    [Setting(Key = "TextRedLevel")]
    public string TextRedLevel
    {
        get
        {
            return this.GetTableRows()[3].GetLevel();
        }
        set
        {
            this.GetTableRows()[3].SetLevel(value);
        }
    }

    [Setting(Key = "TextRedColor")]
    public string TextRedColor
    {
        get
        {
            return this.GetTableRows()[3].GetColor();
        }
        set
        {
            this.GetTableRows()[3].SetColor(value);
        }
    }

    public TableRowList GetTableRows()
    {
        return this.layer;
    }

    /// <summary>
    /// Replaces the whole list, so the level and color properties then read the new list's rows 0
    /// to 3.
    /// </summary>
    public void SetTableRows(TableRowList layer)
    {
        this.layer = layer;
    }

    public MappingTable ToSettings()
    {
        MappingTable hOption = new MappingTable();
        hOption.SetSheetWidth(this.SheetWidth);
        hOption.SetFontName(this.FontName);
        // A zero or negative font width, for example 0 read from the file, is sent as 0.5; sheet
        // width and font name pass through unchanged, even null.
        hOption.SetFontWidth((this.FontWidth > 0) ? this.FontWidth : 0.5);
        hOption.SetConfigs(GetTableRows());
        return hOption;
    }
}
