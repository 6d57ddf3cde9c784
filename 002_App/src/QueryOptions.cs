using System;

/// <summary>
/// How a database query or table lookup behaves when it fails or finds nothing.
/// </summary>
[Flags]
public enum QueryOptions
{
	None = 0,
	/// <summary>A failure is not reported to the user.</summary>
	Quiet = 1,
	/// <summary>A missing table or value is no error.</summary>
	Optional = 2,
	SuppressErrors = 4,
	/// <summary>Null values are kept instead of being skipped.</summary>
	KeepNulls = 8
}
