/*
 * Turns text commands and typed geometry into queued drawing requests for a viewer window, and
 * schedules the window's redraws. Text commands go from ExecuteCommand to BuildRequest, which
 * parses '|'-separated fields. The Add methods build the same SurveyRecord shape from points and
 * values. Both paths end in Enqueue, which appends to the shared request list and re-arms a
 * one-shot 100 ms timer whose callback asks the window's dispatcher to run RefreshViewer. The
 * window, title, request list and timer are static and shared by every caller, and a refresh
 * reaches the screen only after AttachViewer, ShowViewer or OpenViewer has set the window. Most
 * records also carry an extent: X and Y hold the low and high of the first coordinate, Z and W the
 * low and high of the second.
 */
using System;
using System.Linq;
using Zalsatra.Core.BaseTypes;
using App.Views;

/// <summary>
/// Implements a drawing-dispatcher (abbreviated as ddisp).
/// </summary>
public static partial class ViewerCommands
{
    #region Static variables
    /// <summary>
    /// Created on first use by GetScheduler and then kept, so every Enqueue goes through one shared
    /// timer.
    /// </summary>
    private static RefreshScheduler scheduler = null;
    /// <summary>
    /// The viewer that every refresh path reads; null means no viewer, and each path checks for
    /// that before using it.
    /// </summary>
    private static MainWindow2 window = null;
    /// <summary>
    /// Requests queued by Enqueue in arrival order. ResetDocument replaces this with a new empty
    /// list rather than clearing it, so a reference taken earlier from GetPendingRequests keeps the
    /// old requests.
    /// </summary>
    private static ItemList3<SurveyRecord> requests = new ItemList3<SurveyRecord>();
    /// <summary>
    /// True between BeginBatch and EndBatch; only those two methods set it.
    /// </summary>
    private static bool batchMode = false;
    /// <summary>
    /// Kept here so ShowViewer can give it to a window that is created after ResetDocument stored
    /// it.
    /// </summary>
    private static string title;
    #endregion

    #region Static methods
    /// <summary>
    /// Builds the scheduler on the first call and returns the stored one on every later call.
    /// </summary>
    private static RefreshScheduler GetScheduler()
    {
        return scheduler ?? (scheduler = new RefreshScheduler());
    }

    /// <summary>
    /// Delays redraws with one System.Threading.Timer. Each ScheduleRefresh pushes the firing time
    /// 100 ms ahead. The callback runs on a thread-pool thread, so it hands the redraw to the
    /// window's dispatcher.
    /// </summary>
    private sealed class RefreshScheduler
    {
        /// <summary>
        /// Used for updating DrawWindow after events.
        /// </summary>
        private System.Threading.Timer timer;

        public System.Threading.Timer GetTimer()
        {
            return timer;
        }

        public void SetTimer(System.Threading.Timer value)
        {
            timer = value;
        }

        public void ScheduleRefresh()
        {
            // The one-argument Timer constructor leaves the timer stopped, so the callback cannot
            // fire before SetTimer stores it and GetTimer inside the callback can return it.
            if (GetTimer() == null)
            {
                SetTimer(new System.Threading.Timer((object state) =>
                {
                    // Stops the timer first, so it stays idle until the next ScheduleRefresh
                    // re-arms it.
                    GetTimer().Change(System.Threading.Timeout.Infinite, System.Threading.Timeout.Infinite);
                    if (window != null)
                    {
                        // Invoke runs RefreshViewer on the window's thread and blocks this pool
                        // thread until it finishes. RefreshViewer tests window again because it
                        // may be cleared after the check above.
                        window.Dispatcher.Invoke(() =>
                        {
                            RefreshViewer();
                        });
                    }
                }));
            }
            // A due time of 100 ms with period 0 fires once. A call made before it fires moves the
            // due time, so requests queued at 0, 50 and 120 ms share one redraw at about 220 ms.
            GetTimer().Change(100, 0);
        }
    }

    /// <summary>
    /// Returns the live list, not a copy. The caller sees later additions until ResetDocument swaps
    /// in a new list.
    /// </summary>
    public static ItemList3<SurveyRecord> GetPendingRequests()
    {
        return requests;
    }

    private static string GetTitle()
    {
        return title;
    }

    private static void SetTitle(string value)
    {
        title = value;
    }

    /// <summary>
    /// True while a window reference is held. ShowViewer(false) closes the window but keeps the
    /// reference, so this stays true until ClearViewer or DetachViewer sets it to null.
    /// </summary>
    public static bool IsViewerOpen()
    {
        return window != null;
    }

    /// <summary>
    /// Fits a circle through the record's three target points and turns it into an arc. On success
    /// the target's point holds the center, its instrument height holds the radius, and its three
    /// angles hold bearings from the center. Returns false when any geometry call fails; center and
    /// radius may already be stored by then.
    /// </summary>
    private static bool CompleteArc(DrawingElement element, KeyBinding2 binding, SurveyRecord record)
    {
        GPoint center;
        GDistance radius;
        // Reads indexes 0, 1 and 2 of GetPoints. Index 1 is the point that decides which way round
        // the arc runs.
        if (!GeometryOps.TryCircumcenter(element, binding, record.GetRecord().GetTarget().GetPoints()[0], record.GetRecord().GetTarget().GetPoints()[1], record.GetRecord().GetTarget().GetPoints()[2], out center, out radius)) 
            return false;
        record.GetRecord().GetTarget().SetPoint(center);
        record.GetRecord().GetTarget().SetInstrumentHeight((double)radius);

        GAngle first, last, middle;
        GDistance distance;
        // All three bearings are measured from the new center, so the circumcenter has to be
        // stored first.
        if (!GeometryOps.TryBearingAndDistance(record.GetRecord().GetTarget().GetPoint(), record.GetRecord().GetTarget().GetPoints()[0], out first, out distance, CalcOptions.None)) 
            return false;
        if (!GeometryOps.TryBearingAndDistance(record.GetRecord().GetTarget().GetPoint(), record.GetRecord().GetTarget().GetPoints()[1], out middle, out distance, CalcOptions.None)) 
            return false;
        if (!GeometryOps.TryBearingAndDistance(record.GetRecord().GetTarget().GetPoint(), record.GetRecord().GetTarget().GetPoints()[2], out last, out distance, CalcOptions.None)) 
            return false;
        // Puts the smaller bearing first, so first <= last holds before the direction test.
        if ((double)first > (double)last)
        {
            GAngle   t1 = first;
            first = last;last = t1;
        }
        // When the middle bearing lies outside [first, last], the arc crosses the zero bearing. It
        // then runs from the old last to the old first plus a full turn. Example: first 0.5,
        // middle 3.0 and last 1.0 become first 1.0 and last 0.5 + 2π ≈ 6.78, a range that contains
        // 3.0.
        if ((double)middle < (double)first || (double)middle > (double)last)
        {
            GAngle   t2 = first;
            first = last;last = t2 + (GAngle)(Math.PI * 2);
        }
        // The start, middle and closing bearings are stored, in that order, as start, end and
        // zenith angle.
        record.GetRecord().GetTarget().SetStartAngle(first);
        record.GetRecord().GetTarget().SetEndAngle(middle);
        record.GetRecord().GetTarget().SetZenithAngle(last);
        return true;
    }

    /// <summary>
    /// Always returns true, which lets the Add methods return its result directly. Each call
    /// re-arms the refresh timer; it does not redraw at once.
    /// </summary>
    private static bool Enqueue(SurveyRecord record)
    {
        requests.Add2(record);
        GetScheduler().ScheduleRefresh();
        return true;
    }

    /// <summary>
    /// The cast throws InvalidCastException when the viewer is not a MainWindow2. A null viewer is
    /// stored as "no viewer".
    /// </summary>
    public static void AttachViewer(ComponentBase viewer)
    {
        window = (MainWindow2)viewer;
    }

    public static void DetachViewer()
    {
        window = null;
    }

    /// <summary>
    /// Redraws synchronously and does nothing when no window is held. The timer calls it through
    /// the dispatcher; EndBatch and the POSSIBLE command call it directly.
    /// </summary>
    public static void RefreshViewer()
    {
        if (window != null)
            window.RefreshView();
    }
    #endregion

    #region PROCEDURE ASSIGN COMMAND TO ELEMENT
    /// <summary>
    /// Runs one text command. The word before the first space selects the action, and the rest
    /// becomes the argument string. Words match exactly and are case sensitive. Returns true for
    /// every known word, even when BuildRequest turns down the arguments, and false for an unknown
    /// word.
    /// </summary>
    public static bool ExecuteCommand(string command)
    {
        command = command.Trim();
        // Only the first space splits. "LINE P1|10|20" gives the name "LINE" and the arguments
        // "P1|10|20", and any later spaces stay inside the arguments. Trim removes outer
        // whitespace first.
        int separator = command.IndexOf(' ');

        string name, arguments;
        if (separator < 0)
        {
            name = command;
            // A command word with nothing after it passes null arguments on to BuildRequest.
            arguments = null;
        }
        else
        {
            name = command.Substring(0, separator);
            arguments = command.Substring(separator+1);
        }

        if (name == @"RESET_DRAW")
        {
            // Empties the queue and sets the stored title to null.
            ResetDocument(null);
            return true;
        }
        else if (name == @"NOT_POSSIBLE")
        {
            BeginBatch();
            return true;
        }
        else if (name == @"POSSIBLE")
        {
            // EndBatch already redraws, so POSSIBLE ends a batch with two synchronous redraws.
            EndBatch();
            RefreshViewer();
            return true;
        }
        else if (name == @"LINE")
        {
            // Each command word maps to one fixed kind; here LINE maps to Point. The pairings
            // stand as written, and BuildRequest reads fields by kind, not by command word.
            BuildRequest(arguments, ObjectKind.Point);
            return true;
        }
        else if (name == @"PIPE")
        {
            BuildRequest(arguments, ObjectKind.Line);
            return true;
        }
        else if (name == @"TEXT")
        {
            BuildRequest(arguments, ObjectKind.Ellipse);
            return true;
        }
        else if (name == @"SPECIAL")
        {
            BuildRequest(arguments, ObjectKind.Arc);
            return true;
        }
        else if (name == @"ELEMENT")
        {
            BuildRequest(arguments, ObjectKind.Circle);
            return true;
        }
        else if (name == @"PL_POINT")
        {
            BuildRequest(arguments, ObjectKind.Vector);
            return true;
        }
        else if (name == @"PROF_PARAM")
        {
            BuildRequest(arguments, ObjectKind.Text);
            return true;
        }
        else if (name == @"MIN_HOR_PARAM")
        {
            BuildRequest(arguments, ObjectKind.MinHorParam);
            return true;
        }
        return false;
    }

    /// <summary>
    /// Parses '|'-separated fields into one drawing request and queues it. Returns false, without
    /// queuing anything, when there are no fields or too few fields for the kind, or when the arc
    /// cannot be completed. Field 0 is read only for Point, where it is the point id. The other
    /// kinds read their values from field 1 on. Up to two optional fields after the required ones
    /// give the label alignment and placement. Missing or unknown words fall back to NO_JUST and
    /// NO_VER_ALIGN.
    /// </summary>
    public static bool BuildRequest(string data, ObjectKind kind)
    {
        // These stay empty unless the optional fields are present. An empty word falls through to
        // NO_JUST and NO_VER_ALIGN below.
        string alignment = string.Empty;
        string placement = string.Empty;

        SurveyRecord record = new SurveyRecord();

        TextParser parser = new TextParser();
        // Only '|' separates fields, so spaces inside a field stay part of it.
        parser.SetSeparators(@"|");
        parser.Parse(data);
        int count = parser.PairCount();

        // A count below 1 means no fields at all. The switch then applies each kind's own minimum.
        if (count < 1)
            return false;

        // Set before the switch; the MinHorParam case replaces it with Text.
        record.SetCategory(kind);
        switch (kind)
        {
            case ObjectKind.Point:
                if (count < 3)
                    return false;
                // Point fields are 0 id, 1 X and 2 Y, then optional 3 alignment and 4 placement.
                // Example: "P7|100|200|LEFT" gives a count of 4, alignment LEFT and no placement.
                record.GetRecord().GetPoint().SetPntId(GeometryFactory.GetFormatter().ParsePointId(parser.GetField(0), ValueFormatter.ParseOptions.Default));
                record.GetRecord().GetPoint().SetX(GeometryFactory.GetFormatter().ParseCoordinate(GCoordinate.CoordinateType.TypeX, parser.GetField(1), ValueFormatter.ParseOptions.Default));
                record.GetRecord().GetPoint().SetY(GeometryFactory.GetFormatter().ParseCoordinate(GCoordinate.CoordinateType.TypeY, parser.GetField(2), ValueFormatter.ParseOptions.Default));
                if (count > 3)
                    alignment = parser.GetField(3);
                if (count > 4)
                    placement = parser.GetField(4);
                double value;
                // A point's extent is a single spot. X and Y both get the point's X value, and Z
                // and W both get its Y value.
                record.SetCoordinateY(value = record.GetRecord().GetPoint().GetXValue());
                record.SetCoordinateX(value);
                record.SetCoordinateW(value = record.GetRecord().GetPoint().GetYValue());
                record.SetCoordinateZ(value);
                break;
            case ObjectKind.Line:
                if (count < 5)
                    return false;
                // Line fields are 1 and 2 for the start, 3 and 4 for the end, then optional 5 and
                // 6. Field 0 is ignored.
                record.GetRecord().SetGeometries(new GPntGeometry[2]);
                record.GetRecord().GetGeometries()[0].SetX(GeometryFactory.GetFormatter().ParseCoordinate(GCoordinate.CoordinateType.TypeX, parser.GetField(1), ValueFormatter.ParseOptions.Default));
                record.GetRecord().GetGeometries()[0].SetY(GeometryFactory.GetFormatter().ParseCoordinate(GCoordinate.CoordinateType.TypeY, parser.GetField(2), ValueFormatter.ParseOptions.Default));
                record.GetRecord().GetGeometries()[1].SetX(GeometryFactory.GetFormatter().ParseCoordinate(GCoordinate.CoordinateType.TypeX, parser.GetField(3), ValueFormatter.ParseOptions.Default));
                record.GetRecord().GetGeometries()[1].SetY(GeometryFactory.GetFormatter().ParseCoordinate(GCoordinate.CoordinateType.TypeY, parser.GetField(4), ValueFormatter.ParseOptions.Default));
                if (count > 5)
                    alignment = parser.GetField(5);
                if (count > 6)
                    placement = parser.GetField(6);
                // The extent is the box around both ends: X and Y are the low and high of
                // coordinate A, Z and W those of coordinate B. Example: ends with A,B of (10, 5)
                // and (2, 8) give X 2, Y 10, Z 5 and W 8.
                record.SetCoordinateX(Math.Min((double)record.GetRecord().GetGeometries()[0].GetCoordinateA(), (double)record.GetRecord().GetGeometries()[1].GetCoordinateA()));
                record.SetCoordinateY(Math.Max((double)record.GetRecord().GetGeometries()[0].GetCoordinateA(), (double)record.GetRecord().GetGeometries()[1].GetCoordinateA()));
                record.SetCoordinateZ(Math.Min((double)record.GetRecord().GetGeometries()[0].GetCoordinateB(), (double)record.GetRecord().GetGeometries()[1].GetCoordinateB()));
                record.SetCoordinateW(Math.Max((double)record.GetRecord().GetGeometries()[0].GetCoordinateB(), (double)record.GetRecord().GetGeometries()[1].GetCoordinateB()));
                break;
            case ObjectKind.Arc:
                if (count < 7)
                    return false;
                // Arc fields are three X/Y pairs in fields 1 to 6, then optional 7 and 8.
                record.GetRecord().SetTarget(new StationData());
                record.GetRecord().GetTarget().SetPoints(new GPoint[3]);
                record.GetRecord().GetTarget().GetPoints()[0].SetX(GeometryFactory.GetFormatter().ParseCoordinate(GCoordinate.CoordinateType.TypeX, parser.GetField(1), ValueFormatter.ParseOptions.Default));
                record.GetRecord().GetTarget().GetPoints()[0].SetY(GeometryFactory.GetFormatter().ParseCoordinate(GCoordinate.CoordinateType.TypeY, parser.GetField(2), ValueFormatter.ParseOptions.Default));
                record.GetRecord().GetTarget().GetPoints()[1].SetX(GeometryFactory.GetFormatter().ParseCoordinate(GCoordinate.CoordinateType.TypeX, parser.GetField(3), ValueFormatter.ParseOptions.Default));
                record.GetRecord().GetTarget().GetPoints()[1].SetY(GeometryFactory.GetFormatter().ParseCoordinate(GCoordinate.CoordinateType.TypeY, parser.GetField(4), ValueFormatter.ParseOptions.Default));
                record.GetRecord().GetTarget().GetPoints()[2].SetX(GeometryFactory.GetFormatter().ParseCoordinate(GCoordinate.CoordinateType.TypeX, parser.GetField(5), ValueFormatter.ParseOptions.Default));
                record.GetRecord().GetTarget().GetPoints()[2].SetY(GeometryFactory.GetFormatter().ParseCoordinate(GCoordinate.CoordinateType.TypeY, parser.GetField(6), ValueFormatter.ParseOptions.Default));
                if (count > 7)
                    alignment = parser.GetField(7);
                if (count > 8)
                    placement = parser.GetField(8);
                // A failed circle fit drops the whole request, and nothing is queued.
                if (!CompleteArc(DrawingElement.Default, KeyBinding2.Null, record))
                    return false;
                // CompleteArc sets the target's single point, not the three in GetPoints, so the
                // extent bounds the three parsed points only, not the full circle.
                record.SetCoordinateX(Math.Min(record.GetRecord().GetTarget().GetPoints()[0].GetXValue(), Math.Min(record.GetRecord().GetTarget().GetPoints()[1].GetXValue(), record.GetRecord().GetTarget().GetPoints()[2].GetXValue())));
                record.SetCoordinateY(Math.Max(record.GetRecord().GetTarget().GetPoints()[0].GetXValue(), Math.Max(record.GetRecord().GetTarget().GetPoints()[1].GetXValue(), record.GetRecord().GetTarget().GetPoints()[2].GetXValue())));
                record.SetCoordinateZ(Math.Min(record.GetRecord().GetTarget().GetPoints()[0].GetYValue(), Math.Min(record.GetRecord().GetTarget().GetPoints()[1].GetYValue(), record.GetRecord().GetTarget().GetPoints()[2].GetYValue())));
                record.SetCoordinateW(Math.Max(record.GetRecord().GetTarget().GetPoints()[0].GetYValue(), Math.Max(record.GetRecord().GetTarget().GetPoints()[1].GetYValue(), record.GetRecord().GetTarget().GetPoints()[2].GetYValue())));
                break;
            case ObjectKind.Circle:
                if (count < 4)
                    return false;
                // Circle fields are the center X/Y in 1 and 2 and the radius in 3, then optional 4
                // and 5.
                record.GetRecord().SetReference(new PointSample());
                record.GetRecord().GetReference().GetPoint().SetX(GeometryFactory.GetFormatter().ParseCoordinate(GCoordinate.CoordinateType.TypeX, parser.GetField(1), ValueFormatter.ParseOptions.Default));
                record.GetRecord().GetReference().GetPoint().SetY(GeometryFactory.GetFormatter().ParseCoordinate(GCoordinate.CoordinateType.TypeY, parser.GetField(2), ValueFormatter.ParseOptions.Default));
                record.GetRecord().GetReference().SetDistance(GeometryFactory.GetFormatter().ParseDouble(parser.GetField(3), ValueFormatter.ParseOptions.Default));
                if (count > 4)
                    alignment = parser.GetField(4);
                if (count > 5)
                    placement = parser.GetField(5);
                // The extent is the center plus and minus the radius on both axes. Example: center
                // (100, 50) with radius 5 gives X 95, Y 105, Z 45 and W 55.
                record.SetCoordinateX((double)record.GetRecord().GetReference().GetPoint().GetCoordinateA() - record.GetRecord().GetReference().GetDistance());
                record.SetCoordinateY((double)record.GetRecord().GetReference().GetPoint().GetCoordinateA() + record.GetRecord().GetReference().GetDistance());
                record.SetCoordinateZ((double)record.GetRecord().GetReference().GetPoint().GetCoordinateB() - record.GetRecord().GetReference().GetDistance());
                record.SetCoordinateW((double)record.GetRecord().GetReference().GetPoint().GetCoordinateB() + record.GetRecord().GetReference().GetDistance());
                break;
            case ObjectKind.Ellipse:
                if (count < 7)
                    return false;
                // Ellipse fields are the center in 1 and 2, then fields 3 to 6 for latitude,
                // longitude, rotation and scale, then optional 7 and 8.
                record.GetRecord().SetSource(new GeometryPoint());
                record.GetRecord().GetSource().GetGeometry().SetX(GeometryFactory.GetFormatter().ParseCoordinate(GCoordinate.CoordinateType.TypeX, parser.GetField(1), ValueFormatter.ParseOptions.Default));
                record.GetRecord().GetSource().GetGeometry().SetY(GeometryFactory.GetFormatter().ParseCoordinate(GCoordinate.CoordinateType.TypeY, parser.GetField(2), ValueFormatter.ParseOptions.Default));
                record.GetRecord().GetSource().SetLatitude(GeometryFactory.GetFormatter().ParseDouble(parser.GetField(3), ValueFormatter.ParseOptions.Default));
                record.GetRecord().GetSource().SetLongitude(GeometryFactory.GetFormatter().ParseDouble(parser.GetField(4), ValueFormatter.ParseOptions.Default));
                record.GetRecord().GetSource().SetRotation((GAngle)GeometryFactory.GetFormatter().ParseDouble(parser.GetField(5), ValueFormatter.ParseOptions.Default));
                record.GetRecord().GetSource().SetScale(GeometryFactory.GetFormatter().ParseDouble(parser.GetField(6), ValueFormatter.ParseOptions.Default));
                if (count > 7)
                    alignment = parser.GetField(7);
                if (count > 8)
                    placement = parser.GetField(8);
                double margin;
                // margin is 0, so the extent is just the center point; the other values do not
                // widen it.
                record.SetCoordinateX((double)record.GetRecord().GetSource().GetGeometry().GetCoordinateA() - (margin = 0));
                record.SetCoordinateY((double)record.GetRecord().GetSource().GetGeometry().GetCoordinateA() + margin);
                record.SetCoordinateZ((double)record.GetRecord().GetSource().GetGeometry().GetCoordinateB() - margin);
                record.SetCoordinateW((double)record.GetRecord().GetSource().GetGeometry().GetCoordinateB() + margin);
                break;
            case ObjectKind.Vector:
                if (count < 5)
                    return false;
                // Vector fields are the point in 1 and 2, easting in 3 and northing in 4, then
                // optional 5 and 6. The extent again collapses to the point.
                record.GetRecord().SetDescriptor(new PointRecord2());
                record.GetRecord().GetDescriptor().Point().SetX(GeometryFactory.GetFormatter().ParseCoordinate(GCoordinate.CoordinateType.TypeX, parser.GetField(1), ValueFormatter.ParseOptions.Default));
                record.GetRecord().GetDescriptor().Point().SetY(GeometryFactory.GetFormatter().ParseCoordinate(GCoordinate.CoordinateType.TypeY, parser.GetField(2), ValueFormatter.ParseOptions.Default));
                record.GetRecord().GetDescriptor().SetEasting(GeometryFactory.GetFormatter().ParseDouble(parser.GetField(3), ValueFormatter.ParseOptions.Default));
                record.GetRecord().GetDescriptor().SetNorthing(GeometryFactory.GetFormatter().ParseDouble(parser.GetField(4), ValueFormatter.ParseOptions.Default));
                if (count > 5)
                    alignment = parser.GetField(5);
                if (count > 6)
                    placement = parser.GetField(6);
                record.SetCoordinateX(record.GetRecord().GetDescriptor().Point().GetXValue() - (margin = 0));
                record.SetCoordinateY(record.GetRecord().GetDescriptor().Point().GetXValue() + margin);
                record.SetCoordinateZ(record.GetRecord().GetDescriptor().Point().GetYValue() - margin);
                record.SetCoordinateW(record.GetRecord().GetDescriptor().Point().GetYValue() + margin);
                break;
            case ObjectKind.Text:
                // Text fields are the anchor in 1 and 2 and the text in 3. No optional fields are
                // read, so text requests from commands always get NO_JUST and NO_VER_ALIGN.
                if (count < 4)
                    return false;
                record.GetRecord().SetAttributes(new TextGeometry());
                record.GetRecord().GetAttributes().GetAnchor().SetX(GeometryFactory.GetFormatter().ParseCoordinate(GCoordinate.CoordinateType.TypeX, parser.GetField(1), ValueFormatter.ParseOptions.Default));
                record.GetRecord().GetAttributes().GetAnchor().SetY(GeometryFactory.GetFormatter().ParseCoordinate(GCoordinate.CoordinateType.TypeY, parser.GetField(2), ValueFormatter.ParseOptions.Default));
                record.GetRecord().GetAttributes().SetText(parser.GetField(3));
                record.SetCoordinateX(record.GetRecord().GetAttributes().GetAnchor().GetXValue());
                record.SetCoordinateY(record.GetRecord().GetAttributes().GetAnchor().GetXValue());
                record.SetCoordinateZ(record.GetRecord().GetAttributes().GetAnchor().GetYValue());
                record.SetCoordinateW(record.GetRecord().GetAttributes().GetAnchor().GetYValue());
                break;
            case ObjectKind.MinHorParam:
                // Stored under the Text category, with the MINHOR flag to tell it apart. Only
                // field 1, the text, is read, and no extent is set.
                record.SetCategory(ObjectKind.Text);
                record.GetRecord().GetAttributes().SetFlag(TextGeometry.ItemFlag.MINHOR);
                record.GetRecord().GetAttributes().SetText(parser.GetField(1));
                break;
            default:
                return false;
        }
        // Matches are exact and case sensitive. Any other word, the empty one included, gives
        // NO_JUST. This applies to every kind, MinHorParam included.
        if (alignment == @"LEFT")
            record.SetFormat(LabelAlignment.LEFT);
        else if (alignment == @"CENTER")
            record.SetFormat(LabelAlignment.CENTER);
        else if (alignment == @"RIGHT")
            record.SetFormat(LabelAlignment.RIGHT);
        else if (alignment == @"JUSTIFY")
            record.SetFormat(LabelAlignment.JUSTIFY);
        else
            record.SetFormat(LabelAlignment.NO_JUST);
        if (placement == @"TOP")
            record.SetMode(LabelPlacement.TOP);
        else if (placement == @"CENTRAL")
            record.SetMode(LabelPlacement.CENTRAL);
        else if (placement == @"BOTTOM")
            record.SetMode(LabelPlacement.BOTTOM);
        else
            record.SetMode(LabelPlacement.NO_VER_ALIGN);
        // Reaching this line always queues the record and returns true.
        return Enqueue(record);
    }
    #endregion

    #region SHOW/HIDE WINDOW
    /// <summary>
    /// Opens or closes the viewer and always returns true. Showing creates a window only when none
    /// is held, and the change event fires only on that creation. Hiding closes the window and
    /// raises the event, but keeps the reference.
    /// </summary>
    public static bool ShowViewer(bool show)
    {
        if (show)
        {
            if (!IsViewerOpen())
            {
                window = new MainWindow2();
                EventBus.Raise(NotificationKind.CheckGraphicsWindowChanged, null);
            }
            // The title and Show are applied on every call, so a window that already exists picks
            // up a title stored by ResetDocument.
            window.SetTitle(GetTitle());
            window.Show();
        }
        else if (IsViewerOpen())
        {
            window.Close();
            EventBus.Raise(NotificationKind.CheckGraphicsWindowChanged, null);
        }
        return true;
    }

    /// <summary>
    /// Drops the window reference without closing the window and raises the change event, so
    /// IsViewerOpen turns false.
    /// </summary>
    public static void ClearViewer()
    {
        window = null;
        EventBus.Raise(NotificationKind.CheckGraphicsWindowChanged, null);
    }
    #endregion

    #region DRAWING REQUESTS
    /// <summary>
    /// Queues a MINHOR text record with no anchor, extent or placement. This is the same shape as
    /// the MIN_HOR_PARAM command, but with the given alignment. Null or empty text returns false
    /// without logging.
    /// </summary>
    public static bool AddTextLabel(string text, LabelAlignment alignment)
    {
        if (string.IsNullOrEmpty(text))
            return false;
        SurveyRecord record = new SurveyRecord();
        record.SetCategory(ObjectKind.Text);
        record.GetRecord().SetAttributes(new TextGeometry());
        record.GetRecord().GetAttributes().SetFlag(TextGeometry.ItemFlag.MINHOR);
        record.GetRecord().GetAttributes().SetText(text);
        record.SetFormat(alignment);
        return Enqueue(record);
    }

    /// <summary>
    /// Queues a text record anchored at a fixed point, with a one-spot extent at the anchor. A null
    /// or unfixed point is logged and turned down; empty text is turned down without logging.
    /// Placement is not set.
    /// </summary>
    public static bool AddPointLabel(GPoint point, string text, LabelAlignment alignment)
    {
        if (point == null || !point.IsFixed())
        {
            Logger.Log(@"ddisp:DrawPLPoint");
            return false;
        }
        if (string.IsNullOrEmpty(text))
            return false;
        SurveyRecord record = new SurveyRecord();
        record.SetCategory(ObjectKind.Text);
        record.GetRecord().GetAttributes().SetAnchor(point.GetTypedItem());
        record.SetCoordinateX(record.GetRecord().GetAttributes().GetAnchor().GetXValue());
        record.SetCoordinateY(record.GetRecord().GetAttributes().GetAnchor().GetXValue());
        record.SetCoordinateZ(record.GetRecord().GetAttributes().GetAnchor().GetYValue());
        record.SetCoordinateW(record.GetRecord().GetAttributes().GetAnchor().GetYValue());
        record.GetRecord().GetAttributes().SetText(text);
        record.SetFormat(alignment);
        return Enqueue(record);
    }

    /// <summary>
    /// Queues one point record. A null point is logged; an unfixed point returns false without
    /// logging.
    /// </summary>
    public static bool AddPoint(IFullPointRecord point, LabelAlignment alignment, LabelPlacement placement)
    {
        if (point == null)
        {
            Logger.Log(@"ddisp:DrawPoint");
            return false;
        }
        if (!point.IsFixed())
            return false;
        SurveyRecord record = new SurveyRecord();
        record.SetCategory(ObjectKind.Point);
        record.GetRecord().SetPoint(point.GetTypedItem());
        // A point whose id is not ready gets a fresh one from GPntId.NewId before it is queued.
        if (!record.GetRecord().GetPoint().PntId().IsReady())
            record.GetRecord().GetPoint().SetPntId(new GPntId(GPntId.NewId()));
        double x;
        // Gives the same one-spot extent as the Point case in BuildRequest.
        record.SetCoordinateY(x = record.GetRecord().GetPoint().GetXValue());
        record.SetCoordinateX(x);
        double y;
        record.SetCoordinateW(y = record.GetRecord().GetPoint().GetYValue());
        record.SetCoordinateZ(y);
        record.SetFormat(alignment);
        record.SetMode(placement);
        return Enqueue(record);
    }

    /// <summary>
    /// Queues one point record per entry, in order, and stops at the first null or unfixed point
    /// with false. Points queued before that one stay queued. Each record goes through AddPoint's
    /// id and extent steps.
    /// </summary>
    public static bool AddPointsBatch(GPoint[] points, LabelAlignment alignment, LabelPlacement placement)
    {
        for (int i = 0; i < points.Length; i++)
        {
            GPoint point = points[i];
            if (point == null || !point.IsFixed())
            {
                Logger.Log(@"ddisp:DrawPoints");
                return false;
            }
            SurveyRecord record = new SurveyRecord();
            record.SetCategory(ObjectKind.Point);
            record.GetRecord().SetPoint(point.GetTypedItem());
            if (!record.GetRecord().GetPoint().PntId().IsReady())
                record.GetRecord().GetPoint().SetPntId(new GPntId(GPntId.NewId()));
            double value;
            record.SetCoordinateY(value = record.GetRecord().GetPoint().GetXValue());
            record.SetCoordinateX(value);
            record.SetCoordinateW(value = record.GetRecord().GetPoint().GetYValue());
            record.SetCoordinateZ(value);
            record.SetFormat(alignment);
            record.SetMode(placement);
            if (!Enqueue(record))
                return false;
        }
        return true;
    }

    /// <summary>
    /// Queues a line between two fixed geometries, with the box around both ends as its extent.
    /// Null input and unfixed input both log the same tag and return false.
    /// </summary>
    public static bool AddLine(IPointGeometryView start, IPointGeometryView end, LabelAlignment alignment, LabelPlacement placement)
    {
        if (start == null || end == null)
        {
            Logger.Log(@"ddisp:DrawLine");
            return false;
        }
        if (!start.IsFixed() || !end.IsFixed())
        {
            Logger.Log(@"ddisp:DrawLine");
            return false;
        }
        SurveyRecord record = new SurveyRecord();
        record.SetCategory(ObjectKind.Line);
        record.GetRecord().GetGeometries()[0] = start.GetGeometry();
        record.GetRecord().GetGeometries()[1] = end.GetGeometry();
        record.SetCoordinateX(Math.Min((double)record.GetRecord().GetGeometries()[0].GetCoordinateA(), (double)record.GetRecord().GetGeometries()[1].GetCoordinateA()));
        record.SetCoordinateY(Math.Max((double)record.GetRecord().GetGeometries()[0].GetCoordinateA(), (double)record.GetRecord().GetGeometries()[1].GetCoordinateA()));
        record.SetCoordinateZ(Math.Min((double)record.GetRecord().GetGeometries()[0].GetCoordinateB(), (double)record.GetRecord().GetGeometries()[1].GetCoordinateB()));
        record.SetCoordinateW(Math.Max((double)record.GetRecord().GetGeometries()[0].GetCoordinateB(), (double)record.GetRecord().GetGeometries()[1].GetCoordinateB()));
        record.SetFormat(alignment);
        record.SetMode(placement);
        return Enqueue(record);
    }

    /// <summary>
    /// Converts both records through GetExtendedD and hands them to the overload above, which does
    /// the fixed checks.
    /// </summary>
    public static bool AddLine(IFullPointRecord start, IFullPointRecord end, LabelAlignment alignment, LabelPlacement placement)
    {
        if (start == null || end == null)
        {
            Logger.Log(@"ddisp:DrawLine");
            return false;
        }

        return AddLine(start.GetExtendedD(), end.GetExtendedD(), alignment, placement);
    }

    /// <summary>
    /// Queues both end points and then the line. Each call's result is ignored, so a part that is
    /// turned down does not stop the rest.
    /// </summary>
    public static void AddSegment(GPoint start, GPoint end, LabelAlignment alignment, LabelPlacement placement)
    {
        AddPoint(start, alignment, placement);
        AddPoint(end, alignment, placement);
        AddLine(start, end, alignment, placement);
    }

    /// <summary>
    /// Queues every point first, then one line per consecutive pair: n points give n - 1 lines, and
    /// 0 or 1 entries queue no line. A null collection returns without doing anything.
    /// </summary>
    public static void AddPolyline(EntryCollection entries, LabelAlignment alignment, LabelPlacement placement)
    {
        if (entries == null)
            return;
        for (int i = 0; i < entries.GetCount(); i++) AddPoint(entries.GetEntries()[i].Point(), alignment, placement);
        for (int i = 1; i < entries.GetCount(); i++) AddLine(entries.GetEntries()[i - 1].Point(), entries.GetEntries()[i].Point(), alignment, placement);
    }

    public static void AddPolyline(GPoint[] points, LabelAlignment alignment, LabelPlacement placement)
    {
        if (points == null)
            return;
        for (int i = 0; i < points.Length; i++)
            AddPoint(points[i], alignment, placement);
        for (int i = 1; i < points.Length; i++)
            AddLine(points[i - 1], points[i], alignment, placement);
    }

    public static void AddPolygon(GPoint[] points, LabelAlignment alignment, LabelPlacement placement)
    {
        if (points == null)
            return;
        if (points.Length < 3)
            return;

        AddPolyline(points, alignment, placement);
        AddLine(points[0], points[points.Length - 1], alignment, placement);
    }

    /// <summary>
    /// Builds an Arc-category record from three points and fits the circle with CompleteArc, as the
    /// SPECIAL command path does. A failed fit queues nothing and returns false. The extent bounds
    /// the three points.
    /// </summary>
    public static bool AddTriangle(GPoint first, GPoint second, GPoint third, LabelAlignment alignment, LabelPlacement placement)
    {
        SurveyRecord record = new SurveyRecord();
        record.SetCategory(ObjectKind.Arc);
        record.GetRecord().SetTarget(new StationData());
        record.GetRecord().GetTarget().GetPoints()[0] = first.GetTypedItem();
        record.GetRecord().GetTarget().GetPoints()[1] = second.GetTypedItem();
        record.GetRecord().GetTarget().GetPoints()[2] = third.GetTypedItem();
        if (!CompleteArc(DrawingElement.Default, KeyBinding2.Null, record))
            return false;
        record.SetCoordinateX(Math.Min(record.GetRecord().GetTarget().GetPoints()[0].GetXValue(), Math.Min(record.GetRecord().GetTarget().GetPoints()[1].GetXValue(), record.GetRecord().GetTarget().GetPoints()[2].GetXValue())));
        record.SetCoordinateY(Math.Max(record.GetRecord().GetTarget().GetPoints()[0].GetXValue(), Math.Max(record.GetRecord().GetTarget().GetPoints()[1].GetXValue(), record.GetRecord().GetTarget().GetPoints()[2].GetXValue())));
        record.SetCoordinateZ(Math.Min(record.GetRecord().GetTarget().GetPoints()[0].GetYValue(), Math.Min(record.GetRecord().GetTarget().GetPoints()[1].GetYValue(), record.GetRecord().GetTarget().GetPoints()[2].GetYValue())));
        record.SetCoordinateW(Math.Max(record.GetRecord().GetTarget().GetPoints()[0].GetYValue(), Math.Max(record.GetRecord().GetTarget().GetPoints()[1].GetYValue(), record.GetRecord().GetTarget().GetPoints()[2].GetYValue())));
        record.SetFormat(alignment);
        record.SetMode(placement);
        return Enqueue(record);
    }

    /// <summary>
    /// Queues a circle record whose extent is the center plus and minus the radius on both axes, as
    /// in BuildRequest.
    /// </summary>
    public static bool AddCircle(GPntGeometry center, GDistance radius, LabelAlignment alignment, LabelPlacement placement)
    {
        SurveyRecord record = new SurveyRecord();
        record.GetRecord().SetReference(new PointSample());
        record.SetCategory(ObjectKind.Circle);
        record.GetRecord().GetReference().SetPoint(center.GetTypedItem());
        record.GetRecord().GetReference().SetDistance((double)radius);
        record.SetCoordinateX((double)record.GetRecord().GetReference().GetPoint().GetCoordinateA() - record.GetRecord().GetReference().GetDistance());
        record.SetCoordinateY((double)record.GetRecord().GetReference().GetPoint().GetCoordinateA() + record.GetRecord().GetReference().GetDistance());
        record.SetCoordinateZ((double)record.GetRecord().GetReference().GetPoint().GetCoordinateB() - record.GetRecord().GetReference().GetDistance());
        record.SetCoordinateW((double)record.GetRecord().GetReference().GetPoint().GetCoordinateB() + record.GetRecord().GetReference().GetDistance());
        record.SetFormat(alignment);
        record.SetMode(placement);
        return Enqueue(record);
    }

    /// <summary>
    /// Queues an ellipse record whose extent collapses to the center, because margin is 0.
    /// </summary>
    public static bool AddEllipse(GPntGeometry center, double latitude, double longitude, double rotation, double scale, LabelAlignment alignment, LabelPlacement placement)
    {
        SurveyRecord record = new SurveyRecord();
        record.GetRecord().SetSource(new GeometryPoint());
        record.SetCategory(ObjectKind.Ellipse);
        record.GetRecord().GetSource().SetGeometry(center.GetTypedItem());
        record.GetRecord().GetSource().SetLatitude(latitude);
        record.GetRecord().GetSource().SetLongitude(longitude);
        record.GetRecord().GetSource().SetRotation((GAngle)rotation);
        record.GetRecord().GetSource().SetScale(scale);
        double margin;
        record.SetCoordinateX((double)record.GetRecord().GetSource().GetGeometry().GetCoordinateA() - (margin = 0));
        record.SetCoordinateY((double)record.GetRecord().GetSource().GetGeometry().GetCoordinateA() + margin);
        record.SetCoordinateZ((double)record.GetRecord().GetSource().GetGeometry().GetCoordinateB() - margin);
        record.SetCoordinateW((double)record.GetRecord().GetSource().GetGeometry().GetCoordinateB() + margin);
        record.SetFormat(alignment);
        record.SetMode(placement);
        return Enqueue(record);
    }

    /// <summary>
    /// Queues a Vector-category record from the point and the two numeric values. The extent
    /// collapses to the point.
    /// </summary>
    public static bool AddArc(IFullPointRecord point, GNumericItem easting, GNumericItem northing, LabelAlignment alignment, LabelPlacement placement)
    {
        SurveyRecord record = new SurveyRecord();
        record.GetRecord().SetDescriptor(new PointRecord2());
        record.SetCategory(ObjectKind.Vector);
        record.GetRecord().GetDescriptor().SetPoint(point.GetTypedItem());
        record.GetRecord().GetDescriptor().SetEasting(easting.GetValue());
        record.GetRecord().GetDescriptor().SetNorthing(northing.GetValue());
        double margin;
        record.SetCoordinateX(record.GetRecord().GetDescriptor().Point().GetXValue() - (margin = 0));
        record.SetCoordinateY(record.GetRecord().GetDescriptor().Point().GetXValue() + margin);
        record.SetCoordinateZ(record.GetRecord().GetDescriptor().Point().GetYValue() - margin);
        record.SetCoordinateW(record.GetRecord().GetDescriptor().Point().GetYValue() + margin);
        record.SetFormat(alignment);
        record.SetMode(placement);
        return Enqueue(record);
    }

    /// <summary>
    /// Draws a computed station adjustment as one selection. The station point gets a LEFT label.
    /// Each observation with AllVisible set and a fixed point adds that point plus a line from the
    /// station. Null or uncomputed input draws nothing.
    /// </summary>
    internal static void AddSelectionGeometry(StationAdjustment adjustment)
    {
        if (adjustment == null)
            return;
        if (!adjustment.GetIsComputed())
            return;
        BeginSelection();
        AddPoint(adjustment.GetStation(), LabelAlignment.LEFT, LabelPlacement.NO_VER_ALIGN);
        foreach (MeasureErrorState state in from g in adjustment.Observations where g.AllVisible == true select g)
        {
            if (state.Point().IsFixed())
            {
                // The line label is CENTRAL when the observation has measurement data and
                // NO_VER_ALIGN when that data is empty. The observed point itself always gets
                // NO_VER_ALIGN.
                LabelPlacement placement = LabelPlacement.CENTRAL;
                if (state.GetMeasData().IsEmpty())
                    placement = LabelPlacement.NO_VER_ALIGN;
                AddPoint(state.Point(), LabelAlignment.NO_JUST, LabelPlacement.NO_VER_ALIGN);
                AddLine(adjustment.GetStation(), state.Point(), LabelAlignment.NO_JUST, placement);
            }
        }
        // Can open the viewer before the batch ends; see EndSelection.
        EndSelection();
    }

    /// <summary>
    /// Only sets the flag. Requests still queue and re-arm the timer as usual.
    /// </summary>
    public static void BeginBatch()
    {
        batchMode = true;
    }

    public static void EndBatch()
    {
        // Clears the flag and redraws at once, without waiting for the timer.
        batchMode = false;
        RefreshViewer();
    }

    public static void BeginSelection()
    {
        BeginBatch();
    }

    public static void EndSelection()
    {
        // Shows the viewer first when the user setting asks for it and requests are queued. This
        // lets EndBatch's redraw reach a window that may have just been created.
        if (AppHost.GetUserSettings().GetGraphics().AutoShowWindow && requests.GetCount() > 0)
            ShowViewer(true);
        EndBatch();
    }

    /// <summary>
    /// Starts a new drawing: a new empty request list, the new title, and the window's busy state
    /// and title reset. It does not redraw, though a timer already armed can still fire.
    /// </summary>
    public static void ResetDocument(string newTitle)
    {
        requests = new ItemList3<SurveyRecord>();
        SetTitle(newTitle);

        if (window != null)
        {
            window.ResetBusy();
            window.SetTitle(newTitle);
        }
    }

    /// <summary>
    /// Returns the window held after ShowViewer(true), which creates one when none is held.
    /// </summary>
    public static ComponentBase OpenViewer()
    {
        ShowViewer(true);
        return window;
    }
    #endregion
}
