using Xunit;
using Zalsatra.Core.BaseTypes;

namespace Zalsatra.Tests.Calc
{
    /// <summary>
    /// Map sheet labels of a point (MapTiles.BuildTileLabel). The sheet levels are the ones the
    /// start adds (MapTiles.InitializeLevels, which then reads the grid file through AppHost).
    /// </summary>
    public class MapTilesTests
    {
        public MapTilesTests()
        {
            ProgramStart.Register();
            if (MapTiles.GetLevels().GetEntries().Count == 0)
            {
                MapTiles.GetLevels().GetEntries().Add(new PointIndex(ImportSettings.Level0, 50000, 20000, 25000.0));
                MapTiles.GetLevels().GetEntries().Add(new PointIndex(ImportSettings.Level1, 5000, 2000, 2500.0));
                MapTiles.GetLevels().GetEntries().Add(new PointIndex(ImportSettings.Level2, 2000, 1000, 1250.0));
                MapTiles.GetLevels().GetEntries().Add(new PointIndex(ImportSettings.Level3, 1000, 500, 625.0));
                MapTiles.GetLevels().GetEntries().Add(new PointIndex(ImportSettings.Level4, 500, 250, 312.5));
                MapTiles.GetLevels().GetEntries().Add(new PointIndex(ImportSettings.Level5, 250, 125, 156.25));
            }
        }

        [Fact]
        public void A_point_in_the_right_part_of_a_level1_sheet_gets_its_level2_quadrant()
        {
            // 4500 and 500 from the corner of the 5000 x 2000 level 1 sheet (704500 - 700000,
            // 1042500 - 1042000): quadrant column 1, row 0 of its 2500 x 1000 quadrants, id 4.
            GPoint p = new GPoint(GDataObject.CreationOptions.None);
            p.SetXValue(704500d);
            p.SetYValue(1042500d);
            BoundingFilter t = MapTiles.BuildTileLabel(p, ImportSettings.Level2);
            Assert.Equal(4, t.GetSelectedIds()[(int)ImportSettings.Level2]);
        }
    }
}
