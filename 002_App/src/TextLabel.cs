/*
 * Turns a text label into command text appended to a StringBuilder. The label is held as a box
 * between a start and an end point, with alignment flags, a text and a point style. Render picks
 * one of two paths: a single command from RenderSingle, or RenderLines when the text holds a
 * looked-up marker string, which renders one clone per line, each with its own id and vertical
 * slot. RenderSingle calls its Append helpers in a fixed order, so the output fields always follow
 * that order. The alignment flags decide both the placement codes and the second point that is
 * written.
 */
using System;
using System.Linq;
using System.Text;

public sealed class TextLabel : MapElement
{
    public TextLabel(int id, DrawContext2 context)
        :base(id, context)
    {

    }

    /// <summary>
    /// Tested bitwise. When both Right and Left, or both Top and Bottom, are set, the branches
    /// below let Right and Top win.
    /// </summary>
    private AlignmentFlags alignment;
    public AlignmentFlags GetAlignment()
    {
        return alignment;
    }

    public void SetAlignment(AlignmentFlags value)
    {
        alignment = value;
    }

    private string text;
    public string GetText()
    {
        return text;
    }

    public void SetText(string value)
    {
        text = value;
    }

    private Zalsatra.Core.BaseTypes.GPoint startPoint;
    public Zalsatra.Core.BaseTypes.GPoint GetStartPoint()
    {
        return startPoint;
    }

    public void SetStartPoint(Zalsatra.Core.BaseTypes.GPoint value)
    {
        startPoint = value;
    }

    private Zalsatra.Core.BaseTypes.GPoint endPoint;
    public Zalsatra.Core.BaseTypes.GPoint GetEndPoint()
    {
        return endPoint;
    }

    public void SetEndPoint(Zalsatra.Core.BaseTypes.GPoint value)
    {
        endPoint = value;
    }

    private IPointMeasure style;
    public IPointMeasure GetStyle()
    {
        return style;
    }

    public void SetStyle(IPointMeasure value)
    {
        style = value;
    }

    protected override string ElementName()
    {
        return CacheDecoder.LookupString(1405690798);
    }

    /// <summary>
    /// Builds a new label with the given id on the same draw context. The style is passed on as the
    /// same object, so both labels share it, while each point goes through GetTypedItem.
    /// </summary>
    public TextLabel Clone(int id)
    {
        TextLabel clone = new TextLabel(id, GetDrawContext());
        clone.SetText(GetText());
        clone.SetAlignment(GetAlignment());
  
        clone.SetStartPoint(GetStartPoint().GetTypedItem());
        clone.SetEndPoint(GetEndPoint().GetTypedItem());
        clone.SetLayer(GetLayer());
        clone.SetStyle(GetStyle());
        return clone;

    }

    /// <summary>
    /// Maps alignment to two numeric codes. Left|Top gives horizontal 0 and vertical 3;
    /// Right|Bottom gives 2 and 0; no flags gives 1 and 2, which become 4 with no vertical code.
    /// </summary>
    public void AppendPlacement(ImportOptions2 options, StringBuilder sb)
    {
        int horizontal = -1;
        int vertical = -1;
        if ((GetAlignment() & AlignmentFlags.Right) != 0)
        {
            horizontal = 2;
        }
        else if((GetAlignment() & AlignmentFlags.Left) != 0)
        {
            horizontal = 0;
        }
        else
        {
            horizontal = 1;
        }

        if ((GetAlignment() & AlignmentFlags.Top) != 0)
        {
            vertical = 3;
        }
        else if ((GetAlignment() & AlignmentFlags.Bottom) != 0)
        {
            vertical = 0;
        }
        else
        {
            vertical = 2;
        }

        if (horizontal == 1 && vertical == 2)
        {
            horizontal = 4;
            vertical = -1;
        }

        // A horizontal code of 0 and a vertical code of -1 are not written, so a left-aligned
        // label has no horizontal field and a fully centred one carries only the code 4.
        if (horizontal != 0)
            sb.Append(string.Format(CacheDecoder.LookupString(1405975172), horizontal));
        if (vertical >= 0)
            sb.Append(string.Format(CacheDecoder.LookupString(1405975189), vertical));
    }

    public void AppendFontFace(ImportOptions2 options, StringBuilder sb)
    {
        // The font field is written only when the style names a non-blank font.
        if (!String.IsNullOrWhiteSpace(GetStyle().GetFontName()))
        {
            sb.Append(CacheDecoder.LookupString(1405717968) + GetStyle().GetFontName() + CacheDecoder.LookupString(1405699715));
        }
    }

    /// <summary>
    /// A positive Y from the measure is used as the size; zero or negative falls back to the
    /// mapping's default height, so Y 0 with a default of 2.5 gives 2.5.
    /// </summary>
    public static double GetEffectiveSize(ImportOptions2 options, IPointMeasure measure)
    {
        if (measure.GetY() > 0)
            return measure.GetY();
        else
            return options.GetMapping().GetDefaultHeight();
    }

    public void AppendSizeInfo(ImportOptions2 options, StringBuilder sb)
    {
        // The style's X goes first, then the effective height from GetEffectiveSize.
        sb.Append(String.Format(CacheDecoder.LookupString(1405975270), GetStyle().GetX()));
        sb.Append(string.Format(CacheDecoder.LookupString(1405975287), GetEffectiveSize(options, GetStyle())));
    }

    public void AppendText(ImportOptions2 options, StringBuilder sb)
    {
        sb.Append(CacheDecoder.LookupString(1405717814) + GetText() + CacheDecoder.LookupString(1405699715));
    }

    private StringBuilder RenderLines(ImportOptions2 options)
    {
        StringBuilder sb = new StringBuilder();
        // Replaces one looked-up string with another, turns each '\r' into '\n' and splits on
        // '\n'. Empty pieces are kept and still take a slot.
        var lines = GetText().Replace(CacheDecoder.LookupString(1405699715), CacheDecoder.LookupString(1405749228)).Replace('\r', '\n').Split(new char[] { '\n' });
        if (lines.Length > 0)
        {
            // The line spacing is 1.5 times the style's X, made negative so that successive lines
            // move down in Y; an X of 2 gives a step of -3.
            double lineStep = -GetStyle().GetX() * 1.5;
            double startY;
            // Example: 3 lines, step -3, midpoint Y 10 gives startY 14.5 and lines at 14.5, 11.5,
            // 8.5, centring the block on the midpoint. A top-aligned line hangs from its clone's
            // end, one step below the clone's start, so the first line's end lies on the top edge;
            // a bottom-aligned line sits on its clone's start, so the last line's start lies on
            // the bottom edge.
            if ((GetAlignment() & AlignmentFlags.VerticalCenter) != 0)
                startY = (GetStartPoint().GetCoordinateB() + GetEndPoint().GetCoordinateB()) / 2.0 - lines.Length/2.0 * lineStep;
            else if ((GetAlignment() & AlignmentFlags.Top) != 0)
                startY = GetEndPoint().GetCoordinateB() - lineStep;
            else
                startY = GetStartPoint().GetCoordinateB() - (lines.Length - 1) * lineStep;

            // Each line is a clone with a fresh id from options.Records.NextId, keeping the
            // alignment and X. Its start Y is set to its slot and its end Y one step further, so
            // RenderSingle on the clone places the line inside that slot.
            for (int i = 0; i < lines.Length; i++)
            {
                var line = Clone(options.Records.NextId());
                line.SetText(lines[i]);
                line.GetStartPoint().SetYValue(startY + i * lineStep);
                line.GetEndPoint().SetYValue(line.GetStartPoint().GetCoordinateB() + lineStep);
                sb.Append(line.RenderSingle(options));
            }
        }
        return sb;
    }
    private StringBuilder RenderSingle(ImportOptions2 options)
    {

        StringBuilder sb = CreateCommand();
        AppendFontFace(options, sb);
        GetDrawContext().AppendSettings(options, sb);
        AppendCommonAttributes(options, sb);
        AppendPlacement(options, sb);

        // The first point, index 0, is taken from the start point.
        Zalsatra.Core.BaseTypes.GPoint point = GetStartPoint().GetTypedItem();
        AppendPoint(options, sb, point, 0);

        // The second point, index 1, is the anchor. Its X is one unit inside the end X for right,
        // one unit inside the start X for left, and otherwise the midpoint; start X 10 and end X
        // 30 give 29, 11 or 20.
        if ((GetAlignment() & AlignmentFlags.Right) != 0)
            point.SetXValue(GetEndPoint().GetCoordinateA() - 1);
        else if ((GetAlignment() & AlignmentFlags.Left) != 0)
            point.SetXValue(GetStartPoint().GetCoordinateA() + 1);
        else
            point.SetXValue((GetStartPoint().GetCoordinateA() + GetEndPoint().GetCoordinateA()) * 0.5);

        // The anchor's Y is the end Y for top, the start Y for bottom, and otherwise the midpoint
        // of the two.
        if ((GetAlignment() & AlignmentFlags.Top) != 0)
            point.SetYValue(GetEndPoint().GetCoordinateB());
        else if ((GetAlignment() & AlignmentFlags.Bottom) != 0)
            point.SetYValue(GetStartPoint().GetCoordinateB());
        else
            point.SetYValue((GetStartPoint().GetCoordinateB() + GetEndPoint().GetCoordinateB()) * 0.5);

        AppendPoint(options, sb, point, 1);

        AppendSizeInfo(options, sb);
        AppendText(options, sb);
        if (GetStyle() != null)
            GetStyle().GetKind();
        return sb;
    }

    public StringBuilder Render(ImportOptions2 options)
    {
        // Text that contains the looked-up marker is split into one command per line; any other
        // text becomes a single command.
        if (GetText().Contains(CacheDecoder.LookupString(1405749228)))
            return RenderLines(options);
        else
            return RenderSingle(options);
    }
}
