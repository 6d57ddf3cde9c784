using Xunit;
using Zalsatra.Core.BaseTypes;

namespace Zalsatra.Tests.Core
{
    /// <summary>
    /// The records that the import parsers and the projection steps fill: a geographic position
    /// (latitude, longitude, ellipsoidal height) and a measurement row that is read point by point.
    /// </summary>
    public class ImportRecordTests
    {
        public ImportRecordTests()
        {
            QuietReporter.Install();
        }

        [Fact]
        public void GeographicPositionKeepsTheEllipsoidalHeightApartFromTheHeight()
        {
            var g = new GPntGeometry();
            g.setZ(250.0);
            g.setLatitude(0.87);
            g.setLongitude(0.26);
            g.setHeight(301.25);
            // latitude D, longitude E, ellipsoidal height F; the height C stays as it was
            Assert.Equal(0.87, g.GetCoordinateD().RequireValue(), 12);
            Assert.Equal(0.26, g.GetCoordinateE().RequireValue(), 12);
            Assert.Equal(301.25, g.GetCoordinateF().RequireValue(), 12);
            Assert.Equal(250.0, g.GetCoordinateC().RequireValue(), 12);
            Assert.Equal(GCoordinate.CoordinateType.TypeH, g.GetCoordinateF().CoordinateKind());
        }

        [Fact]
        public void ResetClearsThePreviousRowButKeepsTheTarget()
        {
            var m = new GMeasData();
            m.SetPointId(new GPntId(new GNumPrefix(3L), new GNum(17)));
            m.SetHzAngle(GAngle.FromGon(100));
            m.SetSlopeDistance(new GDistance(12.5));
            m.SetTargetHeight(new GHeight(1.6));
            m.SetLevellingBack(new GHeight(1.234));

            m.Reset();

            Assert.False(m.HasHzAngle());
            Assert.False(m.GetSlopeDistance().IsReady());
            Assert.False(m.GetTargetHeight().IsReady());
            Assert.False(m.HasLevellingBack());
            Assert.Equal(new GPntId(new GNumPrefix(3L), new GNum(17)), m.GetPointId());
        }
    }
}
