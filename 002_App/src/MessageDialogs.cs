using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using Zalsatra.Core.BaseTypes;

public sealed class SurveyDataSet
{
    private readonly ObservationList observations = new ObservationList();

    private readonly PointList directions = new PointList();

    private readonly PointList2 targets = new PointList2();

    private readonly CodeList codes = new CodeList();

    public ObservationList GetObservations()
    {
        return observations;
    }

    public PointList GetDirections()
    {
        return directions;
    }

    public PointList2 GetTargets()
    {
        return targets;
    }

    public CodeList GetCodes()
    {
        return codes;
    }

    public ObservationList GetObservationsView()
    {
        return GetObservations();
    }

    public PointList GetDirectionsView()
    {
        return GetDirections();
    }

    public PointList2 GetTargetsView()
    {
        return GetTargets();
    }

    public CodeList GetCodesView()
    {
        return GetCodes();
    }

    internal double OriginX;
    internal double OriginY;
    internal PointRecorder MessageLog;

    internal int CountObservations()
    {
        return GetObservations().GetCount();
    }

    internal int CountDirections()
    {
        return GetDirections().GetCount();
    }

    internal int CountTargets()
    {
        return GetTargets().GetCount();
    }

    internal int CountCodes()
    {
        return GetCodes().GetCount();
    }

    internal void ShowError(string message)
    {
        MessageLog.WriteBlankLines(1);
        MessageLog.WriteRaw(ErrorMessages.ErrorHeading(), ActionMode.Heading);
        MessageLog.WriteRaw(message, ActionMode.Normal);
        AppHost.ShowErrorMessage(LogLevel3.Error, message, null, null, MessageOptions.None);
    }

    internal int FindObservationIndex(IKeyedItem pointId, LookupFlags flags)
    {
        for (int index = 0; index < GetObservations().GetCount(); index++)
        {
            if (GPntId.AreEqual(GetObservations()[index].Point().PntId(), pointId))
            {
                if ((flags & LookupFlags.RequirePosition) != 0) 
                {
                    if (!(GetObservations()[index].Point().HasCoordinateA() && GetObservations()[index].Point().HasCoordinateB()) || GetObservations()[index].GetPointType() == PointType.TYPE_NONE) 
                    {
                        if ((flags & LookupFlags.Silent) == 0) 
                        {
                            string name = MessageLog.GetTranslator().Format(pointId, ValueFormatter.FormatOptions.Full).Trim();
                            string text = string.Format(ErrorMessages.PointWithoutPosition(), name);
                            this.ShowError(text);
                        }
                        return -1;
                    }
                }
                if ((flags & LookupFlags.RequireHeight) != 0) 
                {
                    if (!GetObservations()[index].Point().HasCoordinateC() || GetObservations()[index].PointState == HeightType.HTYPE_NONE) 
                    {
                        if ((flags & LookupFlags.Silent) == 0) 
                        {
                            string name = MessageLog.GetTranslator().Format(pointId, ValueFormatter.FormatOptions.Full).Trim();
                            string text = string.Format(ErrorMessages.PointWithoutHeight(), name);
                            this.ShowError(text);
                        }
                        return -1;
                    }
                }
                return index;
            }
        }
        if ((flags & LookupFlags.ReportMissing) != 0) 
        {
            string name = MessageLog.GetTranslator().Format(pointId, ValueFormatter.FormatOptions.Full).Trim();
            string text = string.Format(ErrorMessages.PointNotFound(), name);
            this.ShowError(text);
        }
        return -1;
    }

    internal PointRecord4 FindObservation(IKeyedItem pointId, LookupFlags flags)
    {
        int index = this.FindObservationIndex(pointId, flags);
        if (index < 0) 
        {
            return null;
        }
        return GetObservations()[index];
    }

    internal bool IsAbsent(IKeyedItem pointId, LookupFlags flags)
    {
        PointRecord4 record = this.FindObservation(pointId, flags | LookupFlags.Silent);
        if (record == null)
        {
            return true;
        }
        return !record.AllVisible;
    }

    internal int FindDirectionIndex(IKeyedItem pointId)
    {
        for (int index = 0; index < CountDirections(); index++)
        {
            if (GPntId.AreEqual(GetDirectionsView()[index].GetAnchorPoint(), pointId))
            {
                return index;
            }
        }
        string name = MessageLog.GetTranslator().Format(pointId, ValueFormatter.FormatOptions.Full).Trim();
        string text = string.Format(ErrorMessages.ReferencePointNotFound(), name);
        this.ShowError(text);
        return -1;
    }

    internal int FindTargetIndex(IKeyedItem pointId)
    {
        for (int index = 0; index < CountTargets(); index++)
        {
            if (GPntId.AreEqual(GetTargetsView()[index].GetAnchorPoint(), pointId))
            {
                return index;
            }
        }
        string name = MessageLog.GetTranslator().Format(pointId, ValueFormatter.FormatOptions.Full).Trim();
        string text = string.Format(ErrorMessages.ReferencePointNotFound(), name);
        this.ShowError(text);
        return -1;
    }
}

public class MapView
{
    /// <summary>
    /// The viewport the view shows (Get/SetViewport). The sources name no value of it; a new view keeps
    /// the default one. Nested, so that it does not hide System.Runtime.InteropServices.LayoutKind.
    /// </summary>
    public enum LayoutKind
    {
    }

    private LayoutKind viewport;
    private bool isEnabled;
    private int zoomLevel;
    private double rotation;
    private RowIndex selection;
    private double baseScale;
    private readonly LayoutOutput transform = new LayoutOutput();

    private readonly DiagramControl diagram;
    private double scale = 1.0;

    public MapView(DiagramControl diagram)
    {
        this.diagram = diagram;
    }

    public LayoutKind GetViewport()
    {
        return viewport;
    }

    public void SetViewport(LayoutKind value)
    {
        viewport = value;
    }

    public bool GetIsEnabled()
    {
        return isEnabled;
    }

    public void SetIsEnabled(bool value)
    {
        isEnabled = value;
    }

    public int GetZoomLevel()
    {
        return zoomLevel;
    }

    public void SetZoomLevel(int value)
    {
        zoomLevel = value;
    }

    public double GetRotation()
    {
        return rotation;
    }

    public void SetRotation(double value)
    {
        rotation = value;
    }

    public RowIndex GetSelection()
    {
        return selection;
    }

    public void SetSelection(RowIndex value)
    {
        selection = value;
    }

    public double GetScale()
    {
        return scale;
    }

    public void SetScale(double value)
    {
        scale = value;
    }

    public double GetBaseScale()
    {
        if (baseScale == 0)
        {
            baseScale = GetTransform().ComputeScale(diagram.GetVisual());
        }
        return baseScale;
    }

    public LayoutOutput GetTransform()
    {
        return transform;
    }

    public void SetBounds(double maxY, double minX, double maxX, double minY)
    {
        GetTransform().GetExtent().SetMaxY(maxY);
        GetTransform().GetExtent().SetMinX(minX);
        GetTransform().GetExtent().SetMaxX(maxX);
        GetTransform().GetExtent().SetMinY(minY);
    }
}


public sealed class MessageCommand : IMatcher
{
    public MessageCommand()
    {
    }

    public bool Matches(AdjustmentRunner2 runner)
    {
        ElementRegistry.Register(new HostWindow(runner, null));
        return true;
    }
}

public sealed class StationAngles : AnchorPointConstraint
{
    private GAngle angleA;
    private GAngle angleB;
    private GAngle angleC;
    private GDistance distance;
    private double valueA;
    private double valueB;
    private double valueC;

    public StationAngles()
    {

    }

    public GAngle GetAngleA()
    {
        return angleA;
    }

    public void SetAngleA(GAngle value)
    {
        angleA = value;
    }

    public GAngle GetAngleB()
    {
        return angleB;
    }

    public void SetAngleB(GAngle value)
    {
        angleB = value;
    }

    public GAngle GetAngleC()
    {
        return angleC;
    }

    public void SetAngleC(GAngle value)
    {
        angleC = value;
    }

    public GDistance GetDistance()
    {
        return distance;
    }

    public void SetDistance(GDistance value)
    {
        distance = value;
    }

    public double GetValueA()
    {
        return valueA;
    }

    public void SetValueA(double value)
    {
        valueA = value;
    }

    public double GetValueB()
    {
        return valueB;
    }

    public void SetValueB(double value)
    {
        valueB = value;
    }

    public double GetValueC()
    {
        return valueC;
    }

    public void SetValueC(double value)
    {
        valueC = value;
    }

    public GAngle GetAngleBCopy()
    {
        return GetAngleB();
    }
}

public sealed class ReportBuilder : IStateHost
{
    private DragDropHelper.ModeFlags mode;
    private PointRecorder messageLog = new PointRecorder();
    public System.Text.StringBuilder text = new System.Text.StringBuilder();

    public PointRecorder GetState()
    {
        return messageLog;
    }
    public void SetMessageLog(PointRecorder value)
    {
        messageLog = value;
    }
    public DragDropHelper.ModeFlags GetMode()
    {
        return mode;
    }
    public void SetMode(DragDropHelper.ModeFlags value)
    {
        mode = value;
    }
}


public sealed class StationGroup
{
    private GPntId stationId;
    private GMeasData measData;
    private readonly System.Collections.Generic.List<MeasureChain> groups = new System.Collections.Generic.List<MeasureChain>();
    private readonly MeasureChain currentGroup = new MeasureChain();
    private bool? hasOverride;

    public StationGroup()
    {

    }

    public GPntId GetStationId()
    {
        return stationId;
    }

    public void SetStationId(GPntId value)
    {
        stationId = value;
    }

    public GMeasData GetMeasData()
    {
        return measData;
    }

    public void SetMeasData(GMeasData value)
    {
        measData = value;
    }

    public System.Collections.Generic.List<MeasureChain> GetGroups()
    {
        return groups;
    }

    public MeasureChain GetCurrentGroup()
    {
        return currentGroup;
    }

    public bool GetHasOverride()
    {
        bool? value = hasOverride;
        if (value.HasValue)
        {
            return hasOverride.Value;
        }
        return GetGroups().Count > 0;
    }

    public void SetHasOverride(bool value)
    {
        hasOverride = new bool?(value);
    }

    public void ClearUnused()
    {
        foreach (MeasureChain chain in GetGroups())
        {
            if (chain.Items().Count > 1)
            {
                PointMeasurementState last = chain.Items()[chain.Items().Count - 1];
                if (chain.HasSameEndpoints())
                {
                    last.SetIsFlagged(true);
                }
            }
        }
    }

    public void CopyMissing()
    {
        foreach (MeasureChain chain in GetGroups())
        {
            foreach (PointMeasurementState item in chain.Items())
            {
                if (!GetCurrentGroup().Contains(item))
                {
                    PointMeasurementState copy = new PointMeasurementState();
                    copy.SetPointId(item.GetPointId());
                    copy.SetIsFlagged(item.GetIsFlagged());
                    copy.GetResultPoints1().SetPoint(item.GetFacePoints1().GetMeasurement().GetPointId());
                    copy.GetResultPoints1().GetMeasurement().SetHorizontalAngle(default(GAngle));
                    copy.GetResultPoints1().GetMeasurement().SetVerticalAngle(default(GAngle));
                    copy.GetResultPoints1().GetMeasurement().SetDistance(default(GDistance));
                    GetCurrentGroup().Items().Add(copy);
                }
            }
        }
    }

    public void RemoveInvalid()
    {
        for (int groupIndex = 0; groupIndex < GetGroups().Count; groupIndex++)
        {
            MeasureChain chain = GetGroups()[groupIndex];
            for (int itemIndex = 0; itemIndex < chain.Items().Count; itemIndex++)
            {
                PointMeasurementState item = chain.Items()[itemIndex];
                if (!item.IsFace1And2Known())
                {
                    chain.Items().Remove(item);
                    itemIndex--;
                }
            }
            if (chain.Items().Count == 0)
            {
                GetGroups().RemoveAt(groupIndex);
                groupIndex--;
            }
        }
    }

    public System.Collections.Generic.List<PointMeasurementState> FindMatches(PointMeasurementState target)
    {
        System.Collections.Generic.List<PointMeasurementState> matches = new System.Collections.Generic.List<PointMeasurementState>();
        foreach (MeasureChain chain in GetGroups())
        {
            PointMeasurementState match = chain.Find(target);
            if (match != null)
            {
                matches.Add(match);
            }
        }
        return matches;
    }


    public bool AverageAligned(StationSetup setup, StoreSet stores)
    {
        GDistance distanceSum;
        GHeight heightSum;
        System.Collections.Generic.List<PointMeasurementState> matches;
        int hzCount;
        int vCount;
        int distanceCount;
        int heightCount;
        GAngle difference;
        GAngle delta;
        GAngle hzSum;
        GAngle vSum;
        GAngle reference;
        GAngle hzMean;
        GAngle vMean;
        foreach (PointMeasurementState target in GetCurrentGroup().Items())
        {
            matches = FindMatches(target);
            if (matches.Count > 0)
            {
                hzSum = (GAngle)0.0;
                vSum = (GAngle)0.0;
                distanceSum = (GDistance)0.0;
                heightSum = (GHeight)0.0;
                hzCount = 0;
                vCount = 0;
                distanceCount = 0;
                heightCount = 0;
                target.GetResultPoints3().SetPoint(matches[0].GetResultPoints3().GetMeasurement().GetPointId());
                reference = default(GAngle);
                foreach (PointMeasurementState match in matches)
                {
                    if (match.IsFace1Auto())
                    {
                        if (!reference.IsSet())
                        {
                            reference = match.GetResultPoints3().GetMeasurement().GetHorizontalAngle();
                        }
                        difference = match.GetResultPoints3().GetMeasurement().GetHorizontalAngle() - reference;
                        delta = difference.Normalize();
                        if ((double)delta > System.Math.PI)
                        {
                            delta -= (GAngle)6.283185307179586;
                        }
                        hzSum += delta;
                        hzCount++;
                    }
                    if (match.IsFace2Auto())
                    {
                        vSum += match.GetResultPoints3().GetMeasurement().GetVAngle();
                        vCount++;
                    }
                    if (match.GetResultPoints3().GetMeasurement().HasDistance())
                    {
                        distanceSum += match.GetResultPoints3().GetMeasurement().GetDistance();
                        distanceCount++;
                    }
                    if (match.GetResultPoints3().GetMeasurement().HasHeight())
                    {
                        heightSum += match.GetResultPoints3().GetMeasurement().GetHeight();
                        heightCount++;
                    }
                }
                if (hzCount > 0)
                {
                    hzMean = (GAngle)((double)hzSum / hzCount) + reference;
                    hzMean = hzMean.Normalize();
                    target.GetResultPoints3().GetMeasurement().SetHorizontalAngle(hzMean);
                }
                else
                {
                    Zalsatra.Core.BaseTypes.GMeasData data = target.GetResultPoints3().GetMeasurement();
                    difference = default(GAngle);
                    data.SetHorizontalAngle(difference);
                }
                if (vCount > 0)
                {
                    vMean = (GAngle)((double)vSum / vCount);
                    vMean = vMean.Normalize();
                    target.GetResultPoints3().GetMeasurement().SetVerticalAngle(vMean);
                }
                else
                {
                    Zalsatra.Core.BaseTypes.GMeasData data = target.GetResultPoints3().GetMeasurement();
                    difference = default(GAngle);
                    data.SetVerticalAngle(difference);
                }
                if (distanceCount > 0)
                {
                    distanceSum = (GDistance)((double)distanceSum / distanceCount);
                    target.GetResultPoints3().GetMeasurement().SetDistance(distanceSum);
                }
                else
                {
                    target.GetResultPoints3().GetMeasurement().SetDistance(default(GDistance));
                }
                if (heightCount > 0)
                {
                    heightSum = (GHeight)((double)heightSum / heightCount);
                    target.GetResultPoints3().GetMeasurement().SetHeight(heightSum);
                }
                else
                {
                    target.GetResultPoints3().GetMeasurement().SetHeight(default(GHeight));
                }
                foreach (PointMeasurementState match in matches)
                {
                    if (match.IsFace1Auto())
                    {
                        difference = target.GetResultPoints3().GetMeasurement().GetHorizontalAngle() - match.GetResultPoints3().GetMeasurement().GetHorizontalAngle();
                        match.SetAngleE(difference.NormalizeSigned());
                        match.GetAdjustmentB().SetGroupA(RegionClassifier.Classify((double)match.GetAngleE(), (double)match.GetAngleE(), stores.GetFirstStore(), setup.DistanceStats()));
                    }
                    if (match.IsFace2Auto())
                    {
                        difference = target.GetResultPoints3().GetMeasurement().GetVAngle() - match.GetResultPoints3().GetMeasurement().GetVAngle();
                        match.SetAngleF(difference.NormalizeSigned());
                        match.GetAdjustmentB().SetGroupB(RegionClassifier.Classify((double)match.GetAngleF(), (double)match.GetAngleF(), stores.GetSecondStore(), setup.AngleStats()));
                    }
                    if (match.GetResultPoints3().GetMeasurement().HasDistance())
                    {
                        match.SetDistanceB(target.GetResultPoints3().GetMeasurement().GetDistance() - match.GetResultPoints3().GetMeasurement().GetDistance());
                        match.GetAdjustmentB().SetGroupC(RegionClassifier.Classify((double)match.GetDistanceB(), (double)match.GetDistanceB(), stores.GetThirdStore(), setup.DistanceAccuracy()));
                    }
                    if (match.GetResultPoints3().GetMeasurement().HasHeight())
                    {
                        match.SetHeightB(target.GetResultPoints3().GetMeasurement().GetHeight() - match.GetResultPoints3().GetMeasurement().GetHeight());
                        match.GetAdjustmentB().SetGroupD(RegionClassifier.Classify((double)match.GetHeightB(), (double)match.GetHeightB(), stores.GetThirdStore(), setup.AngleAccuracy()));
                    }
                }
            }
        }
        return true;
    }


    public string GetDisplayName()
    {
        if (GPntId.IsValid(GetStationId()))
        {
            return GeometryFactory.GetFormatter().Format(GetStationId(), ValueFormatter.FormatOptions.Full);
        }
        return CacheDecoder.LookupString(1405709008);
    }
}

public sealed class MessageDialogs : IResolverFactory, IFilterCheck
{
    private static System.Windows.Threading.Dispatcher dispatcher;
    public static System.Windows.Threading.Dispatcher GetDispatcher()
    {
        return dispatcher;
    }
    public static void SetDispatcher(System.Windows.Threading.Dispatcher value)
    {
        dispatcher = value;
    }
    private static System.Windows.Window ownerWindow;
    public static System.Windows.Window GetOwnerWindow()
    {
        return ownerWindow;
    }
    public static void SetOwnerWindow(System.Windows.Window value)
    {
        ownerWindow = value;
    }

    public MessageDialogs()
    {

    }

    private static DialogResult ShowMessage(LogLevel3 level, string message, MessageOptions options)
    {
        MessageDialogs.MessageBoxState state = new MessageDialogs.MessageBoxState();
        state.text = message;
        Logger.AddError(state.text, null);
        state.caption = string.Empty;
        state.icon = System.Windows.MessageBoxImage.Information;
        if (level == LogLevel3.Information)
        {
            state.caption = App.Views.LocalizedStrings3.GetText44();
            state.icon = System.Windows.MessageBoxImage.Information;
        }
        if (level == LogLevel3.Notice)
        {
            state.caption = App.Views.LocalizedStrings3.GetText43();
            state.icon = System.Windows.MessageBoxImage.Warning;
        }
        if (level == LogLevel3.Error)
        {
            state.caption = App.Views.LocalizedStrings3.SecondaryText;
            state.icon = System.Windows.MessageBoxImage.Error;
        }
        else
        {
            if (level == LogLevel3.Exception)
            {
                state.caption = App.Views.LocalizedStrings3.GetText42();
                state.icon = System.Windows.MessageBoxImage.Error;
            }
            else
            {
                if (level == LogLevel3.Critical)
                {
                    state.caption = App.Views.LocalizedStrings3.SecondaryText;
                    state.icon = System.Windows.MessageBoxImage.Error;
                }
                else
                {
                    if (level == LogLevel3.Warning)
                    {
                        state.caption = App.Views.LocalizedStrings3.GetText46();
                        state.icon = System.Windows.MessageBoxImage.Warning;
                    }
                    else
                    {
                        if (level == LogLevel3.Question)
                        {
                            state.caption = App.Views.LocalizedStrings3.GetText45();
                            state.icon = System.Windows.MessageBoxImage.Question;
                        }
                    }
                }
            }
        }
        state.buttons = System.Windows.MessageBoxButton.OK;
        if ((options & MessageOptions.Ok) == MessageOptions.Ok && (options & MessageOptions.Cancel) == MessageOptions.Cancel)
        {
            state.buttons = System.Windows.MessageBoxButton.OKCancel;
        }
        else
        {
            if ((options & MessageOptions.Yes) == MessageOptions.Yes && (options & MessageOptions.No) == MessageOptions.No && (options & MessageOptions.Cancel) == MessageOptions.Cancel)
            {
                state.buttons = System.Windows.MessageBoxButton.YesNoCancel;
            }
            else
            {
                if ((options & MessageOptions.Yes) == MessageOptions.Yes && (options & MessageOptions.No) == MessageOptions.No)
                {
                    state.buttons = System.Windows.MessageBoxButton.YesNo;
                }
            }
        }
        state.result = System.Windows.MessageBoxResult.Cancel;
        try
        {
            if (MessageDialogs.GetDispatcher() != null)
            {
                MessageDialogs.GetDispatcher().Invoke(new System.Action(state.ShowBox));
            }
            else
            {
                System.Windows.Input.Mouse.OverrideCursor = null;
                if (MessageDialogs.GetOwnerWindow() == null)
                {
                    state.result = System.Windows.MessageBox.Show(state.text, state.caption, state.buttons, state.icon);
                }
                else
                {
                    state.result = System.Windows.MessageBox.Show(MessageDialogs.GetOwnerWindow(), state.text, state.caption, state.buttons, state.icon);
                }
            }
        }
        catch (System.Threading.Tasks.TaskCanceledException)
        {
        }
        catch (System.Exception exception)
        {
            Logger.Log(CacheDecoder.LookupString(1405729764), state.text, exception, Logger.LogOptions.Silent);
        }
        return (DialogResult)state.result;
    }
    private sealed class MessageBoxState
    {
        public System.Windows.MessageBoxResult result;
        public string text;

        public string caption;

        public System.Windows.MessageBoxButton buttons;

        public System.Windows.MessageBoxImage icon;

        public MessageBoxState()
        {

        }

        internal void ShowBox()
        {
            System.Windows.Input.Mouse.OverrideCursor = null;
            result = System.Windows.MessageBox.Show(MessageDialogs.GetOwnerWindow(), text, caption, buttons, icon);
        }
    }

    private sealed class ErrorDialogState
    {
        public string message;
        public System.Exception exception;

        public ErrorDialogState()
        {

        }

        internal void ShowErrorDialog()
        {
            System.Windows.Input.Mouse.OverrideCursor = null;
            App.Views.ErrorDialog window = new App.Views.ErrorDialog(message);
            window.SetException(exception);
            window.ShowDialog();
        }
    }
    private DialogResult ShowMessage(string message, Exception exception, MessageOptions options)
    {
        MessageDialogs.ErrorDialogState state = new MessageDialogs.ErrorDialogState();
        state.message = message;
        state.exception = exception;
        Logger.AddError(state.message, state.exception);
        try
        {
            if (MessageDialogs.GetDispatcher() == null)
            {
                App.Views.ErrorDialog window = new App.Views.ErrorDialog(state.message);
                window.SetException(state.exception);
                window.ShowDialog();
            }
            else
            {
                MessageDialogs.GetDispatcher().Invoke(new System.Action(state.ShowErrorDialog));
            }
        }
        catch (System.Exception x)
        {
            Logger.Log(CacheDecoder.LookupString(1405729730) + state.message + CacheDecoder.LookupString(1405706470), x, Logger.LogOptions.Silent);
        }
        return DialogResult.OK;
    }
    private sealed class EmptyWarningState
    {
        public LabeledValue item;

        public System.Windows.MessageBoxResult result;

        public EmptyWarningState()
        {

        }

        internal void ShowEmptyWarning()
        {
            if (string.IsNullOrEmpty(item.GetLabel()))
            {
                result = System.Windows.MessageBox.Show(LocalizedStrings.ResourceString238(), LocalizedStrings.ResourceString247(), System.Windows.MessageBoxButton.OKCancel, System.Windows.MessageBoxImage.Error);
                return;
            }
            result = System.Windows.MessageBox.Show(string.Format(LocalizedStrings.ResourceString239(), item.GetLabel()), LocalizedStrings.ResourceString247(), System.Windows.MessageBoxButton.OKCancel, System.Windows.MessageBoxImage.Error);
        }
    }

    private static string AddPrefix(string message, MessageOptions options)
    {
        if ((options & MessageOptions.Prefixed) != 0)
        {
            return MessageResources2.GetPrefix() + message;
        }
        return message;
    }

    public DialogResult ShowMessage(LogLevel3 level, string message, string argument, [BinaryData(2)] Exception exception = null, MessageOptions options = MessageOptions.None)
    {
        message = AddPrefix(message, options);
        try
        {
            if (!string.IsNullOrEmpty(argument))
            {
                message = string.Format(message, argument);
            }
        }
        catch (System.Exception y)
        {
            Logger.Log(CacheDecoder.LookupString(1405729589) + message + CacheDecoder.LookupString(1405729634) + argument + CacheDecoder.LookupString(1405706470), y, Logger.LogOptions.Silent);
        }
        if (exception == null)
        {
            return ShowMessage(level, message, options);
        }
        return this.ShowMessage(message, exception, options);
    }
    public DialogResult CreateResolver(LogLevel3 level, string message, LabeledValue item)
    {
        MessageDialogs.EmptyWarningState state = new MessageDialogs.EmptyWarningState();
        state.item = item;
        Logger.AddError(message, null);
        state.result = System.Windows.MessageBoxResult.Cancel;
        if (MessageDialogs.GetDispatcher() == null)
        {
            state.ShowEmptyWarning();
        }
        else
        {
            MessageDialogs.GetDispatcher().Invoke(new System.Action(state.ShowEmptyWarning));
        }
        return (DialogResult)state.result;
    }

    public bool Accepts(DrawingElement element, RuleSet rules)
    {
        if ((element.GetPlacement() & PlacementFlags.Locked) != 0)
        {
            return false;
        }
        bool? dialogResult;
        bool expected;
        if (rules.HasMatching(DimensionOwner.Single, DimensionKind.Any))
        {
            App.Views.ElementPropertiesWindow propertiesWindow = new App.Views.ElementPropertiesWindow(element, rules);
            propertiesWindow.SetReference(element.GetReference());
            dialogResult = propertiesWindow.ShowDialog();
            expected = true;
            return dialogResult.GetValueOrDefault() == expected & dialogResult.HasValue;
        }
        if (rules.HasMatching(DimensionOwner.Multiple, DimensionKind.Any))
        {
            App.Views.SelectionWindow selectionWindow = new App.Views.SelectionWindow(element, rules);
            selectionWindow.Owner = element?.GetReference()?.GetSource() as System.Windows.Window;
            dialogResult = selectionWindow.ShowDialog();
            expected = true;
            return dialogResult.GetValueOrDefault() == expected & dialogResult.HasValue;
        }
        return true;
    }
}

public sealed class ResultCollection
{
    private readonly System.Collections.Generic.List<FormFieldValue> items = new System.Collections.Generic.List<FormFieldValue>();

    public ResultCollection()
    {

    }

    public System.Collections.Generic.List<FormFieldValue> GetItems()
    {
        return items;
    }

    public FormFieldValue this[FormCardField field]
    {
        get
        {
            ResultCollection.KeyFilter filter = new ResultCollection.KeyFilter();
            filter.key = field;
            FormFieldValue value = System.Linq.Enumerable.FirstOrDefault<FormFieldValue>(System.Linq.Enumerable.Where<FormFieldValue>(GetItems(), new System.Func<FormFieldValue, bool>(filter.Matches)));
            if (value == null)
            {
                value = new FormFieldValue();
                value.SetForm(filter.key);
                GetItems().Add(value);
            }
            return value;
        }
    }
    public void ResetAll()
    {
        foreach (FormFieldValue value in GetItems())
        {
            value.SetIsSet(false);
        }
    }

    private sealed class KeyFilter
    {
        public FormCardField key;

        public KeyFilter()
        {

        }

        internal bool Matches(FormFieldValue value)
        {
            return value.GetForm() == key;
        }
    }
}

public sealed class ObjectHolder : ChangeArgs
{
    private BaseProjectController value;

    public ObjectHolder()
    {

    }

    public BaseProjectController GetValue()
    {
        return value;
    }

    public void SetValue(BaseProjectController value)
    {
        this.value = value;
    }
}

internal sealed class EntryList
{
    public System.Collections.Generic.List<SourceInfo> entries = new System.Collections.Generic.List<SourceInfo>();

    public EntryList()
    {

    }

    internal void AddEntry(ConfigEntry entry, string label)
    {
        if (entry != null)
        {
            entries.Add(new SourceInfo
            {
                Origin = entry,
                Label = label
            });
        }
    }
}

[System.Diagnostics.DebuggerNonUserCode]
[System.CodeDom.Compiler.GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
internal sealed class LocalizedText2
{
    private static System.Resources.ResourceManager resourceManager;

    private static System.Globalization.CultureInfo resourceCulture;

    internal LocalizedText2()
    {

    }

    internal static System.Resources.ResourceManager GetResourceManager()
    {
        if (resourceManager == null)
        {
            resourceManager = new System.Resources.ResourceManager(CacheDecoder.LookupString(1405800117), typeof(LocalizedText2).Assembly);
        }
        return resourceManager;
    }

    internal static System.Globalization.CultureInfo GetResourceCulture()
    {
        return resourceCulture;
    }

    internal static void SetResourceCulture(System.Globalization.CultureInfo value)
    {
        resourceCulture = value;
    }
}

public class DataSourceWrapper
{
    private readonly EventArgsBase source;

    public DataSourceWrapper(EventArgsBase source)
    {
        this.source = source;
    }

    public EventArgsBase GetSource()
    {
        return source;
    }
}
