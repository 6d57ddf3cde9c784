/// <summary>
/// Mutable record of one import row: five text fields (code, title, description, unit, remark), an
/// unsigned order and an item kind, each behind a plain get and set pair. Nothing is validated; a
/// new instance has null strings, order 0 and the kind enum's zero value until the setters run.
/// </summary>
internal sealed class ImportRow
{
    private string code;
    private string title;
    private string description;
    private string unit;
    private string remark;
    private uint order;
    private DdeConstants.ItemKind kind;
    public ImportRow()
    {
    }
    public string GetCode()
    {
        return code;
    }
    public void SetCode(string value)
    {
        code = value;
    }
    public string GetTitle()
    {
        return title;
    }
    public void SetTitle(string value)
    {
        title = value;
    }
    public string GetDescription()
    {
        return description;
    }
    public void SetDescription(string value)
    {
        description = value;
    }
    public string GetUnit()
    {
        return unit;
    }
    public void SetUnit(string value)
    {
        unit = value;
    }
    public string GetRemark()
    {
        return remark;
    }
    public void SetRemark(string value)
    {
        remark = value;
    }
    public uint GetOrder()
    {
        return order;
    }
    public void SetOrder(uint value)
    {
        order = value;
    }
    public DdeConstants.ItemKind GetKind()
    {
        return kind;
    }
    public void SetKind(DdeConstants.ItemKind value)
    {
        kind = value;
    }
}
