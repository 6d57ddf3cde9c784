using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using Zalsatra.Core.BaseTypes;
using Zalsatra.Core.Io;

/// <summary>
/// The alignment job of the calculator that ChainagePointEditor runs: it loads an alignment
/// project (its profile settings and its elements), chains the elements from the start chainage
/// (TryProcess, EventKind.SelectAlignment) and gives the chainage and offset of a point with its
/// foot point on the alignment.
/// </summary>
public partial class AlignmentCalculator : DrawingElement
{
    /// <summary>
    /// The loaded project; an empty one until LoadFromPath, so its settings can be read and set
    /// before a file is loaded.
    /// </summary>
    public AlignmentProject Project = new AlignmentProject();

    /// <summary>
    /// Reads the project kept in the file; the calculator keeps its former project when the file
    /// cannot be read. The elements still have to be chained (TryProcess) before the calculator is
    /// ready.
    /// </summary>
    public bool LoadFromPath(GPathName path)
    {
        AlignmentProject project = new AlignmentProject();
        if (!project.Load(path))
        {
            return false;
        }
        Project = project;
        SetSourcePath(path);
        SetPhase(CalcResult.Loaded);
        return true;
    }

    /// <summary>
    /// Chains the elements: each runs from its start point to the start point of the next one (the
    /// end element closes the alignment), and the chainage grows by each element's length from the
    /// project's start chainage. Needs at least one element before the end element.
    /// </summary>
    protected override bool ProcessCore(KeyBinding2 binding)
    {
        List<AlignmentElement> elements = Project.Elements;
        if (elements.Count < 2)
        {
            SetPhase(CalcResult.NotEnoughPoints);
            return false;
        }
        double chainage = Project.GetSettings().StartChainage.GetValue();
        for (int i = 0; i < elements.Count - 1; i++)
        {
            AlignmentElement element = elements[i];
            element.SetLevel(i);
            element.EndPoint = elements[i + 1].StartPoint;
            element.Chainage = new GChainage(chainage);
            double length = ComputeGeometry(element);
            if (double.IsNaN(length))
            {
                SetPhase(CalcResult.InvalidInput);
                return false;
            }
            element.Length = new GDistance(length);
            chainage += length;
        }
        AlignmentElement last = elements[elements.Count - 1];
        last.SetLevel(elements.Count - 1);
        last.Chainage = new GChainage(chainage);
        SetPhase(CalcResult.Ready);
        return true;
    }

    /// <summary>
    /// Sets the start bearing of the element (and the centre of an arc) and gives its length; NaN
    /// for an element whose ends coincide or an arc whose radius is shorter than half its chord.
    /// An arc turns right (bearing growing) for a positive radius and left for a negative one;
    /// every other kind runs straight from its start to its end.
    /// </summary>
    private static double ComputeGeometry(AlignmentElement element)
    {
        double dx = (double)element.EndPoint.GetCoordinateA() - (double)element.StartPoint.GetCoordinateA();
        double dy = (double)element.EndPoint.GetCoordinateB() - (double)element.StartPoint.GetCoordinateB();
        double chord = Math.Sqrt(dx * dx + dy * dy);
        if (chord < 1e-9)
        {
            return double.NaN;
        }
        ArcElement arc = element as ArcElement;
        if (arc == null)
        {
            element.Bearing = new GAngle(Math.Atan2(dy, dx));
            return chord;
        }
        double radius = arc.Parameter.GetValue();
        double r = Math.Abs(radius);
        double half = chord / 2d;
        if (r < half)
        {
            return double.NaN;
        }
        // The centre lies on the chord's right (positive radius) or left side, at the foot of the
        // minor arc.
        double rise = Math.Sqrt(r * r - half * half) * Math.Sign(radius);
        GPoint center = new GPoint(GDataObject.CreationOptions.None);
        center.SetXValue((double)element.StartPoint.GetCoordinateA() + dx / 2d - dy / chord * rise);
        center.SetYValue((double)element.StartPoint.GetCoordinateB() + dy / 2d + dx / chord * rise);
        arc.Origin = center;
        double sweep = 2d * Math.Asin(half / r);
        element.Bearing = new GAngle(Math.Atan2(dy, dx) - Math.Sign(radius) * sweep / 2d);
        return r * sweep;
    }

    /// <summary>
    /// The foot point of the point on the alignment, with the chainage there and the offset of the
    /// point (positive to the right of the direction of the chainage). Where the point falls on
    /// several elements, the nearest foot counts. Null when the calculator is not ready or the
    /// point falls beside every element.
    /// </summary>
    public GPoint FindPointOnAlignment(GPoint point, out GChainage chainage, out GDistance offset)
    {
        chainage = default(GChainage);
        offset = default(GDistance);
        if (!IsReady())
        {
            return null;
        }
        double px = (double)point.GetCoordinateA();
        double py = (double)point.GetCoordinateB();
        GPoint best = null;
        double bestOffset = 0d;
        double bestChainage = 0d;
        List<AlignmentElement> elements = Project.Elements;
        for (int i = 0; i < elements.Count - 1; i++)
        {
            double along;
            double across;
            double fx;
            double fy;
            if (!ProjectOnElement(elements[i], px, py, out along, out across, out fx, out fy))
            {
                continue;
            }
            if (best == null || Math.Abs(across) < Math.Abs(bestOffset))
            {
                best = new GPoint(GDataObject.CreationOptions.None);
                best.SetPntId(point.PntId());
                best.SetXValue(fx);
                best.SetYValue(fy);
                bestOffset = across;
                bestChainage = elements[i].Chainage.GetValue() + along;
            }
        }
        if (best != null)
        {
            chainage = new GChainage(bestChainage);
            offset = new GDistance(bestOffset);
        }
        return best;
    }

    /// <summary>
    /// The length along the element to the foot of the point, the offset of the point and the foot;
    /// false when the foot falls beyond the element's ends.
    /// </summary>
    private static bool ProjectOnElement(AlignmentElement element, double px, double py, out double along, out double across, out double fx, out double fy)
    {
        double sx = (double)element.StartPoint.GetCoordinateA();
        double sy = (double)element.StartPoint.GetCoordinateB();
        double length = element.Length.GetValue();
        ArcElement arc = element as ArcElement;
        double tx;
        double ty;
        if (arc == null)
        {
            tx = ((double)element.EndPoint.GetCoordinateA() - sx) / length;
            ty = ((double)element.EndPoint.GetCoordinateB() - sy) / length;
            along = (px - sx) * tx + (py - sy) * ty;
            fx = sx + tx * along;
            fy = sy + ty * along;
        }
        else
        {
            double turn = Math.Sign(arc.Parameter.GetValue());
            double r = Math.Abs(arc.Parameter.GetValue());
            double cx = (double)arc.Origin.GetCoordinateA();
            double cy = (double)arc.Origin.GetCoordinateB();
            double distance = Math.Sqrt((px - cx) * (px - cx) + (py - cy) * (py - cy));
            if (distance < 1e-9)
            {
                along = across = fx = fy = 0d;
                return false;
            }
            double ux = (px - cx) / distance;
            double uy = (py - cy) / distance;
            // The angle swept from the start radius to the point's radius, in the arc's turning
            // sense, from 0 to 2 pi.
            double swept = turn * (Math.Atan2(uy, ux) - Math.Atan2(sy - cy, sx - cx));
            swept = swept - 2d * Math.PI * Math.Floor(swept / (2d * Math.PI));
            along = r * swept;
            fx = cx + ux * r;
            fy = cy + uy * r;
            tx = -uy * turn;
            ty = ux * turn;
        }
        across = tx * (py - fy) - ty * (px - fx);
        return along >= -1e-9 && along <= length + 1e-9;
    }

    /// <summary>
    /// An alignment project: its profile settings (start chainage, offset distance and the rest,
    /// read from the file's settings section) and its elements in their order.
    /// </summary>
    public sealed class AlignmentProject
    {
        private readonly ProfileSettings2 settings = new ProfileSettings2(null);

        internal readonly List<AlignmentElement> Elements = new List<AlignmentElement>();

        public ProfileSettings2 GetSettings()
        {
            return settings;
        }

        /// <summary>
        /// Reads the settings section and the element rows: a row is the element's kind (its number
        /// or its name, ElementFactory.GetName), the X and Y of its start point and, for an arc, its
        /// radius. The end element's row gives the end of the alignment. False when the file cannot
        /// be read or a row is no element row of that form.
        /// </summary>
        internal bool Load(GPathName path)
        {
            string file = path == null ? null : path.GetPathText();
            if (file == null || !File.Exists(file))
            {
                return false;
            }
            using (IniFile ini = new IniFile(path))
            {
                if (!ini.Open(FileAccess.Read) || !settings.ReadSettings(ini))
                {
                    return false;
                }
            }
            foreach (string line in File.ReadAllLines(file))
            {
                string[] fields = line.Split(new char[] { ' ', '\t', ';' }, StringSplitOptions.RemoveEmptyEntries);
                ElementKind kind;
                if (fields.Length == 0 || !TryParseKind(fields[0], out kind))
                {
                    continue;
                }
                double x;
                double y;
                if (fields.Length < 3
                    || !double.TryParse(fields[1], NumberStyles.Float, CultureInfo.InvariantCulture, out x)
                    || !double.TryParse(fields[2], NumberStyles.Float, CultureInfo.InvariantCulture, out y))
                {
                    return false;
                }
                AlignmentElement element = ElementFactory.CreateElement(kind);
                GPoint start = new GPoint(GDataObject.CreationOptions.None);
                start.SetXValue(x);
                start.SetYValue(y);
                element.StartPoint = start;
                CircularElement circular = element as CircularElement;
                if (circular != null && fields.Length > 3)
                {
                    double parameter;
                    if (!double.TryParse(fields[3], NumberStyles.Float, CultureInfo.InvariantCulture, out parameter))
                    {
                        return false;
                    }
                    circular.Parameter = new GDistance(parameter);
                }
                if (element is ArcElement && !circular.Parameter.IsSignificant())
                {
                    return false;
                }
                Elements.Add(element);
                if (kind == ElementKind.ELEM_END)
                {
                    break;
                }
            }
            return Elements.Count > 0 && Elements[Elements.Count - 1].GetDataKind() == ElementKind.ELEM_END;
        }

        private static bool TryParseKind(string text, out ElementKind kind)
        {
            int number;
            if (int.TryParse(text, NumberStyles.None, CultureInfo.InvariantCulture, out number) && number >= 0 && number < ElementFactory.GetEnumCount())
            {
                kind = (ElementKind)number;
                return true;
            }
            for (int i = 0; i < ElementFactory.GetEnumCount(); i++)
            {
                if (string.Equals(ElementFactory.GetNameTable()[i], text, StringComparison.OrdinalIgnoreCase))
                {
                    kind = (ElementKind)i;
                    return true;
                }
            }
            kind = ElementKind.ELEM_END;
            return false;
        }
    }
}
