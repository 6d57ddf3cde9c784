/// <summary>
/// HTYPE_NONE is -1, so the default value 0 means HTYPE_FIXED, not "no height type".
/// </summary>
public enum HeightType
{
	HTYPE_NONE = -1,
	HTYPE_FIXED = 0,
	HTYPE_FREE = 1,
	HTYPE_HELMERT = 2
}
