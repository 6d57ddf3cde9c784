/// <summary>
/// Holds layout numbers and a visibility flag as plain internal fields on top of PointRecord3; no
/// code here reads, checks or limits them.
/// </summary>
internal sealed class LayoutSettings : PointRecord3
{
    internal int Rows;
    internal int Columns;
    internal int Margin;
    internal int Padding;
    internal int Spacing;
    internal int Count;
    internal bool Visible;
    internal double Scale;
    internal double OffsetX;
    internal double OffsetY;
    internal double Width;
    internal double Height;
    internal double Angle;
    internal double Opacity;
    internal double Tolerance;
    internal int Level;
}
