using System.Windows;

using Zalsatra.Core.BaseTypes;

#nullable enable
/// <summary>
/// Class for the entries within the data cell definition.
/// </summary>
public sealed class ColumnFormat
{
    /// <summary>
    /// Type of entry data.
    /// </summary>
    private DataType m_type;

    /// <summary>
    /// Width value.
    /// </summary>
    private int m_width;

    /// <summary>
    /// Minimal width value.
    /// </summary>
    private int m_minWidth;

    /// <summary>
    /// Maximal width value.
    /// </summary>
    private int m_maxWidth;

    /// <summary>
    /// Left padding value.
    /// </summary>
    private int m_leftPadding;

    /// <summary>
    /// Right padding value.
    /// </summary>
    private int m_rightPadding;

    /// <summary>
    /// Top padding value.
    /// </summary>
    private int m_topPadding;

    /// <summary>
    /// Bottom padding value.
    /// </summary>
    private int m_bottomPadding;

    /// <summary>
    /// Column index.
    /// </summary>
    private int m_columnIndex;

    /// <summary>
    /// Header caption text.
    /// </summary>
    private string? m_headerCaption;

    /// <summary>
    /// Header text alignment.
    /// </summary>
    private TextAlignment m_textAlignment;

    /// <summary>
    /// Bold text keeper.
    /// </summary>
    private bool m_isBold;

    /// <summary>
    /// Header visualisation.
    /// </summary>
    private bool m_isVisible;

    public ColumnFormat(DataType type)
    {
        // A column index of -1 marks the format as not yet placed in a column.
        SetColumnIndex(-1);

        // Only the caption is set here; m_type is left at its default until SetDataType is called,
        // and unknown types are logged and keep a null caption.
        switch (type)
        {
            case DataType.CompleteNum:
                SetText(ResourceStrings9.ResourceText23());
                break;

            case DataType.NumPrefix:
                SetText(ResourceStrings9.ResourceText29());
                break;

            case DataType.Num:
                SetText(ResourceStrings9.ResourceText27());
                break;

            case DataType.Code:
                SetText(ResourceStrings9.ResourceText22());
                break;

            case DataType.Note:
                SetText(ResourceStrings9.ResourceText26());
                break;

            case DataType.DateObserved:
                SetText(ResourceStrings9.ResourceText28());
                break;

            case DataType.DateCreated:
                SetText(ResourceStrings9.ResourceText24());
                break;

            case DataType.DateModified:
                SetText(ResourceStrings9.ResourceText25());
                break;

            case DataType.Type:
                SetText(ResourceStrings9.ResourceText14());
                break;

            case DataType.Origin:
                SetText(ResourceStrings9.ResourceText11());
                break;

            case DataType.X:
                SetText(ResourceStrings9.ResourceText15());
                break;

            case DataType.Y:
                SetText(ResourceStrings9.ResourceText17());
                break;

            case DataType.Z:
                SetText(ResourceStrings9.ResourceText19());
                break;

            case DataType.X2:
                SetText(ResourceStrings9.ResourceText16());
                break;

            case DataType.Y2:
                SetText(ResourceStrings9.ResourceText18());
                break;

            case DataType.Z2:
                SetText(ResourceStrings9.ResourceText20());
                break;

            case DataType.B:
                SetText(ResourceStrings9.ResourceText05());
                break;

            case DataType.L:
                SetText(ResourceStrings9.ResourceText10());
                break;

            case DataType.H:
                SetText(ResourceStrings9.ResourceText09());
                break;

            // Both precision types share one caption, so the two columns cannot be told apart by
            // header text.
            case DataType.Prec:
            case DataType.Prec2:
                SetText(ResourceStrings9.ResourceText12());
                break;

            case DataType.CadastreNo:
                SetText(ResourceStrings9.ResourceText08());
                break;

            case DataType.CadastreName:
                SetText(ResourceStrings9.ResourceText07());
                break;

            case DataType.CadastreMNo:
                SetText(ResourceStrings9.ResourceText06());
                break;

            case DataType.ZpmzM:
                SetText(ResourceStrings9.ResourceText21());
                break;

            case DataType.Info1:
                SetText(CacheDecoder.LookupString(1405699136));
                break;

            case DataType.Info2:
                SetText(CacheDecoder.LookupString(1405704642));
                break;

            case DataType.Info3:
                SetText(CacheDecoder.LookupString(1405683865));
                break;

            case DataType.Info4:
                SetText(CacheDecoder.LookupString(1405723288));
                break;

            case DataType.HzAngle:
                SetText(ResourceStrings9.ResourceText37());
                break;

            case DataType.Distance:
                SetText(ResourceStrings9.ResourceText36());
                break;

            case DataType.ZAngle:
                SetText(ResourceStrings9.ResourceText39());
                break;

            case DataType.HeightDifference:
                SetText(ResourceStrings9.ResourceText35());
                break;

            case DataType.SignalHeight:
                SetText(ResourceStrings9.ResourceText38());
                break;

            case DataType.LevelBack:
                SetText(ResourceStrings9.ResourceText30());
                break;

            case DataType.LevelFwd:
                SetText(ResourceStrings9.ResourceText31());
                break;

            case DataType.LevelSide:
                SetText(ResourceStrings9.ResourceText32());
                break;

            case DataType.OrthogonalRad:
                SetText(ResourceStrings9.ResourceText34());
                break;

            case DataType.OrthogonalPerp:
                SetText(ResourceStrings9.ResourceText33());
                break;

            default:
                Logger.Log(CacheDecoder.LookupString(1405748530), type, null, Logger.LogOptions.None);
                break;
        }
    }

    /// <summary>
    /// Type inner data access.
    /// </summary>
    public DataType GetDataType() { return m_type; }
    public void SetDataType(DataType value) { m_type = value; }

    /// <summary>
    /// Width inner data access.
    /// </summary>
    public int GetWidth() { return m_width; }
    public void SetWidth(int val) { m_width = val; }

    /// <summary>
    /// Minimal width inner data access.
    /// </summary>
    public int GetMinWidth() { return m_minWidth; }
    public void SetMinWidth(int val) { m_minWidth = val; }

    /// <summary>
    /// Maximal width inner data access.
    /// </summary>
    public int GetMaxWidth() { return m_maxWidth; }
    public void SetMaxWidth(int val) { m_maxWidth = val; }

    /// <summary>
    /// Left padding inner data access.
    /// </summary>
    public int GetLeftPadding() { return m_leftPadding; }
    public void SetLeftPadding(int val) { m_leftPadding = val; }

    /// <summary>
    /// Right padding inner data access.
    /// </summary>
    public int GetRightPadding() { return m_rightPadding; }
    public void SetRightPadding(int val) { m_rightPadding = val; }

    /// <summary>
    /// Top padding inner data access.
    /// </summary>
    public int GetTopPadding() { return m_topPadding; }
    public void SetTopPadding(int val) { m_topPadding = val; }

    /// <summary>
    /// Bottom padding inner data access.
    /// </summary>
    public int GetBottomPadding() { return m_bottomPadding; }
    public void SetBottomPadding(int val) { m_bottomPadding = val; }

    /// <summary>
    /// Column index inner data access.
    /// </summary>
    public int GetColumnIndex() { return m_columnIndex; }
    public void SetColumnIndex(int val) { m_columnIndex = val; }

    /// <summary>
    /// Property caption text inner data access.
    /// </summary>
    public string? GetText() { return m_headerCaption; }
    public void SetText(string val) { m_headerCaption = val; }

    /// <summary>
    /// Property text alignment inner data access.
    /// </summary>
    public TextAlignment GetAlignment() { return m_textAlignment; }
    public void SetAlignment(TextAlignment val) { m_textAlignment = val; }

    /// <summary>
    /// Bold text inner data access.
    /// </summary>
    public bool GetIsBold() { return m_isBold; }
    public void SetIsBold(bool value) { m_isBold = value; }

    /// <summary>
    /// Property visualisation inner data access.
    /// </summary>
    public bool GetIsVisible() { return m_isVisible; }
    public void SetIsVisible(bool value) { m_isVisible = value; }

    /// <summary>
    /// Convert instance to text.
    /// </summary>
    /// <returns>Text type <see cref="string"/>.</returns>
    public override string ToString()
    {
        // Returns null for a type that hit the default case, because no caption was ever set.
        return GetText()!;
    }
}
