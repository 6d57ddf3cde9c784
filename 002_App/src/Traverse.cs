using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using Zalsatra.Core.BaseTypes;
using Zalsatra.Core.Io;

/// <summary>
/// The traverse of the traverse page (Codec15): its stations in order (Layout.Points; the first is
/// the start station, the last the end station), the start and end orientations, and the
/// computed points (Results) with the closure figures (Statistics). At each station the
/// backsight is the measurement to the station before, the foresight the one to the station
/// after; a leg's azimuth is the one before turned by the angle between them.
/// </summary>
public sealed partial class Traverse : DrawingElement
{
    /// <summary>
    /// Connected: known start and end station with orientations; Open: only the start is known;
    /// Closed: the traverse returns to its start station.
    /// </summary>
    public enum TraverseKind
    {
        Connected,
        Open,
        Closed
    }

    public sealed class TraversePoint : PointRecord5
    {
        public GDistance SignalHeight;
        public GMeasData Backsight = new GMeasData();
        public GMeasData Foresight = new GMeasData();

        public TraversePoint()
        {
        }
    }

    public sealed class PointCollection : EntryCollection
    {
        private int selectedIndex = -1;

        public int GetSelectedIndex()
        {
            return selectedIndex;
        }

        public void SetSelectedIndex(int value)
        {
            selectedIndex = value;
        }
    }

    /// <summary>
    /// Where a leg stands: New until TryProcess computes it (a failed run or a load sets it back).
    /// </summary>
    public enum LegState
    {
        New,
        Computed
    }

    public sealed class TraverseLeg
    {
        public LegState State;
        public StationAdjustment StartOrientation = new StationAdjustment();
        public StationAdjustment EndOrientation = new StationAdjustment();
        public PointCollection Points = new PointCollection();
    }

    public sealed class TraverseStatistics
    {
        public int StationCount;
        public GAngle AngularError;
        public GDistance LinearError;
        public int ErrorCount;
        public int WarningCount;
    }

    public TraverseLeg Layout = new TraverseLeg();
    public EntryCollection Results = new EntryCollection();
    public TraverseKind Kind;
    // 0: errors spread in proportion to the leg lengths (Bowditch); otherwise to |dX| and |dY| (transit rule).
    public int AdjustmentMethod;
    public bool ComputeHeights;
    public string ResultSummary = string.Empty;
    public TraverseStatistics Statistics = new TraverseStatistics();
    private string filter = string.Empty;

    public Traverse()
    {
    }

    public string GetFilter()
    {
        return filter;
    }

    public void SetFilter(string value)
    {
        filter = value ?? string.Empty;
    }

    private List<TraversePoint> Stations()
    {
        List<TraversePoint> stations = new List<TraversePoint>();
        foreach (PointRecord5 entry in Layout.Points.GetEntries())
        {
            if (entry is TraversePoint station)
                stations.Add(station);
        }
        return stations;
    }

    private static double Horizontal(GMeasData data)
    {
        if (data == null || !data.HasDistance())
            return double.NaN;
        GDistance d = data.GetHorizontalDistance();
        return d.IsReady() ? d.GetValue() : double.NaN;
    }

    private static double HeightDifference(GMeasData data)
    {
        if (data == null)
            return double.NaN;
        if (data.GetHeightDifference().IsReady())
            return data.GetHeightDifference();
        if (data.HasDistance() && data.HasZenith())
            return Horizontal(data) / Math.Tan((double)data.GetZenith());
        return double.NaN;
    }

    private static double Normalize(double angle)
    {
        angle %= 2d * Math.PI;
        if (angle > Math.PI)
            angle -= 2d * Math.PI;
        if (angle <= -Math.PI)
            angle += 2d * Math.PI;
        return angle;
    }

    /// <summary>
    /// Computes the traverse: azimuths from the start orientation, the angular misclosure at the
    /// end orientation spread evenly over the angles, the coordinate misclosure at the end station
    /// spread by the adjustment method, heights when asked. An orientation the page does not
    /// require may be missing: without the start orientation a connected traverse is fitted between
    /// its end stations. False (phase InputIncomplete) when the start is not known, a required
    /// orientation is missing or a station lacks its directions or distance.
    /// </summary>
    public bool TryProcess(BuildNode args)
    {
        Results.ClearEntries();
        Statistics = new TraverseStatistics();
        Layout.State = LegState.New;
        List<TraversePoint> stations = Stations();
        Statistics.StationCount = stations.Count;
        GPoint start = Layout.StartOrientation.GetStation();
        GAngle startOrientation = Layout.StartOrientation.GetOrientation();
        // Without a start orientation a connected traverse is turned onto the line between its
        // known end stations (fitted after the legs are computed).
        GPoint knownEnd = Layout.EndOrientation.GetStation();
        bool fit = !startOrientation.IsSet() && !Layout.StartOrientation.IsRequired() && Kind == TraverseKind.Connected
            && knownEnd != null && knownEnd.HasCoordinateA() && knownEnd.HasCoordinateB();
        bool endMissing = Kind == TraverseKind.Connected && Layout.EndOrientation.IsRequired() && !Layout.EndOrientation.GetOrientation().IsSet();
        if (stations.Count < 2 || start == null || !start.HasCoordinateA() || !start.HasCoordinateB() || (!startOrientation.IsSet() && !fit) || endMissing)
        {
            Statistics.ErrorCount++;
            SetPhase(CalcResult.InputIncomplete);
            return false;
        }
        int legs = stations.Count - 1;
        double[] azimuth = new double[legs];
        double[] length = new double[legs];
        double[] rise = new double[legs];
        for (int i = 0; i < legs; i++)
        {
            GMeasData fore = stations[i].Foresight;
            GMeasData back = stations[i + 1].Backsight;
            if (!fore.HasHzAngle() || (i > 0 && !stations[i].Backsight.HasHzAngle()))
            {
                Statistics.ErrorCount++;
                SetPhase(CalcResult.InputIncomplete);
                return false;
            }
            azimuth[i] = i == 0
                ? (fit ? 0d : (double)startOrientation) + (double)fore.GetHzAngle()
                : azimuth[i - 1] + Math.PI + ((double)fore.GetHzAngle() - (double)stations[i].Backsight.GetHzAngle());
            double forward = Horizontal(fore);
            double backward = Horizontal(back);
            length[i] = double.IsNaN(forward) ? backward : double.IsNaN(backward) ? forward : (forward + backward) / 2d;
            if (double.IsNaN(length[i]))
            {
                Statistics.ErrorCount++;
                SetPhase(CalcResult.InputIncomplete);
                return false;
            }
            double up = HeightDifference(fore);
            double down = HeightDifference(back);
            rise[i] = double.IsNaN(up) ? -down : double.IsNaN(down) ? up : (up - down) / 2d;
        }

        // The end: the start station again for a closed traverse, the end orientation's station otherwise.
        StationAdjustment end = Kind == TraverseKind.Closed ? Layout.StartOrientation : Layout.EndOrientation;
        GPoint endStation = Kind == TraverseKind.Open ? null : end.GetStation();
        double angularError = 0d;
        TraversePoint last = stations[legs];
        if (!fit && Kind != TraverseKind.Open && end.GetOrientation().IsSet() && last.Backsight.HasHzAngle())
        {
            double computed = azimuth[legs - 1] + Math.PI - (double)last.Backsight.GetHzAngle();
            angularError = Normalize(computed - (double)end.GetOrientation());
            for (int i = 0; i < legs; i++)
                azimuth[i] -= angularError * (i + 1) / (legs + 1);
        }
        Statistics.AngularError = new GAngle(angularError);

        double[] dx = new double[legs];
        double[] dy = new double[legs];
        double sumX = 0d, sumY = 0d, total = 0d, absX = 0d, absY = 0d;
        for (int i = 0; i < legs; i++)
        {
            dx[i] = length[i] * Math.Cos(azimuth[i]);
            dy[i] = length[i] * Math.Sin(azimuth[i]);
            sumX += dx[i]; sumY += dy[i]; total += length[i];
            absX += Math.Abs(dx[i]); absY += Math.Abs(dy[i]);
        }
        if (fit)
        {
            double turn = Math.Atan2((double)knownEnd.GetCoordinateB() - start.GetCoordinateB(), (double)knownEnd.GetCoordinateA() - start.GetCoordinateA()) - Math.Atan2(sumY, sumX);
            sumX = sumY = absX = absY = 0d;
            for (int i = 0; i < legs; i++)
            {
                double turnedX = dx[i] * Math.Cos(turn) - dy[i] * Math.Sin(turn);
                dy[i] = dx[i] * Math.Sin(turn) + dy[i] * Math.Cos(turn);
                dx[i] = turnedX;
                sumX += dx[i]; sumY += dy[i];
                absX += Math.Abs(dx[i]); absY += Math.Abs(dy[i]);
            }
        }
        double errorX = 0d, errorY = 0d;
        bool closes = endStation != null && endStation.HasCoordinateA() && endStation.HasCoordinateB();
        if (closes)
        {
            errorX = (double)start.GetCoordinateA() + sumX - (double)endStation.GetCoordinateA();
            errorY = (double)start.GetCoordinateB() + sumY - (double)endStation.GetCoordinateB();
        }
        Statistics.LinearError = new GDistance(Math.Sqrt(errorX * errorX + errorY * errorY));

        bool heights = ComputeHeights && start.HasCoordinateC();
        double errorZ = 0d;
        if (heights)
        {
            double sumZ = 0d;
            foreach (double r in rise)
            {
                if (double.IsNaN(r))
                {
                    heights = false;
                    Statistics.WarningCount++;
                    break;
                }
                sumZ += r;
            }
            if (heights && closes && endStation.HasCoordinateC())
                errorZ = (double)start.GetCoordinateC() + sumZ - (double)endStation.GetCoordinateC();
        }

        double x = start.GetCoordinateA(), y = start.GetCoordinateB();
        double z = heights ? (double)start.GetCoordinateC() : 0d;
        for (int i = 0; i < legs; i++)
        {
            double shareX = AdjustmentMethod == 0 ? length[i] / total : (absX > 0d ? Math.Abs(dx[i]) / absX : 0d);
            double shareY = AdjustmentMethod == 0 ? length[i] / total : (absY > 0d ? Math.Abs(dy[i]) / absY : 0d);
            x += dx[i] - errorX * shareX;
            y += dy[i] - errorY * shareY;
            z += heights ? rise[i] - errorZ * length[i] / total : 0d;
            // The end station of a closing traverse is known already.
            if (closes && i == legs - 1)
                break;
            GPoint point = new GPoint(GDataObject.CreationOptions.None);
            point.SetPntId(stations[i + 1].Point().PntId());
            point.SetPntCode(stations[i + 1].Point().GetCode());
            point.SetXValue(x);
            point.SetYValue(y);
            if (heights)
                point.SetZValue(z);
            PointRecord5 result = new PointRecord5();
            result.SetPoint(point);
            Results.InsertEntry(result, -1);
        }
        ResultSummary = string.Format(CultureInfo.InvariantCulture, "{0} - {1}", stations[0].Point().PntId(), stations[legs].Point().PntId());
        Layout.State = LegState.Computed;
        SetPhase(CalcResult.Computed);
        return true;
    }

    /// <summary>
    /// A network adjustment of the computed traverse: the start and end stations and the
    /// computed points, handed to the adjustment tool. Null before a result.
    /// </summary>
    public AdjustmentRunner2 CreateAdjustment()
    {
        if (GetPhase() != CalcResult.Computed)
            return null;
        AdjustmentRunner2 runner = new AdjustmentRunner2();
        ObservationList observations = runner.GetNetwork().GetObservations();
        observations.InsertEntry(new PointRecord4(Layout.StartOrientation.GetStation()), -1);
        foreach (PointRecord5 entry in Results.GetEntries())
            observations.InsertEntry(new PointRecord4(entry.Point()), -1);
        if (Kind == TraverseKind.Connected && Layout.EndOrientation.GetStation() != null)
            observations.InsertEntry(new PointRecord4(Layout.EndOrientation.GetStation()), -1);
        return runner;
    }

    /// <summary>
    /// Matches the computed points through the recorder of a store (a cancel stops at once).
    /// </summary>
    public void Record(PointRecorder2 recorder)
    {
        foreach (PointRecord5 entry in Results.GetEntries())
        {
            GPoint point = entry.Point();
            if (recorder.MatchPoint(ref point, null) == PointRecorder2.MatchResult.Cancelled)
                return;
            entry.SetPoint(point);
        }
    }

    private static string Num(double value)
    {
        return value.ToString("R", CultureInfo.InvariantCulture);
    }

    private static void WriteMeasure(List<string> fields, GMeasData data)
    {
        fields.Add(data.HasHzAngle() ? Num(data.GetHzAngle()) : string.Empty);
        fields.Add(data.HasDistance() ? Num(data.GetDistanceValue()) : string.Empty);
        fields.Add(data.HasZenith() ? Num(data.GetZenith()) : string.Empty);
    }

    private static GMeasData ReadMeasure(string[] f, int at)
    {
        GMeasData data = new GMeasData();
        if (f[at].Length > 0)
            data.SetHzAngle(new GAngle(double.Parse(f[at], CultureInfo.InvariantCulture)));
        if (f[at + 1].Length > 0)
            data.SetDistance(new GDistance(double.Parse(f[at + 1], CultureInfo.InvariantCulture)));
        if (f[at + 2].Length > 0)
            data.SetZAngle(new GAngle(double.Parse(f[at + 2], CultureInfo.InvariantCulture)));
        return data;
    }

    /// <summary>
    /// Saves the traverse as plain text, tab separated: "K kind method heights filter", then one
    /// "S" line per station: id, signal height, backsight (Hz, distance, zenith), foresight.
    /// </summary>
    public bool Save(GPathName path)
    {
        if (!GPathCommonBase.IsValid(path))
            return false;
        List<string> lines = new List<string>();
        lines.Add(string.Join("\t", "K", ((int)Kind).ToString(CultureInfo.InvariantCulture), AdjustmentMethod.ToString(CultureInfo.InvariantCulture), ComputeHeights ? "1" : "0", filter));
        foreach (TraversePoint station in Stations())
        {
            List<string> fields = new List<string> { "S", station.Point().PntId().ToString(), station.SignalHeight.IsReady() ? Num(station.SignalHeight.GetValue()) : string.Empty };
            WriteMeasure(fields, station.Backsight);
            WriteMeasure(fields, station.Foresight);
            lines.Add(string.Join("\t", fields));
        }
        File.WriteAllLines(path.GetPath(), lines);
        return true;
    }

    public bool Load(GPathName path)
    {
        if (!GPathCommonBase.IsValid(path) || !File.Exists(path.GetPath()))
            return false;
        string[] lines = File.ReadAllLines(path.GetPath());
        Layout.Points.ClearEntries();
        foreach (string line in lines)
        {
            string[] f = line.Split('\t');
            if (f[0] == "K" && f.Length >= 5)
            {
                Kind = (TraverseKind)int.Parse(f[1], CultureInfo.InvariantCulture);
                AdjustmentMethod = int.Parse(f[2], CultureInfo.InvariantCulture);
                ComputeHeights = f[3] == "1";
                filter = f[4];
            }
            else if (f[0] == "S" && f.Length >= 9)
            {
                TraversePoint station = new TraversePoint();
                GPoint point = new GPoint(GDataObject.CreationOptions.None);
                point.SetPntId(new GPntId(f[1]));
                station.SetPoint(point);
                if (f[2].Length > 0)
                    station.SignalHeight = new GDistance(double.Parse(f[2], CultureInfo.InvariantCulture));
                station.Backsight = ReadMeasure(f, 3);
                station.Foresight = ReadMeasure(f, 6);
                Layout.Points.InsertEntry(station, -1);
            }
        }
        Layout.State = LegState.New;
        SetPhase(CalcResult.Reset);
        return true;
    }
}
