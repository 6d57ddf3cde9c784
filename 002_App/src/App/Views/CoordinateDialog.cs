using System.Globalization;
using System.Text;

namespace App.Views
{
    /// <summary>
    /// The key figures of a calibration transform (TransformEditorWindow's show-key button): its
    /// kind and the last fit's pair count, rotation, scales and standard error, one per line. The
    /// first commit opens this dialog but holds neither its code nor its markup; this is its
    /// plainest working form.
    /// </summary>
    public sealed class CoordinateDialog : TransformTextDialog
    {
        protected override string Describe(CalibrationTransform value)
        {
            StringBuilder text = new StringBuilder();
            text.AppendLine(value.transformKind.ToString());
            text.AppendLine(value.fitResult.Count.ToString(CultureInfo.CurrentCulture));
            text.AppendLine(value.fitResult.Rotation.ToString(CultureInfo.CurrentCulture));
            text.AppendLine(value.fitResult.ScaleX.ToString(CultureInfo.CurrentCulture));
            text.AppendLine(value.fitResult.ScaleY.ToString(CultureInfo.CurrentCulture));
            text.Append(value.fitResult.StandardError.ToString(CultureInfo.CurrentCulture));
            return text.ToString();
        }
    }
}
