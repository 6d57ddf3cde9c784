using Xunit;

namespace Zalsatra.Tests.Calc
{
    public class MatrixTests
    {
        [Fact]
        public void Inverse_of_a_two_by_two()
        {
            // [[4,7],[2,6]]^-1 = 1/10 [[6,-7],[-2,4]].
            Matrix m = new Matrix(2, 2, null);
            m.SetElement(0, 0, 4); m.SetElement(0, 1, 7);
            m.SetElement(1, 0, 2); m.SetElement(1, 1, 6);
            Assert.True(m.TryInvert(out Matrix inv, null));
            Assert.Equal(0.6, inv.GetElement(0, 0), 12);
            Assert.Equal(-0.7, inv.GetElement(0, 1), 12);
            Assert.Equal(-0.2, inv.GetElement(1, 0), 12);
            Assert.Equal(0.4, inv.GetElement(1, 1), 12);
        }

        [Fact]
        public void Only_a_square_matrix_has_an_inverse()
        {
            Matrix m = new Matrix(2, 3, null);
            Assert.Throws<CalculationException>(() => m.TryInvert(out Matrix inv, null));
        }
    
        [Fact]
        public void Least_squares_levelling_network_spreads_the_misclosure()
        {
            // A (fixed, 100.000) -> B +1.000, B -> C +2.000, A -> C +3.006; unknowns hB, hC, equal
            // weights. N = A'A = [[2,-1],[-1,2]], A'l = [99, 105.006], so hB = 101.002,
            // hC = 103.004 and each residual v = Ax - l is 0.002, 0.002, -0.002 (6 mm spread).
            Matrix a = new Matrix(3, 2, null);
            a.SetElement(0, 0, 1); a.SetElement(0, 1, 0);
            a.SetElement(1, 0, -1); a.SetElement(1, 1, 1);
            a.SetElement(2, 0, 0); a.SetElement(2, 1, 1);
            Matrix l = new Matrix(3, 1, null);
            l.SetElement(0, 0, 101.000);
            l.SetElement(1, 0, 2.000);
            l.SetElement(2, 0, 103.006);
            Matrix at = a.Transposed();
            Matrix n = at.Multiply(a);
            Assert.True(n.TryInvert(out Matrix q, null));
            Matrix x = q.Multiply(at.Multiply(l));
            Assert.Equal(101.002, x.GetElement(0, 0), 9);
            Assert.Equal(103.004, x.GetElement(1, 0), 9);
            Matrix v = a.Multiply(x);
            Assert.Equal(0.002, v.GetElement(0, 0) - l.GetElement(0, 0), 9);
            Assert.Equal(0.002, v.GetElement(1, 0) - l.GetElement(1, 0), 9);
            Assert.Equal(-0.002, v.GetElement(2, 0) - l.GetElement(2, 0), 9);
        }

        [Fact]
        public void Critical_values_of_the_residual_test()
        {
            // The adjustments' limits (InitializeAdjustment/PrepareAdjustment): alpha in percent over
            // two tails, beta over one. Normal quantiles: 2.5 % -> 1.960, 20 % -> 0.842; the rational
            // approximation is good to 4.5e-4. No tails give 0.
            Assert.Equal(1.960, Matrix.InverseNormalCdf(5d, 2), 3);
            Assert.InRange(Matrix.InverseNormalCdf(20d, 1), 0.8416 - 5e-4, 0.8416 + 5e-4);
            Assert.Equal(0d, Matrix.InverseNormalCdf(5d, 0));
        }
}
}
