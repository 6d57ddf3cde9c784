/*
 * Builds a page that reads four point rows, a left and a right perpendicular offset and a target
 * point into its DimensionTool, then writes the resulting point back into the page. The
 * constructor makes the tool the page's model and links the four rows as drag-and-drop hotspots.
 * ApplyControlSelection fills m_Tool.Input and a fresh Output.Origin. ValidateOffsetModel runs
 * m_Tool.TryProcess on that input. StoreOffsetResult copies Output.Origin and Output.StatusText
 * back into the point row. The side buttons only negate the offset value shown in their own row.
 */
using Zalsatra.Core.BaseTypes;

namespace App.Views
{
  /// <summary>
  /// Page for four offset rows and the left and right perpendicular offsets of a point.
  /// </summary>
  public sealed partial class Codec10 : ViewBase2
  {

#region vars

    /// <summary>
    /// Both keys are resolved once per instance from the string cache and are handed out unchanged
    /// by GetWindowKey and GetCaptionKey.
    /// </summary>
    private readonly string m_WindowKey = CacheDecoder.LookupString(1405732062);
    private readonly string m_CaptionKey = CacheDecoder.LookupString(1405731885);
    /// <summary>
    /// Shared state of the page: ApplyControlSelection writes its Input and Origin, TryProcess
    /// works on them, and StoreOffsetResult reads Output.
    /// </summary>
    private readonly DimensionTool m_Tool = new DimensionTool();

    /// <summary>
    /// Static, so every instance shares one binding set; both offset fields share one text and both
    /// side buttons share another.
    /// </summary>
    private static readonly BindingSet m_Bindings = new BindingSet(new CommandDescriptor[] {
      new CommandDescriptor(OffsetKeys.LeftOffsetPerp, ResourceStrings6.OffsetPerpText(), ToolTipHelper.BindingMode.Default),
      new CommandDescriptor(OffsetKeys.RightOffsetPerp, ResourceStrings6.OffsetPerpText(), ToolTipHelper.BindingMode.Default),
      new CommandDescriptor(OffsetKeys.LeftButton, ResourceStrings6.FlipSideText(), ToolTipHelper.BindingMode.Default),
      new CommandDescriptor(OffsetKeys.RightButton, ResourceStrings6.FlipSideText(), ToolTipHelper.BindingMode.Default) });

#endregion

#region Ctor

    public Codec10()
    {
      InitializeComponent();
      SetModel(m_Tool);
      SetPageState(DragDropHelper.PageState.Active);
      SetDocument(HostRouter.HostFlags.Docked | HostRouter.HostFlags.KeepOpen);
      // Each of the four input rows becomes a linked drop target, while the point row is
      // registered separately as the result row.
      AttachHotspot(new DragDropInfo(OffsetKeys.FirstRowIndex, BindingMode.Linked));
      AttachHotspot(new DragDropInfo(OffsetKeys.SecondRowIndex, BindingMode.Linked));
      AttachHotspot(new DragDropInfo(OffsetKeys.ThirdRowIndex, BindingMode.Linked));
      AttachHotspot(new DragDropInfo(OffsetKeys.FourthRowIndex, BindingMode.Linked));
      SetPointRow(OffsetKeys.PointRowIndex);
    }

#endregion

    public override string GetWindowKey()
    {
      return m_WindowKey;
    }

    public override IValidatable.PageKind GetPageKind()
    {
      return IValidatable.PageKind.Offsets;
    }

    public override string GetCaptionKey()
    {
      return m_CaptionKey;
    }

    public override bool InitializeOffsets(int i_Mode)
    {
      // Seeds each input row through TestPointById and the point row with a fixed number, then
      // refreshes the whole view; the method returns true in every case.
      AppHelpers.TestPointById(this, 24L, OffsetKeys.FirstRowIndex);
      AppHelpers.TestPointById(this, 30L, OffsetKeys.SecondRowIndex);
      AppHelpers.TestPointById(this, 21L, OffsetKeys.ThirdRowIndex);
      AppHelpers.TestPointById(this, 29L, OffsetKeys.FourthRowIndex);
      SetPrefixAndNum(OffsetKeys.PointRowIndex, new GPntId(50));
      UpdateView(null);
      return true;
    }

    public override BindingSet GetControlBindings()
    {
      return m_Bindings;
    }

    public override void ResetControls(BuildNode i_Node)
    {
      // Clears all six input groups but not PointRowIndex, which LoadPointValue clears on its own,
      // then puts focus on the prefix field of the first row.
      ClearGroup(OffsetKeys.FirstRowIndex);
      ClearGroup(OffsetKeys.SecondRowIndex);
      ClearGroup(OffsetKeys.ThirdRowIndex);
      ClearGroup(OffsetKeys.FourthRowIndex);
      ClearGroup(OffsetKeys.LeftRowIndex);
      ClearGroup(OffsetKeys.RightRowIndex);
      FocusElement(OffsetKeys.FirstRowIndex, ControlId.Prefix, true);
    }

    internal override void LoadPointValue(BuildNode i_Node)
    {
      ClearGroup(OffsetKeys.PointRowIndex);
    }

    /// <summary>
    /// Reads the offset rows, both perpendicular offsets and the point into the tool.
    /// </summary>
    internal override bool ApplyControlSelection(BuildNode i_Node)
    {
      // Row groups are computed as FirstRowIndex plus the loop index, so row 2 gives group 0 + 2 =
      // 2 (ThirdRowIndex) and is read into Points[2]; the first failed read stops the method with
      // false.
      for (int row = 0; row < 4; row++)
      {
        ControlGroup first = OffsetKeys.FirstRowIndex;
        if (!TryReadPoint(new ControlGroup(first.GetValue() + row), m_Tool.Input.Points[row], i_Node, ValueFormatter.ParseOptions.Silent))
          return false;
      }

      GDistance leftOffset;
      // Both offsets must parse, and a failure of either one returns false before the tool's
      // distances or Origin are touched.
      if (!TryReadDistance(OffsetKeys.LeftOffsetPerp.Key(), OffsetKeys.LeftOffsetPerp.Scope(), out leftOffset, i_Node, ValueFormatter.ParseOptions.Required))
        return false;
      GDistance rightOffset;
      if (!TryReadDistance(OffsetKeys.RightOffsetPerp.Key(), OffsetKeys.RightOffsetPerp.Scope(), out rightOffset, i_Node, ValueFormatter.ParseOptions.Required))
        return false;

      // The left offset goes to FirstDistance and the right offset to SecondDistance.
      m_Tool.Input.FirstDistance = rightOffset == null ? leftOffset : leftOffset;
      m_Tool.Input.SecondDistance = rightOffset;
      // A new Origin is created on every call, so a point left over from an earlier run is never
      // reused; it takes its id from the point row.
      m_Tool.Output.Origin = new GPoint(GDataObject.CreationOptions.None);
      m_Tool.Output.Origin.SetPntId(GetFullPointId(OffsetKeys.PointRowIndex, null, ValueFormatter.ParseOptions.Silent));

      GPntPrec precision;
      // A failed precision read returns false, leaving Origin with an id but no precision.
      if (TryReadPrecision(OffsetKeys.PointRowIndex, out precision, i_Node, ValueFormatter.ParseOptions.None))
        m_Tool.Output.Origin.SetPrecision(precision);
      else
        return false;
      return true;
    }

    internal override bool ValidateOffsetModel(BuildNode i_Node)
    {
      return m_Tool.TryProcess(i_Node);
    }

    internal override void StoreOffsetResult(BuildNode i_Node)
    {
      // Writes back the Origin object that ApplyControlSelection created and the tool worked on,
      // plus the tool's status text.
      SetPointRecord(OffsetKeys.PointRowIndex, m_Tool.Output.Origin);
      SetText(OffsetKeys.PointControl, m_Tool.Output.StatusText);
    }

    /// <summary>
    /// Flips the sign of the perpendicular offset whose side button was clicked.
    /// </summary>
    internal override void HandleOffsetPerpClick(BuildNode i_Node)
    {
      // Only click events from one of the two side buttons are handled; any other event leaves the
      // page unchanged.
      if (i_Node.GetKey() == EventKind.Click)
      {
        if (i_Node.GetSource() == OffsetKeys.LeftButton || i_Node.GetSource() == OffsetKeys.RightButton)
        {
          ControlGroup side;
          if (i_Node.GetSource() == OffsetKeys.LeftButton)
            side = OffsetKeys.LeftRowIndex;
          else
            side = OffsetKeys.RightRowIndex;

          TryReadDistance(side, ControlId.OffsetPerp, out GDistance offset, i_Node, ValueFormatter.ParseOptions.Silent);
          // Values that are not significant are left as they are and trigger no refresh;
          // otherwise, for example, 1.25 becomes -1.25 in that row and the view is updated.
          if (offset.IsSignificant())
          {
            offset = (GDistance)(-(double)offset);
            SetMeasure(side, ControlId.OffsetPerp, offset);
            UpdateView(i_Node);
          }
        }
      }
    }

    /// <summary>
    /// Groups 0 to 3 must stay consecutive because ApplyControlSelection finds them by adding the
    /// row index to FirstRowIndex. The left and right button and offset bindings share groups 5 and
    /// 6 and differ only by control id.
    /// </summary>
    internal sealed class OffsetKeys : KeyHolderBase
    {
      internal static readonly ControlGroup FirstRowIndex = new ControlGroup(0);
      internal static readonly ControlGroup SecondRowIndex = new ControlGroup(1);
      internal static readonly ControlGroup ThirdRowIndex = new ControlGroup(2);
      internal static readonly ControlGroup FourthRowIndex = new ControlGroup(3);
      internal static readonly ControlGroup PointRowIndex = new ControlGroup(4);
      internal static readonly ControlGroup LeftRowIndex = new ControlGroup(5);
      internal static readonly ControlGroup RightRowIndex = new ControlGroup(6);
      internal static readonly ControlBinding LeftButton = new ControlBinding(LeftRowIndex, ControlId.Button1);
      internal static readonly ControlBinding RightButton = new ControlBinding(RightRowIndex, ControlId.Button1);
      internal static readonly ControlBinding LeftOffsetPerp = new ControlBinding(LeftRowIndex, ControlId.OffsetPerp);
      internal static readonly ControlBinding RightOffsetPerp = new ControlBinding(RightRowIndex, ControlId.OffsetPerp);
      internal static readonly ControlBinding PointControl = new ControlBinding(PointRowIndex, ControlId.Control1);
    }
  }
}
