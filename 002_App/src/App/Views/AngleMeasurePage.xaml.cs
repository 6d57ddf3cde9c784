/*
 * Ties a polar point measuring page to one PolarPointTask and keeps the page's controls and the
 * task in step. The task's point list is the shared state: the page reads it for orientation,
 * resets it, and fills it with the station point. OnStageEntered seeds the input groups at stage
 * zero and assigns the two data sources at stage one. OnValueChanged checks the sources and the
 * chosen mode. ApplyInputs copies station, mode, angle mode, heights and the result point into the
 * task, ApplySelection gives the task both sources and runs it, and PublishResults writes the
 * measured values back.
 */
using System;
using Zalsatra.Core.BaseTypes;
using Zalsatra.Core.Data.DataSource;

namespace App.Views
{
	public sealed partial class AngleMeasurePage : ViewBase2
	{
		/// <summary>
		/// Title and description are looked up once per instance and returned unchanged by GetTitle
		/// and GetDescription.
		/// </summary>
		private readonly string title = CacheDecoder.LookupString(1405733264);
		
		private readonly string description = CacheDecoder.LookupString(1405733350);
		
		private readonly int pageLevel = 2;
		
		/// <summary>
		/// The single model instance: its context holds the point list, current point and heights,
		/// and its state holds the measured values that PublishResults reads.
		/// </summary>
		private PolarPointTask task = new PolarPointTask();
		
		public AngleMeasurePage()
		{
			InitializeComponent();
			// The task is registered as the model before the orientation helper is given its point
			// list.
			SetModel(task);
			SetDocument(HostRouter.HostFlags.PointInput);
			// Station and result hotspots accept a point, while the orientation hotspot accepts a
			// point with an angle.
			this.AttachHotspot(new DragDropInfo(ElementIds.StationGroup, BindingMode.Point));
			this.AttachHotspot(new DragDropInfo(ElementIds.OrientationGroup, BindingMode.PointWithAngle));
			this.AttachHotspot(new DragDropInfo(ElementIds.ResultGroup, BindingMode.Point));
			OrientationHelper.AddOrientation(this, task, ElementIds.StationGroup, ElementIds.OrientationGroup, task.context.pointList);
			// Both bindings use the same groups that bindingSchema labels with the coords and
			// polar captions.
			BindDataSource(ElementIds.CoordsGroup, GDataSource.DataContentsTypes.Coords, ExportSourceInfo.BindingMode.Default);
			BindDataSource(ElementIds.PolarGroup, GDataSource.DataContentsTypes.Polar, ExportSourceInfo.BindingMode.Default);
			// These defaults match the fallback branches in ApplyInputs, so an untouched page runs
			// in standard mode with height difference output.
			SetChecked(ElementIds.StandardModeOption, true);
			SetChecked(ElementIds.HeightDifferenceOption, true);
		}
		
		/// <summary>
		/// Static and shared by every instance: six option controls with their labels, plus
		/// captions for the coords and polar groups, returned by GetBindingSchema.
		/// </summary>
		private static readonly BindingSet bindingSchema = new BindingSet(new CommandDescriptor[] { new CommandDescriptor(ElementIds.StandardModeOption, ResourceStrings6.StandardModeLabel(), ToolTipHelper.BindingMode.Default), new CommandDescriptor(ElementIds.AlternativeModeOption, ResourceStrings6.AlternativeModeLabel(), ToolTipHelper.BindingMode.Default), new CommandDescriptor(ElementIds.ManualModeOption, ResourceStrings6.ManualModeLabel(), ToolTipHelper.BindingMode.Default), new CommandDescriptor(ElementIds.HeightDifferenceOption, ResourceStrings6.HeightDifferenceLabel(), ToolTipHelper.BindingMode.Default), new CommandDescriptor(ElementIds.ZenithAngleOption, ResourceStrings6.ZenithAngleLabel(), ToolTipHelper.BindingMode.Default), new CommandDescriptor(ElementIds.ActiveOption, ResourceStrings6.ActiveLabel(), ToolTipHelper.BindingMode.Default) }).WithGroup(ElementIds.CoordsGroup, ResourceStrings6.CoordsLabel()).WithGroup(ElementIds.PolarGroup, ResourceStrings6.PolarLabel());
		
		[System.Runtime.CompilerServices.SpecialName]
		public override string GetTitle()
		{
			return title;
		}
		
		[System.Runtime.CompilerServices.SpecialName]
		public override string GetDescription()
		{
			return description;
		}
		
		[System.Runtime.CompilerServices.SpecialName]
		public override int GetPageLevel()
		{
			return pageLevel;
		}
		
		public override bool OnStageEntered(int stage)
		{
			// Negative stages take this branch too; any stage above one changes nothing and still
			// returns true.
			if (stage <= 0)
			{
				AppHelpers.TestPointById(this, 5001L, ElementIds.StationGroup);
				AppHelpers.TestPointById(this, 5002L, ElementIds.OrientationGroup);
				// The orientation reading is zeroed before the orientation is applied, so each new
				// stage zero starts from a blank reading.
				SetMeasure(ElementIds.OrientationGroup, FieldKeys.HzAngle, new GAngle(0d));
				OrientationHelper.TryApplyOrientation(this, task.context.pointList, ElementIds.OrientationGroup);
				// Reset clears only the point list's text, content and recorder; the orientation
				// applied above stays, and the refresh shows it.
				task.context.pointList.Reset();
				OrientationHelper.RefreshOrientation(this, task.context.pointList);
				AppHelpers.TestPointById(this, 1L, ElementIds.ResultGroup);
				MoveFocus(null);
			}
			else if (stage == 1)
			{
				// Slot 0 gets a coordinate source found by name and slot 1 a source built from a
				// key; OnValueChanged and ApplySelection read these two slots.
				GetSources().SetSource(0, AppHelpers.FindDataSource(GDataSource.DataContentsTypes.Coords, CacheDecoder.LookupString(1405731035)));
				GetSources().SetSource(1, AppHelpers.CreateSourceFromKey(CacheDecoder.LookupString(1405733325)));
				SetEnabled(ElementIds.ActiveOption, true);
				ClearGroup(ElementIds.ResultGroup);
			}
			return true;
		}
		
		public override void DetachSecondItem()
		{
			// Only the source in slot 1 is removed; the slot reference itself is not cleared here.
			AppHelpers.RemoveSource(GetSources()[1]);
		}
		
		[System.Runtime.CompilerServices.SpecialName]
		public override BindingSet GetBindingSchema()
		{
			return bindingSchema;
		}
		
		internal override bool ValidateElement(IPointData point, ControlGroup group, SessionState session, RowSelectedArgs args = null)
		{
			// A result point clears the old outputs and, unless the active option is checked,
			// moves focus; an orientation point recomputes its reading. Validation always
			// succeeds.
			if (group == ElementIds.ResultGroup && point is GPoint)
			{
				RegisterOutputs(args);
				if (!IsChecked(ElementIds.ActiveOption))
				{
					MoveFocus(null);
				}
			}
			if (group == ElementIds.OrientationGroup && point is GPoint)
			{
				ComputeAngle(args);
			}
			return true;
		}
		
		internal override void OnValueChanged(BuildNode node)
		{
			if (node.GetKey() == EventKind.Refreshed || node.GetKey() == EventKind.ValueChanged)
			{
				// The error is cleared first, then each failed check sets an error on the same
				// option; the manual-mode check runs last, and that mode also disables the
				// orientation hotspot.
				ClearError(ElementIds.ActiveOption);
				if (GetSources()[0] == null)
				{
					SetError(ElementIds.ActiveOption, Strings.FirstSourceMissing());
				}
				if (GetSources()[1] == null)
				{
					SetError(ElementIds.ActiveOption, Strings.SecondSourceMissing());
				}
				if (IsChecked(ElementIds.ManualModeOption))
				{
					SetError(ElementIds.ActiveOption, Strings.ModeConflict());
					SetEnabled(new ControlBinding(ElementIds.OrientationGroup, FieldKeys.Hotspot), false);
				}
				else
				{
					SetEnabled(new ControlBinding(ElementIds.OrientationGroup, FieldKeys.Hotspot), true);
				}
			}
			if (node.GetKey() == EventKind.Refreshed)
			{
				// The active option ends up enabled only when both slots are filled; for example,
				// slot 0 set and slot 1 null leaves it disabled.
				if (GetSources()[0] == null)
				{
					SetEnabled(ElementIds.ActiveOption, false);
				}
				if (GetSources()[1] == null)
				{
					SetEnabled(ElementIds.ActiveOption, false);
				}
				if (GetSources()[0] != null && GetSources()[1] != null)
				{
					SetEnabled(ElementIds.ActiveOption, true);
				}
			}
			if (node.GetKey() == EventKind.Started)
			{
				// On start the task is reset, the point list is reparented to it, and a fresh
				// recorder is attached before the display is built and editing begins.
				task.ResetPrepared();
				task.context.pointList.SetParent(task);
				task.SetReference(new PointRecorder(task));
				task.BuildDisplay();
				task.BeginEdit();
			}
			if (node.GetKey() == EventKind.ValueChanged)
			{
				// Changing the mode reapplies the inputs with no modifier and then clears the point
				// list's text, content and recorder; the orientation itself is kept.
				if (node.GetSource() == ElementIds.StandardModeOption || node.GetSource() == ElementIds.AlternativeModeOption || node.GetSource() == ElementIds.ManualModeOption)
				{
					BuildNode m = new BuildNode();
					m.SetModifier(Modifiers2.None);
					ApplyInputs(m);
					task.context.pointList.Reset();
				}
			}
		}
		
		internal void ComputeAngle(BuildNode node)
		{
			GPoint m = new GPoint(GDataObject.CreationOptions.None);
			// Either point failing to parse returns early and leaves the orientation fields
			// unchanged.
			if (!TryReadPoint(ElementIds.StationGroup, m, node, ValueFormatter.ParseOptions.Coordinates))
			{
				return;
			}
			GPoint r = new GPoint(GDataObject.CreationOptions.None);
			if (!TryReadPoint(ElementIds.OrientationGroup, r, node, ValueFormatter.ParseOptions.Coordinates))
			{
				return;
			}
			GAngle t, x;
			GDistance y;
			// The result of this call is not checked, so the distance is written even when the
			// bearing is undefined.
			GeometryOps.TryBearingAndDistance(m, r, out x, out y, CalcOptions.None);
			SetMeasure(ElementIds.OrientationGroup, y);
			t = default(GAngle);
			// With a computed orientation the reading is bearing minus orientation; a bearing of
			// 30 and an orientation of 10 give 20 before normalizing. If the bearing is undefined,
			// the reading stays at the default angle.
			if (task.context.pointList.GetIsComputed())
			{
				if (x.IsDefined())
				{
					t = (x - task.context.pointList.GetOrientation()).Normalize();
				}
			}
			else
			{
				// Without a computed orientation the reading is zero.
				t = new GAngle(0d);
			}
			SetMeasure(ElementIds.OrientationGroup, FieldKeys.HzAngle, t);
		}
		
		internal override bool ApplyInputs(BuildNode node)
		{
			// A station that fails strict parsing returns false before any mode is set.
			if (!TryReadPoint(ElementIds.StationGroup, task.context.pointList.GetStation(), node, ValueFormatter.ParseOptions.Strict))
			{
				return false;
			}
			// Alternative takes precedence over manual, and standard is the fallback when neither
			// is checked.
			if (IsChecked(ElementIds.AlternativeModeOption))
			{
				task.SetMode(PolarPointTask.PolarMode.Alternative);
			}
			else if (IsChecked(ElementIds.ManualModeOption))
			{
				task.SetMode(PolarPointTask.PolarMode.Manual);
			}
			else
			{
				task.SetMode(PolarPointTask.PolarMode.Standard);
			}
			if (IsChecked(ElementIds.ZenithAngleOption))
			{
				task.SetAngleMode(PolarPointTask.AngleMode.ZenithAngle);
			}
			else
			{
				task.SetAngleMode(PolarPointTask.AngleMode.HeightDifference);
			}
			task.SetIsActive(IsChecked(ElementIds.ActiveOption));
			// The end height comes from the station's signal height, and the start height from the
			// result group's, where an empty value is allowed.
			task.context.SetEndHeight(ReadHeight(ElementIds.StationGroup, FieldKeys.SignalHeight, null, ValueFormatter.ParseOptions.Strict));
			task.context.SetStartHeight(ReadHeight(ElementIds.ResultGroup, FieldKeys.SignalHeight, node, ValueFormatter.ParseOptions.AllowEmpty));
			// The result point is required only when the task is not active.
			if (!task.GetIsActive() && !TryReadPoint(ElementIds.ResultGroup, task.context.currentPoint, node, ValueFormatter.ParseOptions.Strict))
			{
				return false;
			}
			return true;
		}
		
		public override void ClearInputs(BuildNode node)
		{
			// The node argument is not used; all three input groups are cleared.
			ClearGroup(ElementIds.StationGroup);
			ClearGroup(ElementIds.OrientationGroup);
			ClearGroup(ElementIds.ResultGroup);
		}
		
		internal override void RegisterOutputs(BuildNode node)
		{
			// Clears the four output fields that PublishResults may fill; the node is unused.
			ClearField(ElementIds.ResultGroup, FieldKeys.HzAngle);
			ClearField(ElementIds.ResultGroup, FieldKeys.Dist);
			ClearField(ElementIds.ResultGroup, FieldKeys.HeightDifference);
			ClearField(ElementIds.ResultGroup, FieldKeys.ZAngle);
		}
		
		internal override bool ApplySelection(BuildNode node)
		{
			// Either slot may be null here; the return value is the task's own result.
			task.SetFirstSource(GetSources()[0]);
			task.SetSecondSource(GetSources()[1]);
			return task.TryProcess(node);
		}
		
		internal override void PublishResults(BuildNode node)
		{
			// Distance and horizontal angle are always written, then only the output matching the
			// angle mode.
			SetMeasure(ElementIds.ResultGroup, FieldKeys.Dist, task.state.measure.GetDistance());
			SetMeasure(ElementIds.ResultGroup, FieldKeys.HzAngle, task.state.measure.GetHzAngle());
			if (task.GetAngleMode() == PolarPointTask.AngleMode.HeightDifference)
			{
				SetMeasure(ElementIds.ResultGroup, FieldKeys.HeightDifference, task.state.measure.GetHeightDifference());
				return;
			}
			if (task.GetAngleMode() == PolarPointTask.AngleMode.ZenithAngle)
			{
				SetMeasure(ElementIds.ResultGroup, FieldKeys.ZAngle, task.state.measure.GetZenithAngle());
			}
		}
		
		public override void OnCommand(PointRecorder2 command)
		{
			// After the task applies the command, focus is moved with no target.
			task.ApplyCommand(command);
			MoveFocus(null);
		}

		/// <summary>
		/// Control group numbers 0 to 6; the options are fields within the mode and options groups,
		/// so ActiveOption shares Control1 with StandardModeOption but sits in a different group.
		/// </summary>
		internal sealed class ElementIds : KeyHolderBase
		{
			public ElementIds() {}
			
			internal static readonly ControlGroup StationGroup = new ControlGroup(0);
			
			internal static readonly ControlGroup OrientationGroup = new ControlGroup(1);
			
			internal static readonly ControlGroup ModeGroup = new ControlGroup(2);
			
			internal static readonly ControlGroup OptionsGroup = new ControlGroup(3);
			
			internal static readonly ControlGroup CoordsGroup = new ControlGroup(4);
			
			internal static readonly ControlGroup PolarGroup = new ControlGroup(5);
			
			internal static readonly ControlGroup ResultGroup = new ControlGroup(6);
			internal static readonly ControlBinding StandardModeOption = new ControlBinding(ModeGroup, FieldKeys.Control1);
			internal static readonly ControlBinding AlternativeModeOption = new ControlBinding(ModeGroup, FieldKeys.Control2);
			internal static readonly ControlBinding ManualModeOption = new ControlBinding(ModeGroup, FieldKeys.Control3);
			internal static readonly ControlBinding HeightDifferenceOption = new ControlBinding(ModeGroup, FieldKeys.Control6);
			internal static readonly ControlBinding ZenithAngleOption = new ControlBinding(ModeGroup, FieldKeys.Control7);
			internal static readonly ControlBinding ActiveOption = new ControlBinding(OptionsGroup, FieldKeys.Control1);
		}
	}
}
