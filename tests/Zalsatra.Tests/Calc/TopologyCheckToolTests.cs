using System.Collections.Generic;
using System.IO;
using Xunit;
using Zalsatra.Core.BaseTypes;
using Zalsatra.Core.Data;
using Zalsatra.Core.Data.DataSource;
using Zalsatra.Core.Data.Index;
using Zalsatra.Core.Io;
using Zalsatra.Tests.Core;

namespace Zalsatra.Tests.Calc
{
    /// <summary>
    /// The groups of the topology check (TopologyCheckTool.BuildGroup) on a points source opened
    /// from a data file as the program opens it. A new source subscribes to the event bus, so these
    /// run alone.
    /// </summary>
    [Collection("Reports")]
    public class TopologyCheckToolTests
    {
        public TopologyCheckToolTests()
        {
            ProgramStart.Register();
        }

        private static CacheableSource Source(params GPoint[] points)
        {
            string folder = Path.Combine(Path.GetTempPath(), "zal-topology-" + Path.GetRandomFileName());
            Directory.CreateDirectory(folder);
            var path = new GPathName(Path.Combine(folder, "points.dat"));
            IDataSourceAccess engine = ContentFactory.CreateForContents(GDataSource.DataContentsTypes.Coords, GDataSource.StorageFormat.LowArrayVer1);
            Assert.True(engine.TryExport(path, GDataSource.DataContentsTypes.Coords, null));
            Assert.True(engine.TryWriteObjects(null, new List<GDataObject>(points), StorageIndex.End));
            return PointSourceTests.Open(path);
        }

        [Fact]
        public void SelectedPointsGroupHoldsOnlyTheSelectedPoints()
        {
            CacheableSource source = Source(PointSourceTests.Pt(1, 100.0, 200.0), PointSourceTests.Pt(2, 100.02, 200.01), PointSourceTests.Pt(3, 500.0, 600.0));
            var selected = GDataObject.ElementSelectionStates.Selected;
            source.ToggleSelection(new StorageIndex(0), selected, ObjectFlags.Quiet);
            source.ToggleSelection(new StorageIndex(1), selected, ObjectFlags.Quiet);
            var tool = new TopologyCheckTool();
            tool.SetPrimarySource(source);
            tool.SetSearchMode(TopologyCheckTool.SearchMode.SelectedPoints);
            TopologyCheckTool.PointGroup group = tool.BuildGroup(null, new GPoint(GDataObject.CreationOptions.None));
            Assert.Equal(2, group.GetPointCount());
        }
    }
}
