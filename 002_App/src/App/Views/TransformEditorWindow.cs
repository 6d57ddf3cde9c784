/*
 * Lets the user edit a list of point pairs (a point and its reference point) held in the task's
 * calibration, choose the transform kind and option flags, and run the projection task over two
 * coordinate data sources. The constructor wires the grid, the source pickers and the two drop
 * hotspots, and OnInitialize fills the storage path and both data sources. HandleCommand then
 * dispatches every UI event. Edits mark the calibration invalid and call RefreshView, which
 * recalculates when possible and recomputes button states. ValidateAndSave checks readiness and
 * runs the task with source 0 and source 1. The transform kind is kept in step with user settings
 * in both directions: read in the constructor, written back in RefreshView and ApplyTransformMode.
 */
using Zalsatra.Core.BaseTypes;
using Zalsatra.Core.Data.DataSource;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace App.Views
{
	public sealed partial class TransformEditorWindow : ViewBase2
	{
		/// <summary>
		/// Looked up once per instance from the string cache and returned by Title.
		/// </summary>
		private readonly string titleText = CacheDecoder.LookupString(1405734610);

		/// <summary>
		/// Looked up once per instance and returned by the Description property.
		/// </summary>
		private readonly string descriptionText = CacheDecoder.LookupString(1405734433);

		/// <summary>
		/// Grid over the calibration's point collection; its current index decides which row
		/// RemovePointButton deletes, and its entries are what OnSortRequested reorders.
		/// </summary>
		private ItemCollectionView grid = new ItemCollectionView();

		/// <summary>
		/// Owned by this window; its Calibration holds the point pairs, the transform kind and the
		/// display flags that almost every handler reads or changes, and Run executes it on the two
		/// data sources.
		/// </summary>
		private readonly ProjectionTaskBase task = new ProjectionTaskBase();

		/// <summary>
		/// Shared by all instances: each descriptor ties a ControlIds binding to its tooltip text,
		/// and the two With calls add tips for source pickers A and B; GetColumnLayout hands back
		/// this same object.
		/// </summary>
		private static readonly BindingSet columnLayout = new BindingSet(new CommandDescriptor[]
		{
			new CommandDescriptor(ControlIds.StartHotspotColumn, ResourceStrings6.StartHotspotTip(), ToolTipHelper.BindingMode.Default),
			new CommandDescriptor(ControlIds.EndHotspotColumn, ResourceStrings6.EndHotspotTip(), ToolTipHelper.BindingMode.Default),
			new CommandDescriptor(ControlIds.PointList, ResourceStrings6.PointListTip(), ToolTipHelper.BindingMode.Default),
			new CommandDescriptor(ControlIds.OptionsButton, ResourceStrings6.OptionsTip(), ToolTipHelper.BindingMode.Default),
			new CommandDescriptor(ControlIds.IdentityMode, ResourceStrings6.IdentityTip(), ToolTipHelper.BindingMode.Default),
			new CommandDescriptor(ControlIds.IsotropicMode, ResourceStrings6.IsotropicTip(), ToolTipHelper.BindingMode.Default),
			new CommandDescriptor(ControlIds.AffinityMode, ResourceStrings6.AffinityTip(), ToolTipHelper.BindingMode.Default),
			new CommandDescriptor(ControlIds.UserMode, ResourceStrings6.UserModeTip(), ToolTipHelper.BindingMode.Default),
			new CommandDescriptor(ControlIds.ApplyOption1, ResourceStrings6.ApplyOption1Tip(), ToolTipHelper.BindingMode.Default),
			new CommandDescriptor(ControlIds.ApplyOption2, ResourceStrings6.ApplyOption2Tip(), ToolTipHelper.BindingMode.Default),
			new CommandDescriptor(ControlIds.ApplyOption4, ResourceStrings6.ApplyOption4Tip(), ToolTipHelper.BindingMode.Default),
			new CommandDescriptor(ControlIds.ApplyOption5, ResourceStrings6.ApplyOption5Tip(), ToolTipHelper.BindingMode.Default),
			new CommandDescriptor(ControlIds.ApplyOption7, ResourceStrings6.ApplyOption7Tip(), ToolTipHelper.BindingMode.Default),
			new CommandDescriptor(ControlIds.FindButton, ResourceStrings6.FindTip(), ToolTipHelper.BindingMode.Default),
			new CommandDescriptor(ControlIds.FindOption, ResourceStrings6.FindOptionTip(), ToolTipHelper.BindingMode.Default),
			new CommandDescriptor(ControlIds.SwapButton, ResourceStrings6.SwapTip(), ToolTipHelper.BindingMode.Default)
		}).With(ControlIds.CoordsSourceA, ResourceStrings6.CoordsSourceATip()).With(ControlIds.CoordsSourceB, ResourceStrings6.CoordsSourceBTip());

		public TransformEditorWindow()
		{
			// Builds the XAML-defined controls, which the binding calls below refer to.
			InitializeComponent();
			SetDropMode(DragDropHelper.DropMode.Points);
			SetModel(task);
			// Seeds the calibration's transform kind from saved user settings; RefreshView and
			// ApplyTransformMode later write it back.
			task.Calibration.transformKind = AppHost.GetUserSettings().GetTransformSettings().TransformKind;
			// Isotropic is only the starting radio choice; the Init event in HandleCommand then
			// checks the button that matches the calibration's kind.
			SetChecked(ControlIds.IsotropicMode, new bool?(true));
			grid.SetItems(Points());
			grid.SetDescriptor((ColumnDescriptor)LocalizedStrings4.LocalizedText282());
			// Columns in display order are the enabled checkbox, point id, X and Y differences,
			// and distance error; OnSortRequested can sort on the last four.
			grid.GetColumns().Add(new GridColumn(ColumnKind.CheckBox_Enabled, null, -1, GridColumn.BindingMode.Default));
			grid.GetColumns().Add(new GridColumn(ColumnKind.PntId, null, -1, GridColumn.BindingMode.Default));
			grid.GetColumns().Add(new GridColumn(ColumnKind.CoordDiff_X, null, -1, GridColumn.BindingMode.Default));
			grid.GetColumns().Add(new GridColumn(ColumnKind.CoordDiff_Y, null, -1, GridColumn.BindingMode.Default));
			grid.GetColumns().Add(new GridColumn(ColumnKind.DistanceError, null, -1, GridColumn.BindingMode.Default));
			AttachView(ControlIds.MainGroup, grid);
			// Both pickers accept coordinate data only; slots 0 and 1 of GetDataSources are filled
			// in OnInitialize.
			BindSource(ControlIds.CoordsSourceA, GDataSource.DataContentsTypes.Coords, ExportSourceInfo.BindingMode.Default);
			BindSource(ControlIds.CoordsSourceB, GDataSource.DataContentsTypes.Coords, ExportSourceInfo.BindingMode.Default);
			// The two hotspot groups take dropped points: AddPointButton reads the start group as
			// a row's point and the end group as its reference point.
			AttachHotspot(new DragDropInfo(ControlIds.StartHotspotGroup, BindingMode.Point));
			AttachHotspot(new DragDropInfo(ControlIds.EndHotspotGroup, BindingMode.Point));
			SetDocument(task.Calibration);
		}

		// The calibration this page edits and the file it is kept in (OnInitialize sets it).
		private CalibrationTransform document;

		/// <summary>
		/// Stays null until OnInitialize runs, so GetStorageKey returns null before then.
		/// </summary>
		private Zalsatra.Core.Io.GPathName storageKey;

		private void SetDocument(CalibrationTransform value)
		{
			document = value;
		}

		private void SetStorageKey(Zalsatra.Core.Io.GPathName value)
		{
			storageKey = value;
		}

		public override string GetStorageKey()
		{
			return storageKey?.GetPath();
		}

		[System.Runtime.CompilerServices.SpecialName]
		public override string Title()
		{
			return titleText;
		}

		[System.Runtime.CompilerServices.SpecialName]
		public override IValidatable.PageKind Kind()
		{
			return IValidatable.PageKind.Transformation;
		}

		[System.Runtime.CompilerServices.SpecialName]
		public override string Description => descriptionText;

		/// <summary>
		/// Does the setup that needs the application context. It sets the layer priority, builds
		/// the storage path under the secondary key, selects the first grid row and fills both data
		/// sources. Slot 0 is an existing coordinate source found by name, and slot 1 is a new
		/// source created from a key. UpdateButtonStates and ValidateAndSave treat a null in either
		/// slot as not ready. Always returns true.
		/// </summary>
		public override bool OnInitialize(int flags)
		{
			AppHelpers.SetLayerPriorityForViews(this, AppHelpers.LayerPriority.Normal);
			SetStorageKey(AppHelpers.GetSecondaryKey().Combine(new PathSegment(CacheDecoder.LookupString(1405734450))));
			grid.SetCurrentIndex(0);
			GetDataSources().SetAt(0, AppHelpers.FindDataSource(GDataSource.DataContentsTypes.Coords, CacheDecoder.LookupString(1405731035)));
			GetDataSources().SetAt(1, AppHelpers.CreateSourceFromKey(CacheDecoder.LookupString(1405734425)));
			return true;
		}

		/// <summary>
		/// Closes only slot 1, the source OnInitialize created; slot 0 was found rather than
		/// created and is left open.
		/// </summary>
		public override void ReleaseSelection()
		{
			AppHost.GetActiveDocument().CloseSource(GetDataSources()[1]);
		}

		[System.Runtime.CompilerServices.SpecialName]
		public override BindingSet GetColumnLayout()
		{
			return columnLayout;
		}

		/// <summary>
		/// Shortcut used throughout this class for the calibration's point collection.
		/// </summary>
		private ItemCollection3 Points()
		{
			return task.Calibration.points;
		}

		/// <summary>
		/// Sets check boxes from saved user settings without raising change notifications. Options
		/// 3 and 6 are forced on and option 5 follows its saved value. Then only the radio button
		/// for the saved transform kind is checked; a kind not listed here leaves all four as they
		/// were.
		/// </summary>
		internal override void SyncTransformChecks(BuildNode args)
		{
			SetCheckedNoNotify(ControlIds.ApplyOption3, new bool?(true));
			SetCheckedNoNotify(ControlIds.ApplyOption6, new bool?(true));
			SetCheckedNoNotify(ControlIds.ApplyOption5, new bool?(AppHost.GetUserSettings().GetTransformSettings().ApplyOption5));
			if (AppHost.GetUserSettings().GetTransformSettings().TransformKind == TransformKind.XF_IDENT)
			{
				SetCheckedNoNotify(ControlIds.IdentityMode, new bool?(true));
				return;
			}
			if (AppHost.GetUserSettings().GetTransformSettings().TransformKind == TransformKind.XF_ISOTROPIC)
			{
				SetCheckedNoNotify(ControlIds.IsotropicMode, new bool?(true));
				return;
			}
			if (AppHost.GetUserSettings().GetTransformSettings().TransformKind == TransformKind.XF_AFFINITY)
			{
				SetCheckedNoNotify(ControlIds.AffinityMode, new bool?(true));
				return;
			}
			if (AppHost.GetUserSettings().GetTransformSettings().TransformKind == TransformKind.XF_USER)
			{
				SetCheckedNoNotify(ControlIds.UserMode, new bool?(true));
			}
		}

		/// <summary>
		/// Updates the view, then the list (which updates the view again), then runs the full
		/// RefreshView recalculation.
		/// </summary>
		public override void Reload(BuildNode args)
		{
			UpdateView(null);
			RefreshList(args);
			RefreshView();
		}

		internal override void RefreshList(BuildNode args)
		{
			UpdateView(null);
		}

		/// <summary>
		/// Enables the three buttons first and then disables them with a reason, so each call
		/// starts from a clean state. An invalid transform disables all three, while a missing
		/// source 0 or 1 disables only CalculateButton. When several conditions hold,
		/// CalculateButton receives each DisableControl call in turn, the last one being for source
		/// 1.
		/// </summary>
		public override void UpdateButtonStates()
		{
			EnableControl(ControlIds.CalculateButton);
			EnableControl(ControlIds.ShowKeyButton);
			EnableControl(ControlIds.SaveKeyButton);
			if (!task.Calibration.IsTransformValid())
			{
				DisableControl(ControlIds.CalculateButton, global::LocalizedStrings.ResourceString252());
				DisableControl(ControlIds.ShowKeyButton, global::LocalizedStrings.ResourceString252());
				DisableControl(ControlIds.SaveKeyButton, global::LocalizedStrings.ResourceString252());
			}
			if (GetDataSources()[0] == null)
			{
				DisableControl(ControlIds.CalculateButton, global::LocalizedStrings.ResourceString025());
			}
			if (GetDataSources()[1] == null)
			{
				DisableControl(ControlIds.CalculateButton, global::LocalizedStrings.ResourceString022());
			}
		}

		/// <summary>
		/// Central refresh after any edit. It gives the task a new PointRecorder, clears the
		/// calibration's validity and copies its transform kind to user settings. It recalculates
		/// only when CanCalculate allows, then redraws the grid and recomputes the button states.
		/// </summary>
		public void RefreshView()
		{
			task.SetReference(new PointRecorder(task));
			task.Calibration.SetValidity(false);
			AppHost.GetUserSettings().GetTransformSettings().TransformKind = task.Calibration.transformKind;
			if (task.Calibration.CanCalculate())
			{
				task.Recalculate();
			}
			grid.SetFlagsAndIndex(-1);
			UpdateButtonStates();
		}

		/// <summary>
		/// Completes the task runner with true, then reports the transform settings as changed so
		/// change-tracker listeners see the current values; always returns true.
		/// </summary>
		internal override bool SaveSettings(BuildNode args)
		{
			task.Runner.Complete(true);
			SettingsManager.GetChangeTracker().NotifyChanged(AppHost.GetUserSettings().GetTransformSettings(), null);
			return true;
		}

		/// <summary>
		/// Single event dispatcher. The checks below are separate ifs rather than else-ifs, so one
		/// event can match several of them. Every non-click event returns after the
		/// SelectionChanged check, which means all button handling further down applies only to
		/// clicks.
		/// </summary>
		internal override void HandleCommand(BuildNode args)
		{
			// Never reassigned; it is only compared with the options dialog result near the end.
			bool flag = true;
			// On Init the radio button matching the calibration's transform kind is checked; an
			// unknown kind is logged and falls back to isotropic.
			if (args.GetKey() == EventKind.Init)
			{
				if (task.Calibration.transformKind == TransformKind.XF_IDENT)
				{
					SetChecked(ControlIds.IdentityMode, new bool?(true));
				}
				else if (task.Calibration.transformKind == TransformKind.XF_ISOTROPIC)
				{
					SetChecked(ControlIds.IsotropicMode, new bool?(true));
				}
				else if (task.Calibration.transformKind == TransformKind.XF_AFFINITY)
				{
					SetChecked(ControlIds.AffinityMode, new bool?(true));
				}
				else if (task.Calibration.transformKind == TransformKind.XF_USER)
				{
					SetChecked(ControlIds.UserMode, new bool?(true));
				}
				else
				{
					Logger.Log(CacheDecoder.LookupString(1405734501));
					SetChecked(ControlIds.IsotropicMode, new bool?(true));
				}
			}
			if (args.GetKey() == EventKind.ValueChanged && args.GetTarget() == ControlIds.StartHotspotGroup)
			{
				UpdateView(null);
			}
			if (args.GetKey() == EventKind.Reload)
			{
				RefreshView();
			}
			if (args.GetKey() == EventKind.SourceChanged)
			{
				RefreshView();
			}
			// Selecting a grid row copies that pair into the hotspots, the point to start and the
			// reference point to end. The bounds check ignores -1 and out-of-range indexes, for
			// example index 3 when there are three rows.
			if (args.GetKey() == EventKind.SelectionChanged && args.GetSource() == ControlIds.PointList && args.GetIndex() >= 0 && args.GetIndex() < Points().GetCount())
			{
				SetPointRecord(ControlIds.StartHotspotGroup, Points()[args.GetIndex()].Point());
				SetPointRecord(ControlIds.EndHotspotGroup, Points()[args.GetIndex()].ReferencePoint);
			}
			if (args.GetKey() != EventKind.Click)
			{
				return;
			}
			// Matches on control kind only, so any BtnKeyShow button in any group opens this modal
			// dialog; the view is not refreshed afterwards.
			if (args.GetSource().Scope() == ControlKind.BtnKeyShow)
			{
				CoordinateDialog coordinateDialog = new CoordinateDialog();
				coordinateDialog.SetTransform(task.Calibration);
				coordinateDialog.ShowDialog();
			}
			// Unlike the show-key dialog, the view is recalculated once this modal dialog closes.
			if (args.GetSource() == ControlIds.DetailsButton)
			{
				PointDetailsDialog detailsDialog = new PointDetailsDialog();
				detailsDialog.SetTransform(task.Calibration);
				detailsDialog.ShowDialog();
				RefreshView();
			}
			// A click on a transform radio button or an apply option re-reads all check boxes into
			// the task through ApplyTransformMode, then recalculates.
			if (args.GetTarget() == ControlIds.TransformGroup)
			{
				ApplyTransformMode((BuildNode)EventKind.Init);
				RefreshView();
			}
			if (args.GetTarget() == ControlIds.ApplyGroup)
			{
				ApplyTransformMode((BuildNode)EventKind.Init);
				RefreshView();
			}
			if (args.GetSource() == ControlIds.MatchStartButton)
			{
				MatchStartPoints();
			}
			if (args.GetSource() == ControlIds.MatchEndButton)
			{
				MatchEndPoints();
			}
			if (args.GetSource() == ControlIds.AddPointButton)
			{
				// Both hotspots must parse with all fields. If either fails, the handler returns
				// with nothing added and skips every later check in this method. On success the
				// pair is inserted with index -1, and the calibration is marked invalid before the
				// refresh.
				Zalsatra.Core.BaseTypes.GPoint gpoint = new Zalsatra.Core.BaseTypes.GPoint(GDataObject.CreationOptions.None);
				if (!TryReadPoint(ControlIds.StartHotspotGroup, gpoint, args, ValueFormatter.ParseOptions.AllFields))
				{
					return;
				}
				Zalsatra.Core.BaseTypes.GPoint gpoint2 = new Zalsatra.Core.BaseTypes.GPoint(GDataObject.CreationOptions.None);
				if (!TryReadPoint(ControlIds.EndHotspotGroup, gpoint2, args, ValueFormatter.ParseOptions.AllFields))
				{
					return;
				}
				PositionErrorInfo item = new PositionErrorInfo();
				item.SetPoint(gpoint);
				item.ReferencePoint = gpoint2;
				Points().InsertEntry(item, -1);
				task.Calibration.SetValidity(false);
				RefreshView();
			}
			if (args.GetSource() == ControlIds.RemovePointButton)
			{
				// When RemoveItemAt returns false, the calibration and the view are left
				// untouched.
				int num = grid.GetCurrentIndex();
				if (grid.RemoveItemAt(num))
				{
					task.Calibration.SetValidity(false);
					RefreshView();
				}
			}
			// Display flags are reset to None first, so FindOption is the only flag that can be
			// set for the merge; flags set earlier, such as SourceKind from ValidateAndSave, are
			// dropped. MergeSources receives source 1 first and source 0 second.
			if (args.GetSource() == ControlIds.FindButton)
			{
				task.Calibration.SetDisplayFlags(ProjectionTaskBase.DisplayFlags.None);
				if (IsChecked(ControlIds.FindOption))
				{
					CalibrationTransform calibration = task.Calibration;
					calibration.SetDisplayFlags(calibration.GetDisplayFlags() | ProjectionTaskBase.DisplayFlags.FindOption);
				}
				task.Calibration.MergeSources(GetDataSources()[1], GetDataSources()[0]);
				RefreshView();
			}
			// Exchanges the point and the reference in every row, so a row (P, R) becomes (R, P);
			// the temporary variable holds the old point across the swap. Validity is not cleared
			// here, but RefreshView clears it anyway.
			if (args.GetSource() == ControlIds.SwapButton)
			{
				for (int i = 0; i < Points().GetCount(); i++)
				{
					PositionErrorInfo row = Points()[i];
					Zalsatra.Core.BaseTypes.GPoint point = row.Point();
					row.SetPoint(row.ReferencePoint);
					row.ReferencePoint = point;
				}
				RefreshView();
			}
			if (args.GetSource() == ControlIds.OptionsButton)
			{
				// ShowDialog returns a nullable bool; only an explicit true checks option 1,
				// without notification, while null or false leaves it as it was.
				bool? flag2 = new OptionsDialog().ShowDialog();
				if (flag2.GetValueOrDefault() == flag && flag2.HasValue)
				{
					SetCheckedNoNotify(ControlIds.ApplyOption1, new bool?(true));
				}
			}
		}

		/// <summary>
		/// Reads the radio buttons in the order identity, isotropic, affinity, user and takes the
		/// first one that is checked. With none checked it logs and returns false before touching
		/// flags or settings. Otherwise it saves the kind to user settings and rebuilds the task
		/// flags by OR-ing one bit per checked option 1 to 7. For example, options 1 and 5 checked
		/// give Option1 | Option5. It then saves option 5 and notifies the change tracker. The args
		/// value is not read.
		/// </summary>
		internal override bool ApplyTransformMode(BuildNode args)
		{
			if (IsChecked(ControlIds.IdentityMode))
			{
				task.Calibration.transformKind = TransformKind.XF_IDENT;
			}
			else if (IsChecked(ControlIds.IsotropicMode))
			{
				task.Calibration.transformKind = TransformKind.XF_ISOTROPIC;
			}
			else if (IsChecked(ControlIds.AffinityMode))
			{
				task.Calibration.transformKind = TransformKind.XF_AFFINITY;
			}
			else if (IsChecked(ControlIds.UserMode))
			{
				task.Calibration.transformKind = TransformKind.XF_USER;
			}
			else
			{
				Logger.Log(CacheDecoder.LookupString(1405734468));
				return false;
			}
			AppHost.GetUserSettings().GetTransformSettings().TransformKind = task.Calibration.transformKind;
			// Reset first so options that are now unchecked drop out; without it, bits from an
			// earlier call would remain.
			task.SetFlags(ProjectionTaskBase.DisplayFlags.None);
			if (IsChecked(ControlIds.ApplyOption1))
			{
				ProjectionTaskBase t1 = task;
				t1.SetFlags(t1.GetFlags() | ProjectionTaskBase.DisplayFlags.Option1);
			}
			if (IsChecked(ControlIds.ApplyOption2))
			{
				ProjectionTaskBase t2 = task;
				t2.SetFlags(t2.GetFlags() | ProjectionTaskBase.DisplayFlags.Option2);
			}
			if (IsChecked(ControlIds.ApplyOption3))
			{
				ProjectionTaskBase t3 = task;
				t3.SetFlags(t3.GetFlags() | ProjectionTaskBase.DisplayFlags.Option3);
			}
			if (IsChecked(ControlIds.ApplyOption4))
			{
				ProjectionTaskBase t4 = task;
				t4.SetFlags(t4.GetFlags() | ProjectionTaskBase.DisplayFlags.Option4);
			}
			if (IsChecked(ControlIds.ApplyOption5))
			{
				ProjectionTaskBase t5 = task;
				t5.SetFlags(t5.GetFlags() | ProjectionTaskBase.DisplayFlags.Option5);
			}
			if (IsChecked(ControlIds.ApplyOption6))
			{
				ProjectionTaskBase t6 = task;
				t6.SetFlags(t6.GetFlags() | ProjectionTaskBase.DisplayFlags.Option6);
			}
			if (IsChecked(ControlIds.ApplyOption7))
			{
				ProjectionTaskBase t7 = task;
				t7.SetFlags(t7.GetFlags() | ProjectionTaskBase.DisplayFlags.Option7);
			}
			AppHost.GetUserSettings().GetTransformSettings().ApplyOption5 = IsChecked(ControlIds.ApplyOption5);
			SettingsManager.GetChangeTracker().NotifyChanged(AppHost.GetUserSettings().GetTransformSettings(), null);
			return true;
		}

		/// <summary>
		/// Loads into the existing calibration object, then queues Init, which syncs the radio
		/// button to the loaded kind, followed by Reload, which recalculates. Returns false only
		/// when there is no calibration.
		/// </summary>
		internal override bool LoadFile(Zalsatra.Core.Io.GPathName path, BuildNode args = null)
		{
			if (task.Calibration != null)
			{
				task.Calibration.LoadFile(path);
				PostEvent((BuildNode)EventKind.Init);
				PostEvent((BuildNode)EventKind.Reload);
				return true;
			}
			return false;
		}

		/// <summary>
		/// Routes task messages to OnTaskMessage, then checks in order. An invalid transform fails,
		/// with an error message shown only for an Explicit request. A missing source 0 shows a
		/// warning and fails. The SourceKind display flag is then set when source 0's kind is above
		/// zero and cleared otherwise, and the task's result on sources 0 and 1 is returned.
		/// </summary>
		internal override bool ValidateAndSave(BuildNode args)
		{
			task.Runner.SetMessageHandler(new TaskMessage.Handler(OnTaskMessage));
			if (args.GetModifier() == Modifiers2.Explicit && !task.Calibration.IsTransformValid())
			{
				AppHost.ShowErrorMessage(LogLevel3.Error, global::LocalizedStrings.ResourceString252(), null, null, MessageOptions.None);
				return false;
			}
			if (!task.Calibration.IsTransformValid())
			{
				return false;
			}
			if (GetDataSources()[0] == null)
			{
				AppHost.ShowErrorMessage(LogLevel3.Warning, global::LocalizedStrings.ResourceString025(), null, null, MessageOptions.None);
				return false;
			}
			if (GetDataSources()[0].GetKind() > 0)
			{
				CalibrationTransform calibration = task.Calibration;
				calibration.SetDisplayFlags(calibration.GetDisplayFlags() | ProjectionTaskBase.DisplayFlags.SourceKind);
			}
			else
			{
				CalibrationTransform calibration2 = task.Calibration;
				calibration2.SetDisplayFlags(calibration2.GetDisplayFlags() & ~ProjectionTaskBase.DisplayFlags.SourceKind);
			}
			return task.Run(GetDataSources()[0], GetDataSources()[1]);
		}

		/// <summary>
		/// Runs the recorder's matching on each row's point in turn and writes the matched point
		/// back to the row. A cancel returns at once: rows already matched keep their new points,
		/// and the refresh, EndTable and report are skipped. Otherwise the view is refreshed, the
		/// table is ended and the report manager opens on the recorder's source.
		/// </summary>
		private void MatchStartPoints()
		{
			PointRecorder2 recorder = new PointRecorder2();
			recorder.InitializeColumns();
			foreach (PointRecord5 row in Points().GetEntries())
			{
				Zalsatra.Core.BaseTypes.GPoint gpoint = row.Point();
				if (recorder.MatchPoint(ref gpoint, null) == PointRecorder2.MatchResult.Cancelled)
				{
					return;
				}
				row.SetPoint(gpoint);
			}
			RefreshView();
			recorder.EndTable();
			ReportManager.ShowReportManagerForItem(recorder.GetReference().GetSource());
		}

		/// <summary>
		/// Works like MatchStartPoints but on each row's reference point. MatchPoint updates that
		/// field in place through ref, so no write-back step is needed.
		/// </summary>
		private void MatchEndPoints()
		{
			PointRecorder2 recorder = new PointRecorder2();
			recorder.InitializeColumns();
			for (int i = 0; i < Points().GetCount(); i++)
			{
				PositionErrorInfo row = Points()[i];
				if (recorder.MatchPoint(ref row.ReferencePoint, null) == PointRecorder2.MatchResult.Cancelled)
				{
					return;
				}
			}
			RefreshView();
			recorder.EndTable();
			ReportManager.ShowReportManagerForItem(recorder.GetReference().GetSource());
		}

		/// <summary>
		/// Only a ResultMessage updates the UI, with its summary going into the info text; any
		/// other message is logged and ignored.
		/// </summary>
		private void OnTaskMessage(TaskMessage message)
		{
			ProjectionTaskBase.ResultMessage result = message as ProjectionTaskBase.ResultMessage;
			if (result == null)
			{
				Logger.Log(CacheDecoder.LookupString(1405734315), message, null, Logger.LogOptions.None);
				return;
			}
			SetText(new ControlBinding(ControlIds.InfoGroup, ControlKind.Info1), result.Summary.ToString());
		}

		/// <summary>
		/// Sorts the grid's entries in place by the clicked column, then redraws. A request without
		/// a column returns before any redraw. Sorting is always ascending, with case ignored for
		/// text columns, and a column of Default data type sorts by point id. Kinds without a case
		/// here, such as the enabled checkbox, leave the order unchanged but still redraw.
		/// </summary>
		public override void OnSortRequested(ColumnBinding binding)
		{
			TransformEditorWindow.SortComparer comparer = new TransformEditorWindow.SortComparer();
			GridColumn column = binding?.Column;
			if (column == null)
			{
				return;
			}
			comparer.SortFlags = CompareOptions.Ascending;
			if (column.GetDataType() == ColumnDataType.Text)
			{
				comparer.SortFlags |= CompareOptions.IgnoreCase;
			}
			ColumnKind kind = binding.Column.GetKind();
			if (column.GetDataType() == ColumnDataType.Default)
			{
				kind = ColumnKind.PntId;
			}
			switch (kind)
			{
			case ColumnKind.PntId:
				grid.GetItems().GetEntries().Sort(new Comparison<PointRecord5>(comparer.CompareByPointId));
				break;
			case ColumnKind.CoordDiff_X:
				grid.GetItems().GetEntries().Sort(new Comparison<PointRecord5>(comparer.CompareByDiffX));
				break;
			case ColumnKind.CoordDiff_Y:
				grid.GetItems().GetEntries().Sort(new Comparison<PointRecord5>(comparer.CompareByDiffY));
				break;
			case ColumnKind.DistanceError:
				grid.GetItems().GetEntries().Sort(new Comparison<PointRecord5>(comparer.CompareByDistance));
				break;
			}
			grid.SetFlagsAndIndex(-1);
		}

		/// <summary>
		/// Control addresses, where a ControlGroup number plus a ControlKind within it forms a
		/// ControlBinding. The same kind in different groups is a different control: Control1 is
		/// IdentityMode in TransformGroup, ApplyOption1 in ApplyGroup and FindOption in FindGroup.
		/// </summary>
		internal sealed class ControlIds : KeyHolderBase
		{
			internal static readonly ControlGroup MainGroup = new ControlGroup(0);

			internal static readonly ControlGroup StartHotspotGroup = new ControlGroup(1);

			internal static readonly ControlGroup EndHotspotGroup = new ControlGroup(2);

			internal static readonly ControlGroup TransformGroup = new ControlGroup(3);

			internal static readonly ControlGroup ApplyGroup = new ControlGroup(4);

			internal static readonly ControlGroup InfoGroup = new ControlGroup(5);

			internal static readonly ControlGroup CoordsSourceA = new ControlGroup(6);

			internal static readonly ControlGroup CoordsSourceB = new ControlGroup(7);

			internal static readonly ControlGroup FindGroup = new ControlGroup(8);

			internal static readonly ControlGroup ActionGroup = new ControlGroup(20);

			internal static readonly ControlBinding StartHotspotColumn = new ControlBinding(StartHotspotGroup, ControlKind.Hotspot);

			internal static readonly ControlBinding EndHotspotColumn = new ControlBinding(EndHotspotGroup, ControlKind.Hotspot);

			internal static readonly ControlBinding PointList = new ControlBinding(MainGroup, ControlKind.PointList);

			internal static readonly ControlBinding AddPointButton = new ControlBinding(MainGroup, ControlKind.BtnAdd);

			internal static readonly ControlBinding RemovePointButton = new ControlBinding(MainGroup, ControlKind.BtnRemove);

			internal static readonly ControlBinding ShowKeyButton = new ControlBinding(MainGroup, ControlKind.BtnKeyShow);

			internal static readonly ControlBinding SaveKeyButton = new ControlBinding(MainGroup, ControlKind.BtnKeySave);

			internal static readonly ControlBinding MatchStartButton = new ControlBinding(MainGroup, ControlKind.Button1);

			internal static readonly ControlBinding MatchEndButton = new ControlBinding(MainGroup, ControlKind.Button2);

			internal static readonly ControlBinding OptionsButton = new ControlBinding(ApplyGroup, ControlKind.Button1);

			internal static readonly ControlBinding IdentityMode = new ControlBinding(TransformGroup, ControlKind.Control1);

			internal static readonly ControlBinding IsotropicMode = new ControlBinding(TransformGroup, ControlKind.Control2);

			internal static readonly ControlBinding AffinityMode = new ControlBinding(TransformGroup, ControlKind.Control3);

			internal static readonly ControlBinding UserMode = new ControlBinding(TransformGroup, ControlKind.Control4);

			internal static readonly ControlBinding DetailsButton = new ControlBinding(TransformGroup, ControlKind.Control10);

			internal static readonly ControlBinding ApplyOption1 = new ControlBinding(ApplyGroup, ControlKind.Control1);

			internal static readonly ControlBinding ApplyOption2 = new ControlBinding(ApplyGroup, ControlKind.Control2);

			internal static readonly ControlBinding ApplyOption3 = new ControlBinding(ApplyGroup, ControlKind.Control3);

			internal static readonly ControlBinding ApplyOption4 = new ControlBinding(ApplyGroup, ControlKind.Control4);

			internal static readonly ControlBinding ApplyOption5 = new ControlBinding(ApplyGroup, ControlKind.Control5);

			internal static readonly ControlBinding ApplyOption6 = new ControlBinding(ApplyGroup, ControlKind.Control6);

			internal static readonly ControlBinding ApplyOption7 = new ControlBinding(ApplyGroup, ControlKind.Control7);

			internal static readonly ControlBinding FindButton = new ControlBinding(FindGroup, ControlKind.BtnFind);

			internal static readonly ControlBinding FindOption = new ControlBinding(FindGroup, ControlKind.Control1);

			internal static readonly ControlBinding SwapButton = new ControlBinding(ActionGroup, ControlKind.BtnSwap);

			internal static readonly ControlBinding CalculateButton = new ControlBinding(ActionGroup, ControlKind.BtnCalculate);
		}

		/// <summary>
		/// Holds the options set by OnSortRequested and offers one Comparison per sortable column.
		/// Each method treats both records as PositionErrorInfo and compares them by point id, X
		/// difference, Y difference or distance error under SortFlags.
		/// </summary>
		private sealed class SortComparer
		{
			public CompareOptions SortFlags;

			internal int CompareByPointId(PointRecord5 left, PointRecord5 right)
			{
				return (left as PositionErrorInfo).Point().PntId().CompareWithOptions((right as PositionErrorInfo).Point().PntId(), this.SortFlags);
			}

			internal int CompareByDiffX(PointRecord5 left, PointRecord5 right)
			{
				return (left as PositionErrorInfo).DifferencePoint.GetCoordinateA().CompareTo((right as PositionErrorInfo).DifferencePoint.GetCoordinateA(), this.SortFlags);
			}

			internal int CompareByDiffY(PointRecord5 left, PointRecord5 right)
			{
				return (left as PositionErrorInfo).DifferencePoint.GetCoordinateB().CompareTo((right as PositionErrorInfo).DifferencePoint.GetCoordinateB(), this.SortFlags);
			}

			internal int CompareByDistance(PointRecord5 left, PointRecord5 right)
			{
				// The distance error is computed again for both records on every comparison rather
				// than read from a stored value.
				return (left as PositionErrorInfo).CalculateDistanceError().CompareTo3((right as PositionErrorInfo).CalculateDistanceError(), this.SortFlags);
			}
		}
	}
}
