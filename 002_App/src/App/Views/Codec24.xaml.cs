/*
 * Runs a sidebar tool that gathers points into a polygon area tool, lists them in a numbered grid,
 * and reports the computed area along with a running adjustment total. Points come in through
 * AddPoint, either from the Add button (by way of an AddPoint event) or from OnPointPlaced, and
 * are inserted into or replaced in g_areaTool.Points, the same collection the list view shows.
 * OnBegin re-enables the adjust buttons and lets the tool compute, and OnEnd writes the resulting
 * total area. The Plus, Minus and Erase buttons fold that area into g_cogoPosAreaChange, which
 * every Update event displays. The two edit fields carry the report title and subtitle: Update
 * fills them from the report, and CommitInputs, which OnSave calls first, writes them back.
 */
using Zalsatra.Core.BaseTypes;
using Zalsatra.Core.Io;

namespace App.Views {

    /// <summary>
    /// Interaction logic for Codec24.xaml
    /// </summary>
    public sealed partial class Codec24 : ViewBase2 {
        /// <summary>
        /// Static, so every instance shares one binding set; it pairs each control id with its hint
        /// text and is what GetInputBindings returns.
        /// </summary>
        static readonly BindingSet g_items = new BindingSet (new CommandDescriptor[] {
            new CommandDescriptor (PointEditorIds.XEditId, ResourceStrings6.XHint (), ToolTipHelper.BindingMode.None),
            new CommandDescriptor (PointEditorIds.YEditId, ResourceStrings6.YHint (), ToolTipHelper.BindingMode.None),
            new CommandDescriptor (PointEditorIds.AddButtonId, ResourceStrings6.AddHint (), ToolTipHelper.BindingMode.None),
            new CommandDescriptor (PointEditorIds.RemoveButtonId, ResourceStrings6.RemoveHint (), ToolTipHelper.BindingMode.None),
            new CommandDescriptor (PointEditorIds.ContinueCheckId, ResourceStrings6.ContinueHint (), ToolTipHelper.BindingMode.None),
            new CommandDescriptor (PointEditorIds.PlusButtonId, ResourceStrings6.PlusHint (), ToolTipHelper.BindingMode.None),
            new CommandDescriptor (PointEditorIds.MinusButtonId, ResourceStrings6.MinusHint (), ToolTipHelper.BindingMode.None),
            new CommandDescriptor (PointEditorIds.EraseButtonId, ResourceStrings6.EraseHint (), ToolTipHelper.BindingMode.None)
        });

        /// <summary>
        /// Bound in the constructor to g_areaTool.Points, so list indexes and point-collection
        /// indexes refer to the same entries.
        /// </summary>
        private ItemCollectionView g_listView;

        /// <summary>
        /// Both strings are looked up once per instance and are returned unchanged by GetToolName
        /// and GetDefaultAlias.
        /// </summary>
        private readonly string c_aliasMini = CacheDecoder.LookupString (1405746645);
        private readonly string c_defAlias = CacheDecoder.LookupString (1405746475);

        /// <summary>
        /// Model for the whole view; holds the point collection, the report title and subtitle, the
        /// computed totals and the phase that the adjust buttons check.
        /// </summary>
        private readonly PolygonAreaTool g_areaTool = new PolygonAreaTool ();

        /// <summary>
        /// Running sum built by Plus and Minus from the last computed area; Erase and OnReset set
        /// it back to zero, and each Update event shows it in AdjustGroup.
        /// </summary>
        private GArea g_cogoPosAreaChange = new GArea (0.0);

        public Codec24 () {
            InitializeComponent ();
            SetModel(g_areaTool);
            SetDocument(HostRouter.HostFlags.Sidebar);

            g_listView = new ItemCollectionView ();
            // The view gets the tool's own point collection, so AddPoint's inserts and
            // replacements are what the grid shows after RefreshView.
            g_listView.SetItems (g_areaTool.Points);
            g_listView.SetDescriptor ((ColumnDescriptor) LocalizedStrings4.LocalizedText010 ());
            g_listView.SetNumbered (true);
            // Adds a point-id column next to the numbering turned on above.
            g_listView.GetColumns ().Add (new GridColumn (ColumnKind.PntId, null, -1, GridColumn.BindingMode.None));

            AttachView (PointEditorIds.PointListId.Key (), g_listView);
            AttachHotspot(new DragDropInfo (PointEditorIds.MainGroup, BindingMode.Source));
            SetNavigationTarget (new ControlBinding (PointEditorIds.MainGroup, ControlKind.Num), ViewBase2.LayoutFlags.FollowCursor);
        }

        public override string GetToolName () {
            return c_aliasMini;
        }

        public override IValidatable.PageKind GetToolKind () {
            return IValidatable.PageKind.PointTool;
        }

        public override string GetDefaultAlias () {
            return c_defAlias;
        }

        public override bool HandleActivate (int mode) {
            // Reloads the tool from a path formed by adding a fixed segment to the secondary key,
            // then sets the list's current index to 1.
            g_areaTool.LoadFrom (AppHelpers.GetSecondaryKey ().Combine (new PathSegment (CacheDecoder.LookupString (1405746491))));
            g_listView.SetCurrentIndex (1);
            return true;
        }

        public override BindingSet GetInputBindings () {
            return g_items;
        }

        /// <summary>
        /// Reads a point from MainGroup and stores it; returns -1 when the read fails, otherwise
        /// the index of the stored entry. A match found by FindIndex is replaced in place;
        /// otherwise the point is inserted at the selected list index. When that selection is below
        /// 0 or past Count, -2 is passed to InsertEntry and the result is taken as Count - 1; with
        /// 3 points and selection 7, for example, the return value is 3.
        /// </summary>
        int AddPoint (BuildNode node) {
            GPoint point = new GPoint (GDataObject.CreationOptions.None);

            if (!TryReadPoint (PointEditorIds.MainGroup, point, node, ValueFormatter.ParseOptions.Coordinates)) {
                return -1;
            }

            PolygonAreaTool.MeasuredPoint measured = new PolygonAreaTool.MeasuredPoint ();
            measured.SetPoint (point);
            // The Continue check box state travels with the point as its flag and is restored by
            // the Select branch of HandleCommand.
            measured.SetFlagged (IsChecked (PointEditorIds.ContinueCheckId));

            int idx = g_areaTool.Points.FindIndex (measured);

            if (idx >= 0) {
                g_areaTool.Points.GetEntries () [idx] = measured;
            } else {
                idx = GetSelectedIndex (PointEditorIds.PointListId);

                if (idx < 0 || idx > g_areaTool.Points.GetCount ()) {
                    idx = -2;
                }

                g_areaTool.Points.InsertEntry (measured, idx);

                if (idx < 0) {
                    idx = g_areaTool.Points.GetCount () - 1;
                }
            }

            // Runs for both the replace and the insert path, using the new point's id.
            ApplyPointSelection (PointEditorIds.MainGroup, point.PntId ());

            return idx;
        }

        /// <summary>
        /// The key checks are separate ifs rather than else-ifs; each node is tested against every
        /// branch.
        /// </summary>
        internal override void HandleCommand (BuildNode node) {
            if (node.GetKey() == EventKind.Update) {
                // On Update the edit fields are refilled from the report and the adjustment total
                // is redrawn, which is why the adjust buttons raise Update after changing it.
                SetText (PointEditorIds.XEditId, g_areaTool.Report.GetTitle ());
                SetText (PointEditorIds.YEditId, g_areaTool.Report.GetSubtitle ());
                SetMeasure (PointEditorIds.AdjustGroup, g_cogoPosAreaChange);
            }

            // The bounds check skips selections outside the collection, such as -1 when nothing is
            // selected, before the entry is copied into the point fields and the check box.
            if (node.GetKey() == EventKind.Select && node.GetSource () == PointEditorIds.PointListId && node.GetIndex () >= 0 && node.GetIndex () < g_areaTool.Points.GetCount ()) {
                SetPointRecord (PointEditorIds.MainGroup, g_areaTool.Points.GetPoint (node.GetIndex ()).Point ());
                SetChecked (PointEditorIds.ContinueCheckId, g_areaTool.Points.GetPoint (node.GetIndex ()).IsFlagged ());
            }

            if (node.GetKey() == EventKind.Click) {
                // Add and Remove are matched by control kind alone, because their bindings use
                // group -1; Add only raises AddPoint, and the AddPoint branch at the end of this
                // method does the work.
                if (node.GetSource ().Scope () == ControlKind.BtnAdd) {
                    RaiseEvent ((BuildNode) EventKind.AddPoint);
                }

                if (node.GetSource ().Scope () == ControlKind.BtnRemove) {
                    int itemNum = g_listView.GetCurrentIndex ();
                    // The view is refreshed and its selection cleared to -1 only when the removal
                    // reports success.
                    if (g_listView.RemoveItemAt (itemNum)) {
                        SetAutoScroll (false);
                        RefreshView (null);
                        g_listView.SetFlagsAndIndex(-1);
                    }
                }

                if (node.GetSource ().Key () == PointEditorIds.AdjustGroup) {
                    // Plus and Minus act only after a successful computation. Each disables itself
                    // and enables the other, so one area cannot be added twice in a row: total 0
                    // and area 150 give 150 after Plus, then 0 after Minus.
                    if (node.GetSource () == PointEditorIds.PlusButtonId && g_areaTool.GetPhase () == DrawingElement.CalcResult.Success) {
                        g_cogoPosAreaChange += g_areaTool.Totals.GetArea ();
                        SetEnabled (PointEditorIds.PlusButtonId, false);
                        SetEnabled (PointEditorIds.MinusButtonId, true);
                        RaiseEvent ((BuildNode) EventKind.Update);
                    }

                    if (node.GetSource () == PointEditorIds.MinusButtonId && g_areaTool.GetPhase () == DrawingElement.CalcResult.Success) {
                        g_cogoPosAreaChange -= g_areaTool.Totals.GetArea ();
                        SetEnabled (PointEditorIds.PlusButtonId, true);
                        SetEnabled (PointEditorIds.MinusButtonId, false);
                        RaiseEvent ((BuildNode) EventKind.Update);
                    }

                    // Erase works in any phase, zeroes the total and enables both buttons again.
                    if (node.GetSource () == PointEditorIds.EraseButtonId) {
                        g_cogoPosAreaChange = (GArea) 0d;
                        SetEnabled (PointEditorIds.PlusButtonId, true);
                        SetEnabled (PointEditorIds.MinusButtonId, true);
                        RaiseEvent ((BuildNode) EventKind.Update);
                    }
                }
            }

            if (node.GetKey() == EventKind.AddPoint) {
                int idx = AddPoint (node);
                RefreshView (null);
                // The list index is set one past AddPoint's result, so a failed read (-1) gives 0;
                // the Continue box is then cleared for the next point.
                g_listView.SetFlagsAndIndex(idx + 1);
                SetChecked (PointEditorIds.ContinueCheckId, false);
            }
        }

        /// <summary>
        /// Copies the two edit fields into the report title and subtitle and always succeeds.
        /// </summary>
        internal override bool CommitInputs (BuildNode node) {
            g_areaTool.Report.SetTitle (GetText (PointEditorIds.XEditId, ValueFormatter.ParseOptions.Coordinates, null));
            g_areaTool.Report.SetSubtitle (GetText (PointEditorIds.YEditId, ValueFormatter.ParseOptions.Coordinates, null));
            return true;
        }

        /// <summary>
        /// Clears the main point group, the adjustment total and the Y field; the X field keeps its
        /// text and gets the focus.
        /// </summary>
        internal override void OnReset (BuildNode node) {
            g_listView.SetFlagsAndIndex(0);
            ClearGroup (PointEditorIds.MainGroup);
            g_cogoPosAreaChange = (GArea) 0d;
            ClearField (PointEditorIds.YEditId);
            FocusElement (PointEditorIds.XEditId, true);
        }

        internal override void OnEnter (BuildNode node) {
            // Clears the area output when the view is entered, so an old area is not left on
            // display.
            ClearGroup (PointEditorIds.AreaOutputId);
        }

        /// <summary>
        /// Both adjust buttons are enabled before every computation, and the result of TryProcess
        /// decides whether the step goes on.
        /// </summary>
        internal override bool OnBegin (BuildNode node) {
            SetEnabled (PointEditorIds.PlusButtonId, true);
            SetEnabled (PointEditorIds.MinusButtonId, true);
            return g_areaTool.TryProcess (node);
        }

        internal override void OnEnd (BuildNode node) {
            // Shows the total area from the last computation.
            SetMeasure (PointEditorIds.AreaOutputId, g_areaTool.Totals.GetArea ());
        }

        /// <summary>
        /// Only a GPoint placed into MainGroup is added, with a null node; the view is refreshed
        /// only when the session allows editing, and the method always returns true.
        /// </summary>
        internal override bool OnPointPlaced (IPointData data, ControlGroup group, SessionState state, RowSelectedArgs args = null) {
            if (group == PointEditorIds.MainGroup && data is GPoint) {
                int idx = AddPoint (null);
                if (state.CanEdit ()) {
                    RefreshView (null);
                    g_listView.SetFlagsAndIndex(idx + 1);
                }
            }
            return true;
        }

        internal override bool OnOpen (GPathName path, BuildNode node = null) {
            // The selection is cleared whether or not loading succeeds; the load result is passed
            // back.
            bool result = g_areaTool.LoadFrom (path);
            g_listView.SetFlagsAndIndex(-1);
            return result;
        }

        internal override bool OnSave (GPathName path, BuildNode node = null) {
            // Commits first so the saved report holds the current title and subtitle text.
            CommitInputs (node);
            return g_areaTool.SaveTo (path, ContentBox.Default);
        }

        public override void OnSelectionChanged (PointRecorder2 recorder) {
            // Rebuilds the tool's points from the recorder and redraws the list.
            g_areaTool.ProcessPoints (recorder);
            RefreshView (null);
        }

        /// <summary>
        /// Control ids for this view, each a group plus a control kind. HandleCommand matches Add
        /// and Remove by kind and the adjust buttons by their AdjustGroup key, and EditGroup holds
        /// the two report text fields.
        /// </summary>
        internal sealed class PointEditorIds : KeyHolderBase {
            internal static readonly ControlGroup MainGroup = new ControlGroup (0);
            internal static readonly ControlGroup EditGroup = new ControlGroup (1);
            internal static readonly ControlGroup AreaOutputId = new ControlGroup (2);
            internal static readonly ControlGroup AdjustGroup = new ControlGroup (3);
            internal static readonly ControlBinding PointListId = new ControlBinding (MainGroup, ControlKind.PointList);
            internal static readonly ControlBinding ContinueCheckId = new ControlBinding (MainGroup, ControlKind.Control10);
            internal static readonly ControlBinding XEditId = new ControlBinding (EditGroup, ControlKind.Edit1);
            internal static readonly ControlBinding YEditId = new ControlBinding (EditGroup, ControlKind.Edit2);
            internal static readonly ControlBinding AddButtonId = new ControlBinding ((ControlGroup) (-1), ControlKind.BtnAdd);
            internal static readonly ControlBinding RemoveButtonId = new ControlBinding ((ControlGroup) (-1), ControlKind.BtnRemove);
            internal static readonly ControlBinding PlusButtonId = new ControlBinding (AdjustGroup, ControlKind.BtnPlus);
            internal static readonly ControlBinding MinusButtonId = new ControlBinding (AdjustGroup, ControlKind.BtnMinus);
            internal static readonly ControlBinding EraseButtonId = new ControlBinding (AdjustGroup, ControlKind.BtnErase);
        }
    }
}
