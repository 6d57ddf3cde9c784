/*
 * Runs an intersection calculation page in which two sides, each a station, its orientation and a
 * horizontal angle, feed one IntersectionTool that produces a result point. The constructor makes
 * the tool the page model, adds drop targets for the six input groups and links orientation panels
 * to each side. StartCalculation creates two static data sources, loads stations 5001 and 5002
 * into the sides and fills both angle groups from measurements to point 16. The build hooks then
 * read the inputs into the tool (ValidateInput), solve (TryUpdateSelection) and draw the result
 * point and its rays (DrawOrientation).
 */
#pragma warning disable 108, 114

using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;

using Zalsatra.Core.BaseTypes;
using Zalsatra.Core.Data.DataSource;

namespace App.Views
{
	/// <summary>
	/// Interaction logic for DeltaLengthMeasuredOrientation.xaml
	/// </summary>
	public sealed partial class OrientationPage : ViewBase2
	{
		/// <summary>
		/// Static, so every page instance shares them; both are recreated in StartCalculation and
		/// removed in ReleaseResources.
		/// </summary>
		static GDataSource m_dataSource;
		static GDataSource m_stationSource;

		/// <summary>
		/// Resolved once per instance when it is built and returned unchanged by ToolName and
		/// ToolDescription.
		/// </summary>
		readonly string m_toolName = CacheDecoder.LookupString(1405731534);
		readonly string m_toolDescription = CacheDecoder.LookupString(1405731548);
		/// <summary>
		/// Holds both sides, their angles and the result point, so every hook below reads or writes
		/// this one object.
		/// </summary>
		readonly IntersectionTool m_tool = new IntersectionTool();

		public OrientationPage()
		{
			InitializeComponent();

			SetModel(m_tool);
			SetDragMode(DragDropHelper.DragMode.Enabled);

			// One drop target for each input group, each tagged with the kind of object a drop
			// must carry: station, orientation or angle.
			this.AttachHotspot(new DragDropInfo(PropertyKeys.FirstStationKey, BindingMode.Station));
			this.AttachHotspot(new DragDropInfo(PropertyKeys.FirstOrientationKey, BindingMode.Orientation));
			this.AttachHotspot(new DragDropInfo(PropertyKeys.FirstAngleKey, BindingMode.Angle));
			this.AttachHotspot(new DragDropInfo(PropertyKeys.SecondStationKey, BindingMode.Station));
			this.AttachHotspot(new DragDropInfo(PropertyKeys.SecondOrientationKey, BindingMode.Orientation));
			this.AttachHotspot(new DragDropInfo(PropertyKeys.SecondAngleKey, BindingMode.Angle));

			// Side First is tied to groups 0 and 1 and side Second to groups 2 and 3.
			OrientationHelper.AddOrientation(this, m_tool, PropertyKeys.FirstStationKey, PropertyKeys.FirstOrientationKey, m_tool.Sides.First);
			OrientationHelper.AddOrientation(this, m_tool, PropertyKeys.SecondStationKey, PropertyKeys.SecondOrientationKey, m_tool.Sides.Second);

			// The result point group is not a drop target; HandleMeasurement and DrawOrientation
			// write it instead.
			DetachHotspot(PropertyKeys.ResultPointKey);

			// Both sides point back to the tool; TryUpdateSelection repeats this before each solve.
			m_tool.Sides.First.SetParent(m_tool);
			m_tool.Sides.Second.SetParent(m_tool);
		}

		/// <summary>
		/// Static list shared by all instances and returned by GetInputBindings: add and remove
		/// orientation buttons plus the angle field for each side; both sides reuse the same add
		/// and remove tips.
		/// </summary>
		static readonly BindingSet s_bindings = new BindingSet(new CommandDescriptor[]
		{
			new CommandDescriptor(PropertyKeys.FirstAddOrientationBinding, ResourceStrings6.GetAddOrientationTip(), ToolTipHelper.BindingMode.None),
			new CommandDescriptor(PropertyKeys.FirstRemoveOrientationBinding, ResourceStrings6.GetRemoveOrientationTip(), ToolTipHelper.BindingMode.None),
			new CommandDescriptor(PropertyKeys.SecondAddOrientationBinding, ResourceStrings6.GetAddOrientationTip(), ToolTipHelper.BindingMode.None),
			new CommandDescriptor(PropertyKeys.SecondRemoveOrientationBinding, ResourceStrings6.GetRemoveOrientationTip(), ToolTipHelper.BindingMode.None),
			new CommandDescriptor(PropertyKeys.FirstAngleBinding, ResourceStrings6.GetFirstAngleTip(), ToolTipHelper.BindingMode.None),
			new CommandDescriptor(PropertyKeys.SecondAngleBinding, ResourceStrings6.GetSecondAngleTip(), ToolTipHelper.BindingMode.None),
		});

		public override string ToolName()
		{
			return m_toolName;
		}

		public override IValidatable.PageKind ToolKind()
		{
			// The two flags are combined, so the page counts as both a calculation and an
			// orientation page.
			return IValidatable.PageKind.Calculation | IValidatable.PageKind.Orientation;
		}

		public override string ToolDescription()
		{
			return m_toolDescription;
		}

		public override bool StartCalculation(int mode)
		{
			AppHelpers.SetLayerPriorityForViews(this, AppHelpers.LayerPriority.High);
			// Each call replaces the static sources left by an earlier call; only m_dataSource is
			// registered with the message hub.
			m_dataSource = AppHelpers.CreateSourceFromKey(CacheDecoder.LookupString(1405731364));
			m_stationSource = AppHelpers.CreateSourceFromKey(CacheDecoder.LookupString(1405731381));
			AppHost.GetMessageHub().RegisterDataSource(m_dataSource);
			AppHost.GetUserSettings().GetViewOptions().ShowLabels = false;

			// The same key binding instance is passed to the station loads for both sides.
			KeyBinding2 keyBinding = new KeyBinding2();

			DataRequest request = new DataRequest();
			request.SetPointId(new GPntId(5001));
			request.SetAttributes(DataObjectAttributes.Station);
			m_stationSource.FindStationMatches(request);
			// The cursor is kept because the measurement search for this side starts from it.
			GDataSourceCursor firstStationCursor = request.GetMatches()[0];
			StationAdjustment.FromCursor(firstStationCursor, keyBinding, m_tool.Sides.First, CalcOptions.None);
			// The side is computed after its station is loaded and before its orientation panel is
			// refreshed.
			m_tool.Sides.First.Compute();
			OrientationHelper.RefreshOrientation(this, m_tool.Sides.First);
			AppHelpers.TestPointById(this, 5001L, PropertyKeys.FirstStationKey);

			// A search for point 16 that starts at the first station cursor and has no attribute
			// filter; the match supplies the result point number and the first angle.
			request = new DataRequest();
			request.SetPointId(new GPntId(16));
			request.SetStartCursor(firstStationCursor);
			request.SetAttributes(DataObjectAttributes.None);
			m_stationSource.FindStationMatches(request);
			GMeasData firstMeasure = request.GetMatches()[0].GetMeasData();
			SetPrefixAndNum(PropertyKeys.ResultPointKey, firstMeasure.PntId());
			SetMeasureRecord(PropertyKeys.FirstAngleKey, firstMeasure);

			// Repeats the first side's steps for station 5002 and side Second, without the
			// TestPointById call.
			DataRequest secondStationRequest = new DataRequest();
			secondStationRequest.SetPointId(new GPntId(5002));
			secondStationRequest.SetAttributes(DataObjectAttributes.Station);
			request = secondStationRequest;
			m_stationSource.FindStationMatches(request);
			GDataSourceCursor secondStationCursor = request.GetMatches()[0];
			StationAdjustment.FromCursor(secondStationCursor, keyBinding, m_tool.Sides.Second, CalcOptions.None);
			m_tool.Sides.Second.Compute();
			OrientationHelper.RefreshOrientation(this, m_tool.Sides.Second);

			// Same search from the second station cursor; this match fills only the second angle,
			// so the result point number still comes from the first measurement.
			DataRequest secondMeasureRequest = new DataRequest();
			secondMeasureRequest.SetPointId(new GPntId(16));
			secondMeasureRequest.SetStartCursor(secondStationCursor);
			secondMeasureRequest.SetAttributes(DataObjectAttributes.None);
			request = secondMeasureRequest;
			m_stationSource.FindStationMatches(request);
			GMeasData secondMeasure = request.GetMatches()[0].GetMeasData();
			SetMeasureRecord(PropertyKeys.SecondAngleKey, secondMeasure);

			// Returns true in every case once loading has finished.
			UpdateView(null);
			return true;
		}

		public override void ReleaseResources()
		{
			AppHelpers.RemoveSource(m_dataSource);
			AppHelpers.RemoveSource(m_stationSource);
			AppHelpers.InitializeCoordsSource();
		}

		public override BindingSet GetInputBindings()
		{
			return s_bindings;
		}

		internal override bool HandleMeasurement(IPointData point, ControlGroup group, SessionState state, RowSelectedArgs args = null)
		{
			// Only a GMeasData dropped on one of the angle groups changes anything, yet the method
			// returns true for every input.
			if (point is GMeasData)
			{
				if (group == PropertyKeys.FirstAngleKey || group == PropertyKeys.SecondAngleKey)
				{
					SetMeasureRecord(PropertyKeys.ResultPointKey, point as GMeasData);
					// A new point replaces the old result before the converter fills it, so
					// earlier coordinates do not carry over.
					m_tool.Result.Point = new GPoint(GDataObject.CreationOptions.None);
					AppHost.GetMeasurementConverter().ApplyMeasurementToPoint(m_tool.Result.Point, point as GMeasData);
					UpdateView(null);
				}
			}
			return true;
		}

		internal override void CommitOrientation(BuildNode node)
		{
			// Acts only on redraw events. A side's geometry is drawn only once that side is
			// computed, and the baseline only when both sides have a station.
			if (node.GetKey() == EventKind.Redraw)
			{
				m_tool.SetReference(new PointRecorder(m_tool));
				m_tool.InitializeView();
				ViewerCommands.BeginSelection();
				if (m_tool.Sides.First.GetIsComputed())
				{
					ViewerCommands.AddSelectionGeometry(m_tool.Sides.First);
				}
				if (m_tool.Sides.Second.GetIsComputed())
				{
					ViewerCommands.AddSelectionGeometry(m_tool.Sides.Second);
				}
				if (m_tool.Sides.First.HasStation() && m_tool.Sides.Second.HasStation())
				{
					ViewerCommands.AddLine(m_tool.Sides.First.GetStation(), m_tool.Sides.Second.GetStation(), ViewerCommands.LabelAlignment.Default, ViewerCommands.LabelPlacement.None);
				}
				ViewerCommands.EndSelection();
			}
		}

		internal override bool ValidateInput(BuildNode node)
		{
			// Values go straight into the tool through out parameters; reading stops at the first
			// failure, leaving any later fields unread.
			if (!TryReadAngle(PropertyKeys.FirstAngleKey, OrientationControlKeys.HzAngle, out m_tool.Sides.FirstAngle, node, node.GetFlags()))
			{
				return false;
			}
			if (!TryReadAngle(PropertyKeys.SecondAngleKey, OrientationControlKeys.HzAngle, out m_tool.Sides.SecondAngle, node, node.GetFlags()))
			{
				return false;
			}
			// Fills the existing result point object in place.
			if (!TryReadPoint(PropertyKeys.ResultPointKey, m_tool.Result.Point, node, node.GetFlags()))
			{
				return false;
			}
			return true;
		}

		public override void ResetOrientations(BuildNode node)
		{
			// Clears the station and orientation groups of both sides; the angle groups and the
			// result point keep their contents.
			ClearGroup(PropertyKeys.FirstStationKey);
			ClearGroup(PropertyKeys.FirstOrientationKey);
			ClearGroup(PropertyKeys.SecondStationKey);
			ClearGroup(PropertyKeys.SecondOrientationKey);
		}

		internal override void ResetGeometry(BuildNode node)
		{
			ClearGeometry(PropertyKeys.ResultPointKey, GPntGeometry.CreationFlags.Default);
		}

		/// <summary>
		/// The mode is reset to Default and both parents are set again before each solve; the
		/// TryProcess result becomes this step's outcome.
		/// </summary>
		internal override bool TryUpdateSelection(BuildNode node)
		{
			m_tool.Mode = IntersectionTool.SolveMode.Default;
			m_tool.Sides.First.SetParent(m_tool);
			m_tool.Sides.Second.SetParent(m_tool);
			return m_tool.TryProcess(node);
		}

		internal override void DrawOrientation(BuildNode node)
		{
			// The solved point is written back to its group, then drawn with one ray from each
			// station, each labelled at its middle.
			SetPointRecord(PropertyKeys.ResultPointKey, m_tool.Result.Point);
			ViewerCommands.BeginSelection();
			ViewerCommands.AddPoint(m_tool.Result.Point, ViewerCommands.LabelAlignment.Result, ViewerCommands.LabelPlacement.None);
			ViewerCommands.AddLine(m_tool.Sides.First.GetStation(), m_tool.Result.Point, ViewerCommands.LabelAlignment.Result, ViewerCommands.LabelPlacement.Middle);
			ViewerCommands.AddLine(m_tool.Sides.Second.GetStation(), m_tool.Result.Point, ViewerCommands.LabelAlignment.Result, ViewerCommands.LabelPlacement.Middle);
			ViewerCommands.EndSelection();
		}

		public override void ProcessCommand(PointRecorder2 recorder)
		{
			// Removes the recorder's item from the tool and then redraws.
			m_tool.RemoveItem(recorder);
			UpdateView(null);
		}

		/// <summary>
		/// Seven control groups numbered 0 to 6; each binding below pairs a group with one of its
		/// controls.
		/// </summary>
		internal sealed class PropertyKeys : KeyHolderBase
		{
			internal static readonly ControlGroup FirstStationKey = new ControlGroup(0);
			internal static readonly ControlGroup FirstOrientationKey = new ControlGroup(1);
			internal static readonly ControlGroup SecondStationKey = new ControlGroup(2);
			internal static readonly ControlGroup SecondOrientationKey = new ControlGroup(3);
			internal static readonly ControlGroup FirstAngleKey = new ControlGroup(4);
			internal static readonly ControlGroup SecondAngleKey = new ControlGroup(5);
			internal static readonly ControlGroup ResultPointKey = new ControlGroup(6);

			internal static ControlBinding FirstAddOrientationBinding = new ControlBinding(FirstOrientationKey, OrientationControlKeys.BtnAddOrientation);
			internal static ControlBinding FirstRemoveOrientationBinding = new ControlBinding(FirstOrientationKey, OrientationControlKeys.BtnRemoveOrientation);
			internal static ControlBinding SecondAddOrientationBinding = new ControlBinding(SecondOrientationKey, OrientationControlKeys.BtnAddOrientation);
			internal static ControlBinding SecondRemoveOrientationBinding = new ControlBinding(SecondOrientationKey, OrientationControlKeys.BtnRemoveOrientation);
			internal static ControlBinding FirstAngleBinding = new ControlBinding(FirstAngleKey, OrientationControlKeys.HzAngle);
			internal static ControlBinding SecondAngleBinding = new ControlBinding(SecondAngleKey, OrientationControlKeys.HzAngle);
		}
	}
}
