/*
 * Collects a traverse of points, each with a distance, into a TraverseAdjustment model, and lets
 * the user pick the transform used to fit it. After a calculation, the window shows closure errors
 * and hands the flagged fitted points to other views. The constructor builds the model and two
 * list views over the same point list: one shows entered coordinates, the other the enable flag
 * and fitted coordinates. DispatchInput routes events by kind: Confirm and the add button go
 * through TryAddPoint, which overwrites a point with a matching id or inserts a new one at the
 * selected row. ApplyTransformMode sets flags and transform kind from the controls, TryCommitEdit
 * runs the model, and RefreshSummary shows or hides the error fields.
 */
using System.Collections.Generic;
using System.Windows;
using Zalsatra.Core.BaseTypes;
using Zalsatra.Core.Io;

namespace App.Views
{
    public sealed partial class GeometryEditorWindow : ViewBase2
    {
        #region --- Child classes ---------------------------------------------------------------------------------

        /// <summary>
        /// Static keys for this window's controls. A ControlBinding pairs a group with a
        /// ControlKind, so one kind can name different controls: ControlOneTarget and
        /// ControlOneView are both Control1, but in different groups.
        /// </summary>
        internal sealed class ElementKeys : KeyHolderBase
        {
            /// <summary>
            /// The four groups below are distinct, and every binding in this class refers to one of
            /// them.
            /// </summary>
            internal static readonly ControlGroup PointSource = new ControlGroup(0);
            internal static readonly ControlGroup ControlSource = new ControlGroup(1);
            internal static readonly ControlGroup ControlOneSource = new ControlGroup(2);
            internal static readonly ControlGroup ButtonSource = new ControlGroup(20);
            internal static readonly ControlBinding PointListTarget = new ControlBinding(PointSource, ControlKind.PointList);
            internal static readonly ControlBinding PointListView = new ControlBinding(ControlSource, ControlKind.PointList);
            internal static readonly ControlBinding ControlOneTarget = new ControlBinding(ControlOneSource, ControlKind.Control1);
            internal static readonly ControlBinding ControlFiveTarget = new ControlBinding(ControlSource, ControlKind.Control5);
            internal static readonly ControlBinding ControlSixTarget = new ControlBinding(ControlSource, ControlKind.Control6);
            internal static readonly ControlBinding EditOneTarget = new ControlBinding(ControlSource, ControlKind.Edit1);
            internal static readonly ControlBinding DistanceTarget = new ControlBinding(PointSource, ControlKind.Dist);
            internal static readonly ControlBinding AddButtonTarget = new ControlBinding(PointSource, ControlKind.BtnAdd);
            internal static readonly ControlBinding RemoveButtonTarget = new ControlBinding(PointSource, ControlKind.BtnRemove);
            internal static readonly ControlBinding KeyShowButtonTarget = new ControlBinding(PointSource, ControlKind.BtnKeyShow);
            internal static readonly ControlBinding CalculateButtonTarget = new ControlBinding(ButtonSource, ControlKind.BtnCalculate);
            internal static readonly ControlBinding ControlOneView = new ControlBinding(ControlSource, ControlKind.Control1);
        }

        #endregion

        private readonly string _title;

        private readonly string _helpFile;

        /// <summary>
        /// Editable list of points as entered; its current index drives removal and the row
        /// selected after an insert.
        /// </summary>
        private ItemCollectionView _pointView;

        /// <summary>
        /// Same collection as _pointView, shown with the enable check box; GetActivePoints reads
        /// its entries.
        /// </summary>
        private ItemCollectionView _activePointView;

        /// <summary>
        /// Created once in the constructor and never replaced; the views, load, save and
        /// calculation all work on this one instance.
        /// </summary>
        private readonly TraverseAdjustment _adjustment;

        public GeometryEditorWindow()
        {
            InitializeComponent();
            _adjustment = new TraverseAdjustment();
            SetModel(_adjustment);
            _pointView = new ItemCollectionView();
            // Both views get the same _adjustment.Points, so an insert or removal through either
            // one shows in both lists.
            _pointView.SetItems(_adjustment.Points);
            // The first list shows the points as entered (Coord_X/Y), the second the fitted points
            // (Coord_X2/Y2) that GetActivePoints hands on.
            _pointView.GetColumns().Add(new GridColumn(ColumnKind.PntId, null, -1, GridColumn.BindingMode.Default));
            _pointView.GetColumns().Add(new GridColumn(ColumnKind.Coord_X, null, -1, GridColumn.BindingMode.Default));
            _pointView.GetColumns().Add(new GridColumn(ColumnKind.Coord_Y, null, -1, GridColumn.BindingMode.Default));
            // Ties the entry view to PointSource; the fitted view is tied to ControlSource below.
            AttachView(ElementKeys.PointSource, _pointView);
            _activePointView = new ItemCollectionView();
            _activePointView.SetItems(_adjustment.Points);
            _activePointView.GetColumns().Add(new GridColumn(ColumnKind.CheckBox_Enabled, null, -1, GridColumn.BindingMode.Default));
            _activePointView.GetColumns().Add(new GridColumn(ColumnKind.PntId, null, -1, GridColumn.BindingMode.Default));
            _activePointView.GetColumns().Add(new GridColumn(ColumnKind.Coord_X2, null, -1, GridColumn.BindingMode.Default));
            _activePointView.GetColumns().Add(new GridColumn(ColumnKind.Coord_Y2, null, -1, GridColumn.BindingMode.Default));
            AttachView(ElementKeys.ControlSource, _activePointView);
        }

        /// <summary>
        /// Shared by all instances and returned by GetBindings; gives tool tips to eight bindings,
        /// while ControlFive, ControlSix, KeyShow and Calculate get no entry.
        /// </summary>
        private static readonly BindingSet _bindings = new BindingSet(
            new[] {
                new CommandDescriptor(ElementKeys.PointListTarget, ResourceStrings6.PointListToolTip(), ToolTipHelper.BindingMode.Default),
                new CommandDescriptor(ElementKeys.PointListView, ResourceStrings6.PointListViewToolTip(), ToolTipHelper.BindingMode.Default),
                new CommandDescriptor(ElementKeys.ControlOneTarget, ResourceStrings6.ControlOneToolTip(), ToolTipHelper.BindingMode.Default),
                new CommandDescriptor(ElementKeys.EditOneTarget, ResourceStrings6.EditOneToolTip(), ToolTipHelper.BindingMode.Default),
                new CommandDescriptor(ElementKeys.DistanceTarget, ResourceStrings6.DistanceToolTip(), ToolTipHelper.BindingMode.Default),
                new CommandDescriptor(ElementKeys.AddButtonTarget, ResourceStrings6.AddButtonToolTip(), ToolTipHelper.BindingMode.Default),
                new CommandDescriptor(ElementKeys.RemoveButtonTarget, ResourceStrings6.RemoveButtonToolTip(), ToolTipHelper.BindingMode.Default),
                new CommandDescriptor(ElementKeys.ControlOneView, ResourceStrings6.ControlOneViewToolTip(), ToolTipHelper.BindingMode.Default),
                });

        public override string GetTitle()
        {
            return _title;
        }
        public override IValidatable.PageKind GetKind()
        {
            return IValidatable.PageKind.Geometry;
        }
        public override string GetHelpFile()
        {
            return _helpFile;
        }

        /// <summary>
        /// Ignores the command number: it sets the default layer priority, opens a path built from
        /// the secondary key plus a looked-up segment, selects the first row and always returns
        /// true.
        /// </summary>
        public override bool OnCommandInvoked(int command)
        {
            AppHelpers.SetLayerPriorityForViews(this, AppHelpers.LayerPriority.Default);
            OpenPath(AppHelpers.GetSecondaryKey().Combine(new PathSegment(CacheDecoder.LookupString(1405731516))), null);
            _pointView.SetCurrentIndex(0);
            return true;
        }

        public override BindingSet GetBindings()
        {
            return _bindings;
        }

        /// <summary>
        /// Shorthand for the model's list; the same object both views display.
        /// </summary>
        private TraverseAdjustment.PointList GetPoints()
        {
            return _adjustment.Points;
        }

        /// <summary>
        /// The three summary controls start hidden until RefreshSummary finds a closed result. The
        /// combo gets two entries whose order matters: index 0 means XF_IDENT and index 1
        /// XF_ISOTROPIC in ApplyTransformMode. Index 1 is preselected.
        /// </summary>
        internal override void ApplyInitialState(BuildNode args)
        {
            SetVisibility(ElementKeys.ControlFiveTarget, Visibility.Collapsed);
            SetVisibility(ElementKeys.ControlSixTarget, Visibility.Collapsed);
            SetVisibility(ElementKeys.EditOneTarget, Visibility.Collapsed);
            SetChecked(ElementKeys.ControlOneView, AppHost.GetUserSettings().GetGeometrySettings().ExcludeFixedPoints);
            AddItem(ElementKeys.ControlOneTarget, LocalizedStrings4.LocalizedText288);
            AddItem(ElementKeys.ControlOneTarget, LocalizedStrings4.LocalizedText289);
            SetSelectedIndex(ElementKeys.ControlOneTarget, 1);
        }

        /// <summary>
        /// Puts both views back on row 0, clears the error summary text and marks the page
        /// unchanged.
        /// </summary>
        public override void ResetView(BuildNode args)
        {
            _pointView.SetFlagsAndIndex(0);
            _activePointView.SetFlagsAndIndex(0);
            SetFieldValue(ElementKeys.EditOneTarget, string.Empty);
            SetUnchanged(true);
        }

        /// <summary>
        /// Both buttons are enabled first and then disabled again with a reason text when no
        /// transform is set, so the state is fully recomputed on every call.
        /// </summary>
        public override void UpdateButtonStates()
        {
            EnableControl(ElementKeys.CalculateButtonTarget);
            EnableControl(ElementKeys.KeyShowButtonTarget);
            if (_adjustment.Calibration.transformKind == TransformKind.XF_NONE)
            {
                DisableControl(ElementKeys.CalculateButtonTarget, global::LocalizedStrings.ResourceString252());
                DisableControl(ElementKeys.KeyShowButtonTarget, global::LocalizedStrings.ResourceString252());
            }
        }

        /// <summary>
        /// Reads in a fixed order: coordinates (all required), distance (must be positive),
        /// attributes (optional), then precision (applied only if read). A failed coordinate or
        /// distance read returns false before the list is touched.
        /// </summary>
        private bool TryAddPoint(BuildNode args)
        {
            GPoint point = new GPoint(GDataObject.CreationOptions.None);
            if (TryReadPoint(ElementKeys.PointSource, point, args, ValueFormatter.ParseOptions.AllCoordinates)
                == false)
                return false; //back if reading was wrong
            GDistance distance = ReadDistance(ElementKeys.PointSource,
                ControlKind.Dist, args, ValueFormatter.ParseOptions.Positive);
            if (distance.IsReady() == false)
                return false;
            ReadPointAttributes(ElementKeys.PointSource, point, args, ValueFormatter.ParseOptions.Optional);
            GPntPrec precP;
            if (TryReadPrecision(ElementKeys.PointSource, out precP, args, ValueFormatter.ParseOptions.None) == true)
                point.SetPrecision(precP);
            // A match above index 0 overwrites that entry's point and distance in place, with no
            // insert, view reset or change mark.
            int existing = GetPoints().FindIndex(point.PntId(), 1);
            if (existing > 0)
            {
                //jestli je index presneji nez 0, zmen aktualni bod
                GetPoints().GetPoint(existing).SetPoint(point);
                GetPoints().GetPoint(existing).SetDistance(distance);
                return true;
            }

            //jinak pridej dalsi vsetecny bod pred aktualni
            int position = GetSelectedIndex(ElementKeys.PointListTarget);//podle toho kde je
            // A selection outside 0..count appends. For example, with 3 points a selection of -1
            // gives position 3 (append), while a selection of 1 inserts at index 1, ahead of the
            // selected entry.
            if (position < 0 || position > _adjustment.Points.GetCount())
                position = GetPoints().GetCount();//nebo se vlozi na konec
            TraverseAdjustment.TraversePoint newItem = new TraverseAdjustment.TraversePoint();
            newItem.SetPoint(point);
            newItem.ReferencePoint = point.GetTypedItem();
            newItem.SetDistance(distance);
            // Inserting into the raw entry list bypasses the view, so the view is cleared with -1,
            // and the refresh is queued through the Dispatcher to run after this handler. The
            // selection then goes to position + 1: for an insert at 1, that is row 2, the entry
            // that was selected before.
            GetPoints().GetEntries().Insert(position, newItem);//da do pointlistu obyejkt
            _pointView.SetFlagsAndIndex(-1);
            Dispatcher.BeginInvoke(new System.Action(() => RequestRefresh(null)));
            _pointView.SetFlagsAndIndex(position + 1);
            SetUnchanged(false);
            // Writes the added point's id back into the PointSource fields.
            SetPrefixAndNum(ElementKeys.PointSource, point.PntId());
            return true;
        }

        /// <summary>
        /// Removes the view's current row; only a successful removal marks the page changed.
        /// Re-selecting the same index moves the selection to the entry that slid into that slot.
        /// </summary>
        private void RemoveSelectedPoint()
        {
            int index = _pointView.GetCurrentIndex();
            if (_pointView.RemoveItemAt(index) == true)
            {
                SetUnchanged(false);
                UpdateView(null);
                _pointView.SetFlagsAndIndex(index);//updatne aktualzni bod
            }
        }

        /// <summary>
        /// Event kinds are checked in order. Refresh, NewEntry and Confirm each return early;
        /// SelectionChanged and ButtonClick then test their source one by one.
        /// </summary>
        internal override void DispatchInput(BuildNode args)
        {
            //handling of user commands
            if (args.GetKey() == EventKind.Refresh)
            {
                // Brings the combo in line with the model: XF_IDENT selects entry 0, and any other
                // kind, XF_NONE included, selects entry 1.
                if (_adjustment.Calibration.transformKind == TransformKind.XF_IDENT)
                {
                    SetSelectedIndex(ElementKeys.ControlOneTarget, 0);
                    return;
                }
                SetSelectedIndex(ElementKeys.ControlOneTarget, 1);
                return;
            }

            if (args.GetKey() == EventKind.NewEntry)
            {
                ClearField(ElementKeys.PointSource, ControlKind.Dist);
                // For the very first point the distance field is filled with 0 instead of left
                // blank; focus then goes to the distance field.
                if (GetPoints().GetCount() == 0)
                {
                    //return zero dist-1.3.2007
                    SetMeasure(ElementKeys.PointSource, ControlKind.Dist, new GDistance(0d));
                }
                FocusElement(ElementKeys.PointSource, ControlKind.Dist, true);
                return;
            }

            if (args.GetKey() == EventKind.Confirm)
            {
                // The result is ignored; a failed read leaves the list as it was.
                TryAddPoint(args);
                return;
            }

            if (args.GetKey() == EventKind.SelectionChanged)
            {
                if (args.GetSource() == ElementKeys.ControlOneTarget)
                    UpdateView(null);
                if (args.GetSource() == ElementKeys.PointListTarget)
                {
                    // The fields are cleared first, so an index outside the list, such as -1 after
                    // a reset, leaves them empty.
                    ClearGroup(ElementKeys.PointSource);
                    if (args.GetIndex() >= 0 && args.GetIndex() < GetPoints().GetCount())
                    {
                        SetPointRecord(ElementKeys.PointSource, GetPoints().GetPoint(args.GetIndex()).Point());
                        SetMeasure(ElementKeys.PointSource, ControlKind.Dist, GetPoints().GetPoint(args.GetIndex()).GetDistance());
                        return;
                    }
                }
            }
            else if (args.GetKey() == EventKind.ButtonClick)
            {
                if (args.GetSource() == ElementKeys.AddButtonTarget)
                {
                    TryAddPoint(args);
                    // Focus moves to the Num field whether or not the add succeeded.
                    FocusElement(ElementKeys.PointSource, ControlKind.Num, true);
                }
                if (args.GetSource() == ElementKeys.RemoveButtonTarget)
                    RemoveSelectedPoint();
                if (args.GetSource() == ElementKeys.ControlOneView)
                {
                    // Recomputes the flags, which also stores the check box state in the geometry
                    // settings, then reports those settings to the change tracker.
                    UpdatePointFlags();
                    SettingsManager.GetChangeTracker().NotifyChanged(AppHost.GetUserSettings().GetGeometrySettings(), null);
                }
                // Matched by the source's Scope() against ControlKind.BtnKeyShow rather than by
                // binding identity; opens a modal dialog on the model's calibration.
                if (args.GetSource().Scope() == ControlKind.BtnKeyShow)
                {
                    CoordinateDialog dlg = new CoordinateDialog();
                    dlg.SetTransform(_adjustment.Calibration);
                    dlg.ShowDialog();
                }
            }
        }

        /// <summary>
        /// The check box is copied into the setting first, because the loop reads the setting. Each
        /// point is flagged unless exclusion is on and the point is fixed. For a closed result with
        /// more than one point, the last point is unflagged. Example: 4 points, point 2 fixed, box
        /// checked, closed result → flags true, false, true, false.
        /// </summary>
        private void UpdatePointFlags()
        {
            AppHost.GetUserSettings().GetGeometrySettings().ExcludeFixedPoints = IsChecked(ElementKeys.ControlOneView);
            for (int i = 0; i < GetPoints().GetCount(); i++)
            {
                if (AppHost.GetUserSettings().GetGeometrySettings().ExcludeFixedPoints &&
                    GetPoints().GetPoint(i).Point().IsFixed())
                {
                    GetPoints().GetPoint(i).IsFlagged = false;
                }
                else
                {
                    GetPoints().GetPoint(i).IsFlagged = true;
                }
            }
            // The count check keeps a single point from being unflagged.
            if (GetPoints().GetCount() > 1 && _adjustment.Result.IsClosed)
            {
                GetPoints().GetPoint(GetPoints().GetCount() - 1).IsFlagged = false;
            }
            _activePointView.SetFlagsAndIndex(-1);
        }

        /// <summary>
        /// Refreshes flags, then maps combo entry 0 to XF_IDENT and any other selection to
        /// XF_ISOTROPIC; always returns true.
        /// </summary>
        internal override bool ApplyTransformMode(BuildNode args)
        {
            UpdatePointFlags();
            if (GetSelectedIndex(ElementKeys.ControlOneTarget) == 0)
                _adjustment.Calibration.transformKind = TransformKind.XF_IDENT;//identitni transformace
            else { _adjustment.Calibration.transformKind = TransformKind.XF_ISOTROPIC; }//proporcni projekce

            return true;
        }

        /// <summary>
        /// Does nothing for this window.
        /// </summary>
        internal override void HandleNoOp(BuildNode args)
        {
        }

        /// <summary>
        /// Button states are recomputed after every attempt; on failure, both views lose their
        /// selection.
        /// </summary>
        internal override bool TryCommitEdit(BuildNode args)
        {
            bool result = _adjustment.TryProcess(args);
            UpdateButtonStates();
            if (result == false)
                ResetIndexes();
            return result;
        }

        private void ResetIndexes()
        {
            _pointView.SetFlagsAndIndex(-1);
            _activePointView.SetFlagsAndIndex(-1);
        }

        /// <summary>
        /// For a closed result, fills the metadata template from the primary settings with total, X
        /// and Y errors, each formatted by the same settings. The three summary controls are always
        /// shown or hidden together, and both selections are cleared in either case.
        /// </summary>
        internal override void RefreshSummary(BuildNode args)
        {
            Visibility visibility;
            if (_adjustment.Result.IsClosed)
            {
                visibility = Visibility.Visible;
                string summary = string.Format(GetPrimarySettings().GetMetadataValue(LocalizedStrings4.LocalizedText073()),
                    GetPrimarySettings().Format(_adjustment.Result.ErrorTotal), GetPrimarySettings().Format(_adjustment.Result.ErrorX), GetPrimarySettings().Format(_adjustment.Result.ErrorY));
                SetFieldValue(ElementKeys.EditOneTarget, summary);
            }
            else
            {
                visibility = Visibility.Collapsed;
            }
            SetVisibility(ElementKeys.ControlFiveTarget, visibility);
            SetVisibility(ElementKeys.ControlSixTarget, visibility);
            SetVisibility(ElementKeys.EditOneTarget, visibility);
            ResetIndexes();
        }

        /// <summary>
        /// Loading and saving go straight to the model; the origin argument is not used.
        /// </summary>
        internal override bool CanLoadPath(GPathName name, BuildNode origin = null)
        {
            return _adjustment.LoadFile(name);
        }

        internal override bool CanSavePath(GPathName name, BuildNode origin = null)
        {
            return _adjustment.SaveFile(name, ContentBox.None);
        }

        /// <summary>
        /// Returns null unless the model's phase is Success. Otherwise it returns a
        /// List&lt;GPoint&gt;, possibly empty, of flagged fitted points in list order; the group
        /// argument is not used. Every entry is treated as a TraversePoint.
        /// </summary>
        internal override object GetActivePoints(ControlGroup group)
        {
            if (_adjustment.GetPhase() != DrawingElement.CalcResult.Success)
            {
                return null;//kdyz neni reak geometry
            }

            List<GPoint> points = new List<GPoint>();
            foreach (PointRecord5 point in _activePointView.GetItems().GetEntries())
            {
                if ((point as TraverseAdjustment.TraversePoint).IsFlagged)
                    points.Add((point as TraverseAdjustment.TraversePoint).GetPoint());
            }
            return points;
        }

        /// <summary>
        /// The model applies the recorded change to its points; the view is refreshed afterward.
        /// </summary>
        public override void ApplyChange(PointRecorder2 change)
        {
            _adjustment.UpdatePoints(change);
            UpdateView(null);
        }
    }
}
