/*
 * Computes a bend at corner Anchors[1] between the legs toward Anchors[0] and Anchors[2], with
 * transitions on both sides when Offset is nonzero. ComputeBend fills a BendParameters object in
 * place. It takes the side and angles from the two leg bearings and places five new points by
 * offsetting along and across each leg with TryOffsetPoint. It then writes a table to a new
 * PointRecorder and draws the figure with DrawBend. Every degenerate case returns false before
 * anything is written or drawn.
 */
using System;
using Zalsatra.Core.BaseTypes;

internal sealed
class BendCalculator: DrawingElement
{
    /// <summary>
    /// Holds one ComputeBend call: the caller sets Anchors, Radius and Offset, and the remaining
    /// fields are results written by ComputeBend.
    /// </summary>
    internal sealed
    class BendParameters
    {
        internal
        GPoint[] Anchors = new
          GPoint[3];

        internal
        GPoint[] Points = new
          GPoint[5];

        /// <summary>
        /// Input radius; ComputeBend multiplies it in place by the side sign, so after a call it is
        /// negative when the normalized bearing difference exceeded π, and the report shows that
        /// signed value.
        /// </summary>
        internal
        GDistance Radius;

        internal
        GAngle BendAngle;

        internal
        GAngle ExteriorAngle, InteriorAngle;

        internal
        GDistance OuterLength, InnerLength, CircularArcLength;

        internal
        bool HasTransitions;

        internal
        GDistance Offset;

        internal
        GDistance TransitionLength;

        /// <summary>
        /// Written only by the Fresnel call on the transition path; without transitions they keep
        /// what they held, 0 on a new object, and still feed t2 and the point offsets.
        /// </summary>
        internal
        double ArcOffsetX, ArcOffsetY;

        internal
        GAngle HalfAngle;

        internal
        GDistance TotalLength;

        public
        BendParameters()
        {
        }
    }

    public
    BendCalculator()
    {
    }

    /// <summary>
    /// Returns origin plus along times the unit vector toward target plus across times the
    /// perpendicular (-uy, ux). For origin (0,0), target (10,0), along 3 and across 2 the result is
    /// (3,2). Returns false and leaves result unchanged when the points coincide within 1e-8.
    /// </summary>
    private
    bool TryOffsetPoint(GPoint origin, GPoint target, double along,
      double across, GPoint result)
    {
        double dx = (double) target.GetCoordinateA() -
          (double) origin.GetCoordinateA();

        double dy = (double) target.GetCoordinateB() -
          (double) origin.GetCoordinateB();

        double length = Math.Sqrt(
          MathUtil.Square(dx) + MathUtil.Square(dy));

        if (MathUtil.IsWithinTolerance(length, 0, 1e-8))
            return false;

        double ux = dx / length;
        double uy = dy / length;

        result.SetXValue((double) origin.GetCoordinateA() +
          ux * along - uy * across);

        result.SetYValue((double) origin.GetCoordinateB() +
          ux * across + uy * along);

        return true;
    }

    /// <summary>
    /// Draws the figure as one selection: the legs from the corner to Points[0] and Points[4], all
    /// five points, the segments 0–1 and 3–4 and the triangle 1–2–3; Points must already be filled
    /// by ComputeBend.
    /// </summary>
    private
    void DrawBend(BendParameters P)
    {
        ViewerCommands.BeginSelection();

        ViewerCommands.AddLine(P.Anchors[1],
           P.Points[0],
          ViewerCommands.LabelAlignment.Default,
          ViewerCommands.LabelPlacement.Default);

        ViewerCommands.AddLine(P.Anchors[1],
           P.Points[4],
          ViewerCommands.LabelAlignment.Default,
          ViewerCommands.LabelPlacement.Default);

        ViewerCommands.AddPointsBatch(P.Points,
          ViewerCommands.LabelAlignment.Default,
          ViewerCommands.LabelPlacement.Default);

        ViewerCommands.AddLine(P.Points[0],
           P.Points[1],
          ViewerCommands.LabelAlignment.Start,
          ViewerCommands.LabelPlacement.Default);

        ViewerCommands.AddTriangle(P.Points[1], P.Points[2], P.Points[3],
          ViewerCommands.LabelAlignment.Middle,
          ViewerCommands.LabelPlacement.Default);

        ViewerCommands.AddLine(P.Points[3],
           P.Points[4],
          ViewerCommands.LabelAlignment.Start,
          ViewerCommands.LabelPlacement.Default);

        ViewerCommands.EndSelection();
    }

    internal
    bool ComputeBend(BendParameters P)
    {
        for (int j=0; j<P.Points.Length; j++)
        {
            P.Points[j] = new GPoint(GDataObject.CreationOptions.None);
            P.Points[j].SetPntId(new GPntId(j + 1));
        }

        if ((double) P.Offset != 0)
            P.HasTransitions = true;
        else
            P.HasTransitions = false;

        SetPhase(DrawingElement.CalcResult.Calculating);

        GAngle a1, a3;

        if (!GeometryOps.TryBearing(P.Anchors[1],
             P.Anchors[0], out a1, CalcOptions.None))
            return false;

        if (!GeometryOps.TryBearing(P.Anchors[1],
             P.Anchors[2], out a3, CalcOptions.None))
            return false;

        // A normalized difference of 90° keeps d = π/2 with s = 1, while 270° gives d = 2π − 3π/2
        // = π/2 with s = −1, so BendAngle never exceeds π and the side lives only in the signs of
        // Radius and Offset.
        GAngle d = (a1 - a3).Normalize();

        int s = 1;

        if ((double) d > Math.PI)
        {
            s = -1;
            d = (GAngle) (2 * Math.PI) - d;
        }

        P.Radius = (GDistance) ((double) P.Radius * s);

        P.Offset = (GDistance) ((double) P.Offset * s);

        P.BendAngle = d;

        if (P.HasTransitions)
        {
            // TransitionLength = Offset² / |Radius|, for example 30² / 200 = 4.5, and HalfAngle = 4.5 /
            // 200 / 2 = 0.01125 rad.
            P.TransitionLength = (GDistance) Math.Abs(
              MathUtil.Square((double) P.Offset) / (double) P.Radius);

            P.HalfAngle = (GAngle) ((double) P.TransitionLength /
              Math.Abs((double) P.Radius) / 2);

            AlignmentCalculator.ComputeFresnelIntegrals(
              (double) P.Offset, (double) P.TransitionLength,
              out P.ArcOffsetX, out P.ArcOffsetY);
        }
        else
        {
            P.TransitionLength = (GDistance) 0;
            P.HalfAngle = (GAngle) 0;
        }

        P.ExteriorAngle = (GAngle) Math.PI - P.BendAngle;

        // InteriorAngle removes HalfAngle twice, once per transition; with BendAngle π/2 and no
        // transitions both angles are π/2.
        P.InteriorAngle = P.ExteriorAngle -
          (GAngle) (2 * (double) P.HalfAngle);

        double cos1 = Math.Cos(
          (double) P.InteriorAngle / 2);

        // A cosine near zero means InteriorAngle is near π, where the tangent is unbounded.
        if (MathUtil.IsWithinTolerance(cos1, 0, 1e-8))
            return false;

        GAngle tangent = (GAngle) Math.Abs(
          (double) P.Radius * Math.Sin(
          (double) P.InteriorAngle / 2) / cos1);

        double cos2 = Math.Cos(
          (double) P.ExteriorAngle / 2);

        // ExteriorAngle near π means BendAngle near 0, with the legs lying on each other; cos3
        // repeats this test for t2.
        if (MathUtil.IsWithinTolerance(cos2, 0, 1e-8))
            return false;

        // Worked case R = 100, no transitions, angles π/2: tangent = 100, t1 = 100 · cos(π/4) /
        // cos(π/4) = 100, t2 = 0.
        double t1 = (double) tangent * Math.Cos(
          (double) P.InteriorAngle / 2) / cos2;

        double cos3 = Math.Cos(
          (double) P.ExteriorAngle / 2);

        if (MathUtil.IsWithinTolerance(cos3, 0, 1e-8))
            return false;

        double t2 = Math.Abs(P.ArcOffsetY) * Math.Sin(
          (double) P.ExteriorAngle / 2) / cos3;

        // Points[0] and Points[4] lie on the legs at t1 + t2 + ArcOffsetX from the corner, 100 in
        // the worked case.
        if (!TryOffsetPoint(
          P.Anchors[1], P.Anchors[0], t1 + t2 + P.ArcOffsetX,
          0, P.Points[0]))
        {
            return false;
        }

        if (!TryOffsetPoint(
          P.Anchors[1], P.Anchors[2], t1 + t2 + P.ArcOffsetX,
          0, P.Points[4]))
        {
            return false;
        }

        // Points[1] and Points[3] sit t1 + t2 along each leg and ArcOffsetY to the side with
        // opposite signs, mirroring each other across the bisector.
        if (!TryOffsetPoint(
          P.Anchors[1], P.Anchors[0], t1 + t2,
          -P.ArcOffsetY, P.Points[1]))
        {
            return false;
        }

        if (!TryOffsetPoint(
          P.Anchors[1], P.Anchors[2], t1 + t2,
          P.ArcOffsetY, P.Points[3]))
        {
            return false;
        }

        double cos4 = Math.Cos(
          (double) P.HalfAngle);

        if (MathUtil.IsWithinTolerance(cos4, 0, 1e-8))
            return false;

        // k = R · cos(HalfAngle) / cos(ExteriorAngle/2) − R; in the worked case k = 141.42 − 100 =
        // 41.42, so k_Circ = y_Circ = 29.29 and Points[2] lies 29.29 along leg 0 and 29.29 to its
        // side.
        double k = cos4 * ((double) P.Radius /
          Math.Cos((double) P.ExteriorAngle / 2) -
          (double) P.Radius / cos4);

        double k_Circ = Math.Abs(
          k * Math.Sin((double) P.ExteriorAngle / 2));

        double y_Circ = k *
          Math.Cos((double) P.ExteriorAngle / 2);

        if (!TryOffsetPoint(
          P.Anchors[1], P.Anchors[0], k_Circ + t2,
          -y_Circ - P.ArcOffsetY, P.Points[2]))
        {
            return false;
        }

        // OuterLength is the corner-to-Points[2] distance, 41.42 in the worked case; InnerLength
        // is the corner-to-Points[0] distance, 100.
        GeometryOps.TryDistance(P.Anchors[1],
           P.Points[2], out P.OuterLength);

        GeometryOps.TryDistance(P.Anchors[1],
           P.Points[0], out P.InnerLength);

        // CircularArcLength is only the circular arc length |R|·InteriorAngle. TotalLength adds both
        // spirals.
        P.CircularArcLength = (GDistance) (Math.Abs(
          (double) P.Radius) *
          (double) P.InteriorAngle);

        P.TotalLength = P.CircularArcLength +
          (GDistance) (2 * (double) P.TransitionLength);

        // From here on the call writes output: a new PointRecorder becomes the reference, is
        // upserted, and receives a heading and the table.
        SetReference(new PointRecorder());

        ItemRegistry.Upsert(GetReference());

        GetReference().WriteWithFlags(TableResources.qrs(),
          ActionMode.Heading);

        TextTable al = new TextTable();

        al.AddEntry(TableResources.qro(),
          GetReference().GetTranslator().Format(P.Radius),
          DataType.Distance, CellFlags.Exact);

        // Offset, InteriorAngle, HalfAngle, TransitionLength and TotalLength rows appear only with
        // transitions.
        if (P.HasTransitions)
        {
            al.AddEntry(TableResources.qru(),
              GetReference().GetTranslator().Format(P.Offset),
              DataType.Distance, CellFlags.Exact);
        }

        al.AddEntry(TableResources.qrw(),
          GetReference().GetTranslator().Format(P.OuterLength),
          DataType.Distance, CellFlags.Exact);

        al.AddEntry(TableResources.qrq(),
          GetReference().GetTranslator().Format(P.InnerLength),
          DataType.Distance, CellFlags.Exact);

        al.AddEntry(TableResources.qrl(),
          GetReference().GetTranslator().Format(P.ExteriorAngle),
          DataType.Angle, CellFlags.Exact);

        if (P.HasTransitions)
        {
            al.AddEntry(TableResources.qrm(),
              GetReference().GetTranslator().Format(P.InteriorAngle),
              DataType.Angle, CellFlags.Exact);

            al.AddEntry(TableResources.qrr(),
              GetReference().GetTranslator().Format(P.HalfAngle),
              DataType.Angle, CellFlags.Exact);
        }

        al.AddEntry(TableResources.qrn(),
          GetReference().GetTranslator().Format(P.CircularArcLength),
          DataType.Distance, CellFlags.Exact);

        if (P.HasTransitions)
        {
            al.AddEntry(TableResources.qrt(),
              GetReference().GetTranslator().Format(P.TransitionLength),
              DataType.Distance, CellFlags.Exact);

            al.AddEntry(TableResources.qrv(),
              GetReference().GetTranslator().Format(P.TotalLength),
              DataType.Distance, CellFlags.Exact);
        }

        GetReference().ApplyLayout(al, FormatOptions.None);

        GetReference().WriteBlankLines(1);

        // Drawing follows the report and the phase becomes Completed only afterwards; earlier
        // false returns leave it at Calculating.
        DrawBend(P);

        SetPhase(DrawingElement.CalcResult.Completed);

        return true;
    }
}
