using Xunit;
using Zalsatra.Core.BaseTypes;

namespace Zalsatra.Tests.Calc
{
    /// <summary>
    /// The polar point of the point computation (PointCalculationCommand.ComputePoint, which the
    /// polar and station tools call): station plus orientation plus Hz angle, horizontal distance.
    /// </summary>
    [Collection("Calc")]
    public class PolarPointTests
    {
        [Fact(Skip = ProgramStart.ConverterFromAppHost)]
        public void Point_from_a_station_an_orientation_and_a_direction()
        {
            // Station (100,200), orientation 50 gon, Hz 50 gon: bearing 100 gon (+Y); 10 m horizontal
            // gives (100, 210). No zenith angle: a plain horizontal measurement is computed.
            GPoint station = new GPoint(GDataObject.CreationOptions.None);
            station.SetXValue(100d);
            station.SetYValue(200d);
            GMeasData m = new GMeasData();
            m.SetHzAngle(GAngle.FromGon(50));
            m.SetDistance((GDistance)10d);
            GPoint p = PointCalculationCommand.ComputePoint(null, station, default(GHeight), GAngle.FromGon(50), m, CalcOptions.None);
            Assert.NotNull(p);
            Assert.Equal(100d, p.GetXValue(), 9);
            Assert.Equal(210d, p.GetYValue(), 9);
        }

        [Fact(Skip = ProgramStart.ConverterFromAppHost)]
        public void A_measurement_excluded_from_the_computation_gives_no_point()
        {
            GPoint station = new GPoint(GDataObject.CreationOptions.None);
            station.SetXValue(100d);
            station.SetYValue(200d);
            GMeasData m = new GMeasData();
            m.SetHzAngle(GAngle.FromGon(50));
            m.SetDistance((GDistance)10d);
            m.SetEnabled(false);
            Assert.Null(PointCalculationCommand.ComputePoint(null, station, default(GHeight), GAngle.FromGon(50), m, CalcOptions.None));
        }
    }
}
