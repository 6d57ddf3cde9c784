using Zalsatra.Core.BaseTypes;
using Zalsatra.Core.Data;
using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;

namespace App.Views
{
  public sealed partial class PointInputPage : PageBase
  {
    private ChartLabelBuilder labelBuilder;
    private TraverseProcessor.LegResult legResult;
    private readonly string pageKey = CacheDecoder.LookupString(1405752080);
    private readonly List<string> requiredKeys = new List<string>()
    {
      CacheDecoder.LookupString(1405752080),
      CacheDecoder.LookupString(1405752185)
    };
    private readonly string descriptionKey = CacheDecoder.LookupString(1405752131);
    private GraphOptions graphOptions = new GraphOptions();
    private LegPoints legPoints = new LegPoints();
    private DataSourcePair sourcePair = new DataSourcePair();
    private readonly TraverseProcessor processor = new TraverseProcessor();
    public PointInputPage()
    {
      this.InitializeComponent();
      this.RegisterDataSource(PointInputPage.ControlIds.ModeIndex, Zalsatra.Core.Data.DataSource.GDataSource.DataContentsTypes.Coords, ExportSourceInfo.BindingMode.Default);
      this.RegisterDataSource(PointInputPage.ControlIds.SourceIndex, Zalsatra.Core.Data.DataSource.GDataSource.DataContentsTypes.Coords, ExportSourceInfo.BindingMode.Default);
      this.AttachHotspot(new DragDropInfo(PointInputPage.ControlIds.StartPoint, BindingMode.SingleSelect));
      this.AttachHotspot(new DragDropInfo(PointInputPage.ControlIds.EndPoint, BindingMode.SingleSelect));
      this.SetRecorder(new PointRecorder());
      this.SetModel(this.processor);
    }

    private static readonly BindingSet bindings = new BindingSet(new CommandDescriptor[]
    {
      new CommandDescriptor(PointInputPage.ControlIds.Control1Flag, ResourceStrings6.LengthLimitText(), ToolTipHelper.BindingMode.None),
      new CommandDescriptor(PointInputPage.ControlIds.Control2Flag, ResourceStrings6.PrecisionLimitText(), ToolTipHelper.BindingMode.None),
      new CommandDescriptor(PointInputPage.ControlIds.Control3Flag, ResourceStrings6.NoLimitText(), ToolTipHelper.BindingMode.None),
      new CommandDescriptor(PointInputPage.ControlIds.RatioList, ResourceStrings6.RatioText(), ToolTipHelper.BindingMode.None),
      new CommandDescriptor(PointInputPage.ControlIds.ProceedFlag, ResourceStrings6.ProceedText(), ToolTipHelper.BindingMode.None),
      new CommandDescriptor(PointInputPage.ControlIds.WriteBottomFlag, ResourceStrings6.WriteBottomText(), ToolTipHelper.BindingMode.None),
      new CommandDescriptor(PointInputPage.ControlIds.OrderRemainingFirst, ResourceStrings6.RemainingFirstText(), ToolTipHelper.BindingMode.None),
      new CommandDescriptor(PointInputPage.ControlIds.OrderDistLeft, ResourceStrings6.DistLeftText(), ToolTipHelper.BindingMode.None),
      new CommandDescriptor(PointInputPage.ControlIds.OrderDistRight, ResourceStrings6.DistRightText(), ToolTipHelper.BindingMode.None),
      new CommandDescriptor(PointInputPage.ControlIds.ListTrCmFlag, ResourceStrings6.ListTrCmText(), ToolTipHelper.BindingMode.None),
      new CommandDescriptor(PointInputPage.ControlIds.ListSpotFlag, ResourceStrings6.ListSpotText(), ToolTipHelper.BindingMode.None),
      new CommandDescriptor(PointInputPage.ControlIds.ListStakeFlag, ResourceStrings6.ListStakeText(), ToolTipHelper.BindingMode.None),
      new CommandDescriptor(PointInputPage.ControlIds.ListParallelFlag, ResourceStrings6.ListParallelText(), ToolTipHelper.BindingMode.None),
      new CommandDescriptor(PointInputPage.ControlIds.ListOrthogonalFlag, ResourceStrings6.ListOrthogonalText(), ToolTipHelper.BindingMode.None),
      new CommandDescriptor(PointInputPage.ControlIds.ProcessButton, ResourceStrings6.ProcessText(), ToolTipHelper.BindingMode.None)
    }).AddGroupLabel(PointInputPage.ControlIds.ModeIndex, ResourceStrings6.ModeText()).AddGroupLabel(PointInputPage.ControlIds.SourceIndex, ResourceStrings6.SourceText());

    public override string GetPageKey()
    {
      return this.pageKey;
    }

    public override List<string> GetRequiredKeys()
    {
      return this.requiredKeys;
    }

    public override string GetDescriptionKey()
    {
      return this.descriptionKey;
    }

    public override bool OnNavigate(int n)
    {
      if (n >= 0)
      {
        if (n == 0)
        {
          this.SelectTab(ControlGroup.GetNone(), n);
          this.GetDataSources().SetSource(0, AppHelpers.FindDefaultSource(Zalsatra.Core.Data.DataSource.GDataSource.DataContentsTypes.Coords));
          this.GetDataSources().SetSource(1, AppHelpers.CreateSourceFromKey(CacheDecoder.LookupString(1405751968)));
        }
        else if (n == 1)
        {
          this.SelectTab(ControlGroup.GetNone(), n);
          AppHelpers.PumpDispatcher(this);
          GPoint startPoint = new GPoint(GDataObject.CreationOptions.None);
          startPoint.SetPntId(new GPntId(129));
          startPoint.SetX(new GCoordinate(GCoordinate.CoordinateType.TypeX, 1045147.154));
          startPoint.SetY(new GCoordinate(GCoordinate.CoordinateType.TypeY, 717856.914));
          startPoint.SetZ(new GCoordinate(GCoordinate.CoordinateType.TypeZ, 347.117));
          startPoint.SetPrecision(GPntPrec.PntPrec3);
          GPoint endPoint = new GPoint(GDataObject.CreationOptions.None);
          endPoint.SetPntId(new GPntId(129));
          endPoint.SetX(new GCoordinate(GCoordinate.CoordinateType.TypeX, (double) startPoint.GetCoordinateA() + 0.217));
          endPoint.SetY(new GCoordinate(GCoordinate.CoordinateType.TypeY, (double) startPoint.GetCoordinateB() - 0.114));
          endPoint.SetZ(new GCoordinate(GCoordinate.CoordinateType.TypeZ, (double) startPoint.GetCoordinateC() + 0.092));
          endPoint.SetPrecision(GPntPrec.PntPrec3);
          this.SetPointRecord(PointInputPage.ControlIds.StartPoint, startPoint);
          this.SetPointRecord(PointInputPage.ControlIds.EndPoint, endPoint);
          this.ConfirmPage(null);
        }
      }
      else
      {
        AppHelpers.SetLayerPriorityForViews(this, AppHelpers.LayerPriority.Default);
        this.SetFieldValue(PointInputPage.ControlIds.Edit1Value, CacheDecoder.LookupString(1405751981));
        this.SetPrecField(PointInputPage.ControlIds.CoordinateGroup, GPntPrec.PntPrec3);
        this.SetChecked(PointInputPage.ControlIds.Control2Flag, new bool?(true));
        this.SetChecked(PointInputPage.ControlIds.CalcPartFlag, new bool?(true));
        this.SetChecked(PointInputPage.ControlIds.AroundPointsFlag, new bool?(true));
        this.SetChecked(PointInputPage.ControlIds.ExtendDistFlag, new bool?(true));
        this.SetChecked(PointInputPage.ControlIds.JoinSurfaceFlag, new bool?(true));
        this.SetChecked(PointInputPage.ControlIds.WireFrameFlag, new bool?(true));
        this.SetChecked(PointInputPage.ControlIds.DrawSurfaceFlag, new bool?(true));
        this.SetChecked(PointInputPage.ControlIds.WallPointsFlag, new bool?(true));
        this.SetChecked(PointInputPage.ControlIds.PointsFlag, new bool?(true));
        this.SetChecked(PointInputPage.ControlIds.DistWithoutContourFlag, new bool?(true));
        this.SetChecked(PointInputPage.ControlIds.PointsWithoutContourFlag, new bool?(true));
      }
      return true;
    }

    public override void ReleaseSession()
    {
      AppHost.GetActiveDocument().CloseSource(this.GetDataSources()[1]);
    }

    public override BindingSet GetBindings()
    {
      return PointInputPage.bindings;
    }

    internal override void LoadFromSettings(BuildNode node)
    {
      foreach (double num in TraverseProcessor.DefaultRatios)
        this.AddItem(PointInputPage.ControlIds.RatioList, num.ToString(CacheDecoder.LookupString(1405702836)));
      this.SetSelectedIndex(PointInputPage.ControlIds.RatioList, 1);
      this.SetChecked(PointInputPage.ControlIds.Control2Flag, new bool?(AppHost.GetUserSettings().GetTraverseSettings().NumSegmentsMethod == TestMode.ByPrecision));
      this.SetChecked(PointInputPage.ControlIds.Control3Flag, new bool?(AppHost.GetUserSettings().GetTraverseSettings().NumSegmentsMethod == TestMode.Unlimited));
      this.SetChecked(PointInputPage.ControlIds.Control1Flag, new bool?(AppHost.GetUserSettings().GetTraverseSettings().NumSegmentsMethod == TestMode.ByLength));
      this.SetPrecField(PointInputPage.ControlIds.CoordinateGroup, AppHost.GetUserSettings().GetTraverseSettings().Prec);
      string str = GeometryFactory.GetFormatter().Format(new GCoordinate(GCoordinate.CoordinateType.TypeX, AppHost.GetUserSettings().GetTraverseSettings().DistLengthX));
      int index;
      for (index = 0; index < TraverseProcessor.DefaultRatios.Length; ++index)
      {
        if (AppHost.GetUserSettings().GetTraverseSettings().L == TraverseProcessor.DefaultRatios[index])
        {
          this.SetSelectedIndex(PointInputPage.ControlIds.RatioList, index);
          break;
        }
      }
      this.SetFieldValue(PointInputPage.ControlIds.Edit1Value, str);
      this.SetChecked(PointInputPage.ControlIds.ProceedFlag, new bool?(AppHost.GetUserSettings().GetTraverseSettings().Proceed));
      if (AppHost.GetUserSettings().GetTraverseSettings().Order == CoordsReportType.RemainingFirst)
        this.SetChecked(PointInputPage.ControlIds.OrderRemainingFirst, new bool?(true));
      else if (AppHost.GetUserSettings().GetTraverseSettings().Order == CoordsReportType.DistLeft)
        this.SetChecked(PointInputPage.ControlIds.OrderDistLeft, new bool?(true));
      else if (AppHost.GetUserSettings().GetTraverseSettings().Order == CoordsReportType.DistRight)
        this.SetChecked(PointInputPage.ControlIds.OrderDistRight, new bool?(true));
      else
        Logger.Log(CacheDecoder.LookupString(1405751948));
      this.SetChecked(PointInputPage.ControlIds.CalcPartFlag, new bool?(AppHost.GetUserSettings().GetTraverseSettings().CalcPart));
      this.SetChecked(PointInputPage.ControlIds.AroundPointsFlag, new bool?(AppHost.GetUserSettings().GetTraverseSettings().CategoryAroundPoints));
      this.SetChecked(PointInputPage.ControlIds.PointsFlag, new bool?(AppHost.GetUserSettings().GetTraverseSettings().CategoryPoints));
      this.SetChecked(PointInputPage.ControlIds.DistWithoutContourFlag, new bool?(AppHost.GetUserSettings().GetTraverseSettings().CategoryDistWithoutContour));
      this.SetChecked(PointInputPage.ControlIds.PointsWithoutContourFlag, new bool?(AppHost.GetUserSettings().GetTraverseSettings().CategoryPointsWithoutContour));
      this.SetChecked(PointInputPage.ControlIds.WallPointsFlag, new bool?(AppHost.GetUserSettings().GetTraverseSettings().CategoryWallPoints));
      this.SetChecked(PointInputPage.ControlIds.SharpPointsFlag, new bool?(AppHost.GetUserSettings().GetTraverseSettings().CategorySharpPoints));
      this.SetChecked(PointInputPage.ControlIds.ExtendDistFlag, new bool?(AppHost.GetUserSettings().GetTraverseSettings().ExtendDistWithoutContour));
      this.SetChecked(PointInputPage.ControlIds.JoinSurfaceFlag, new bool?(AppHost.GetUserSettings().GetTraverseSettings().JoinSurfaceWithoutContour));
      this.SetChecked(PointInputPage.ControlIds.DrawSurfaceFlag, new bool?(AppHost.GetUserSettings().GetTraverseSettings().DrawSurfaceIntoSurveyingModel));
      this.SetChecked(PointInputPage.ControlIds.WireFrameFlag, new bool?(AppHost.GetUserSettings().GetTraverseSettings().DrawWireFrame));
      this.SetChecked(PointInputPage.ControlIds.WriteBottomFlag, new bool?(AppHost.GetUserSettings().GetTraverseSettings().WriteSurfBottom));
      this.SetChecked(PointInputPage.ControlIds.ListTrCmFlag, new bool?(AppHost.GetUserSettings().GetTraverseSettings().CrtListTrCm));
      this.SetChecked(PointInputPage.ControlIds.ListStakeFlag, new bool?(AppHost.GetUserSettings().GetTraverseSettings().CrtListStake));
      this.SetChecked(PointInputPage.ControlIds.ListSpotFlag, new bool?(AppHost.GetUserSettings().GetTraverseSettings().CrtListSpot));
      this.SetChecked(PointInputPage.ControlIds.ListParallelFlag, new bool?(AppHost.GetUserSettings().GetTraverseSettings().CrtListParallel));
      this.SetChecked(PointInputPage.ControlIds.ListOrthogonalFlag, new bool?(AppHost.GetUserSettings().GetTraverseSettings().CrtListOrthogonal));
    }

    public override void ResetFields(BuildNode node)
    {
      this.ClearGroup(PointInputPage.ControlIds.StartPoint);
      this.ClearGroup(PointInputPage.ControlIds.EndPoint);
      this.ClearGroup(PointInputPage.ControlIds.ResultOutputA);
      this.ClearGroup(PointInputPage.ControlIds.ResultOutputB);
    }

    internal override bool CommitCalculation(BuildNode node)
    {
      if (this.GetSelectedTab(PointInputPage.ControlIds.ModeIndex) == 1)
      {
        this.legResult = this.processor.CalculateLeg(this.graphOptions, this.legPoints);
        this.SetRecorder(this.processor.GetReference());
      }
      return true;
    }

    internal override void OnStateChanged(BuildNode node)
    {
      if (node.GetKey() == EventKind.OK)
        this.RefreshView();
      if (node.GetKey() != EventKind.Cancel)
        return;
      this.RefreshView();
    }

    public override void RefreshView()
    {
    }

    internal override bool SaveToSettings(BuildNode node)
    {
      this.labelBuilder = new ChartLabelBuilder();
      this.graphOptions.SetFlags(LabelFlags.None);
      double result;
      if (this.IsChecked(PointInputPage.ControlIds.Control1Flag))
      {
        if (!this.TryGetDouble(PointInputPage.ControlIds.Edit1Value, out result, ValueFormatter.ParseOptions.DoubleNotNegativ))
          return false;
        this.graphOptions.SetLength(result);
      }
      GPntPrec prec;
      if (this.IsChecked(PointInputPage.ControlIds.Control2Flag))
      {
        this.graphOptions.SetTestMode(TestMode.ByPrecision);
        if (!this.TryReadPrecision(PointInputPage.ControlIds.CoordinateGroup, out prec, node, ValueFormatter.ParseOptions.None))
          return false;
        this.graphOptions.SetPrecision(prec);
      }
      else if (this.IsChecked(PointInputPage.ControlIds.Control3Flag))
        this.graphOptions.SetTestMode(TestMode.Unlimited);
      else
        this.graphOptions.SetTestMode(TestMode.ByLength);
      int index = this.GetSelectedIndex(PointInputPage.ControlIds.RatioList);
      if (index >= 0 && index < TraverseProcessor.DefaultRatios.Length)
        this.graphOptions.SetRatio(TraverseProcessor.DefaultRatios[index]);
      AppHost.GetUserSettings().GetTraverseSettings().Prec = this.graphOptions.GetPrecision();
      AppHost.GetUserSettings().GetTraverseSettings().NumSegmentsMethod = this.graphOptions.GetTestMode();
      AppHost.GetUserSettings().GetTraverseSettings().L = this.graphOptions.GetRatio();
      AppHost.GetUserSettings().GetTraverseSettings().DistLengthX = this.graphOptions.GetLength();
      if (this.IsChecked(PointInputPage.ControlIds.OrderRemainingFirst))
        this.graphOptions.SetReportType(CoordsReportType.RemainingFirst);
      else if (this.IsChecked(PointInputPage.ControlIds.OrderDistLeft))
        this.graphOptions.SetReportType(CoordsReportType.DistLeft);
      else if (this.IsChecked(PointInputPage.ControlIds.OrderDistRight))
        this.graphOptions.SetReportType(CoordsReportType.DistRight);
      else
        Logger.Log(CacheDecoder.LookupString(1405752033));
      AppHost.GetUserSettings().GetTraverseSettings().Order = this.graphOptions.GetReportType();
      if ((AppHost.GetUserSettings().GetTraverseSettings().CalcPart = this.IsChecked(PointInputPage.ControlIds.CalcPartFlag)) == true)
        this.graphOptions.SetFlags(this.graphOptions.GetFlags() | LabelFlags.CalcPart);
      if ((AppHost.GetUserSettings().GetTraverseSettings().CategoryAroundPoints = this.IsChecked(PointInputPage.ControlIds.AroundPointsFlag)) == true)
        this.graphOptions.SetFlags(this.graphOptions.GetFlags() | LabelFlags.AroundPoints);
      if ((AppHost.GetUserSettings().GetTraverseSettings().CategoryPoints = this.IsChecked(PointInputPage.ControlIds.PointsFlag)) == true)
        this.graphOptions.SetFlags(this.graphOptions.GetFlags() | LabelFlags.Points);
      if ((AppHost.GetUserSettings().GetTraverseSettings().CategoryDistWithoutContour = this.IsChecked(PointInputPage.ControlIds.DistWithoutContourFlag)) == true)
        this.graphOptions.SetFlags(this.graphOptions.GetFlags() | LabelFlags.DistWithoutContour);
      if ((AppHost.GetUserSettings().GetTraverseSettings().CategoryPointsWithoutContour = this.IsChecked(PointInputPage.ControlIds.PointsWithoutContourFlag)) == true)
        this.graphOptions.SetFlags(this.graphOptions.GetFlags() | LabelFlags.PointsWithoutContour);
      if ((AppHost.GetUserSettings().GetTraverseSettings().CategoryWallPoints = this.IsChecked(PointInputPage.ControlIds.WallPointsFlag)) == true)
        this.graphOptions.SetFlags(this.graphOptions.GetFlags() | LabelFlags.WallPoints);
      if ((AppHost.GetUserSettings().GetTraverseSettings().CategorySharpPoints = this.IsChecked(PointInputPage.ControlIds.SharpPointsFlag)) == true)
        this.graphOptions.SetFlags(this.graphOptions.GetFlags() | LabelFlags.SharpPoints);
      if ((AppHost.GetUserSettings().GetTraverseSettings().ExtendDistWithoutContour = this.IsChecked(PointInputPage.ControlIds.ExtendDistFlag)) == true)
        this.graphOptions.SetFlags(this.graphOptions.GetFlags() | LabelFlags.ExtendDist);
      if ((AppHost.GetUserSettings().GetTraverseSettings().JoinSurfaceWithoutContour = this.IsChecked(PointInputPage.ControlIds.JoinSurfaceFlag)) == true)
        this.graphOptions.SetFlags(this.graphOptions.GetFlags() | LabelFlags.JoinSurface);
      if ((AppHost.GetUserSettings().GetTraverseSettings().DrawSurfaceIntoSurveyingModel = this.IsChecked(PointInputPage.ControlIds.DrawSurfaceFlag)) == true)
        this.graphOptions.SetFlags(this.graphOptions.GetFlags() | LabelFlags.DrawSurface);
      if ((AppHost.GetUserSettings().GetTraverseSettings().DrawWireFrame = this.IsChecked(PointInputPage.ControlIds.WireFrameFlag)) == true)
        this.graphOptions.SetFlags(this.graphOptions.GetFlags() | LabelFlags.WireFrame);
      if (AppHost.GetUserSettings().GetTraverseSettings().Proceed = this.IsChecked(PointInputPage.ControlIds.ProceedFlag))
        this.graphOptions.SetFlags(this.graphOptions.GetFlags() | LabelFlags.Proceed);
      if (this.IsChecked(PointInputPage.ControlIds.ListTrCmFlag))
        this.graphOptions.SetFlags(this.graphOptions.GetFlags() | LabelFlags.ListTrCm);
      if (this.IsChecked(PointInputPage.ControlIds.ListStakeFlag))
        this.graphOptions.SetFlags(this.graphOptions.GetFlags() | LabelFlags.ListStake);
      if (this.IsChecked(PointInputPage.ControlIds.ListSpotFlag))
        this.graphOptions.SetFlags(this.graphOptions.GetFlags() | LabelFlags.ListSpot);
      if (this.IsChecked(PointInputPage.ControlIds.ListParallelFlag))
        this.graphOptions.SetFlags(this.graphOptions.GetFlags() | LabelFlags.ListParallel);
      if (this.IsChecked(PointInputPage.ControlIds.ListOrthogonalFlag))
        this.graphOptions.SetFlags(this.graphOptions.GetFlags() | LabelFlags.ListOrthogonal);
      if (this.IsPreviewEnabled(node))
        this.graphOptions.SetFlags(this.graphOptions.GetFlags() | LabelFlags.Preview);
      if (this.IsChecked(PointInputPage.ControlIds.WriteBottomFlag))
        this.graphOptions.SetFlags(this.graphOptions.GetFlags() | LabelFlags.WriteBottom);
      AppHost.GetUserSettings().GetTraverseSettings().WriteSurfBottom = (this.graphOptions.GetFlags() & LabelFlags.WriteBottom) != LabelFlags.None;
      AppHost.GetUserSettings().GetTraverseSettings().CrtListTrCm = (this.graphOptions.GetFlags() & LabelFlags.ListTrCm) != LabelFlags.None;
      AppHost.GetUserSettings().GetTraverseSettings().CrtListParallel = (this.graphOptions.GetFlags() & LabelFlags.ListParallel) != LabelFlags.None;
      AppHost.GetUserSettings().GetTraverseSettings().CrtListSpot = (this.graphOptions.GetFlags() & LabelFlags.ListSpot) != LabelFlags.None;
      AppHost.GetUserSettings().GetTraverseSettings().CrtListStake = (this.graphOptions.GetFlags() & LabelFlags.ListStake) != LabelFlags.None;
      AppHost.GetUserSettings().GetTraverseSettings().CrtListOrthogonal = (this.graphOptions.GetFlags() & LabelFlags.ListOrthogonal) != LabelFlags.None;
      SettingsManager.GetChangeTracker().NotifyChanged(AppHost.GetUserSettings().GetTraverseSettings(), null);
      if (this.GetSelectedTab(PointInputPage.ControlIds.ModeIndex) == 0)
      {
        this.sourcePair.SetPrimary(this.GetDataSources()[0]);
        this.sourcePair.SetSecondary(this.GetDataSources()[1]);
        if (this.sourcePair.GetPrimary() == null)
        {
          AppHost.ShowErrorMessage(LogLevel3.Error, global::LocalizedStrings.ResourceString025(), null, null, MessageOptions.None);
          return false;
        }
      }
      else if (this.GetSelectedTab(PointInputPage.ControlIds.ModeIndex) == 1)
      {
        if (!this.TryReadPoint(PointInputPage.ControlIds.StartPoint, this.legPoints.GetStartPoint(), node, ValueFormatter.ParseOptions.DataMask | ValueFormatter.ParseOptions.SurfaceMask | ValueFormatter.ParseOptions.ArticulationMask | ValueFormatter.ParseOptions.ContourMask))
          return false;
        if (!this.TryReadPoint(PointInputPage.ControlIds.EndPoint, this.legPoints.GetEndPoint(), node, ValueFormatter.ParseOptions.DataMask | ValueFormatter.ParseOptions.SurfaceMask | ValueFormatter.ParseOptions.ArticulationMask | ValueFormatter.ParseOptions.ContourMask))
          return false;
      }
      return true;
    }

    /// <summary>
    /// A preview run (the page's Preview event) computes and draws without writing, like the
    /// Preview flags of the calculators.
    /// </summary>
    private bool IsPreviewEnabled(BuildNode node)
    {
      return node != null && node.GetKey() == EventKind.Preview;
    }

    internal override ResultCode RunCalculation(BuildNode node)
    {
      if (this.GetSelectedTab(PointInputPage.ControlIds.ModeIndex) == 0)
        this.processor.RunClosureReport(this.graphOptions, this.labelBuilder, this.sourcePair);
      else
      {
        this.legResult = this.processor.CalculateLeg(this.graphOptions, this.legPoints);
        this.PrepareResultView(node);
        this.UpdateResultView(node);
      }
      this.SetRecorder(this.processor.GetReference());
      return ResultCode.Completed;
    }

    /// <summary>
    /// Empties the two result groups before a new leg result is shown, as ResetFields empties them.
    /// </summary>
    private void PrepareResultView(BuildNode node)
    {
      this.ClearGroup(PointInputPage.ControlIds.ResultOutputA);
      this.ClearGroup(PointInputPage.ControlIds.ResultOutputB);
    }

    internal override void UpdateResultView(BuildNode node)
    {
      if (this.GetSelectedTab(PointInputPage.ControlIds.ModeIndex) != 1)
        return;
      ImageToggleWindow statusIcon = this.ResolveElement(PointInputPage.ControlIds.StatusIcon) as ImageToggleWindow;
      statusIcon.SetToggleState(new bool?(false));
      if (this.legResult == null)
        return;
      this.SetCoordinateDifference(PointInputPage.ControlIds.ResultOutputA, this.legResult.GetDeltaX());
      this.SetCoordinateDifference(PointInputPage.ControlIds.ResultOutputA, this.legResult.GetDeltaY());
      this.SetCoordinateDifference(PointInputPage.ControlIds.ResultOutputA, this.legResult.GetDeltaZ());
      this.SetCoordinateDifference(PointInputPage.ControlIds.ResultOutputB, this.legResult.GetCorrectionX());
      this.SetCoordinateDifference(PointInputPage.ControlIds.ResultOutputB, this.legResult.GetCorrectionY());
      this.SetCoordinateField(PointInputPage.ControlIds.ResultOutputB, this.legResult.GetClosureError(), ControlKind.CoordinateDifference);
      if (this.legResult.GetOutcome() == TraverseProcessor.LegOutcome.LocateNormal || this.legResult.GetOutcome() == TraverseProcessor.LegOutcome.AboveTolerance)
      {
        statusIcon.SetToggleState(new bool?(true));
      }
      else
      {
        statusIcon.SetToggleState(new bool?(false));
      }
    }

    internal sealed class ControlIds : KeyHolderBase
    {

      public ControlIds()
      {
      }

      internal static readonly ControlGroup ModeIndex = new ControlGroup(0);
      internal static readonly ControlGroup SourceIndex = new ControlGroup(1);
      internal static readonly ControlGroup CoordinateGroup = new ControlGroup(2);
      internal static readonly ControlGroup ListGroup = new ControlGroup(3);
      internal static readonly ControlGroup OrderGroup = new ControlGroup(9);
      internal static readonly ControlGroup CategoryGroup = new ControlGroup(4);
      internal static readonly ControlGroup StartPoint = new ControlGroup(5);
      internal static readonly ControlGroup EndPoint = new ControlGroup(6);
      internal static readonly ControlGroup ResultOutputA = new ControlGroup(7);
      internal static readonly ControlGroup ResultOutputB = new ControlGroup(8);
      internal static readonly ControlGroup ProcessGroup = new ControlGroup(10);
      internal static readonly ControlBinding Control1Flag = new ControlBinding(PointInputPage.ControlIds.CoordinateGroup, ControlKind.Control1);
      internal static readonly ControlBinding Control2Flag = new ControlBinding(PointInputPage.ControlIds.CoordinateGroup, ControlKind.Control2);
      internal static readonly ControlBinding Control3Flag = new ControlBinding(PointInputPage.ControlIds.CoordinateGroup, ControlKind.Control3);
      internal static readonly ControlBinding Edit1Value = new ControlBinding(PointInputPage.ControlIds.CoordinateGroup, ControlKind.Edit1);
      internal static readonly ControlBinding RatioList = new ControlBinding(PointInputPage.ControlIds.CoordinateGroup, ControlKind.Control10);
      internal static readonly ControlBinding ProceedFlag = new ControlBinding(PointInputPage.ControlIds.CoordinateGroup, ControlKind.Control5);
      internal static readonly ControlBinding WriteBottomFlag = new ControlBinding(PointInputPage.ControlIds.ListGroup, ControlKind.Control1);
      internal static readonly ControlBinding ListTrCmFlag = new ControlBinding(PointInputPage.ControlIds.ListGroup, ControlKind.Control4);
      internal static readonly ControlBinding ListStakeFlag = new ControlBinding(PointInputPage.ControlIds.ListGroup, ControlKind.Control5);
      internal static readonly ControlBinding ListParallelFlag = new ControlBinding(PointInputPage.ControlIds.ListGroup, ControlKind.Control6);
      internal static readonly ControlBinding ListOrthogonalFlag = new ControlBinding(PointInputPage.ControlIds.ListGroup, ControlKind.Control7);
      internal static readonly ControlBinding ListSpotFlag = new ControlBinding(PointInputPage.ControlIds.ListGroup, ControlKind.Control8);
      internal static readonly ControlBinding OrderRemainingFirst = new ControlBinding(PointInputPage.ControlIds.OrderGroup, ControlKind.Button1);
      internal static readonly ControlBinding OrderDistLeft = new ControlBinding(PointInputPage.ControlIds.OrderGroup, ControlKind.Button2);
      internal static readonly ControlBinding OrderDistRight = new ControlBinding(PointInputPage.ControlIds.OrderGroup, ControlKind.Button3);
      internal static readonly ControlBinding CalcPartFlag = new ControlBinding(PointInputPage.ControlIds.CategoryGroup, ControlKind.Button1);
      internal static readonly ControlBinding AroundPointsFlag = new ControlBinding(PointInputPage.ControlIds.CategoryGroup, ControlKind.Button2);
      internal static readonly ControlBinding PointsFlag = new ControlBinding(PointInputPage.ControlIds.CategoryGroup, ControlKind.Button3);
      internal static readonly ControlBinding DistWithoutContourFlag = new ControlBinding(PointInputPage.ControlIds.CategoryGroup, ControlKind.Button4);
      internal static readonly ControlBinding PointsWithoutContourFlag = new ControlBinding(PointInputPage.ControlIds.CategoryGroup, ControlKind.Button5);
      internal static readonly ControlBinding WallPointsFlag = new ControlBinding(PointInputPage.ControlIds.CategoryGroup, ControlKind.Button6);
      internal static readonly ControlBinding SharpPointsFlag = new ControlBinding(PointInputPage.ControlIds.CategoryGroup, ControlKind.Button7);
      internal static readonly ControlBinding ExtendDistFlag = new ControlBinding(PointInputPage.ControlIds.CategoryGroup, ControlKind.Button8);
      internal static readonly ControlBinding JoinSurfaceFlag = new ControlBinding(PointInputPage.ControlIds.CategoryGroup, ControlKind.Button9);
      internal static readonly ControlBinding DrawSurfaceFlag = new ControlBinding(PointInputPage.ControlIds.CategoryGroup, ControlKind.Button10);
      internal static readonly ControlBinding WireFrameFlag = new ControlBinding(PointInputPage.ControlIds.CategoryGroup, ControlKind.Button11);
      internal static readonly ControlBinding StatusIcon = new ControlBinding(PointInputPage.ControlIds.ResultOutputB, ControlKind.IconStatus);
      internal static readonly ControlBinding ProcessButton = new ControlBinding(PointInputPage.ControlIds.ProcessGroup, ControlKind.BtnProcess);
    }
  }
}
