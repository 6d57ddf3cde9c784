/*
 * Holds the mutable state of one running import: the read mode, the current and previous text
 * lines, the data type, the last status, a unit name, a height, a point filter delegate, two
 * counters and three measurement filters. Importers such as ObservationImporter read and fill it
 * through the getters and setters. They hand each finished point over by invoking the point filter
 * delegate, whose false result cancels the import. AddPoint and AddLine are the only paths that
 * increase the counters, and each also replaces the current line. BuildRequest looks up table
 * information for whatever status was set last.
 */
using Zalsatra.Core.BaseTypes;

/// <summary>
/// State of a running import
/// </summary>
public sealed class ImportState
{
    private ReadMode _mode;
    private string _currentLine;
    private string _previousLine;
    private DataType _dataType;
    private MeasurementImporter2.ImportStatus _importResult;
    private string _unitName;
    private GHeight _height;
    /// <summary>
    /// Delegate invoked with the document state and either null or a measurement filter. A false
    /// result makes the importer return Cancelled.
    /// </summary>
    private MeasurementImporter2.PointFilter _pointMode;
    private int _pointCount;
    /// <summary>
    /// Has no setter; only AddLine changes it, one step per call, starting from zero.
    /// </summary>
    private int _lineCount;
    /// <summary>
    /// The three filters are created with the object, so their getters never return null unless a
    /// setter later stores null.
    /// </summary>
    private MeasurementFilter _primaryMeasData = new MeasurementFilter();
    private MeasurementFilter _secondaryMeasData = new MeasurementFilter();
    private MeasurementFilter _extraMeasData = new MeasurementFilter();

    public ReadMode GetMode()
    {
        return _mode;
    }

    public void SetMode( ReadMode mode )
    {
        _mode = mode;
    }

    public string GetCurrentLine()
    {
        return _currentLine;
    }

    public void SetCurrentLine( string line )
    {
        _currentLine = line;
    }

    public string GetPreviousLine()
    {
        return _previousLine;
    }

    public void SetPreviousLine( string line )
    {
        _previousLine = line;
    }

    public DataType GetDataType()
    {
        return _dataType;
    }

    public void SetDataType( DataType dataType )
    {
        _dataType = dataType;
    }

    public MeasurementImporter2.ImportStatus GetImportResult()
    {
        return _importResult;
    }

    public void SetImportResult( MeasurementImporter2.ImportStatus importResult )
    {
        _importResult = importResult;
    }

    public string GetUnitName()
    {
        return _unitName;
    }

    public void SetUnitName( string unitName )
    {
        _unitName = unitName;
    }

    public MeasurementFilter GetPrimaryMeasData()
    {
        return _primaryMeasData;
    }

    public void SetPrimaryMeasData( MeasurementFilter measData )
    {
        _primaryMeasData = measData;
    }

    public MeasurementFilter GetSecondaryMeasData()
    {
        return _secondaryMeasData;
    }

    public void SetSecondaryMeasData( MeasurementFilter measData )
    {
        _secondaryMeasData = measData;
    }

    public MeasurementFilter GetExtraMeasData()
    {
        return _extraMeasData;
    }

    public void SetExtraMeasData( MeasurementFilter measData )
    {
        _extraMeasData = measData;
    }

    public GHeight GetHeight()
    {
        return _height;
    }

    public void SetHeight( GHeight height )
    {
        _height = height;
    }

    public MeasurementImporter2.PointFilter GetPointMode()
    {
        return _pointMode;
    }

    public void SetPointMode( MeasurementImporter2.PointFilter pointMode )
    {
        _pointMode = pointMode;
    }

    public int GetPointCount()
    {
        return _pointCount;
    }

    public void SetPointCount( int pointCount )
    {
        _pointCount = pointCount;
    }

    public int GetLineCount()
    {
        return _lineCount;
    }

    /// <summary>
    /// Look up the entry for the import result
    /// </summary>
    public ConfigEntry2 BuildRequest()
    {
        // Reads the stored status at call time, so SetImportResult must come first for the lookup
        // to match the current import.
        return MeasureTable.FindInfo( GetImportResult() );
    }

    /// <summary>
    /// Count a point and remember its line
    /// </summary>
    public void AddPoint( string line )
    {
        // Counts a point only; _lineCount is left alone. The previous line is not updated either,
        // so the old current line is lost unless the caller saved it with SetPreviousLine.
        _pointCount++;
        SetCurrentLine( line );
    }

    /// <summary>
    /// Count a line and remember it
    /// </summary>
    public void AddLine( string line )
    {
        // Counts a line and replaces the current line, leaving _pointCount and the previous line
        // untouched.
        _lineCount++;
        SetCurrentLine( line );
    }
}
