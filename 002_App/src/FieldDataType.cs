/// <summary>
/// Kind of value of a database table field, as the ODBC schema gives it.
/// </summary>
public enum FieldDataType
{
	UNDEFINED,
	INTEGER_NUMBER,
	Integer = INTEGER_NUMBER,
	FLOAT_NUMBER,
	Number = FLOAT_NUMBER,
	TEXT,
	DATETIME
}
