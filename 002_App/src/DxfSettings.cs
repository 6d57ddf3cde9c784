/// <summary>
/// The DXF export options of the user settings (ProjectSettings.GetDxfSettings), as the DXF page of the
/// settings dialog (ConnectedView, groups 1301-1303) shows and stores them: the model property and
/// extension flags, the dimension line type values, the line type names and the line type table.
/// </summary>
[Setting(Section = "DxfSettings")]
public sealed class DxfSettings : ConfigurableItem
{
    private bool checkAddModelProperties;
    [Setting(Key = "CheckAddModelProperties")]
    public bool CheckAddModelProperties
    {
        get { return checkAddModelProperties; }
        set { checkAddModelProperties = value; }
    }

    private bool removeExtDXF;
    [Setting(Key = "RemoveExtDXF")]
    public bool RemoveExtDXF
    {
        get { return removeExtDXF; }
        set { removeExtDXF = value; }
    }

    private bool setDimLinetype;
    [Setting(Key = "SetDimLinetype")]
    public bool SetDimLinetype
    {
        get { return setDimLinetype; }
        set { setDimLinetype = value; }
    }

    private bool setProperLinetype;
    [Setting(Key = "SetProperLinetype")]
    public bool SetProperLinetype
    {
        get { return setProperLinetype; }
        set { setProperLinetype = value; }
    }

    private double dimLTypePattern;
    [Setting(Key = "DimLTypePattern")]
    public double DimLTypePattern
    {
        get { return dimLTypePattern; }
        set { dimLTypePattern = value; }
    }

    private double dimLtypeSpecExpr;
    [Setting(Key = "DimLtypeSpecExpr")]
    public double DimLtypeSpecExpr
    {
        get { return dimLtypeSpecExpr; }
        set { dimLtypeSpecExpr = value; }
    }

    private double dimLtypeTxtExpr;
    [Setting(Key = "DimLtypeTxtExpr")]
    public double DimLtypeTxtExpr
    {
        get { return dimLtypeTxtExpr; }
        set { dimLtypeTxtExpr = value; }
    }

    private string ltNameCenter = string.Empty;
    [Setting(Key = "LtNameCenter")]
    public string LtNameCenter
    {
        get { return ltNameCenter; }
        set { ltNameCenter = value; }
    }

    private string ltNameHidden = string.Empty;
    [Setting(Key = "LtNameHidden")]
    public string LtNameHidden
    {
        get { return ltNameHidden; }
        set { ltNameHidden = value; }
    }

    private string ltNamePhantom = string.Empty;
    [Setting(Key = "LtNamePhantom")]
    public string LtNamePhantom
    {
        get { return ltNamePhantom; }
        set { ltNamePhantom = value; }
    }

    private string ltNameDashdot = string.Empty;
    [Setting(Key = "LtNameDashdot")]
    public string LtNameDashdot
    {
        get { return ltNameDashdot; }
        set { ltNameDashdot = value; }
    }

    private double linetypeTableSystemPattern;
    [Setting(Key = "LinetypeTableSystemPattern")]
    public double LinetypeTableSystemPattern
    {
        get { return linetypeTableSystemPattern; }
        set { linetypeTableSystemPattern = value; }
    }

    private string linetypeTableSystemCenterRelLengths = string.Empty;
    [Setting(Key = "LinetypeTableSystemCenterRelLengths")]
    public string LinetypeTableSystemCenterRelLengths
    {
        get { return linetypeTableSystemCenterRelLengths; }
        set { linetypeTableSystemCenterRelLengths = value; }
    }

    private string linetypeTableSystemPhantomRelLengths = string.Empty;
    [Setting(Key = "LinetypeTableSystemPhantomRelLengths")]
    public string LinetypeTableSystemPhantomRelLengths
    {
        get { return linetypeTableSystemPhantomRelLengths; }
        set { linetypeTableSystemPhantomRelLengths = value; }
    }

    private string linetypeTableSystemDashdotRelLengths = string.Empty;
    [Setting(Key = "LinetypeTableSystemDashdotRelLengths")]
    public string LinetypeTableSystemDashdotRelLengths
    {
        get { return linetypeTableSystemDashdotRelLengths; }
        set { linetypeTableSystemDashdotRelLengths = value; }
    }
}
