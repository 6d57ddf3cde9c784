using System.Globalization;
using System.Text;
using Zalsatra.Core.BaseTypes;

namespace App.Views
{
    /// <summary>
    /// The point pairs of a calibration transform (TransformEditorWindow's details button): each
    /// pair's measured point and the point it is fitted to, id and coordinates, one pair per line.
    /// The first commit opens this dialog but holds neither its code nor its markup; this is its
    /// plainest working form.
    /// </summary>
    public sealed class PointDetailsDialog : TransformTextDialog
    {
        protected override string Describe(CalibrationTransform value)
        {
            ValueFormatter formatter = GeometryFactory.GetFormatter();
            StringBuilder text = new StringBuilder();
            for (int i = 0; i < value.GetPointCount(); i++)
            {
                text.AppendLine(DescribePoint(formatter, value.GetMeasuredPoint(i)) + "\t" + DescribePoint(formatter, value.GetOffsetPoint(i)));
            }
            return text.ToString();
        }

        private static string DescribePoint(ValueFormatter formatter, GPoint point)
        {
            if (point == null)
            {
                return string.Empty;
            }
            return formatter.Format(point.PntId(), ValueFormatter.FormatOptions.Standard) + "\t"
                + point.GetCoordinateA().ToString() + "\t" + point.GetCoordinateB().ToString();
        }
    }
}
