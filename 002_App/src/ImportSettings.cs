/// <summary>
/// Level of the map tile index (scale of the tiles points are loaded in); AllLevels takes every
/// level.
/// </summary>
public enum ImportSettings
{
	Level0,
	Level1,
	Level2,
	Level3,
	Level4,
	Level5,
	AllLevels
}
