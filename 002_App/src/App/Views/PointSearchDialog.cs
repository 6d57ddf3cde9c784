namespace App.Views {
    public sealed partial class PointSearchDialog : SearchDialogBase {
        internal Traverse.TraverseLeg Selection;
        private readonly string title = CacheDecoder.LookupString(1405724796);
        private System.Collections.Generic.List<Traverse.Match> matches = new System.Collections.Generic.List<Traverse.Match>();
        private System.Collections.Generic.List<Traverse.Match> selected = new System.Collections.Generic.List<Traverse.Match>();
        public PointSearchDialog() {
            InitializeComponent();
            BindDataSource(SearchDialogKeys.PolarModeKey, Zalsatra.Core.Data.DataSource.GDataSource.DataContentsTypes.Polar, ExportSourceInfo.BindingMode.Default);
            SetChecked(SearchDialogKeys.PolarFlagKey, new bool?(AppHost.GetUserSettings().GetSearchSettings().AutoAddSingle));
        }
        private static readonly BindingSet columns = new BindingSet(new CommandDescriptor[] { new CommandDescriptor(SearchDialogKeys.EditTextKey, ResourceStrings6.PointIdLabel(), ToolTipHelper.BindingMode.Default), new CommandDescriptor(SearchDialogKeys.MatchListKey, ResourceStrings6.MatchListLabel(), ToolTipHelper.BindingMode.Default), new CommandDescriptor(SearchDialogKeys.SelectedListKey, ResourceStrings6.SelectedListLabel(), ToolTipHelper.BindingMode.Default), new CommandDescriptor(SearchDialogKeys.PolarFlagKey, ResourceStrings6.AutoAddLabel(), ToolTipHelper.BindingMode.Default), new CommandDescriptor(SearchDialogKeys.AddButtonKey, ResourceStrings6.AddLabel(), ToolTipHelper.BindingMode.Default), new CommandDescriptor(SearchDialogKeys.RemoveButtonKey, ResourceStrings6.RemoveLabel(), ToolTipHelper.BindingMode.Default), new CommandDescriptor(SearchDialogKeys.OkButtonKey, ResourceStrings6.OkLabel(), ToolTipHelper.BindingMode.Default) }).WithCaption(SearchDialogKeys.PolarModeKey, ResourceStrings6.SourceCaption());
        public override string GetTitle() {
            return title;
        }
        public override BindingSet GetColumns() {
            return columns;
        }
        private bool ShowNextMatches(Traverse.Match match, bool autoAdd) {
            matches = Traverse.FindNext(GetDataSources()[0], match, selected);
            if (matches == null) {
                return false;
            }
            if (matches.Count < 1) {
                return false;
            }
            if (autoAdd && matches.Count == 1 && AppHost.GetUserSettings().GetSearchSettings().AutoAddSingle) {
                AddSelected(matches[0]);
                return false;
            }
            ClearItems(SearchDialogKeys.MatchListKey);
            foreach (Traverse.Match candidate in matches) {
                AddItem(SearchDialogKeys.MatchListKey, candidate);
            }
            SelectItem(SearchDialogKeys.MatchListKey, 0);
            return true;
        }
        private void ShowSelected() {
            ClearItems(SearchDialogKeys.SelectedListKey);
            foreach (Traverse.Match item in selected) {
                AddItem(SearchDialogKeys.SelectedListKey, item);
            }
        }
        public void LoadMatches() {
            ClearItems(SearchDialogKeys.MatchListKey);
            matches = Traverse.FindAll(GetDataSources()[0]);
            if (matches != null) {
                foreach (Traverse.Match candidate in matches) {
                    AddItem(SearchDialogKeys.MatchListKey, candidate);
                }
                SelectItem(SearchDialogKeys.MatchListKey, 0);
                if (matches.Count > 0) {
                    SetFieldValue(SearchDialogKeys.EditTextKey, matches[0].ToString());
                }
                FocusElement(SearchDialogKeys.EditTextKey, true);
            }
        }
        internal void AddSelected(Traverse.Match match) {
            selected.Add(match);
            ShowNextMatches(match, true);
            ShowSelected();
        }
        public void OpenDetailViewer() {
            Zalsatra.Core.Data.DataSource.GDataSource source = GetDataSources()[0];
            if (source != null && !source.HasAttribute(Zalsatra.Core.BaseTypes.DataObjectAttributes.Orientation) && AppHost.ShowErrorMessage(LogLevel3.Question, MessageResources2.NoOrientationQuestion(), null, null, MessageOptions.YesNo) == global::DialogResult.Yes) {
                DataSourceViewer viewer = new DataSourceViewer();
                viewer.SetDataSource(source);
                viewer.Show();
            }
        }
        internal override void HandleCommand(BuildNode args) {
            if (args.GetKey() == EventKind.Opened && GetDataSources()[0] != null) {
                OpenDetailViewer();
                LoadMatches();
            }
            if (args.GetKey() == EventKind.SelectionChanged && args.GetSource() == SearchDialogKeys.MatchListKey) {
                int index = GetSelectedIndex(SearchDialogKeys.MatchListKey);
                if (matches != null && index >= 0 && index < matches.Count) {
                    Traverse.Match match = matches[index];
                    GetSecondarySettings().Format(match.PointId, ValueFormatter.FormatOptions.Long);
                    SetFieldValue(SearchDialogKeys.EditTextKey, match.ToString());
                    FocusElement(SearchDialogKeys.EditTextKey, true);
                    if (match.Cursor != null) {
                        IPointData item = match.Cursor.GetItem();
                        if (item != null) {
                            match.Cursor.GetDataSource().RefreshItems((Zalsatra.Core.BaseTypes.GDataObject)item);
                        }
                    }
                }
            }
            if (args.GetKey() == EventKind.Click) {
                if (args.GetSource() == SearchDialogKeys.AddButtonKey) {
                    AppHost.GetUserSettings().GetSearchSettings().AutoAddSingle = IsChecked(SearchDialogKeys.PolarFlagKey);
                    string text = GetText(SearchDialogKeys.EditTextKey);
                    Zalsatra.Core.BaseTypes.GPntId pointId;
                    if (!GetSecondarySettings().TryParsePointId(text, out pointId, ValueFormatter.ParseOptions.Default)) {
                        return;
                    }
                    Traverse.Match found = null;
                    if (matches != null) {
                        foreach (Traverse.Match candidate in matches) {
                            if (candidate.ToString() == text) {
                                found = candidate;
                            }
                        }
                    }
                    bool isNew = false;
                    if (found == null) {
                        isNew = true;
                        found = new Traverse.Match();
                        found.PointId = pointId;
                    }
                    SetFieldValue(SearchDialogKeys.EditTextKey, string.Empty);
                    AddSelected(found);
                    FocusElement(SearchDialogKeys.EditTextKey, true);
                    if (isNew) {
                        LoadMatches();
                    }
                }
                if (args.GetSource() == SearchDialogKeys.RemoveButtonKey) {
                    int last = selected.Count - 1;
                    if (last >= 0) {
                        selected.RemoveAt(last);
                        ShowSelected();
                    }
                    if (selected.Count > 0) {
                        ShowNextMatches(selected[selected.Count - 1], false);
                        return;
                    }
                    LoadMatches();
                }
            }
        }
        internal override bool CanExecute(BuildNode args) {
            return true;
        }
        internal override ResultCode FinishEditing(BuildNode args) {
            Traverse.ApplySelection(GetDataSources()[0], Selection, selected, args);
            return ResultCode.Ok;
        }
        [System.CodeDom.Compiler.GeneratedCode("PresentationBuildTasks", "6.0.10.0")]
        [System.Diagnostics.DebuggerNonUserCode]
        internal System.Delegate CreateEventDelegate(System.Type delegateType, string handler) {
            return System.Delegate.CreateDelegate(delegateType, this, handler);
        }
        internal sealed class SearchDialogKeys : KeyHolderBase {
            public SearchDialogKeys() {
            }
            internal static readonly ControlGroup PolarModeKey = new ControlGroup(0);
            internal static readonly ControlGroup EditorKey = new ControlGroup(1);
            internal static readonly ControlGroup ListKey = new ControlGroup(2);
            internal static readonly ControlGroup ToggleKey = new ControlGroup(3);
            internal static readonly ControlBinding EditTextKey = new ControlBinding(EditorKey, ControlId.Edit);
            internal static readonly ControlBinding MatchListKey = new ControlBinding(EditorKey, ControlId.Control1);
            internal static readonly ControlBinding SelectedListKey = new ControlBinding(ListKey, ControlId.Control1);
            internal static readonly ControlBinding AddButtonKey = new ControlBinding(EditorKey, ControlId.BtnAdd);
            internal static readonly ControlBinding RemoveButtonKey = new ControlBinding(ListKey, ControlId.BtnRemove);
            internal static readonly ControlBinding PolarFlagKey = new ControlBinding(ToggleKey, ControlId.Control1);
            internal static readonly ControlBinding OkButtonKey = new ControlBinding((ControlGroup)(-1), ControlId.BtnOk);
        }
    }
}
