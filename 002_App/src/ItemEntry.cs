using Zalsatra.Core.BaseTypes;

/// <summary>
/// One setup of a levelling line (a row of MeasurementSheet, a segment of HeightProfile): the point,
/// its back and fore readings (the sheet's back and fore height differences), a side reading (the
/// sheet's height difference), the section length, the known and the computed heights, and the
/// instrument height that HeightProfile.Compute sets.
/// </summary>
public sealed class ItemEntry
{
    private GPntId pntId = new GPntId();
    private GHeight heightDiff;
    private GHeight backHeightDiff;
    private GHeight foreHeightDiff;
    private GDistance distance;
    private GHeight knownHeight;
    private GHeight height;
    private GHeight startHeight;
    private GHeight instrumentHeight;
    private string code = string.Empty;
    private bool calculate;

    public ItemEntry()
    {
    }

    /// <summary>
    /// A row from a levelling measurement: its point, height difference, length and code.
    /// </summary>
    public ItemEntry(GMeasData data)
    {
        pntId = data.PntId();
        heightDiff = data.GetHeightDifference();
        distance = data.GetDistance();
        code = data.GetCode().GetText();
    }

    public GPntId GetPntId() { return pntId; }
    public void SetPntId(GPntId value) { pntId = value; }
    public GHeight GetHeightDiff() { return heightDiff; }
    public void SetHeightDiff(GHeight value) { heightDiff = value; }
    public GHeight GetBackHeightDiff() { return backHeightDiff; }
    public void SetBackHeightDiff(GHeight value) { backHeightDiff = value; }
    public GHeight GetForeHeightDiff() { return foreHeightDiff; }
    public void SetForeHeightDiff(GHeight value) { foreHeightDiff = value; }
    public GDistance GetDistance() { return distance; }
    public void SetDistance(GDistance value) { distance = value; }
    public GHeight GetKnownHeight() { return knownHeight; }
    public void SetKnownHeight(GHeight value) { knownHeight = value; }
    public string GetCode() { return code; }
    public void SetCode(string value) { code = value; }
    public bool GetCalculate() { return calculate; }
    public void SetCalculate(bool value) { calculate = value; }

    /// <summary>The computed height of the point (HeightProfile.Compute sets it).</summary>
    public GHeight GetHeight() { return height; }
    public void SetPointHeight(GHeight value) { height = value; }
    public void SetStartHeight(GHeight value) { startHeight = value; }
    public GHeight InstrumentHeight() { return instrumentHeight; }
    public void SetInstrumentHeight(GHeight value) { instrumentHeight = value; }

    public GHeight BackReading() { return backHeightDiff; }
    public GHeight ForeReading() { return foreHeightDiff; }
    public GHeight SideReading() { return heightDiff; }

    /// <summary>
    /// The same setup run from the other end of the line: back and fore readings change places.
    /// </summary>
    public ItemEntry Reversed()
    {
        ItemEntry result = (ItemEntry)MemberwiseClone();
        result.backHeightDiff = foreHeightDiff;
        result.foreHeightDiff = backHeightDiff;
        return result;
    }
}
