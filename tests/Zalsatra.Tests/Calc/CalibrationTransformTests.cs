using Xunit;
using Zalsatra.Core.BaseTypes;

namespace Zalsatra.Tests.Calc
{
    [Collection("Calc")]
    public class CalibrationTransformTests
    {
        private static GPoint Pt(long id, double x, double y)
        {
            GPoint p = new GPoint(GDataObject.CreationOptions.None);
            p.SetPntId(new GPntId(id));
            p.SetXValue(x);
            p.SetYValue(y);
            return p;
        }

        private static CalibrationTransform Fit(TransformKind kind, params double[] pairs)
        {
            CalibrationTransform t = new CalibrationTransform();
            t.transformKind = kind;
            for (int i = 0; i < pairs.Length; i += 4)
            {
                t.UpsertPoint(Pt(i + 1, pairs[i + 2], pairs[i + 3]), Pt(i + 1, pairs[i], pairs[i + 1]), -1);
            }
            return t;
        }

        [Fact]
        public void Similarity_from_two_pairs_turns_scales_and_shifts()
        {
            // (0,0)->(100,200) and (10,0)->(100,220): scale 2, turned by 90 degrees.
            // (5,5) goes to (100 - 2*5, 200 + 2*5) = (90, 210).
            CalibrationTransform t = Fit(TransformKind.XF_ISOTROPIC, 0, 0, 100, 200, 10, 0, 100, 220);
            Assert.True(t.Calculate(null));
            GPoint p = t.TransformPoint((IFullPointRecord)Pt(9, 5, 5), CalcOptions.None);
            Assert.Equal(90d, p.GetXValue(), 9);
            Assert.Equal(210d, p.GetYValue(), 9);
            // The inverse option carries the target point back.
            GPoint back = t.TransformPoint((IFullPointRecord)Pt(9, 90, 210), CalcOptions.AVLB_XP_ABPREC_SMALLUEXP);
            Assert.Equal(5d, back.GetXValue(), 9);
            Assert.Equal(5d, back.GetYValue(), 9);
        }

        [Fact]
        public void Identity_kind_keeps_the_scale_at_one()
        {
            // Targets twice as far apart as the sources: the rigid fit keeps scale 1 and centres the
            // pair, so (0,0) lands at (100 - 5, 200) and (10,0) at (100 + 5, 200).
            CalibrationTransform t = Fit(TransformKind.XF_IDENT, 0, 0, 90, 200, 10, 0, 110, 200);
            Assert.True(t.Calculate(null));
            GPoint p = t.TransformPoint((IFullPointRecord)Pt(9, 0, 0), CalcOptions.None);
            Assert.Equal(95d, p.GetXValue(), 9);
            Assert.Equal(200d, p.GetYValue(), 9);
            // Residual of the first pair: target 90 - transformed 95 = -5.
            Assert.Equal(-5d, t.points[0].DifferencePoint.GetXValue(), 9);
        }

        [Fact]
        public void Affine_fit_of_a_distorted_square_spreads_the_misfit()
        {
            // Unit square onto itself with the corner (1,1) moved by 0.04 in X. The bilinear misfit
            // 0.04*xy leaves residuals +-0.01 at the corners; m0 = sqrt(4*0.0001 / (8 - 6)).
            CalibrationTransform t = Fit(TransformKind.XF_AFFINITY,
                0, 0, 0, 0,
                1, 0, 1, 0,
                1, 1, 1.04, 1,
                0, 1, 0, 1);
            Assert.True(t.Calculate(null));
            Assert.Equal(0.01, t.points[0].DifferencePoint.GetXValue(), 9);
            Assert.Equal(-0.01, t.points[1].DifferencePoint.GetXValue(), 9);
            Assert.Equal(0.01, t.points[2].DifferencePoint.GetXValue(), 9);
            Assert.Equal(-0.01, t.points[3].DifferencePoint.GetXValue(), 9);
            Assert.Equal(0d, t.points[2].DifferencePoint.GetYValue(), 9);
            Assert.Equal(System.Math.Sqrt(0.0002), t.fitResult.StandardError, 9);
        }

        [Fact]
        public void Too_few_pairs_leave_the_transform_invalid()
        {
            CalibrationTransform t = Fit(TransformKind.XF_AFFINITY, 0, 0, 0, 0, 1, 0, 1, 0);
            Assert.False(t.CanCalculate());
            Assert.False(t.Calculate(null));
            Assert.False(t.IsTransformValid());
            Assert.Null(t.TransformPoint((IFullPointRecord)Pt(9, 1, 1), CalcOptions.None));
        }

        [Fact]
        public void Kind_names_read_back_and_unknown_ones_give_none()
        {
            Assert.Equal(TransformKind.XF_AFFINITY, CalibrationTransform.ParseTransformKind(CalibrationTransform.FormatTransformKind(TransformKind.XF_AFFINITY)));
            Assert.Equal(TransformKind.XF_NONE, CalibrationTransform.ParseTransformKind("helmert"));
        }
    }
}
