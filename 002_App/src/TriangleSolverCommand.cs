/*
 * Solves a triangle from three known values, reports it as text and draws it. Each TriangleVertex
 * holds the angle at that vertex and the length of the side opposite it. Solve chooses the case
 * (three sides, two sides with an angle, or two angles with a side), and the matching SolveFrom
 * method turns the known values into vertex coordinates. CalculateTriangle then derives every
 * side, angle, height, bisector and median from those coordinates. When IsReady, ProcessCore lays
 * the vertices out in a fixed position, names them, and calls WriteReport and DrawTriangle; Solve
 * must run first because it links vertex slots 3 and 4 to slots 0 and 1.
 */
using System;
using Zalsatra.Core.BaseTypes;

public sealed class TriangleSolverCommand : DrawingElement
{
    private readonly TriangleState _state = new TriangleState();

    // ctors
    public TriangleSolverCommand()
    {
    }

    public TriangleState GetState() => _state;

    /// <summary>
    /// Counts vertices whose angle is flagged as input; Solve uses it with CountKnownSides to
    /// choose the case.
    /// </summary>
    public int CountKnownAngles()
    {
        int count = 0;
        for (int i = 0; i < 3; i++)
        {
            if (GetState().GetVertices()[i].IsAngleKnown())
                count++;
        }
        return count;
    }

    public int CountKnownSides()
    {
        int count = 0;
        for (int i = 0; i < 3; i++)
        {
            if (GetState().GetVertices()[i].IsSideKnown())
                count++;
        }
        return count;
    }

    /// <summary>
    /// Shows the message as a warning; most callers show it only when ShouldRender(binding) is
    /// false.
    /// </summary>
    private static void ShowError(string message)
    {
        AppHost.ShowErrorMessage(LogLevel3.Warning, message, null, null, MessageOptions.None);
    }

    // derives sides, angles, heights, bisectors and medians from the vertex positions
    private bool CalculateTriangle()
    {
        TriangleVertex[] vertices = GetState().GetVertices();

        if (!GeometryOps.TryBearingAndDistance(vertices[0].GetPosition(), vertices[1].GetPosition(), out GAngle bearing01, out GDistance side01, CalcOptions.None))
            return false;
        // A side is stored on the vertex opposite it: the distance from 0 to 1 becomes vertex 2's
        // side.
        vertices[2].SetSide(side01);

        if (!GeometryOps.TryBearingAndDistance(vertices[0].GetPosition(), vertices[2].GetPosition(), out GAngle bearing02, out GDistance side02, CalcOptions.None))
            return false;
        vertices[1].SetSide(side02);
        // The angle at a vertex is the difference of the bearings to its two neighbours; the raw
        // difference can be negative or above π and is corrected after all three are set.
        vertices[0].SetAngle(bearing01 - bearing02);

        if (!GeometryOps.TryBearingAndDistance(vertices[1].GetPosition(), vertices[2].GetPosition(), out GAngle bearing12, out GDistance side12, CalcOptions.None))
            return false;
        vertices[0].SetSide(side12);

        if (!GeometryOps.TryBearingAndDistance(vertices[1].GetPosition(), vertices[0].GetPosition(), out GAngle bearing10, out GDistance _, CalcOptions.None))
            return false;
        vertices[1].SetAngle(bearing12 - bearing10);

        if (!GeometryOps.TryBearingAndDistance(vertices[2].GetPosition(), vertices[0].GetPosition(), out GAngle bearing20, out GDistance _, CalcOptions.None))
            return false;
        if (!GeometryOps.TryBearingAndDistance(vertices[2].GetPosition(), vertices[1].GetPosition(), out GAngle bearing21, out GDistance _, CalcOptions.None))
            return false;
        vertices[2].SetAngle(bearing20 - bearing21);

        // After Normalize, an angle above π is replaced by 2π minus it, so a reflex difference
        // becomes the interior angle; for example 300° turns into 60°.
        foreach (TriangleVertex vertex in vertices)
        {
            vertex.SetAngle(vertex.GetAngle().Normalize());
            if ((double)vertex.GetAngle() > Math.PI)
                vertex.SetAngle((GAngle)(2 * Math.PI) - vertex.GetAngle());
        }

        // Positions are read at i + 1 and i + 2, up to index 4, so slots 3 and 4 must already
        // refer to vertices 0 and 1.
        for (int i = 0; i < 3; i++)
        {
            // If a vertex cannot be projected onto the opposite line, its height is set to the
            // default and its bisector and median keep their earlier values.
            if (!GeometryOps.ProjectPointOnLine(this, vertices[i + 1].GetPosition(), vertices[i + 2].GetPosition(), vertices[i].GetPosition(), out GPoint foot, out GDistance height, CalcOptions.None))
            {
                vertices[i].SetHeight(default(GDistance));
                continue;
            }
            vertices[i].SetHeight(height);

            double first = (double)vertices[(i + 1) % 3].GetSide();
            double second = (double)vertices[(i + 2) % 3].GetSide();
            // Bisector 2bc·cos(A/2)/(b + c) and median √(2b² + 2c² − a²)/2, where a is the
            // opposite side and b and c are the other two. Example: all sides 2 and all angles 60°
            // give bisector 8·cos 30°/4 ≈ 1.732 and median √(8 + 8 − 4)/2 ≈ 1.732.
            vertices[i].SetBisector((GDistance)(2d * first * second * Math.Cos((double)vertices[i].GetAngle() / 2d) / (first + second)));
            vertices[i].SetMedian((GDistance)(Math.Sqrt(2d * MathUtil.Square(first) + 2d * MathUtil.Square(second) - MathUtil.Square((double)vertices[i].GetSide())) / 2d));
        }
        // Succeeds only if every vertex has a defined angle and a ready side and height.
        return GetState().IsValid();
    }

    /// <summary>
    /// Places vertex 0 at the origin and vertex 1 at (0, −c); vertex 2 lies offset along that axis
    /// and width across it. Example with sides a = 3, b = 4, c = 5: offset = (16 + 25 − 9)/10 = 3.2
    /// and width = √(16 − 10.24) = 2.4, so vertex 2 is at (−2.4, −3.2), which is 4 from vertex 0
    /// and 3 from vertex 1.
    /// </summary>
    private CalcResult SolveFromThreeSides(KeyBinding2 binding)
    {
        TriangleVertex[] vertices = GetState().GetVertices();
        double sideA = (double)vertices[0].GetSide();
        double sideB = (double)vertices[1].GetSide();
        double sideC = (double)vertices[2].GetSide();

        double offset = (MathUtil.Square(sideB) + MathUtil.Square(sideC) - MathUtil.Square(sideA)) / 2d / sideC;
        double width = MathUtil.Square(sideB) - MathUtil.Square(offset);
        // A width² of zero or less means the sides form no proper triangle; this error is shown
        // only when ShouldRender(binding) is false, while a CalculateTriangle failure always shows
        // it.
        if (width <= 0d)
        {
            if (!ShouldRender(binding))
                ShowError(LocalizedStrings.ResourceString014());
            return CalcResult.Failed;
        }
        width = Math.Sqrt(width);

        vertices[0].GetPosition().SetXValue(0d);
        vertices[0].GetPosition().SetYValue(0d);
        vertices[1].GetPosition().SetXValue(0d);
        vertices[1].GetPosition().SetYValue(-sideC);
        vertices[2].GetPosition().SetXValue(-width);
        vertices[2].GetPosition().SetYValue(-offset);

        if (!CalculateTriangle())
        {
            ShowError(LocalizedStrings.ResourceString014());
            return CalcResult.Failed;
        }
        return CalcResult.Success;
    }

    /// <summary>
    /// Places vertices for two known sides, on vertices firstSide and secondSide, and one known
    /// angle at angleIndex.
    /// </summary>
    private CalcResult SolveFromTwoSides(int firstSide, int secondSide, int angleIndex, KeyBinding2 binding)
    {
        TriangleVertex[] vertices = GetState().GetVertices();

        if (angleIndex == firstSide || angleIndex == secondSide)
        {
            // the known angle lies opposite one of the known sides
            int opposite, other;
            if (angleIndex == firstSide)
            {
                opposite = firstSide;
                other = secondSide;
            }
            else
            {
                opposite = secondSide;
                other = firstSide;
            }

            // remaining ends as the one index that is neither opposite nor other.
            int remaining = -1;
            for (int i = 0; i < 3; i++)
            {
                if (opposite != i && other != i)
                    remaining = i;
            }

            // Law of sines: sin(angle at other) = side(other)/side(opposite)·sin(known angle).
            // Example: sides 3 and 4, with 30° opposite the 4, give sine = 3/4·0.5 = 0.375, about
            // 22°. Above 1 no triangle exists, and the method returns None rather than Failed.
            double sine = (double)vertices[other].GetSide() / (double)vertices[opposite].GetSide() * Math.Sin((double)vertices[angleIndex].GetAngle());
            if (Math.Abs(sine) > 1d)
            {
                if (!ShouldRender(binding))
                    ShowError(LocalizedStrings.ResourceString014());
                return CalcResult.None;
            }

            // Asin gives the acute solution. A flip is requested when that exceeds the known
            // angle, and π minus it is used only when the state's flipped flag is already set.
            vertices[other].SetAngle((GAngle)Math.Asin(sine));
            if ((double)vertices[other].GetAngle() > (double)vertices[angleIndex].GetAngle())
                GetState().SetFlipRequested(true);
            if (GetState().GetIsFlipped())
                vertices[other].SetAngle((GAngle)Math.PI - vertices[other].GetAngle());

            // If the two angles already reach π, there is no room for the third.
            if ((double)(vertices[angleIndex].GetAngle() + vertices[other].GetAngle()) >= Math.PI)
            {
                if (!ShouldRender(binding))
                    ShowError(LocalizedStrings.ResourceString014());
                return CalcResult.Failed;
            }

            // The third angle closes the sum to π. The remaining vertex sits at the origin and the
            // secondSide vertex at distance side(firstSide) on +Y. The firstSide vertex is
            // side(secondSide) away in direction angle + π/2, that is, turned by the remaining
            // angle from the +Y axis.
            vertices[remaining].SetAngle((GAngle)Math.PI - vertices[other].GetAngle() - vertices[angleIndex].GetAngle());
            vertices[remaining].GetPosition().SetXValue(0d);
            vertices[remaining].GetPosition().SetYValue(0d);
            vertices[secondSide].GetPosition().SetXValue(0d);
            vertices[secondSide].GetPosition().SetYValue((double)vertices[firstSide].GetSide());
            vertices[firstSide].GetPosition().SetXValue(vertices[remaining].GetPosition().GetXValue() + (double)vertices[secondSide].GetSide() * Math.Cos((double)(vertices[remaining].GetAngle() + (GAngle)(Math.PI / 2))));
            vertices[firstSide].GetPosition().SetYValue(vertices[remaining].GetPosition().GetYValue() + (double)vertices[secondSide].GetSide() * Math.Sin((double)(vertices[remaining].GetAngle() + (GAngle)(Math.PI / 2))));
        }
        else
        {
            // the known angle lies between the known sides
            vertices[angleIndex].GetPosition().SetXValue(0d);
            vertices[angleIndex].GetPosition().SetYValue(0d);
            vertices[secondSide].GetPosition().SetXValue(0d);
            vertices[secondSide].GetPosition().SetYValue((double)vertices[firstSide].GetSide());
            // Same placement as the other branch, with the known included angle at the origin.
            vertices[firstSide].GetPosition().SetXValue(vertices[angleIndex].GetPosition().GetXValue() + (double)vertices[secondSide].GetSide() * Math.Cos((double)(vertices[angleIndex].GetAngle() + (GAngle)(Math.PI / 2))));
            vertices[firstSide].GetPosition().SetYValue(vertices[angleIndex].GetPosition().GetYValue() + (double)vertices[secondSide].GetSide() * Math.Sin((double)(vertices[angleIndex].GetAngle() + (GAngle)(Math.PI / 2))));
        }

        // Sides and angles are derived from the placed positions here, so the known values are
        // recomputed along with the missing ones.
        if (!CalculateTriangle())
        {
            ShowError(LocalizedStrings.ResourceString014());
            return CalcResult.Failed;
        }
        return CalcResult.Success;
    }

    /// <summary>
    /// True when at least one side is known and sides plus angles number three or more; unlike
    /// Solve, it does not reject three known angles, so three angles with a side count as solvable
    /// here.
    /// </summary>
    public bool IsSolvable()
    {
        int knownSides = 0;
        int knownAngles = 0;
        for (int i = 0; i < 3; i++)
        {
            if (GetState().GetVertices()[i].IsSideKnown())
                knownSides++;
            if (GetState().GetVertices()[i].IsAngleKnown())
                knownAngles++;
        }
        if (knownSides <= 0)
            return false;
        return knownSides + knownAngles >= 3;
    }

    /// <summary>
    /// Expects all three angles set (Solve fills the third) and sideIndex to be the vertex whose
    /// opposite side is known. The law of sines gives the side between vertices sideIndex and
    /// sideIndex + 1 as side(s)·sin(angle at s + 2)/sin(angle at s). Example: side 10 opposite 30°
    /// and 90° at s + 2 give 10·1/0.5 = 20.
    /// </summary>
    private CalcResult SolveFromTwoAngles(int sideIndex, KeyBinding2 binding)
    {
        TriangleVertex[] vertices = GetState().GetVertices();

        vertices[sideIndex].GetPosition().SetXValue(0d);
        vertices[sideIndex].GetPosition().SetYValue(0d);
        double adjacentSide = (double)vertices[sideIndex].GetSide() * Math.Sin((double)vertices[sideIndex + 2].GetAngle()) / Math.Sin((double)vertices[sideIndex].GetAngle());
        vertices[sideIndex + 1].GetPosition().SetXValue(0d);
        vertices[sideIndex + 1].GetPosition().SetYValue(-adjacentSide);
        // Vertex s + 2 is side(s) away from vertex s + 1 in direction angle(s + 1) + π/2; indices
        // up to sideIndex + 2 rely on slots 3 and 4 referring to vertices 0 and 1.
        vertices[sideIndex + 2].GetPosition().SetXValue(vertices[sideIndex + 1].GetPosition().GetXValue() + (double)vertices[sideIndex].GetSide() * Math.Cos((double)(vertices[sideIndex + 1].GetAngle() + (GAngle)(Math.PI / 2))));
        vertices[sideIndex + 2].GetPosition().SetYValue(vertices[sideIndex + 1].GetPosition().GetYValue() + (double)vertices[sideIndex].GetSide() * Math.Sin((double)(vertices[sideIndex + 1].GetAngle() + (GAngle)(Math.PI / 2))));

        if (sideIndex >= 1)
            vertices[sideIndex - 1] = vertices[sideIndex + 2];
        if (sideIndex >= 2)
            vertices[sideIndex - 2] = vertices[sideIndex + 1];

        if (!CalculateTriangle())
        {
            ShowError(LocalizedStrings.ResourceString014());
            return CalcResult.Failed;
        }
        return CalcResult.Success;
    }

    private CalcResult Solve(KeyBinding2 binding)
    {
        // Clears the flip request and gives each vertex a new empty position, so no coordinates
        // remain from an earlier run.
        GetState().SetFlipRequested(false);
        TriangleVertex[] vertices = GetState().GetVertices();

        for (int i = 0; i < 3; i++)
        {
            vertices[i].SetPosition(new GPoint(GDataObject.CreationOptions.Empty));
        }
        // wrap around so that index + 1 and index + 2 stay valid
        vertices[3] = vertices[0];
        vertices[4] = vertices[1];

        int knownSides = CountKnownSides();
        int knownAngles = CountKnownAngles();

        // Fewer than three known values cannot fix a triangle, and three angles fix its shape but
        // not its size, so both end as MissingInput with different messages.
        if (knownSides + knownAngles < 3)
        {
            if (!ShouldRender(binding))
                ShowError(LocalizedStrings.ResourceString057());
            return CalcResult.MissingInput;
        }
        if (knownAngles >= 3)
        {
            if (!ShouldRender(binding))
                ShowError(LocalizedStrings.ResourceString056());
            return CalcResult.MissingInput;
        }
        // Three known sides always lead to the three-sides case, whatever angles are also flagged.
        if (knownSides > 2)
            return SolveFromThreeSides(binding);

        // The total check above ensures at least one known angle here; if two are known, the later
        // index is used.
        if (knownSides == 2)
        {
            int firstSide = -1;
            int secondSide = -1;
            int angleIndex = -1;
            for (int i = 0; i < 3; i++)
            {
                if (vertices[i].IsSideKnown())
                {
                    if (firstSide < 0)
                        firstSide = i;
                    else
                        secondSide = i;
                }
            }
            for (int i = 0; i < 3; i++)
            {
                if (vertices[i].IsAngleKnown())
                    angleIndex = i;
            }
            return SolveFromTwoSides(firstSide, secondSide, angleIndex, binding);
        }

        // The checks above leave exactly one known side when two angles are known.
        if (knownAngles == 2)
        {
            int firstAngle = -1;
            int secondAngle = -1;
            int sideIndex = -1;
            for (int i = 0; i < 3; i++)
            {
                if (vertices[i].IsAngleKnown())
                {
                    if (firstAngle < 0)
                        firstAngle = i;
                    else
                        secondAngle = i;
                }
            }
            if ((double)(vertices[firstAngle].GetAngle() + vertices[secondAngle].GetAngle()) >= Math.PI)
            {
                if (!ShouldRender(binding))
                    ShowError(LocalizedStrings.ResourceString014());
                return CalcResult.Failed;
            }
            // Fills the missing angle so all three are set before SolveFromTwoAngles uses them.
            for (int i = 0; i < 3; i++)
            {
                if (!vertices[i].IsAngleKnown())
                    vertices[i].SetAngle((GAngle)Math.PI - vertices[firstAngle].GetAngle() - vertices[secondAngle].GetAngle());
            }
            for (int i = 0; i < 3; i++)
            {
                if (vertices[i].IsSideKnown())
                    sideIndex = i;
            }
            return SolveFromTwoAngles(sideIndex, binding);
        }

        return CalcResult.MissingInput;
    }

    /// <summary>
    /// Draws the three vertex points and the edges 0–1, 1–2 and 2–0 inside one viewer selection,
    /// and only when IsReady.
    /// </summary>
    private void DrawTriangle()
    {
        if (IsReady())
        {
            TriangleVertex[] vertices = GetState().GetVertices();
            ViewerCommands.BeginSelection();
            for (int i = 0; i < 3; i++)
            {
                ViewerCommands.AddPoint(vertices[i].GetPosition(), ViewerCommands.LabelAlignment.Horizontal, ViewerCommands.LabelPlacement.Default);
                if (i > 0)
                    ViewerCommands.AddLine(vertices[i - 1].GetPosition(), vertices[i].GetPosition(), ViewerCommands.LabelAlignment.Parallel, ViewerCommands.LabelPlacement.Default);
            }
            ViewerCommands.AddLine(vertices[2].GetPosition(), vertices[0].GetPosition(), ViewerCommands.LabelAlignment.Parallel, ViewerCommands.LabelPlacement.Default);
            ViewerCommands.EndSelection();
        }
    }

    // one line of the report: a caption and a value for each of the three vertices
    private string FormatRow(string captions, Func<int, bool> isKnown, Func<int, string> formatValue, int unitKey)
    {
        // The captions string is split into fields: the first three label the vertices, and a
        // fourth, if present, is appended after them.
        TextParser parser = new TextParser();
        parser.SplitFields(captions);
        string row = string.Empty;
        for (int i = 0; i < 3; i++)
        {
            string caption = parser.GetFields()[i];
            // When isKnown is given, a '*' marks values taken from input and a space keeps the
            // other captions aligned.
            if (isKnown != null)
                caption = (isKnown(i) ? '*' : ' ').ToString() + caption;
            // Each value with its unit is padded to the translator's distance width, for the angle
            // row too, so all columns share one width.
            string value = (formatValue(i) + CacheDecoder.LookupString(unitKey)).PadLeft(GetReference().GetTranslator().GetWidth(DataType.Distance));
            row += string.Format(CacheDecoder.LookupString(1405704592), caption, value);
        }
        if (parser.FieldCount() > 3)
            row += parser.GetFields()[3];
        return row;
    }

    /// <summary>
    /// The record is begun before the IsReady check, so a run that is not ready leaves only the
    /// record header.
    /// </summary>
    private void WriteReport()
    {
        GetReference().BeginRecord(Messages.Message234());
        if (!IsReady())
            return;

        TriangleVertex[] vertices = GetState().GetVertices();
        string row;

        // angles
        row = FormatRow(Messages.Message235(), i => vertices[i].IsAngleKnown(), i => GetReference().GetTranslator().Format(vertices[i].GetAngle()), 1405704605);
        GetReference().WriteRaw(row, ActionMode.Normal);

        // sides
        row = FormatRow(Messages.Message241(), i => vertices[i].IsSideKnown(), i => GetReference().GetTranslator().Format(vertices[i].GetSide()), 1405704700);
        GetReference().WriteRaw(row, ActionMode.Normal);

        // heights
        row = FormatRow(Messages.Message237(), null, i => GetReference().GetTranslator().Format(vertices[i].GetHeight()), 1405704700);
        GetReference().WriteRaw(row, ActionMode.Normal);

        // bisectors
        row = FormatRow(Messages.Message239(), null, i => GetReference().GetTranslator().Format(vertices[i].GetBisector()), 1405704700);
        GetReference().WriteRaw(row, ActionMode.Normal);

        // medians
        row = FormatRow(Messages.Message240(), null, i => GetReference().GetTranslator().Format(vertices[i].GetMedian()), 1405704700);
        GetReference().WriteRaw(row, ActionMode.Normal);

        GDistance perimeter = vertices[0].GetSide() + vertices[1].GetSide() + vertices[2].GetSide();
        GetReference().WriteRaw(string.Format(Messages.Message238(), GetReference().GetTranslator().Format(perimeter)), ActionMode.Normal);

        // Area by Heron's formula √(s(s − a)(s − b)(s − c)), with s half the perimeter. Example:
        // sides 3, 4 and 5 give s = 6 and √(6·3·2·1) = 6. If any side is not significant, the area
        // stays 0.
        double halfPerimeter = (double)perimeter / 2d;
        bool incomplete = false;
        foreach (TriangleVertex vertex in vertices)
        {
            if (!vertex.GetSide().IsSignificant())
            {
                incomplete = true;
                break;
            }
        }

        GArea area = new GArea(0d);
        if (!incomplete)
            area = (GArea)Math.Sqrt(halfPerimeter * (double)((GDistance)halfPerimeter - vertices[0].GetSide()) * (double)((GDistance)halfPerimeter - vertices[1].GetSide()) * (double)((GDistance)halfPerimeter - vertices[2].GetSide()));
        GetReference().WriteRaw(string.Format(Messages.Message236(), GetReference().GetTranslator().Format(area)), ActionMode.Normal);
    }

    /// <summary>
    /// The phase comes from Solve; when IsReady, the solver's positions are replaced by a fixed
    /// layout before the report and drawing. Returns true only for Success.
    /// </summary>
    protected override bool ProcessCore(KeyBinding2 binding)
    {
        SetPhase(Solve(binding));
        if (IsReady())
        {
            TriangleVertex[] vertices = GetState().GetVertices();

            // Layout: vertex 0 at the origin, vertex 1 at (0, −side2), and vertex 2 at (−side1·sin
            // A0, −side1·cos A0), which is side1 from vertex 0 at angle A0 from the direction to
            // vertex 1. For sides 3, 4, 5, sin A0 = 0.6 and cos A0 = 0.8 put vertex 2 at (−2.4,
            // −3.2).
            vertices[0].GetPosition().SetPntId(new GPntId(CacheDecoder.LookupString(1405699385)));
            vertices[0].GetPosition().SetXValue(0d);
            vertices[0].GetPosition().SetYValue(0d);

            vertices[1].GetPosition().SetPntId(new GPntId(CacheDecoder.LookupString(1405699377)));
            vertices[1].GetPosition().SetXValue(0d);
            vertices[1].GetPosition().SetYValue(-(double)vertices[2].GetSide());

            vertices[2].GetPosition().SetPntId(new GPntId(CacheDecoder.LookupString(1405704695)));
            vertices[2].GetPosition().SetXValue(-(double)vertices[1].GetSide() * Math.Sin((double)vertices[0].GetAngle()));
            vertices[2].GetPosition().SetYValue(-(double)vertices[1].GetSide() * Math.Cos((double)vertices[0].GetAngle()));

            WriteReport();
            DrawTriangle();
        }
        return GetPhase() == CalcResult.Success;
    }

    /// <summary>
    /// Five vertex slots: three real vertices, plus slots 3 and 4, which stay null until Solve
    /// points them at vertices 0 and 1 for wrap-around indexing.
    /// </summary>
    public sealed class TriangleState
    {
        private bool _flipRequested;
        private bool _isFlipped;
        private readonly TriangleVertex[] _vertices = new TriangleVertex[5];

        // ctors
        public TriangleState()
        {
            for (int i = 0; i < 3; i++)
            {
                GetVertices()[i] = new TriangleVertex();
            }
        }

        public TriangleVertex[] GetVertices() => _vertices;

        /// <summary>
        /// The flip request is set in the two-sides case when the acute angle exceeds the known
        /// one; the flipped flag makes that case use the obtuse angle.
        /// </summary>
        public bool GetFlipRequested() => _flipRequested;
        public void SetFlipRequested(bool value) => _flipRequested = value;

        public bool GetIsFlipped() => _isFlipped;
        public void SetIsFlipped(bool value) => _isFlipped = value;

        public bool IsValid()
        {
            for (int i = 0; i < 3; i++)
            {
                TriangleVertex vertex = GetVertices()[i];
                if (!vertex.GetAngle().IsDefined())
                    return false;
                if (!vertex.GetSide().IsReady())
                    return false;
                if (!vertex.GetHeight().IsReady())
                    return false;
            }
            return true;
        }
    }

    /// <summary>
    /// Per-vertex data: the angle at the vertex, the side opposite it, flags marking which of them
    /// came from input, a position, and the derived height, bisector and median.
    /// </summary>
    public sealed class TriangleVertex
    {
        private GAngle _angle;
        private GDistance _side;
        /// <summary>
        /// Solving overwrites angle and side values but only reads these flags, so they keep
        /// marking the original input.
        /// </summary>
        private bool _angleKnown;
        private bool _sideKnown;
        private GPoint _position = new GPoint(GDataObject.CreationOptions.Empty);
        private GDistance _height;
        private GDistance _bisector;
        private GDistance _median;

        // ctors
        public TriangleVertex()
        {
        }

        public GAngle GetAngle() => _angle;
        public void SetAngle(GAngle value) => _angle = value;

        public GDistance GetSide() => _side;
        public void SetSide(GDistance value) => _side = value;

        public bool IsAngleKnown() => _angleKnown;
        public void SetAngleKnown(bool value) => _angleKnown = value;

        public bool IsSideKnown() => _sideKnown;
        public void SetSideKnown(bool value) => _sideKnown = value;

        public GPoint GetPosition() => _position;
        public void SetPosition(GPoint value) => _position = value;

        public GDistance GetHeight() => _height;
        public void SetHeight(GDistance value) => _height = value;

        public GDistance GetBisector() => _bisector;
        public void SetBisector(GDistance value) => _bisector = value;

        public GDistance GetMedian() => _median;
        public void SetMedian(GDistance value) => _median = value;
    }
}
