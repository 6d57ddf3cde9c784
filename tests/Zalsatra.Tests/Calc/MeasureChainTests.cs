using System;
using Xunit;
using Zalsatra.Core.BaseTypes;

namespace Zalsatra.Tests.Calc
{
    /// <summary>
    /// Reduction of a chain of measured directions to the first one (MeasureChain.AlignAngles):
    /// set 2 is a copy of set 1 reduced by the first direction, set 3 a copy of set 2.
    /// </summary>
    [Collection("Calc")]
    public class MeasureChainTests
    {
        private static PointMeasurementState Station(double hzGon)
        {
            GMeasData meas = new GMeasData();
            meas.SetHorizontalAngle(GAngle.FromGon(hzGon));
            PointMeasurementState station = new PointMeasurementState();
            station.GetResultPoints1().SetMeasurement(meas);
            station.SetIsFace1Auto(true);
            return station;
        }

        private static double Gon(MeasurementSlot slot)
        {
            return (double)slot.GetMeasurement().GetHorizontalAngle() * 200d / Math.PI;
        }

        [Fact]
        public void Directions_are_reduced_to_the_first_one()
        {
            // 30 - 50 = -20 gon, normalized to 380 gon; the first direction becomes 0.
            MeasureChain chain = new MeasureChain();
            PointMeasurementState first = Station(50);
            PointMeasurementState second = Station(30);
            chain.Items().Add(first);
            chain.Items().Add(second);

            chain.AlignAngles(true);

            Assert.Equal(0d, Gon(first.GetResultPoints2()), 9);
            Assert.Equal(380d, Gon(second.GetResultPoints2()), 9);
            Assert.Equal(380d, Gon(second.GetResultPoints3()), 9);
            Assert.Equal(30d, Gon(second.GetResultPoints1()), 9);
            Assert.NotSame(second.GetResultPoints2().GetMeasurement(), second.GetResultPoints3().GetMeasurement());
        }

        [Fact]
        public void Without_reduction_set_two_copies_set_one()
        {
            MeasureChain chain = new MeasureChain();
            PointMeasurementState first = Station(50);
            PointMeasurementState second = Station(30);
            chain.Items().Add(first);
            chain.Items().Add(second);

            chain.AlignAngles(false);

            Assert.Equal(30d, Gon(second.GetResultPoints2()), 9);
            Assert.Equal(30d, Gon(second.GetResultPoints3()), 9);
        }
    }
}
