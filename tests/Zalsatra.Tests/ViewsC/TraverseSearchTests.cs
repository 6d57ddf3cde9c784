using System.Collections.Generic;
using System.IO;
using System.Linq;
using Xunit;
using Zalsatra.Core.BaseTypes;
using Zalsatra.Core.Data;
using Zalsatra.Core.Data.DataSource;
using Zalsatra.Core.Io;

namespace Zalsatra.Tests.ViewsC
{
    /// <summary>
    /// The traverse search of PointSearchDialog (Traverse.FindAll, FindNext) on a polar list made as
    /// the program makes one (DataSourceManager.CreateDataSource): station 1 measured 2 and 5,
    /// station 2 measured 1 and 3, station 3 measured 2. Point 5 is no station.
    /// </summary>
    public class TraverseSearchTests
    {
        public TraverseSearchTests()
        {
            Zalsatra.Tests.Core.QuietReporter.Install();
        }

        private static GMeasData Meas(long id, bool station)
        {
            var m = new GMeasData();
            m.SetPntId(new GPntId(id));
            m.SetAttribute(DataObjectAttributes.Station, station);
            return m;
        }

        private static GDataSource PolarList(string file)
        {
            var context = new DataSourceContext();
            context.SetContentsType(GDataSource.DataContentsTypes.Polar);
            context.SetFormat(GDataSource.StorageFormat.LowArrayVer1);
            GDataSource source = DataSourceManager.CreateDataSource(context);
            Assert.True(source.GetEngine().TryExport(new GPathName(file), GDataSource.DataContentsTypes.Polar, source));
            (long, bool)[] rows = { (1, true), (2, false), (5, false), (2, true), (1, false), (3, false), (3, true), (2, false) };
            for (int i = 0; i < rows.Length; i++)
                source.InsertObject(Meas(rows[i].Item1, rows[i].Item2), null, new StorageIndex(i), GDataSource.SourceKind.PointId);
            return source;
        }

        private static List<string> Ids(List<Traverse.Match> matches)
        {
            return matches.Select(m => m.ToString()).ToList();
        }

        [Fact]
        public void StationsAreOfferedOnceAndThenThoseTheLastChosenOneMeasuredTo()
        {
            string file = Path.Combine(Path.GetTempPath(), "zal-traverse-" + Path.GetRandomFileName());
            try
            {
                GDataSource source = PolarList(file);
                List<Traverse.Match> all = Traverse.FindAll(source);
                Assert.Equal(new List<string> { "1", "2", "3" }, Ids(all));

                var chosen = new List<Traverse.Match> { all[0] };
                List<Traverse.Match> next = Traverse.FindNext(source, all[0], chosen);
                Assert.Equal(new List<string> { "2" }, Ids(next));

                // Station 1, already chosen, is not offered again after station 2.
                chosen.Add(next[0]);
                Assert.Equal(new List<string> { "3" }, Ids(Traverse.FindNext(source, next[0], chosen)));
                Assert.Null(Traverse.FindAll(null));
            }
            finally
            {
                File.Delete(file);
            }
        }
    }
}
