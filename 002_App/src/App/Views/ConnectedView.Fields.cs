using System.Globalization;
using Zalsatra.Core.BaseTypes;

namespace App.Views
{
    /// <summary>
    /// Field helpers of the settings dialog, in the style of PageBase.Values: the point panel of
    /// group 401 shows the default prefix, coordinate reductions, point type and origin in the
    /// group's own fields, and the accuracy fields are read back as angles and distances.
    /// </summary>
    public sealed partial class ConnectedView
    {
        private void SetPrefix(ControlGroup group, GNumPrefix prefix)
        {
            SetFieldValue(new ControlBinding(group, ControlNames.Prefix), prefix);
        }

        /// <summary>
        /// Shows a coordinate in the group's X, Y or Z field, picked by the coordinate's type.
        /// </summary>
        private void SetCoordinate(ControlGroup group, GCoordinate coordinate)
        {
            ControlNames part = ControlNames.X;
            if (coordinate.CoordinateKind() == GCoordinate.CoordinateType.TypeY)
            {
                part = ControlNames.Y;
            }
            else if (coordinate.CoordinateKind() == GCoordinate.CoordinateType.TypeZ)
            {
                part = ControlNames.Z;
            }
            SetFieldValue(new ControlBinding(group, part), coordinate);
        }

        private void SetPointType(ControlGroup group, GPntType type)
        {
            SetFieldValue(new ControlBinding(group, ControlNames.Type), type);
        }

        private void SetOrigin(ControlGroup group, GPntOrigin origin)
        {
            SetFieldValue(new ControlBinding(group, ControlNames.Origin), origin);
        }

        /// <summary>
        /// The angle of the field, or an unset angle when it cannot be read (the field is then
        /// marked with an error), as PageBase.ReadAngle does for a group.
        /// </summary>
        private GAngle GetAngle(ControlBinding binding, BuildNode node, ValueFormatter.ParseOptions options)
        {
            GAngle angle;
            TryReadAngle(binding, out angle, node, options);
            return angle;
        }

        /// <summary>
        /// The distance of the field, or an unset distance when it cannot be read, as
        /// PageBase.ReadDistance does for a group.
        /// </summary>
        private GDistance GetDistance(ControlBinding binding, ValueFormatter.ParseOptions options, BuildNode node)
        {
            GDistance distance;
            TryReadDistance(binding, out distance, node, options);
            return distance;
        }

        /// <summary>
        /// Puts a button's own caption (its text in the dialog's binding table) back on it; the
        /// path buttons are reset so before they are relabelled for an assigned path.
        /// </summary>
        private void SetTxtToButton(ControlBinding button)
        {
            SetText(button, connectionTable.GetText(button));
        }

        /// <summary>
        /// Shows a number setting (a digit count, a threshold) in a field as plain invariant text.
        /// </summary>
        private void SetNumberItem(ControlBinding field, double value)
        {
            SetText(field, value.ToString(CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// Shows a number with the given count of decimals, as PageBase.SetNumber does.
        /// </summary>
        private void SetNumberItem(ControlBinding field, double value, int decimals)
        {
            SetNumber(field, value, decimals);
        }
    }
}
