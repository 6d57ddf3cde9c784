using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using Zalsatra.Core.BaseTypes;
using Zalsatra.Core.Io;

/// <summary>
/// The volume document of VolumeCalculatorPage: its points (Points), the triangles over them (Triangles),
/// the input (Input: a description and the reference height) and the result (LastResult: volume and area
/// of the prisms between the triangles and the reference height). The members carry the names
/// the page calls.
/// </summary>
public sealed class DocumentModel : DrawingElement
{
    /// <summary>
    /// One triangle of the surface: its three corner points (Corners), shown as three point ids.
    /// </summary>
    public sealed class TriangleRecord : PointRecord5
    {
        public GPoint[] Corners = new GPoint[3];

        public TriangleRecord()
        {
        }

        public override object ReadValue(ColumnKind column)
        {
            switch (column)
            {
                case ColumnKind.PntId:
                    return Corners[0]?.PntId();
                case ColumnKind.PntId2:
                    return Corners[1]?.PntId();
                case ColumnKind.PntId3:
                    return Corners[2]?.PntId();
                default:
                    return base.ReadValue(column);
            }
        }
    }

    /// <summary>
    /// The page's input: a description (GetDescription/SetDescription) and the reference height (GetReferenceHeight/SetReferenceHeight) the volume is
    /// taken against.
    /// </summary>
    public sealed class Settings
    {
        private string description = string.Empty;
        private GHeight reference = new GHeight();

        public string GetDescription()
        {
            return description;
        }

        public void SetDescription(string value)
        {
            description = value ?? string.Empty;
        }

        public GHeight GetReferenceHeight()
        {
            return reference;
        }

        public void SetReferenceHeight(GHeight value)
        {
            reference = value;
        }
    }

    /// <summary>
    /// The last result: volume (GetVolume) and plan area (GetArea).
    /// </summary>
    public sealed class Result
    {
        internal GVolume volume = new GVolume(0d);
        internal GArea area = new GArea(0d);

        public GVolume GetVolume()
        {
            return volume;
        }

        public GArea GetArea()
        {
            return area;
        }
    }

    public readonly EntryCollection Points = new EntryCollection();

    public readonly EntryCollection Triangles = new EntryCollection();

    public readonly Settings Input = new Settings();

    public readonly Result LastResult = new Result();

    // The file the document was last opened from or saved to (Reload reloads it).
    private GPathName path;

    public DocumentModel()
    {
    }

    /// <summary>
    /// Adds a triangle to the list.
    /// </summary>
    public void AddTriangle(TriangleRecord triangle)
    {
        Triangles.InsertEntry(triangle, -1);
    }

    /// <summary>
    /// Removes every triangle.
    /// </summary>
    public void ClearTriangles()
    {
        Triangles.ClearEntries();
    }

    /// <summary>
    /// Computes volume and area: over each triangle a prism from the reference height to the
    /// triangle's mean height, its base the triangle's plan area. Volume below the reference
    /// counts negative.
    /// </summary>
    public void CalculateVolume()
    {
        double reference = Input.GetReferenceHeight().IsReady() ? (double)Input.GetReferenceHeight() : 0d;
        double volume = 0d;
        double area = 0d;
        for (int i = 0; i < Triangles.GetCount(); i++)
        {
            TriangleRecord triangle = Triangles[i] as TriangleRecord;
            if (triangle == null)
                continue;
            GPoint a = triangle.Corners[0];
            GPoint b = triangle.Corners[1];
            GPoint c = triangle.Corners[2];
            double plan = Math.Abs((X(b) - X(a)) * (Y(c) - Y(a)) - (X(c) - X(a)) * (Y(b) - Y(a))) / 2d;
            double height = (Z(a) + Z(b) + Z(c)) / 3d - reference;
            area += plan;
            volume += plan * height;
        }
        LastResult.volume = new GVolume(volume);
        LastResult.area = new GArea(area);
    }

    /// <summary>
    /// Triangulates the points that have X, Y and Z (Delaunay, Bowyer-Watson over X/Y) and puts
    /// the triangles in place of the old ones.
    /// </summary>
    public void BuildTriangles()
    {
        List<GPoint> points = new List<GPoint>();
        foreach (PointRecord5 entry in Points.GetEntries())
        {
            GPoint p = entry.Point();
            if (p != null && p.HasCoordinateA() && p.HasCoordinateB() && p.HasCoordinateC())
                points.Add(p);
        }
        ClearTriangles();
        double maxRatio = AppHost.GetUserSettings().GetCalculationSettings().VolumeMaxTriangleHeightRatio;
        foreach (int[] t in Triangulate(points))
        {
            // Slivers (mostly along the hull) are left out: the longest side over the height on
            // it may not exceed the user's VolumeMaxTriangleHeightRatio.
            if (maxRatio > 0d && HeightRatio(points[t[0]], points[t[1]], points[t[2]]) > maxRatio)
                continue;
            TriangleRecord triangle = new TriangleRecord();
            triangle.Corners[0] = points[t[0]];
            triangle.Corners[1] = points[t[1]];
            triangle.Corners[2] = points[t[2]];
            AddTriangle(triangle);
        }
    }

    private static double HeightRatio(GPoint a, GPoint b, GPoint c)
    {
        double ab = Math.Pow(X(b) - X(a), 2) + Math.Pow(Y(b) - Y(a), 2);
        double bc = Math.Pow(X(c) - X(b), 2) + Math.Pow(Y(c) - Y(b), 2);
        double ca = Math.Pow(X(a) - X(c), 2) + Math.Pow(Y(a) - Y(c), 2);
        double twiceArea = Math.Abs((X(b) - X(a)) * (Y(c) - Y(a)) - (X(c) - X(a)) * (Y(b) - Y(a)));
        if (twiceArea == 0d)
            return double.PositiveInfinity;
        // height on the longest side = 2A / longest, so longest / height = longest^2 / 2A
        return Math.Max(ab, Math.Max(bc, ca)) / twiceArea;
    }

    private static double X(GPoint p)
    {
        return (double)p.GetCoordinateA();
    }

    private static double Y(GPoint p)
    {
        return (double)p.GetCoordinateB();
    }

    private static double Z(GPoint p)
    {
        return (double)p.GetCoordinateC();
    }

    private static List<int[]> Triangulate(List<GPoint> points)
    {
        int n = points.Count;
        List<int[]> result = new List<int[]>();
        if (n < 3)
            return result;
        double[] x = new double[n + 3];
        double[] y = new double[n + 3];
        double minX = double.MaxValue, minY = double.MaxValue, maxX = double.MinValue, maxY = double.MinValue;
        for (int i = 0; i < n; i++)
        {
            x[i] = X(points[i]);
            y[i] = Y(points[i]);
            minX = Math.Min(minX, x[i]); maxX = Math.Max(maxX, x[i]);
            minY = Math.Min(minY, y[i]); maxY = Math.Max(maxY, y[i]);
        }
        // A super triangle around all points (far enough out that no hull triangle is lost); its
        // corners are n, n+1, n+2.
        double d = Math.Max(maxX - minX, maxY - minY) * 1000d + 1d;
        double mx = (minX + maxX) / 2d, my = (minY + maxY) / 2d;
        x[n] = mx - d; y[n] = my - d;
        x[n + 1] = mx + d; y[n + 1] = my - d;
        x[n + 2] = mx; y[n + 2] = my + d;
        List<int[]> triangles = new List<int[]> { new[] { n, n + 1, n + 2 } };
        for (int p = 0; p < n; p++)
        {
            List<int[]> bad = triangles.FindAll(t => InCircumcircle(x, y, t, x[p], y[p]));
            List<int[]> edges = new List<int[]>();
            foreach (int[] t in bad)
            {
                for (int e = 0; e < 3; e++)
                {
                    int a = t[e], b = t[(e + 1) % 3];
                    int shared = edges.FindIndex(s => (s[0] == a && s[1] == b) || (s[0] == b && s[1] == a));
                    if (shared >= 0)
                        edges.RemoveAt(shared);
                    else
                        edges.Add(new[] { a, b });
                }
            }
            triangles.RemoveAll(t => bad.Contains(t));
            foreach (int[] e in edges)
                triangles.Add(new[] { e[0], e[1], p });
        }
        foreach (int[] t in triangles)
        {
            if (t[0] < n && t[1] < n && t[2] < n)
                result.Add(t);
        }
        return result;
    }

    private static bool InCircumcircle(double[] x, double[] y, int[] t, double px, double py)
    {
        double ax = x[t[0]] - px, ay = y[t[0]] - py;
        double bx = x[t[1]] - px, by = y[t[1]] - py;
        double cx = x[t[2]] - px, cy = y[t[2]] - py;
        double det = (ax * ax + ay * ay) * (bx * cy - cx * by)
            - (bx * bx + by * by) * (ax * cy - cx * ay)
            + (cx * cx + cy * cy) * (ax * by - bx * ay);
        // The sign of the determinant depends on the triangle's orientation.
        double orientation = (x[t[1]] - x[t[0]]) * (y[t[2]] - y[t[0]]) - (x[t[2]] - x[t[0]]) * (y[t[1]] - y[t[0]]);
        return orientation > 0 ? det > 0 : det < 0;
    }

    /// <summary>
    /// Matches every point through the recorder of an import (as the other documents do in
    /// TransformPoints); a cancel stops at once.
    /// </summary>
    public void MatchPoints(PointRecorder2 recorder)
    {
        foreach (PointRecord5 entry in Points.GetEntries())
        {
            GPoint point = entry.Point();
            if (recorder.MatchPoint(ref point, null) == PointRecorder2.MatchResult.Cancelled)
                return;
            entry.SetPoint(point);
        }
    }

    /// <summary>
    /// Opens a document file: plain text, one record a line, fields separated by tabs:
    /// "D description", "R reference height", "P id x y z", "T i j k" (indices of the points).
    /// </summary>
    public bool LoadFile(GPathName file)
    {
        if (!GPathCommonBase.IsValid(file) || !File.Exists(file.GetPath()))
            return false;
        List<GPoint> points = new List<GPoint>();
        List<int[]> triangles = new List<int[]>();
        string description = string.Empty;
        GHeight reference = new GHeight();
        foreach (string line in File.ReadAllLines(file.GetPath()))
        {
            string[] f = line.Split('\t');
            if (f[0] == "D" && f.Length >= 2)
                description = f[1];
            else if (f[0] == "R" && f.Length >= 2)
                reference = new GHeight(double.Parse(f[1], CultureInfo.InvariantCulture));
            else if (f[0] == "P" && f.Length >= 5)
            {
                GPoint p = new GPoint(GDataObject.CreationOptions.None);
                p.SetPntId(new GPntId(f[1]));
                p.SetXValue(double.Parse(f[2], CultureInfo.InvariantCulture));
                p.SetYValue(double.Parse(f[3], CultureInfo.InvariantCulture));
                p.SetZValue(double.Parse(f[4], CultureInfo.InvariantCulture));
                points.Add(p);
            }
            else if (f[0] == "T" && f.Length >= 4)
                triangles.Add(new[] { int.Parse(f[1], CultureInfo.InvariantCulture), int.Parse(f[2], CultureInfo.InvariantCulture), int.Parse(f[3], CultureInfo.InvariantCulture) });
        }
        Points.ClearEntries();
        ClearTriangles();
        foreach (GPoint p in points)
        {
            PointRecord5 entry = new PointRecord5();
            entry.SetPoint(p);
            Points.InsertEntry(entry, -1);
        }
        foreach (int[] t in triangles)
        {
            TriangleRecord triangle = new TriangleRecord();
            for (int i = 0; i < 3; i++)
                triangle.Corners[i] = points[t[i]];
            AddTriangle(triangle);
        }
        Input.SetDescription(description);
        Input.SetReferenceHeight(reference);
        path = file;
        return true;
    }

    /// <summary>
    /// Saves the document in the form LoadFile reads; a triangle corner that is not one of the points
    /// is written as a point of its own.
    /// </summary>
    public bool SaveFile(GPathName file, ContentBox options)
    {
        if (!GPathCommonBase.IsValid(file))
            return false;
        List<GPoint> points = new List<GPoint>();
        foreach (PointRecord5 entry in Points.GetEntries())
            points.Add(entry.Point());
        List<string> lines = new List<string>();
        lines.Add("D\t" + Input.GetDescription());
        if (Input.GetReferenceHeight().IsReady())
            lines.Add("R\t" + ((double)Input.GetReferenceHeight()).ToString("R", CultureInfo.InvariantCulture));
        List<string> triangleLines = new List<string>();
        for (int i = 0; i < Triangles.GetCount(); i++)
        {
            TriangleRecord triangle = Triangles[i] as TriangleRecord;
            if (triangle == null)
                continue;
            int[] index = new int[3];
            for (int k = 0; k < 3; k++)
            {
                index[k] = points.IndexOf(triangle.Corners[k]);
                if (index[k] < 0)
                {
                    points.Add(triangle.Corners[k]);
                    index[k] = points.Count - 1;
                }
            }
            triangleLines.Add("T\t" + index[0] + "\t" + index[1] + "\t" + index[2]);
        }
        foreach (GPoint p in points)
        {
            lines.Add("P\t" + p.PntId() + "\t" + X(p).ToString("R", CultureInfo.InvariantCulture)
                + "\t" + Y(p).ToString("R", CultureInfo.InvariantCulture) + "\t" + Z(p).ToString("R", CultureInfo.InvariantCulture));
        }
        lines.AddRange(triangleLines);
        File.WriteAllLines(file.GetPath(), lines);
        path = file;
        return true;
    }

    /// <summary>
    /// The page's load request: reads the document again from the file it was last opened from
    /// or saved to; false when it has none.
    /// </summary>
    public bool Reload(BuildNode node)
    {
        if (path == null)
            return false;
        return LoadFile(path);
    }
}
