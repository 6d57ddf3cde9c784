using System.Collections.Generic;
using System.Linq;

/// <summary>
/// The map sheet levels (MapTiles.InitializeLevels), each with its sheet size; looked up by level,
/// null for a level that was not added.
/// </summary>
public sealed class TileLevelList
{
    private readonly List<PointIndex> entries = new List<PointIndex>();

    public List<PointIndex> GetEntries() => entries;

    public PointIndex this[ImportSettings level] => entries.FirstOrDefault(entry => entry.GetLevel() == level);
}
