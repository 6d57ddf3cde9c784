/// <summary>
/// How a setting's value is converted when it is stored: as it is, or as a size in points.
/// </summary>
public enum IniTypeConvert
{
	None,
	POINT
}
