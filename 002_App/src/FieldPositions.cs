/*
 * Records the column position of each imported field, coordinates, code, date, time, instrument,
 * observer, height, distance and angle, plus an ObservationRecord map, each behind a plain getter
 * and setter with no checks.
 */
using Zalsatra.Core.BaseTypes;

public sealed class FieldPositions 
{
    private int xColumn; private int yColumn; private int zColumn; private int codeColumn; private int dateColumn;
    private int timeColumn; private int instrumentColumn; private int observerColumn; private int heightColumn; private int distanceColumn;
    /// <summary>
    /// All positions start at 0, so an unset column cannot be told apart from one set to column 0.
    /// </summary>
    private int angleColumn;
    /// <summary>
    /// Created with the object; the getter returns this same instance, so changes made through it
    /// affect this object until SetColumnMap replaces it.
    /// </summary>
    private ObservationRecord columnMap = new ObservationRecord();
    public FieldPositions() { }
	public int GetXColumn() { return xColumn; }
	public void SetXColumn(int value) { xColumn = value; }
	public int GetYColumn() { return yColumn; }
	public void SetYColumn(int value) { yColumn = value; }
	public int GetZColumn() { return zColumn; }
	public void SetZColumn(int value) { zColumn = value; }
	public int GetCodeColumn() { return codeColumn; }
	public void SetCodeColumn(int value) { codeColumn = value; }
	public int GetDateColumn() { return dateColumn; }
	public void SetDateColumn(int value) { dateColumn = value; }
	public int GetTimeColumn() { return timeColumn; }
	public void SetTimeColumn(int value) { timeColumn = value; }
	public int GetInstrumentColumn() { return instrumentColumn; }
	public void SetInstrumentColumn(int value) { instrumentColumn = value; }
    public int GetObserverColumn() { return observerColumn; }
    public void SetObserverColumn(int value) { observerColumn = value; }
	public int GetHeightColumn() { return heightColumn; }
	public void SetHeightColumn(int value) { heightColumn = value; }
	public int GetDistanceColumn() { return distanceColumn; }
	public void SetDistanceColumn(int value) { distanceColumn = value; }
    public int GetAngleColumn() { return angleColumn; }
    public void SetAngleColumn(int value) { angleColumn = value; }
	public ObservationRecord GetColumnMap() { return columnMap; }
    /// <summary>
    /// Stores the value as given, null included.
    /// </summary>
    public void SetColumnMap(ObservationRecord value) { columnMap = value; }
	////
} 
