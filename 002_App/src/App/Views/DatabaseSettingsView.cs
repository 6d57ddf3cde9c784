/*
 * Two dialog views are defined here. DatabaseSettingsView copies match and search options from the
 * user's project settings into its controls and writes them back in ApplyChanges. On Confirm or
 * Cancel it turns those settings into export flags and asks the current ProjectManager to validate
 * the points in source slot 0. It re-fetches that controller whenever a database connection event
 * arrives, and UpdateControlStates gates its controls on the manual-match choice, a bound source
 * and an open database. PointListView shows the rows of a DistanceCheck in a six-column grid,
 * loads, saves, removes and sorts them, and prints a distance report grouped into chains of
 * connected points.
 */
using System;
using System.Collections.Generic;
namespace App.Views
{
    public sealed partial class DatabaseSettingsView : PageBase
    {
        // The database controller the view validates with (DatabaseManager hands it in).
        private ProjectManager controller;

        /// <summary>
        /// Both strings are looked up once per instance and only handed back by GetTitleKey and
        /// GetDescriptionText.
        /// </summary>
        private readonly string titleKey = CacheDecoder.LookupString(1405738862);
        private readonly string viewName = CacheDecoder.LookupString(1405738878);
        public DatabaseSettingsView()
        {
            InitializeComponent();
            // UpdateControlStates later checks GetBoundSource on this same group and disables both
            // action buttons while it returns null.
            RegisterSource(
            ControlMap.DataSourceGroup, Zalsatra.Core.Data.DataSource.GDataSource.DataContentsTypes.Coords, ExportSourceInfo.BindingMode.Default);
            // Each radio pair starts as opposites of one setting: Manual/Automatic follow
            // ManualMatch, and Third/Fourth follow SearchSecondary. ApplyChanges reads back only
            // ManualButton and FourthButton, so the partner buttons matter only through that
            // pairing.
            SetChecked(ControlMap.ManualButton, AppHost.GetUserSettings().GetProjectSettings().ManualMatch);
            SetChecked(ControlMap.AutomaticButton, !AppHost.GetUserSettings().GetProjectSettings().ManualMatch);
            SetChecked(ControlMap.ThirdButton, !AppHost.GetUserSettings().GetProjectSettings().SearchSecondary);
            SetChecked(ControlMap.FourthButton, AppHost.GetUserSettings().GetProjectSettings().SearchSecondary);
            SetChecked(ControlMap.TenthButton, AppHost.GetUserSettings().GetProjectSettings().CompleteOnly);
            // The stored SearchTolerance is shown as a TypeX coordinate, placed by the key and
            // scope of the ValueEdit binding.
            SetCoordinateField(
            ControlMap.ValueEdit.Key(), new Zalsatra.Core.BaseTypes.GCoordinate(Zalsatra.Core.BaseTypes.GCoordinate.CoordinateType.TypeX, AppHost.GetUserSettings().GetProjectSettings().SearchTolerance), 
            ControlMap.ValueEdit.Scope());
            // All three connection events route to the same handler, so connecting, disconnecting
            // or connecting a project each re-fetch the controller and recompute which controls
            // are enabled.
            EventBus.Subscribe(NotificationKind.DatabaseConnected, this, this.OnDatabaseStateChanged, 0);

            EventBus.Subscribe(NotificationKind.DatabaseDisconnected, this, this.OnDatabaseStateChanged, 0);

            EventBus.Subscribe(
            NotificationKind.DatabaseProjectConnected, this,  this.OnDatabaseStateChanged, 0);
        }
        [System.Runtime.CompilerServices.SpecialName]
        public override string GetTitleKey()
        {
            return titleKey;
        }
        [System.Runtime.CompilerServices.SpecialName]
        public override string GetDescriptionText()
        {
            return viewName;
        }
        /// <summary>
        /// The command value is not read. The call puts a source built from a looked-up key into
        /// slot 0, which OnDetach later removes and the Confirm/Cancel handler validates. It always
        /// returns true.
        /// </summary>
        public override bool HandleCommand(int command)
        {

            GetSources().SetSource(0, AppHelpers.CreateSourceFromKey(CacheDecoder.LookupString(1405731772)));
            EnableControl(ControlMap.CancelButton);
            EnableControl(ControlMap.ConfirmButton);
            return true;
        }
        public override void OnDetach()
        {
            AppHelpers.RemoveSource(GetSources()[0]);

        }


        internal ProjectManager GetController()
        {
            return controller;
        }
        internal void SetController(ProjectManager controller)
        {
            this.controller = controller;
        }
        /// <summary>
        /// The controller is replaced with whatever DatabaseManager returns at that moment, which
        /// may be null. UpdateControlStates then handles the null case by disabling the action
        /// buttons.
        /// </summary>
        public void OnDatabaseStateChanged(object sender, ChangeArgs e)
        {
            SetController(DatabaseManager.GetProjectManager());
            UpdateControlStates();
        }
        /// <summary>
        /// ManualMatch is stored before the tolerance test because that test reads the freshly
        /// stored value. The change tracker is told once, after every field is written. As written
        /// this method always returns true.
        /// </summary>
        internal override bool ApplyChanges(BuildNode node)
        {
            AppHost.GetUserSettings().GetProjectSettings().ManualMatch = IsChecked(ControlMap.ManualButton);
            AppHost.GetUserSettings().GetProjectSettings().SearchSecondary = IsChecked(ControlMap.FourthButton);
            double value;
            // For example, with Manual checked the tolerance text is ignored even if it is a valid
            // number. With Automatic checked and text that does not parse, SearchTolerance keeps
            // its previous value.
            if (!AppHost.GetUserSettings().GetProjectSettings().ManualMatch && TryGetDouble(

             ControlMap.ValueEdit, out  value, ValueFormatter.ParseOptions.AllUnits))
            {
                  AppHost.GetUserSettings().GetProjectSettings().SearchTolerance = value;
            }
            AppHost.GetUserSettings().GetProjectSettings().CompleteOnly = IsChecked(ControlMap.TenthButton);
            SettingsManager.GetChangeTracker().NotifyChanged(AppHost.GetUserSettings().GetProjectSettings(), null);
            return true;
        }
        /// <summary>
        /// The panel controls are enabled only while Manual is unchecked. The action buttons are
        /// first enabled and then disabled again for each failing condition. With no bound source
        /// and no database, both DisableControl pairs run, and the database reason is applied last.
        /// </summary>
        public override void UpdateControlStates()
        {
            bool enabled = false;
            if (!IsChecked(ControlMap.ManualButton))
            {
                enabled = true;
            }


            SetEnabled(ControlMap.ThirdButton, enabled);
            SetEnabled(ControlMap.FourthButton, enabled);


            SetEnabled(ControlMap.StatusLabel, enabled);

            SetEnabled(ControlMap.ValueEdit, enabled);
            EnableControl(ControlMap.CancelButton);
            EnableControl(ControlMap.ConfirmButton);
            if (GetBoundSource(ControlMap.DataSourceGroup) == null)
            {
                DisableControl(ControlMap.CancelButton, Strings.ahhj());
                DisableControl(ControlMap.ConfirmButton, Strings.ahhj());
            }
            // The null test short-circuits, so HasDatabase is only called on a non-null
            // controller.
            if ((GetController() == null) || (!GetController().HasDatabase()))
            {
                DisableControl(ControlMap.CancelButton, Strings.ahhg());
                DisableControl(ControlMap.ConfirmButton, Strings.ahhg());
            }
        }
        /// <summary>
        /// Clicks on the Manual or Automatic radio only refresh control states, so the tolerance
        /// controls follow the choice. Confirm and Cancel save the settings first, so the flag
        /// decisions below read the values just written.
        /// </summary>
        internal override void HandleMessage(BuildNode node)
        {
            if ((node.GetKey() == EventKind.Click))
            {
                if (node.GetSource() == ControlMap.ManualButton)
                {
                    UpdateControlStates();
                }
                else if (node.GetSource() == ControlMap.AutomaticButton)
                {
                    UpdateControlStates();

                }
        else if ((node.GetSource() == ControlMap.ConfirmButton) || (node.GetSource() == ControlMap.CancelButton))
                {
                    if (!ApplyChanges((BuildNode)EventKind.Apply))
                    {
                        return;
                    }
                    ProjectManager.ExportFlags flags;
                    // For example, ManualMatch on, Confirm clicked and SearchSecondary on, with
                    // CompleteOnly off, gives MatchById | WriteToDatabase | Secondary. Cancel with
                    // all settings off gives None.
                    if (AppHost.GetUserSettings().GetProjectSettings().ManualMatch)
                    {
                        flags = ProjectManager.ExportFlags.MatchById;
                    }
                    else
                    {
                        flags = ProjectManager.ExportFlags.None;
                    }
                    // Only Confirm adds WriteToDatabase. The Cancel branch leaves the flags as
                    // they already are.
                    if (node.GetSource() == ControlMap.ConfirmButton)
                    {

                        flags = flags | ProjectManager.ExportFlags.WriteToDatabase;
                    }
                    else
                    {
          flags = flags | ProjectManager.ExportFlags.None;

                    }
                    if (AppHost.GetUserSettings().GetProjectSettings().SearchSecondary)
                    {
                        flags = flags | ProjectManager.ExportFlags.Secondary;
                    }
                    if (AppHost.GetUserSettings().GetProjectSettings().CompleteOnly)
                    {
                        flags = flags | ProjectManager.ExportFlags.CompleteOnly;
                    }


        // This call relies on the action buttons being clickable only while a controller with a
        // database exists, as UpdateControlStates enforces. It validates the source that
        // HandleCommand placed in slot 0.
        GetController().ValidatePoints(GetSources()[0], flags);
                }
            }
        }

        internal override ResultCode GetViewKind(BuildNode node)
        {
            return ResultCode.Dialog;
        }
        /// <summary>
        /// Binds the named handler method on this instance. Delegate.CreateDelegate throws if no
        /// compatible method has that name.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode(), System.CodeDom.Compiler.GeneratedCode("PresentationBuildTasks", "6.0.10.0")]
        internal System.Delegate CreateEventDelegate(System.Type delegateType, string handler)
        {
            return System.Delegate.CreateDelegate(delegateType, this, handler);
        }
        /// <summary>
        /// Bindings are static and shared by all instances. ManualButton and ConfirmButton both use
        /// ControlId.Button1 but sit in different groups, so HandleMessage tells them apart by the
        /// binding, not by the id alone.
        /// </summary>
        internal sealed class ControlMap : KeyHolderBase
        {
            public ControlMap() :  base()
            {
                
            }

            internal static readonly ControlGroup DataSourceGroup = new ControlGroup(0);
            internal static readonly ControlGroup PanelGroup = new ControlGroup(1);
            internal static readonly ControlGroup ActionGroup = new ControlGroup(20);
            internal static readonly ControlBinding ManualButton = new ControlBinding(PanelGroup, ControlId.Button1);
            internal static readonly ControlBinding AutomaticButton = new ControlBinding(PanelGroup, ControlId.Button2);
            internal static readonly ControlBinding ThirdButton = new ControlBinding(PanelGroup, ControlId.Button3);
            internal static readonly ControlBinding FourthButton = new ControlBinding(PanelGroup, ControlId.Button4);
            internal static readonly ControlBinding TenthButton = new ControlBinding(PanelGroup, ControlId.Button10);
            internal static readonly ControlBinding StatusLabel = new ControlBinding(PanelGroup, ControlId.Label1);
            internal static readonly ControlBinding ValueEdit = new ControlBinding(PanelGroup, ControlId.Edit1);
            internal static readonly ControlBinding ConfirmButton = new ControlBinding(ActionGroup, ControlId.Button1);
            internal static readonly ControlBinding CancelButton = new ControlBinding(ActionGroup, ControlId.Button2);
        }
    }
}
namespace App.Views
{
    public sealed partial class PointListView : ViewBase2
    {
        /// <summary>
        /// Returned as is by GetColumnHeaders, so callers receive this same list instance.
        /// </summary>
        private readonly System.Collections.Generic.List<string> columnHeaders = new System.Collections.Generic.List<string>() {CacheDecoder.LookupString(1405731832), CacheDecoder.LookupString(1405731791) };

        /// <summary>
        /// Static, so every PointListView shares these two command descriptors, one for GridControl
        /// and one for AppendButton.
        /// </summary>
        private static readonly BindingSet commandBindings = new BindingSet(new CommandDescriptor[] { new CommandDescriptor(ListControlMap.GridControl, ResourceStrings6.uwq(), ToolTipHelper.BindingMode.Default), new CommandDescriptor(ListControlMap.AppendButton, ResourceStrings6.uwu(), ToolTipHelper.BindingMode.Default) });

        private readonly string viewName = CacheDecoder.LookupString(1405731798);

        /// <summary>
        /// The model for the whole view: the grid displays pointStore.Rows directly, and changes to
        /// those rows show after UpdateView.
        /// </summary>
        internal readonly DistanceCheck pointStore = new DistanceCheck();

        private readonly ItemCollectionView grid = new ItemCollectionView();
        public PointListView()
        {
            InitializeComponent();
            // The model is registered before the grid is pointed at the same Rows collection.
            SetModel(pointStore);
            grid.SetItems(pointStore.Rows);
            grid.SetDescriptor((ColumnDescriptor)LocalizedStrings4.LocalizedText068());
            // The order in which columns are added is relied on by index elsewhere: HandleCommand
            // takes grid.GetColumns()[4] as the error column.
            grid.GetColumns().Add(new GridColumn(ColumnKind.CompletePntId));
            grid.GetColumns().Add(new GridColumn(ColumnKind.CompletePntId2));
            grid.GetColumns().Add(new GridColumn(ColumnKind.Distance));
            grid.GetColumns().Add(new GridColumn(ColumnKind.Distance2));
            grid.GetColumns().Add(new GridColumn(ColumnKind.DistanceError));
            grid.GetColumns().Add(new GridColumn(ColumnKind.DistanceTol));
            AttachView(ListControlMap.PointGroup, grid);
        }
        [System.Runtime.CompilerServices.SpecialName]
        public override System.Collections.Generic.List<string> GetColumnHeaders()
        {
            return columnHeaders;
        }
        [System.Runtime.CompilerServices.SpecialName]
        public override string GetDescriptionText()
        {
            return viewName;
        }
        /// <summary>
        /// Command 0 loads a file from a path built on the secondary key, refreshes the view and
        /// selects the first row. Command 1 sorts descending on the fifth grid column. Any other
        /// value does nothing. All cases return true.
        /// </summary>
        public override bool HandleCommand(int command)
        {
            switch (command)
            {
                case 0:
                    {
                        AppHelpers.SetLayerPriorityForViews(this, AppHelpers.LayerPriority.Normal);
                        // The result of LoadFile is not checked, so the refresh and selection run
                        // either way.
                        LoadFile(AppHelpers.GetSecondaryKey().Combine(new PathSegment(CacheDecoder.LookupString(1405731619))), null);
                        UpdateView(null);
                        grid.SetCurrentIndex(0);
                    }
                    break;
                case 1:
                    {
                        ColumnBinding binding = new ColumnBinding();
                        binding.SetSource(ListControlMap.PointListControl);
                        // By the constructor's order this is the DistanceError column, so
                        // ApplySort takes its DistanceError case.
                        GridColumn column = grid.GetColumns()[4];
                        binding.Column = column;
                        column.SetSortOrder(ColumnDataType.Descending);
                        ApplySort(binding);
                    }
                    break;
            }
            return true;
        }

        [System.Runtime.CompilerServices.SpecialName]
        public override BindingSet GetCommandBindings()
        {
            return commandBindings;
        }
        /// <summary>
        /// Each segment is inserted with -1 as the position argument. The view is refreshed once
        /// after the loop, and then the default state is cleared.
        /// </summary>
        internal void ReloadPoints(DistanceCheck.DistanceRowList rows)
        {
            System.Collections.Generic.List<DistanceCheck.DistanceRow> segments = rows.GetSegments();
            for (var i = 0; i < segments.Count; ++i)
            {
                pointStore.Rows.InsertEntry(segments[i], -1);
            }
            UpdateView(null);
            SetDefaultState(false);
        }

        /// <summary>
        /// Returns false and builds nothing when there are no rows. A chain starts at row 0 and
        /// wherever a row's start id differs from the previous row's end id. There a blank line is
        /// written and a record with the start id is flushed. Every row then flushes a record with
        /// its end id and distance. For example, rows A→B, B→C, D→E give A, B, C, a blank line, D,
        /// E.
        /// </summary>
        private bool ShowDistanceReport()
        {
            if (pointStore.Rows.GetCount() <= 0) return false;
            PointRecorder recorder = new PointRecorder( new ElementHost());
            recorder.BeginRecord(Messages.Message061());
            recorder.TryWriteRow(Messages.Message062(), null);

            recorder.SetFieldKind(ListColumn.PntId, ColumnKind.PntId, null);
            recorder.SetFieldKind(ListColumn.Distance, ColumnKind.Distance, null);
            recorder.WriteRecords(ActionMode.Report);
            bool newChain = true;
            for (int row = 0; row < pointStore.Rows.GetCount(); ++row)
            {
                recorder.SetValue(ListColumn.PntId, pointStore.Rows.GetRow(row).Point().PntId());
                if (row > 0)
                    if (!Zalsatra.Core.BaseTypes.GPntId.AreEqual(pointStore.Rows.GetRow(row).Point().PntId(), pointStore.Rows.GetRow(row - 1).EndPoint.PntId()))
                    {
                        newChain = true;
                        recorder.WriteBlankLines(1);
                    }
                if (newChain)
                {
                    recorder.FlushRecords(null);
                }

                recorder.SetValue(ListColumn.PntId, pointStore.Rows.GetRow(row).EndPoint.PntId());

                // The field kind is set again on every row because an unready distance switches
                // the column to text. The next ready row must switch it back to Distance.
                if (pointStore.Rows.GetRow(row).MeasuredDistance.IsReady())
                {
                    recorder.SetFieldKind(ListColumn.Distance, ColumnKind.Distance, null);
                    recorder.SetValue(ListColumn.Distance, pointStore.Rows.GetRow(row).MeasuredDistance);
                }
                else
                {
                    recorder.SetFieldKind(ListColumn.Distance, ColumnKind.Text, null);
                    recorder.SetFieldInt(ListColumn.Distance, 2, null);
                    recorder.SetValue(ListColumn.Distance, Messages.Message045());
                }
                recorder.FlushRecords(null);
                newChain = false;
            }
            recorder.WriteTrailer(ActionMode.Report);

            // The finished recorder status goes to the report manager, and the method reports
            // success with true.
            ReportManager.ShowReportManagerFor(recorder.GetStatus());
            return true;
        }

        /// <summary>
        /// The node argument is ignored, and success is whatever pointStore.LoadFile returns.
        /// </summary>
        internal override bool LoadFile(Zalsatra.Core.Io.GPathName path, BuildNode node = null)
        {
            return pointStore.LoadFile(path);
        }
        /// <summary>
        /// Save and Remove are matched by control id (Scope), while Append is matched by its full
        /// binding. The default state is set only when SaveFile succeeds. A successful removal
        /// clears it, refreshes the view and reselects the same index. The report's return value is
        /// not used.
        /// </summary>
        internal override void HandleMessage(BuildNode node)
        {
            if ((node.GetKey() == EventKind.Click))
            {
                if ((node.GetSource().Scope() == ControlId.BtnSaveToFile) && (pointStore.SaveFile(null)))
                {
                    SetDefaultState(true);
                }
                if (node.GetSource().Scope() == ControlId.BtnRemove)
                {
                    int index = grid.GetCurrentIndex();
                    if (grid.RemoveItemAt(index))
                    {
                        SetDefaultState(false);
                        UpdateView(null);
                        grid.SetFlagsAndIndex(index);
                    }
                }


                if ((node.GetSource() == ListControlMap.AppendButton))
                {
                    ShowDistanceReport();
                }
            }
        }

        /// <summary>
        /// A null binding or column returns before the selection is touched. A Descending order
        /// adds the Descending compare option. An order of None forces an ascending sort on the
        /// start point id. Any kind without a case below leaves the entries in their current order.
        /// </summary>
        public override void ApplySort(ColumnBinding binding)
        {
            CompareOptions proSortArgs = CompareOptions.Default;
            GridColumn uiCol = binding?.Column;
            if (uiCol == null) return;
            if (uiCol.GetSortOrder() == ColumnDataType.Descending)
            {
                proSortArgs = proSortArgs | CompareOptions.Descending;
            }
            ColumnKind kind = binding.Column.GetKind();
            if (uiCol.GetSortOrder() == ColumnDataType.None) kind = ColumnKind.PntId;
            switch (kind)
            {
                case ColumnKind.PntId:
                    {
                        // Every comparer casts the entries to DistanceRow, so the grid is expected
                        // to hold only that row type.
                        grid.GetItems().GetEntries().Sort(delegate (PointRecord5 proA, PointRecord5 proB) { return ((DistanceCheck.DistanceRow)proA).Point().PntId().CompareWithOptions(((DistanceCheck.DistanceRow)proB).Point().PntId(), proSortArgs); });
                        break;
                    }
                case ColumnKind.PntId2:
                    {
                        grid.GetItems().GetEntries().Sort(delegate (PointRecord5 proA, PointRecord5 proB) { return ((DistanceCheck.DistanceRow)proA).EndPoint.PntId().CompareWithOptions(((DistanceCheck.DistanceRow)proB).EndPoint.PntId(), proSortArgs); });
                        break;
                    }
                case ColumnKind.Distance:
                    {
                        grid.GetItems().GetEntries().Sort(delegate (PointRecord5 proA, PointRecord5 proB) { return ((DistanceCheck.DistanceRow)proA).CalculatedDistance.CompareTo3(((DistanceCheck.DistanceRow)proB).CalculatedDistance, proSortArgs); });
                        break;
                    }
                case ColumnKind.Distance2:
                    {
                        grid.GetItems().GetEntries().Sort(delegate (PointRecord5 proA, PointRecord5 proB) { return ((DistanceCheck.DistanceRow)proA).MeasuredDistance.CompareTo3(((DistanceCheck.DistanceRow)proB).MeasuredDistance, proSortArgs); });
                        break;
                    }
                case ColumnKind.DistanceError:
                    {
                        grid.GetItems().GetEntries().Sort(delegate (PointRecord5 proA, PointRecord5 proB) { return ((DistanceCheck.DistanceRow)proA).DistanceError2.CompareTo3(((DistanceCheck.DistanceRow)proB).DistanceError2, proSortArgs); });
                        break;
                    }
                case ColumnKind.DistanceTol:
                    {
                        grid.GetItems().GetEntries().Sort(delegate (PointRecord5 proA, PointRecord5 proB) { return ((DistanceCheck.DistanceRow)proA).Tolerance.CompareTo3(((DistanceCheck.DistanceRow)proB).Tolerance, proSortArgs); });
                        break;
                    }
            }
            // Runs after every sort that got past the null check.
            grid.SetFlagsAndIndex(-1);
        }
        /// <summary>
        /// Only the GridControl checkbox is read here; it drives the store's use-default-precision
        /// setting. The method always returns true.
        /// </summary>
        internal override bool ApplyChanges(BuildNode node)
        {
            pointStore.Settings.SetUseDefaultPrecision(IsChecked(ListControlMap.GridControl));
            return true;
        }
        /// <summary>
        /// Restarting selects the first row and marks the view as being in its default state.
        /// </summary>
        public override void RestartInput(BuildNode node)
        {
            grid.SetFlagsAndIndex(0);
            SetDefaultState(true);
        }

        /// <summary>
        /// The mode is set before processing, so the node is always handled as a two-point
        /// distance. The selection is then set from the entry count after processing.
        /// </summary>
        internal override bool HandleAppend(BuildNode node)
        {
            pointStore.Mode = DistanceCheck.CheckMode.TwoPointDistance;
            pointStore.TryProcess(node);
            grid.SetFlagsAndIndex(pointStore.Rows.GetEntries().Count);
            return true;
        }


        /// <summary>
        /// Points are snapped from the recorder first, and the view is refreshed so the grid shows
        /// the updated values.
        /// </summary>
        public override void OnPointUpdated(PointRecorder2 recorder)
        {
            pointStore.SnapPoints(recorder);
            UpdateView(null);
        }

        [System.Diagnostics.DebuggerNonUserCode(), System.CodeDom.Compiler.GeneratedCode("PresentationBuildTasks", "6.0.10.0")]
        internal System.Delegate CreateEventDelegate(System.Type delegateType, string handler)
        {
            return System.Delegate.CreateDelegate(delegateType, this, handler);
        }

        /// <summary>
        /// Group 0 holds the point list and the grid checkbox; group 20 holds the append action.
        /// </summary>
        internal sealed class ListControlMap : KeyHolderBase
        {
            public ListControlMap() :  base()
            {
                
            }

            internal static readonly ControlGroup PointGroup = new ControlGroup(0);
            internal static readonly ControlGroup ActionGroup = new ControlGroup(20);
            internal static readonly ControlBinding PointListControl = new ControlBinding(PointGroup, ControlId.PointList);
            internal static readonly ControlBinding GridControl = new ControlBinding(PointGroup, ControlId.Control10);
            internal static readonly ControlBinding AppendButton = new ControlBinding(ActionGroup, ControlId.BtnAppend);
        }

        /// <summary>
        /// These values index the two report fields that ShowDistanceReport fills per record.
        /// </summary>
        private enum ListColumn : int
        {
            PntId = 0,
            Distance = 1,
        }
    }
}
