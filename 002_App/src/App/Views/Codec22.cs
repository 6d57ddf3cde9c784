using System.Collections.Generic;

namespace App.Views
{
  public sealed partial class Codec22 : ViewBase2
  {
    private readonly List<string> titleLines = new List<string>() { CacheDecoder.LookupString(1405733060) };
    private readonly string description = CacheDecoder.LookupString(1405733079);
    private readonly PointProjection projection = new PointProjection();

    public Codec22()
    {
      this.InitializeComponent();

      SetModel(projection);

      SetPageState(DragDropHelper.PageState.Point2);

      SetDocument(HostRouter.HostFlags.ELBUTTONUP);

      AttachHotspot(new DragDropInfo(PointBindings.XSource, BindingMode.Null));
      AttachHotspot(new DragDropInfo(PointBindings.YSource, BindingMode.Null));
      AttachHotspot(new DragDropInfo(PointBindings.ZSource, BindingMode.Null));

      SetResultSource(PointBindings.DistSource);

      SetIdControls(new ControlBinding[] { new ControlBinding(PointBindings.ZSource, ControlIds.Num),
        new ControlBinding(PointBindings.ZSource, ControlIds.Prefix) });
    }

    private static readonly BindingSet bindings = new BindingSet(new CommandDescriptor[] { new CommandDescriptor(PointBindings.DistBinding, ResourceStrings6.DistanceToolTip(), ToolTipHelper.BindingMode.No) });

        [System.Runtime.CompilerServices.SpecialName]
        public override List<string> GetTitleLines()
    {
      return titleLines;
    }
    
    [System.Runtime.CompilerServices.SpecialName]
    public override IValidatable.PageKind GetPanelKind()
    {
      return IValidatable.PageKind.SetPositionUcs;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override string GetDescription()
    {
      return description;
    }

    public override bool ApplyDefaults(int mode)
    {
      AppHelpers.TestPointById(this, 1L, PointBindings.XSource);
      AppHelpers.TestPointById(this, 6L, PointBindings.YSource);
      AppHelpers.TestPointById(this, 3L, PointBindings.ZSource);
      Recalculate(null);
      return true;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override BindingSet GetBindings()
    {
      return bindings;
    }

    internal override bool ValidateFields(BuildNode node)
    {
      if (!TryReadPoint(PointBindings.XSource, projection.Input.BasePoint, node, ValueFormatter.ParseOptions.All))
      {
        return false;
      }

      if (!TryReadPoint(PointBindings.YSource, projection.Input.TargetPoint, node, ValueFormatter.ParseOptions.All))
      {
        return false;
      }

      if (!TryReadPoint(PointBindings.ZSource, projection.Input.ObservedPoint, node, ValueFormatter.ParseOptions.All))
      {
        return false;
      }

      return true;
    }

    private Zalsatra.Core.BaseTypes.GPoint lastLineStart;

    private Zalsatra.Core.BaseTypes.GPoint lastLineEnd;

    public override void ResetInputs(BuildNode node)
    {
      ClearGroup(PointBindings.XSource);
      ClearGroup(PointBindings.YSource);
      ClearGroup(PointBindings.ZSource);

      lastLineStart = null;
      lastLineEnd = null;
    }

    internal override void ClearPreview(BuildNode node)
    {
      ClearGroup(PointBindings.DistSource);
    }

    internal override bool RefreshPointState(BuildNode node)
    {
      if (!(GeometryOps.IsWithinDistance(projection.Input.BasePoint, lastLineStart, 0.0001) &&
          GeometryOps.IsWithinDistance(projection.Input.TargetPoint, lastLineEnd, 0.0001)))
      {
        projection.SetFlags(projection.GetFlags() | ElementFlags.LineChanged);
      }
      else
      {
        projection.SetFlags(projection.GetFlags() & ~ElementFlags.LineChanged);
      }
    
      if (projection.TryProcess(node))
      {
        lastLineStart = projection.Input.BasePoint.GetTypedItem();
        lastLineEnd = projection.Input.TargetPoint.GetTypedItem();

        return true;
      }

      return false;
    }

    internal override void DrawPreview(BuildNode node)
    {
      SetPointRecord(PointBindings.DistSource, projection.Result.ProjectedPoint);
      SetMeasure(PointBindings.DistSource, projection.Result.Distance3);

      ViewerCommands.BeginSelection();
      {
        if ((projection.GetFlags() & ElementFlags.LineChanged) != 0)
        {
          ViewerCommands.AddPoint(projection.Input.BasePoint, ViewerCommands.LabelAlignment.Normal, ViewerCommands.LabelPlacement.None);
          ViewerCommands.AddPoint(projection.Input.TargetPoint, ViewerCommands.LabelAlignment.Normal, ViewerCommands.LabelPlacement.None);
          ViewerCommands.AddLine(projection.Input.BasePoint, projection.Input.TargetPoint, ViewerCommands.LabelAlignment.Normal, ViewerCommands.LabelPlacement.None);
        }

        ViewerCommands.AddPoint(projection.Input.ObservedPoint, ViewerCommands.LabelAlignment.Normal, ViewerCommands.LabelPlacement.None);
        ViewerCommands.AddPoint(projection.Result.ProjectedPoint, ViewerCommands.LabelAlignment.Result, ViewerCommands.LabelPlacement.None);
        ViewerCommands.AddLine(projection.Input.ObservedPoint, projection.Result.ProjectedPoint, ViewerCommands.LabelAlignment.Result, ViewerCommands.LabelPlacement.Dashed);
      }
      ViewerCommands.EndSelection();
    }

	[System.Diagnostics.DebuggerNonUserCode]
	[System.CodeDom.Compiler.GeneratedCode("PresentationBuildTasks", "6.0.10.0")]
	internal System.Delegate CreateHandler(System.Type delegateType, string handler)
	{
		return System.Delegate.CreateDelegate(delegateType, this, handler);
	}

	internal sealed class PointBindings : KeyHolderBase
	{
		internal static readonly ControlGroup XSource = new ControlGroup(0);
		internal static readonly ControlGroup YSource = new ControlGroup(1);
		internal static readonly ControlGroup ZSource = new ControlGroup(2);
		internal static readonly ControlGroup DistSource = new ControlGroup(3);
		internal static ControlBinding DistBinding = new ControlBinding(DistSource, ControlIds.Dist);
	}
}
}
