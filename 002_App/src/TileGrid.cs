using System.Collections.Generic;

/// <summary>
/// The map sheet grid read from the index file (MapTiles.LoadGridFile): one record per level 0
/// sheet with its code and the lower and upper corners of its cell.
/// </summary>
public sealed class TileGrid
{
    private readonly List<CoordinateRecord> records = new List<CoordinateRecord>();

    public List<CoordinateRecord> GetRecords() => records;
}
