using System;
using System.Globalization;
using Xunit;
using Zalsatra.Core.BaseTypes;

namespace Zalsatra.Tests.Core
{
    /// <summary>
    /// Reading and converting angles, distances, heights, coordinates, areas and volumes.
    /// </summary>
    public class ValueTypeTests
    {
        public ValueTypeTests()
        {
            QuietReporter.Install();
        }

        [Fact]
        public void AngleConvertsBetweenUnits()
        {
            // 100 gon is a right angle; D.MMSS 10.3045 is 10 deg 30 min 45 sec = 10.5125 deg.
            Assert.Equal(Math.PI / 2, GAngle.FromUnit(100, AngleUnit.Gon).GetValue(), 12);
            Assert.Equal(10.5125, GAngle.FromUnit(10.3045, AngleUnit.Dms).ToUnit(AngleUnit.DegDecimal), 9);
            Assert.Equal(50.0, GAngle.FromDegrees(45).ToUnit(AngleUnit.Gon), 9);
            // An undefined unit reads as gon.
            Assert.Equal(Math.PI, GAngle.FromUnit(200, AngleUnit.Undefined).GetValue(), 12);
        }

        [Fact]
        public void AngleToDmsCarriesRoundedSecondsIntoMinutes()
        {
            // 12 deg 59 min 59.999999999 sec rounds to 13 deg 00 min 00 sec, never 59'60".
            double deg = 12 + 59 / 60.0 + 59.999999999 / 3600.0;
            Assert.Equal(13.0, GAngle.FromDegrees(deg).ToUnit(AngleUnit.Dms), 9);
            Assert.Equal(12.3045, GAngle.FromUnit(12.3045, AngleUnit.Dms).ToUnit(AngleUnit.Dms), 9);
        }

        [Fact]
        public void AngleNormalizesIntoFullAndSignedCircle()
        {
            Assert.Equal(1.5 * Math.PI, new GAngle(-Math.PI / 2).Normalize().GetValue(), 12);
            Assert.Equal(0.5 * Math.PI, new GAngle(4.5 * Math.PI).Normalize().GetValue(), 12);
            Assert.Equal(-Math.PI / 2, new GAngle(1.5 * Math.PI).NormalizeSigned().GetValue(), 12);
            // Unset stays unset, and so does a sum with an unset operand.
            Assert.False(default(GAngle).Normalize().IsSet());
            Assert.False((new GAngle(1.0) + default(GAngle)).IsSet());
        }

        [Fact]
        public void AngleOrderingPutsUnsetFirstAndHonoursOptions()
        {
            Assert.Equal(-1, default(GAngle).CompareTo(new GAngle(0.0)));
            Assert.Equal(1, new GAngle(-3.0).CompareTo(new GAngle(2.0), CompareOptions.Absolute));
            Assert.Equal(-1, new GAngle(3.0).CompareTo(new GAngle(2.0), CompareOptions.Descending));
        }

        [Fact]
        public void DistanceConvertsFeetAndMetres()
        {
            Assert.Equal(3.048, GDistance.FromLength(10, DistanceUnit.Feet).GetValue(), 12);
            Assert.Equal(10.0, new GDistance(3.048).ConvertTo(DistanceUnit.Feet), 12);
            Assert.Equal(7.5, GDistance.FromLength(7.5, DistanceUnit.Metres).GetValue(), 12);
        }

        [Fact]
        public void DistanceAndHeightOrdering()
        {
            // Distance option compares magnitudes, Upwards reverses everything (unset included).
            Assert.Equal(1, new GDistance(-5.0).CompareTo3(new GDistance(3.0), CompareOptions.Distance));
            Assert.Equal(0, new GDistance(-3.0).CompareTo3(new GDistance(3.0), CompareOptions.Distance));
            Assert.Equal(1, default(GDistance).CompareTo3(new GDistance(1.0), CompareOptions.Upwards));
            Assert.Equal(0, new GHeight(-4.0).CompareTo4(new GHeight(4.0), CompareOptions.Distance));
            Assert.Equal(-1, new GHeight(-4.0).CompareTo4(new GHeight(4.0), CompareOptions.None));
        }

        [Fact]
        public void CoordinateReadsUnsetAsZeroAndComparesByValue()
        {
            var unset = new GCoordinate(GCoordinate.CoordinateType.TypeX);
            Assert.False(unset.HasValue());
            Assert.Equal(0.0, unset.ValueOrZero());
            var x = new GCoordinate(GCoordinate.CoordinateType.TypeX, 1200.5);
            Assert.Equal(1200.5, (double)x);
            Assert.Equal(-1, unset.CompareTo(x, CompareOptions.None));
            Assert.Equal(1, new GCoordinate(GCoordinate.CoordinateType.TypeY, -10.0).CompareTo(new GCoordinate(GCoordinate.CoordinateType.TypeY, 5.0), CompareOptions.Absolute));
            // Same value, different kind: not equal.
            Assert.NotEqual(x, new GCoordinate(GCoordinate.CoordinateType.TypeY, 1200.5));
        }

        [Fact]
        public void AreaAndVolumeFormatting()
        {
            CultureInfo saved = CultureInfo.CurrentCulture;
            CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
            try
            {
                Assert.Equal("12.35", new GArea(12.345).Format());
                Assert.Equal(5.5, (double)(new GArea(7.5) - new GArea(2.0)));
                Assert.Equal("UNSET", default(GVolume).ToString());
                Assert.Equal(3.25, (double)(new GVolume(1.25) + new GVolume(2.0)));
            }
            finally
            {
                CultureInfo.CurrentCulture = saved;
            }
        }

        [Fact]
        public void HeightInFeetAndAngleInDegreesMinutesSeconds()
        {
            Assert.Equal(10.0, new GHeight(3.048).ToLengthUnit(DistanceUnit.Feet).GetValue(), 12);
            Assert.Equal(3.048, new GHeight(3.048).ToLengthUnit(DistanceUnit.Metres).GetValue(), 12);
            // 12 deg 30 min 45 sec read as D.MMSS 12.3045.
            Assert.True(GAngle.FromUnit(12.3045, AngleUnit.Dms).ToDms(out double d, out double m, out double s));
            Assert.Equal(12.0, d);
            Assert.Equal(30.0, m);
            Assert.Equal(45.0, s, 6);
        }

        [Fact]
        public void NumericValuesReadBackAndUnsetStaysUnset()
        {
            Assert.Equal(5.5, GDistance.FromNumeric(new GNumericItem(5.5)).GetValue(), 12);
            Assert.Equal(-1.25, GHeight.FromNumeric(new GHeight(-1.25).ToNumeric()).GetValue(), 12);
            Assert.Equal(0.75, GAngle.FromNumeric(new GAngle(0.75).ToNumeric()).GetValue(), 12);
            Assert.False(GDistance.FromNumeric(default(GNumericItem)).IsReady());
            Assert.False(GAngle.FromNumeric(default(GAngle).ToNumeric()).IsSet());
        }

        [Fact]
        public void ChainagesDifferByADistanceAndCoordinatesMatchWithinAMicrometre()
        {
            GDistance leg = new GChainage(120.5) - new GChainage(100.0);
            Assert.Equal(20.5, leg.GetValue(), 12);
            Assert.Equal(130.5, (new GChainage(100.0) + new GDistance(30.5)).GetValue(), 12);
            Assert.Equal("-", default(GChainage).ToDisplayString());

            var x = new GCoordinate(GCoordinate.CoordinateType.TypeX, 100.0000005);
            Assert.True(x.IsApproximatelyEqual(new GCoordinate(GCoordinate.CoordinateType.TypeX, 100.000001)));
            Assert.False(x.IsApproximatelyEqual(new GCoordinate(GCoordinate.CoordinateType.TypeX, 100.000002)));
            Assert.False(x.IsApproximatelyEqual(new GCoordinate(GCoordinate.CoordinateType.TypeY, 100.0000005)));
            Assert.True(new GCoordinate(GCoordinate.CoordinateType.TypeX).IsApproximatelyEqual(new GCoordinate(GCoordinate.CoordinateType.TypeX)));
        }
    }
}
