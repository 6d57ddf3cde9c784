/// <summary>
/// Extends MapView with import settings: a source file handle, a value formatter, a scale, a public
/// IdGenerator and a mapping table.
/// </summary>
public sealed class ImportOptions2 : MapView
{
    private FileHandle source;
    private ValueFormatter units;
    /// <summary>
    /// Starts at 1, so the scale leaves values unchanged until it is set.
    /// </summary>
    private double scale = 1;

    public IdGenerator Records = new IdGenerator();
    ////
    private MappingTable mapping;
    ////
    public ImportOptions2(DiagramControl owner) : base(owner) { }
    public FileHandle GetSource() { return source; }
    public void SetSource(FileHandle value) { source = value; }
    public ValueFormatter GetUnits() { return units; }
    public void SetUnits(ValueFormatter value) { units = value; }
    public double GetScale2() { return scale; }
    public void SetScale2(double value) { scale = value; }
    /// ////
    public MappingTable GetMapping() { return mapping; }
    public void SetMapping(MappingTable value) { mapping = value; }
}
