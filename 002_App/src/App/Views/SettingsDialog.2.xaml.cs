/*
 * Backs several settings pages of the connected view, moving values between page controls and
 * stored projects, layouts, report formats and the user settings held by AppHost. The Files,
 * Layouts and Report formats pages share one pattern: a list control, a Show...Details method, and
 * Save, Delete and New methods that write through a storage class, rebuild the list and then show
 * details again. Show...Details with a name only selects that entry; the controls are filled on
 * the null path, which HandleFileCommand and HandleReportCommand take on a selection change. The
 * General, Reports, FontSet and Startup pages read or write settings objects and report changes
 * through the change tracker or the event bus. The layout and report item lists are kept in fields
 * so that a selected index can be mapped back to a stored item.
 */
using System;
using System.IO;

using Zalsatra.Core.BaseTypes;
using Zalsatra.Core.Io;
using Zalsatra.Core.Settings;

using ParseOptions = ValueFormatter.ParseOptions;
namespace App.Views
{
    public sealed partial class ConnectedView
    {
        #region Files

        /// <summary>
        /// With a non-empty name, this only selects that entry in the project list and returns,
        /// leaving every field untouched. With null or empty, it clears the four accuracy groups,
        /// then loads the project named by the list selection and copies its values into the
        /// controls. If nothing is selected, the cleared groups stay empty.
        /// </summary>
        [Marker(2)]
        private void ShowFileDetails(string name)
        {
            if (!string.IsNullOrEmpty(name))
            {
                SelectItem(ControlIds.PageGroup601Control1, name);
                return;
            }

            // Only groups 609 to 612 are cleared, so the angle, orientation and tolerance fields
            // of groups 602 to 608 keep their previous text when no project is selected.
            ClearGroup(ControlIds.PageGroup609);
            ClearGroup(ControlIds.PageGroup610);
            ClearGroup(ControlIds.PageGroup611);
            ClearGroup(ControlIds.PageGroup612);

            // The selected item is read as a string; an item of any other type gives null, and the
            // fields stay cleared.
            name = GetSelectedItem(ControlIds.PageGroup601Control1) as string;
            if (!string.IsNullOrEmpty(name))
            {
                // The name goes into the edit box because SaveFileDetails takes its save name from
                // there.
                SetText(ControlIds.PageGroup601Edit1, name);

                StationSetup setup = ProjectStore.LoadProject(name);
                // Distance stats fill the three horizontal-angle fields and angle stats fill the
                // three zenith-angle fields, each in the order first, lower, upper.
                // SaveFileDetails reads them back with the same pairing, so both methods must
                // change together.
                SetFieldValue(ControlIds.PageGroup602HzAngle, new GAngle(setup.DistanceStats().GetFirst()));
                SetFieldValue(ControlIds.PageGroup603HzAngle, new GAngle(setup.DistanceStats().GetLowerItem()));
                SetFieldValue(ControlIds.PageGroup604HzAngle, new GAngle(setup.DistanceStats().GetUpperItem()));
                SetFieldValue(ControlIds.PageGroup605ZAngle, new GAngle(setup.AngleStats().GetFirst()));
                SetFieldValue(ControlIds.PageGroup606ZAngle, new GAngle(setup.AngleStats().GetLowerItem()));
                SetFieldValue(ControlIds.PageGroup607ZAngle, new GAngle(setup.AngleStats().GetUpperItem()));
                SetFieldValue(ControlIds.PageGroup608Edit1, setup.Orientation());
                // The two tolerances are shown through SetNumber with 1 as the last argument and
                // are read back with GetNumber in SaveFileDetails.
                SetNumber(ControlIds.PageGroup608Edit2, (GNumericItem)setup.AngleTolerance(), 1);
                SetNumber(ControlIds.PageGroup608Edit3, (GNumericItem)setup.DistanceTolerance(), 1);
                SetFieldValue(ControlIds.PageGroup609Dist, new GDistance(setup.DistanceAccuracy().GetLowerItem()));
                SetFieldValue(ControlIds.PageGroup610Dist, new GDistance(setup.DistanceAccuracy().GetUpperItem()));
                // The angle-accuracy bounds are shown in height-difference fields, cast to double
                // for GHeight, while SaveFileDetails reads these same fields back through
                // GetDistance.
                SetFieldValue(ControlIds.PageGroup611HeightDifference, new GHeight((double)setup.AngleAccuracy().GetLowerItem()));
                SetFieldValue(ControlIds.PageGroup612HeightDifference, new GHeight((double)setup.AngleAccuracy().GetUpperItem()));
            }
        }

        /// <summary>
        /// Routes Files page events: a selection change in the project list shows its details,
        /// button 1 saves and button 2 deletes. The boolean results of save and delete are not
        /// checked here, so a failed save changes nothing on screen.
        /// </summary>
        public void HandleFileCommand(BuildNode args)
        {
            // A selection change needs both the right event kind and the list as its source. The
            // button block below is a separate check, not an else branch.
            if (args.GetKey() == EventKind.SelectionChanged && args.GetSource() == ControlIds.PageGroup601Control1)
            {
                ShowFileDetails(null);
            }

            if (args.GetKey() == EventKind.ButtonClick)
            {
                if (args.GetSource() == ControlIds.PageGroup601Button1)
                {
                    SaveFileDetails();
                }
                if (args.GetSource() == ControlIds.PageGroup601Button2)
                {
                    DeleteFile();
                }
            }
        }

        /// <summary>
        /// Builds a new StationSetup from the controls under the name typed in the edit box, saves
        /// it, refills the list and then selects the saved name. It returns false only when a
        /// control read, the save or the refresh throws. An empty name returns true with nothing
        /// saved.
        /// </summary>
        private bool SaveFileDetails()
        {
            string name = GetText(ControlIds.PageGroup601Edit1, ParseOptions.Default, null);
            if (!string.IsNullOrEmpty(name))
            {
                try
                {
                    // A fresh object is filled instead of the loaded one, so each stored value
                    // comes from the controls and none is carried over from the previous file.
                    StationSetup setup = new StationSetup();
                    setup.SetName(name);
                    // Every field on this page is read with lenient parsing, while the General
                    // page reads its limit strictly.
                    setup.DistanceStats().SetFirst(GetAngle(ControlIds.PageGroup602HzAngle, null, ParseOptions.Lenient).ToNumeric());
                    setup.DistanceStats().SetLowerItem(GetAngle(ControlIds.PageGroup603HzAngle, null, ParseOptions.Lenient).ToNumeric());
                    setup.DistanceStats().SetUpperItem(GetAngle(ControlIds.PageGroup604HzAngle, null, ParseOptions.Lenient).ToNumeric());
                    setup.AngleStats().SetFirst(GetAngle(ControlIds.PageGroup605ZAngle, null, ParseOptions.Lenient).ToNumeric());
                    setup.AngleStats().SetLowerItem(GetAngle(ControlIds.PageGroup606ZAngle, null, ParseOptions.Lenient).ToNumeric());
                    setup.AngleStats().SetUpperItem(GetAngle(ControlIds.PageGroup607ZAngle, null, ParseOptions.Lenient).ToNumeric());
                    setup.SetOrientation(GetAngle(ControlIds.PageGroup608Edit1, null, ParseOptions.Lenient));
                    setup.SetAngleTolerance(GetNumber(ControlIds.PageGroup608Edit2, ParseOptions.Lenient));
                    setup.SetDistanceTolerance(GetNumber(ControlIds.PageGroup608Edit3, ParseOptions.Lenient));
                    setup.DistanceAccuracy().SetLowerItem(GetDistance(ControlIds.PageGroup609Dist, ParseOptions.Lenient, null).ToNumeric());
                    setup.DistanceAccuracy().SetUpperItem(GetDistance(ControlIds.PageGroup610Dist, ParseOptions.Lenient, null).ToNumeric());
                    setup.AngleAccuracy().SetLowerItem(GetDistance(ControlIds.PageGroup611HeightDifference, ParseOptions.Lenient, null).ToNumeric());
                    setup.AngleAccuracy().SetUpperItem(GetDistance(ControlIds.PageGroup612HeightDifference, ParseOptions.Lenient, null).ToNumeric());
                    ProjectStore.SaveProject(setup);
                    // The list is refilled before ShowFileDetails(name) selects the saved name,
                    // and DeleteFile follows the same order.
                    FillPointCodeList();
                    ShowFileDetails(name);
                }
                catch { return false; }
            }

            return true;
        }

        /// <summary>
        /// Deletes the files of the project selected in the list, not of the name typed in the edit
        /// box. It then empties the edit box, refills the list and shows details with null. It
        /// returns true in every case, including when nothing is selected.
        /// </summary>
        private bool DeleteFile()
        {
            string name = GetSelectedItem(ControlIds.PageGroup601Control1) as string;
            if (!string.IsNullOrEmpty(name))
            {
                ProjectStore.DeleteProjectFiles(name);
                SetText(ControlIds.PageGroup601Edit1, string.Empty);
                FillPointCodeList();
                // Passing null makes ShowFileDetails clear the accuracy groups and fill them from
                // whatever the list selects after the refill.
                ShowFileDetails(null);
            }

            return true;
        }

        #endregion

        #region General

        /// <summary>
        /// Fills the General page from the stored general options and from the code table registry,
        /// then lists the document nodes of the tree state for export.
        /// </summary>
        private void LoadGeneralOptions()
        {
            GeneralOptions options = AppHost.GetUserSettings().GetGeneralOptions();
            // Each path box shows the path stored in the options, while its check box shows
            // whether the registry's table is active. The two values come from different objects.
            SetPath(ControlIds.PageGroup701Edit1, AppHost.GetUserSettings().GetGeneralOptions().CodeTablePath);
            SetChecked(ControlIds.PageGroup701Control1, CodeTableRegistry.GetCodeTable().IsActive());
            SetPath(ControlIds.PageGroup702Edit1, AppHost.GetUserSettings().GetGeneralOptions().TypeTablePath);
            SetChecked(ControlIds.PageGroup702Control1, CodeTableRegistry.GetTypeTable().IsActive());
            SetChecked(ControlIds.PageGroup703Control1, options.FirstFlag);
            SetChecked(ControlIds.PageGroup703Control2, options.SecondFlag);
            SetChecked(ControlIds.PageGroup703Control3, options.ThirdFlag);
            SetFieldValue(ControlIds.PageGroup703Edit1, options.LimitValue);
            SetText(ControlIds.PageGroup703Edit2, options.FirstText);
            SetText(ControlIds.PageGroup703Edit3, options.SecondText);

            ClearItems(ControlIds.PageGroup704Control1);
            foreach (DocumentNode node in AppHost.GetTreeState().GetNodes())
            {
                AddItem(ControlIds.PageGroup704Control1, node);
            }
            // When filling the list leaves it with no selection, index 0 is selected. This call is
            // made even when no node was added.
            if (GetSelectedItem(ControlIds.PageGroup704Control1) == null)
            {
                SelectItem(ControlIds.PageGroup704Control1, 0);
            }
        }

        /// <summary>
        /// Marks the options modified before any control is read, so the flag is set even when a
        /// read throws and false is returned. Fields assigned before the exception keep their new
        /// values.
        /// </summary>
        private bool ApplyGeneralOptions()
        {
            GeneralOptions options = AppHost.GetUserSettings().GetGeneralOptions();
            options.SetModified(true);

            try
            {
                // Activation is applied to the registry tables at once, not only recorded in the
                // options object.
                CodeTableRegistry.GetCodeTable().SetActive(IsChecked(ControlIds.PageGroup701Control1));
                CodeTableRegistry.GetTypeTable().SetActive(IsChecked(ControlIds.PageGroup702Control1));
                options.FirstFlag = IsChecked(ControlIds.PageGroup703Control1);
                options.SecondFlag = IsChecked(ControlIds.PageGroup703Control2);
                options.ThirdFlag = IsChecked(ControlIds.PageGroup703Control3);
                // The limit is read strictly and checked against the range 0 to 50. If ReadInt or
                // CheckRange throws, the catch returns false and the two text fields after it are
                // not written.
                options.LimitValue = GetFormatter().CheckRange(ReadInt(ControlIds.PageGroup703Edit1, ParseOptions.Strict), 0, 50);
                options.FirstText = GetText(ControlIds.PageGroup703Edit2, ParseOptions.Default, null);
                options.SecondText = GetText(ControlIds.PageGroup703Edit3, ParseOptions.Default, null);
            }
            catch { return false; }

            return true;
        }

        /// <summary>
        /// Handles the General page buttons: browse for a code or type table, clear either table,
        /// read either table's source path, and export the selected tree node. Browse and clear
        /// report the general options to the change tracker.
        /// </summary>
        public void HandleGeneralCommand(BuildNode args)
        {
            if (args.GetKey() == EventKind.ButtonClick)
            {
                // Both browse buttons share one open dialog. The source is checked again after the
                // dialog to decide which table loads the chosen file.
                if (args.GetSource() == ControlIds.PageGroup701Button1 || args.GetSource() == ControlIds.PageGroup702Button1)
                {
                    FileOpenTool dialog = new FileOpenTool(global::DialogBase.DialogKind.CodeTable);
                    dialog.SetTitle(ResourceStrings.ResourceText068());
                    if (dialog.ShowOpenDialog(new CodeGroup(CodeTableRegistry.GetDefinitions()), null))
                    {
                        if (args.GetSource() == ControlIds.PageGroup701Button1)
                        {
                            // After a successful load, the path is stored in the options and
                            // displayed from there with the box checked. After a failed load, the
                            // path box is emptied and unchecked, and the stored path is left
                            // unchanged.
                            if (CodeTableRegistry.GetCodeTable().LoadFromFile(dialog.GetCurrentFile().GetPath()))
                            {
                                AppHost.GetUserSettings().GetGeneralOptions().SetCodeTablePath(dialog.GetCurrentFile().GetPath());
                                SetPath(ControlIds.PageGroup701Edit1, AppHost.GetUserSettings().GetGeneralOptions().CodeTablePath);
                                SetChecked(ControlIds.PageGroup701Control1, true);
                            }
                            else
                            {
                                SetText(ControlIds.PageGroup701Edit1, string.Empty);
                                SetChecked(ControlIds.PageGroup701Control1, false);
                            }
                        }
                        else if (CodeTableRegistry.GetTypeTable().LoadFromFile(dialog.GetCurrentFile().GetPath()))
                        {
                            AppHost.GetUserSettings().GetGeneralOptions().SetTypeTablePath(dialog.GetCurrentFile().GetPath());
                            SetPath(ControlIds.PageGroup702Edit1, AppHost.GetUserSettings().GetGeneralOptions().TypeTablePath);
                            SetChecked(ControlIds.PageGroup702Control1, true);
                        }
                        else
                        {
                            SetText(ControlIds.PageGroup702Edit1, string.Empty);
                            SetChecked(ControlIds.PageGroup702Control1, false);
                        }
                        // The change is reported after either load outcome once the dialog returns
                        // true. If the dialog returns false, nothing is loaded or reported.
                        SettingsManager.GetChangeTracker().NotifyChanged(AppHost.GetUserSettings().GetGeneralOptions(), null);
                    }
                }

                // Clearing resets the table, sets the stored path to null and empties the page
                // controls, then notifies the tracker in the same way as a browse.
                if (args.GetSource() == ControlIds.PageGroup701Button2)
                {
                    CodeTableRegistry.GetCodeTable().Reset();
                    AppHost.GetUserSettings().GetGeneralOptions().SetCodeTablePath(null);
                    SetText(ControlIds.PageGroup701Edit1, string.Empty);
                    SetChecked(ControlIds.PageGroup701Control1, false);
                    SettingsManager.GetChangeTracker().NotifyChanged(AppHost.GetUserSettings().GetGeneralOptions(), null);
                }

                if (args.GetSource() == ControlIds.PageGroup701Button3)
                {
                    FileAccessHelper.ReadTextFromPath(CodeTableRegistry.GetCodeTable().GetSourcePath());
                }

                if (args.GetSource() == ControlIds.PageGroup702Button2)
                {
                    CodeTableRegistry.GetTypeTable().Reset();
                    AppHost.GetUserSettings().GetGeneralOptions().SetTypeTablePath(null);
                    SetText(ControlIds.PageGroup702Edit1, string.Empty);
                    SetChecked(ControlIds.PageGroup702Control1, false);
                    SettingsManager.GetChangeTracker().NotifyChanged(AppHost.GetUserSettings().GetGeneralOptions(), null);
                }

                if (args.GetSource() == ControlIds.PageGroup702Button3)
                {
                    FileAccessHelper.ReadTextFromPath(CodeTableRegistry.GetTypeTable().GetSourcePath());
                }

                if (args.GetSource() == ControlIds.PageGroup704Button1)
                {
                    DocumentNode node = GetSelectedItem(ControlIds.PageGroup704Control1) as DocumentNode;
                    if (node != null)
                    {
                        // The exporter type comes from the node and is created by Activator, which
                        // needs a public parameterless constructor. A type that does not implement
                        // IExportOperations gives null, and the export is skipped.
                        IExportOperations exporter = Activator.CreateInstance(node.GetItemType()) as IExportOperations;
                        if (exporter != null)
                        {
                            // The stored export path is passed on only when that file exists.
                            // Otherwise the export is finished without it.
                            if (File.Exists(AppHost.GetUserSettings().GetGeneralOptions().ExportPath.GetFullPath()))
                            {
                                exporter.ExportTo(node, AppHost.GetUserSettings().GetGeneralOptions().ExportPath);
                            }
                            // Finish is called whether or not ExportTo ran.
                            exporter.Finish();
                        }
                    }
                }
            }
        }

        #endregion

        #region Reports

        /// <summary>
        /// Copies the seven dimension check boxes into the report settings after marking them
        /// modified. It then raises ReportSettingsChanged and calls OnReset on the settings. The
        /// method has no failure path and returns true.
        /// </summary>
        private bool ApplyReportSettings()
        {
            ReportSettings settings = AppHost.GetUserSettings().GetReportSettings();
            settings.SetModified(true);
            settings.DimensionEq = IsChecked(ControlIds.PageGroup801Control1);
            settings.DimDist = IsChecked(ControlIds.PageGroup801Control2);
            settings.DimX = IsChecked(ControlIds.PageGroup801Control3);
            settings.DimY = IsChecked(ControlIds.PageGroup801Control4);
            settings.DimZ = IsChecked(ControlIds.PageGroup801Control5);
            settings.DimRelative = IsChecked(ControlIds.PageGroup801Control6);
            settings.DimAbsolute = IsChecked(ControlIds.PageGroup801Control7);

            EventBus.Raise(NotificationKind.ReportSettingsChanged, null);
            settings.OnReset();
            return true;
        }

        #endregion

        #region FontSet

        /// <summary>
        /// Static, so it reaches only the AppHost font settings and the pickers, not this view's
        /// controls. Each button marks its font changed before the picker opens, so the mark stays
        /// even when ShowFontDialog returns false.
        /// </summary>
        private static void HandleFontCommand(BuildNode args)
        {
            if (args.GetKey() == EventKind.ButtonClick)
            {
                if (args.GetSource() == ControlIds.PageGroup803Button1)
                {
                    AppHost.GetUserSettings().GetFontSettings().NormalFont.MarkChanged(true);
                    FontPicker picker = new FontPicker(AppHost.GetUserSettings().GetFontSettings().NormalFont);
                    if (picker.ShowFontDialog())
                    {
                        // Only the normal-font button also raises FontsChanged. The subscript
                        // button notifies the change tracker alone.
                        SettingsManager.GetChangeTracker().NotifyChanged(AppHost.GetUserSettings().GetFontSettings(), null);
                        EventBus.Raise(NotificationKind.FontsChanged, null);
                    }
                }
                if (args.GetSource() == ControlIds.PageGroup803Button2)
                {
                    AppHost.GetUserSettings().GetFontSettings().SubscriptFont.MarkChanged(true);
                    FontPicker picker = new FontPicker(AppHost.GetUserSettings().GetFontSettings().SubscriptFont);
                    if (picker.ShowFontDialog())
                    {
                        SettingsManager.GetChangeTracker().NotifyChanged(AppHost.GetUserSettings().GetFontSettings(), null);
                    }
                }
            }
        }

        #endregion

        #region Layouts

        /// <summary>
        /// Rebuilds the layout list from storage and keeps the items in layoutItems so
        /// ShowLayoutDetails can map a selected index back to an item. The entry whose name equals
        /// the instrument LayoutName is selected, and with no match -1 is passed. Example: items A,
        /// B, C with LayoutName B select index 1.
        /// </summary>
        private void RefreshLayoutList()
        {
            ClearItems(ControlIds.PageGroup901Control1);
            layoutItems = LabelStorage.ListStoredItems(RecordFormatter.FormatHost.Layout);
            int selected = -1;
            for (int i = 0; i < layoutItems.Count; i++)
            {
                string name = layoutItems[i].GetName();
                if (name == AppHost.GetUserSettings().GetInstrumentSettings().LayoutName)
                {
                    selected = i;
                }
                AddItem(ControlIds.PageGroup901Control1, name);
            }
            SelectItem(ControlIds.PageGroup901Control1, selected);
            // With a non-empty LayoutName, ShowLayoutDetails only selects that name and returns.
            // With an empty one, it clears the details and fills them from the index selected
            // above.
            ShowLayoutDetails(AppHost.GetUserSettings().GetInstrumentSettings().LayoutName);
        }

        /// <summary>
        /// Saves the current edits, clears LayoutName, then loads and compiles the selected layout
        /// and stores its header as the new name. With no selection the name stays empty and true
        /// is returned. A failed compile returns false with the name empty. An exception is logged,
        /// and the method still returns true.
        /// </summary>
        private bool ReloadLayoutSelection()
        {
            // SaveLayout runs first so that edits in the detail controls are written before the
            // selection is applied.
            SaveLayout();
            InstrumentSettings settings = AppHost.GetUserSettings().GetInstrumentSettings();
            settings.SetModified(true);
            settings.LayoutName = string.Empty;

            string name = GetSelectedItem(ControlIds.PageGroup901Control1) as string;
            if (string.IsNullOrEmpty(name))
            {
                return true;
            }

            try
            {
                RecordFormatter formatter = LabelStorage.LoadLabel(name, RecordFormatter.FormatHost.Layout);
                if (!formatter.Compile())
                {
                    return false;
                }
                // The header of the loaded formatter, not the list text, becomes the stored layout
                // name.
                settings.LayoutName = formatter.GetHeader();
                ClipboardHelper.CanUseGates();
            }
            catch (Exception ex)
            {
                Logger.Log(CacheDecoder.LookupString(1405754616), ex, Logger.LogOptions.None);
            }

            return true;
        }

        /// <summary>
        /// Switches the format text, the five flag boxes and the two buttons together. When
        /// disabled, the buttons get a tooltip built from ReadOnlyTooltip and the default storage
        /// path name; when enabled, the tooltip is null.
        /// </summary>
        private void SetLayoutControlsEnabled(bool enabled)
        {
            SetEnabled(ControlIds.PageGroup902Edit1, enabled);
            SetEnabled(ControlIds.PageGroup902Control1, enabled);
            SetEnabled(ControlIds.PageGroup902Control2, enabled);
            SetEnabled(ControlIds.PageGroup902Control3, enabled);
            SetEnabled(ControlIds.PageGroup902Control4, enabled);
            SetEnabled(ControlIds.PageGroup902Control5, enabled);

            string tooltip = null;
            if (!enabled)
            {
                tooltip = string.Format(Strings.ReadOnlyTooltip(), LabelStorage.DefaultPathName());
            }
            SetEnabled(ControlIds.PageGroup902Button1, enabled, tooltip);
            SetEnabled(ControlIds.PageGroup902Button2, enabled, tooltip);
        }

        /// <summary>
        /// With a name, this only selects it in the list. With null, it clears group 902, shows the
        /// current LayoutName in the second edit box, and loads the selected item when its index is
        /// valid. The format body and five flags are then copied into the controls, and editing is
        /// enabled only when the layout's pending flag is off.
        /// </summary>
        [Marker(2)]
        private void ShowLayoutDetails(string name)
        {
            if (!string.IsNullOrEmpty(name))
            {
                SelectItem(ControlIds.PageGroup901Control1, name);
                return;
            }

            ClearGroup(ControlIds.PageGroup902);
            SetText(ControlIds.PageGroup901Edit2, AppHost.GetUserSettings().GetInstrumentSettings().LayoutName);

            int index = GetSelectedIndex(ControlIds.PageGroup901Control1);
            // An index of -1 or one beyond layoutItems skips loading, so group 902 stays cleared.
            if (index >= 0 && index < layoutItems.Count)
            {
                ListItem item = layoutItems[index];
                SetText(ControlIds.PageGroup901Edit1, item.GetName());

                RecordFormatter formatter = LabelStorage.LoadLabel(item.GetName(), RecordFormatter.FormatHost.Layout);
                formatter.ParseFormatFlags();
                SetText(ControlIds.PageGroup902Edit1, formatter.GetFormatBody());
                SetChecked(ControlIds.PageGroup902Control1, formatter.GetFixedFlag());
                SetChecked(ControlIds.PageGroup902Control2, formatter.GetZeroFlag());
                SetChecked(ControlIds.PageGroup902Control3, formatter.GetReverseFlag());
                SetChecked(ControlIds.PageGroup902Control4, formatter.GetSkipFlag());
                SetChecked(ControlIds.PageGroup902Control5, formatter.GetDateFlag());
                SetLayoutControlsEnabled(!formatter.GetPendingFlag());
            }
        }

        /// <summary>
        /// Writes the detail controls as a layout under the name in the first edit box. An empty
        /// name returns true with nothing saved. A stored layout of that name with its pending flag
        /// set is not overwritten, which matches the disabled controls ShowLayoutDetails shows for
        /// it.
        /// </summary>
        private bool SaveLayout()
        {
            string name = GetText(ControlIds.PageGroup901Edit1, ParseOptions.Default, null);
            if (!string.IsNullOrEmpty(name))
            {
                RecordFormatter formatter = new RecordFormatter();
                formatter.SetHeader(name);

                // The lookup uses the header read back from the formatter, so the pending check
                // and the save refer to the same name.
                RecordFormatter stored = LabelStorage.LoadLabel(formatter.GetHeader(), RecordFormatter.FormatHost.Layout);
                if (stored != null && stored.GetPendingFlag())
                {
                    return true;
                }

                formatter.SetFormatBody(GetText(ControlIds.PageGroup902Edit1, ParseOptions.Default, null));
                formatter.SetFixedFlag(IsChecked(ControlIds.PageGroup902Control1));
                formatter.SetZeroFlag(IsChecked(ControlIds.PageGroup902Control2));
                formatter.SetReverseFlag(IsChecked(ControlIds.PageGroup902Control3));
                formatter.SetSkipFlag(IsChecked(ControlIds.PageGroup902Control4));
                formatter.SetDateFlag(IsChecked(ControlIds.PageGroup902Control5));
                LabelStorage.SaveLabel(formatter, RecordFormatter.FormatHost.Layout);
                // The list is rebuilt from storage before the saved name is selected, so a newly
                // created layout is present when SelectItem runs.
                RefreshLayoutList();
                ShowLayoutDetails(name);
            }

            return true;
        }

        /// <summary>
        /// Deletes the layout selected in the list, not the name in the edit box, then empties the
        /// edit box, rebuilds the list and shows details with null. It returns true in every case.
        /// </summary>
        private bool DeleteLayout()
        {
            string name = GetSelectedItem(ControlIds.PageGroup901Control1) as string;
            if (!string.IsNullOrEmpty(name))
            {
                LabelStorage.DeleteLabel(name, RecordFormatter.FormatHost.Layout);
                SetText(ControlIds.PageGroup901Edit1, string.Empty);
                RefreshLayoutList();
                ShowLayoutDetails(null);
            }

            return true;
        }

        /// <summary>
        /// Only proposes a name; nothing is stored until SaveLayout runs. With no selection, or one
        /// that is empty or whitespace, NewItemName is the base. Otherwise the base is the selected
        /// name, a looked-up separator and CopySuffix. GetUniqueName then adjusts the base against
        /// stored layouts.
        /// </summary>
        private bool NewLayout()
        {
            string name = GetSelectedItem(ControlIds.PageGroup901Control1) as string;
            if (string.IsNullOrWhiteSpace(name))
            {
                name = Strings.NewItemName();
            }
            else
            {
                name = name + CacheDecoder.LookupString(1405730553) + Strings.CopySuffix();
            }
            name = LabelStorage.GetUniqueName(name, RecordFormatter.FormatHost.Layout);
            SetText(ControlIds.PageGroup901Edit1, name);
            // Controls are enabled even if the selected layout had them disabled, so the proposed
            // copy can be edited and saved.
            SetLayoutControlsEnabled(true);
            return true;
        }

        #endregion

        #region Report formats

        /// <summary>
        /// Works like RefreshLayoutList for report formats, matching entries against ReportName.
        /// The items are kept in pendingRemovals, which ShowReportDetails indexes into.
        /// </summary>
        private void RefreshReportList()
        {
            ClearItems(ControlIds.PageGroup1001Control1);
            pendingRemovals = LabelStorage.ListStoredItems(RecordFormatter.FormatHost.Report);
            int selected = -1;
            for (int i = 0; i < pendingRemovals.Count; i++)
            {
                string name = pendingRemovals[i].GetName();
                if (name == AppHost.GetUserSettings().GetInstrumentSettings().ReportName)
                {
                    selected = i;
                }
                AddItem(ControlIds.PageGroup1001Control1, name);
            }
            SelectItem(ControlIds.PageGroup1001Control1, selected);
            ShowReportDetails(AppHost.GetUserSettings().GetInstrumentSettings().ReportName);
        }

        /// <summary>
        /// Report formats have only a body and one flag box, plus two buttons. The same tooltip
        /// rule applies when the controls are disabled.
        /// </summary>
        private void SetReportControlsEnabled(bool enabled)
        {
            SetEnabled(ControlIds.PageGroup1002Edit1, enabled);
            SetEnabled(ControlIds.PageGroup1002Control2, enabled);

            string tooltip = null;
            if (!enabled)
            {
                tooltip = string.Format(Strings.ReadOnlyTooltip(), LabelStorage.DefaultPathName());
            }
            SetEnabled(ControlIds.PageGroup1002Button1, enabled, tooltip);
            SetEnabled(ControlIds.PageGroup1002Button2, enabled, tooltip);
        }

        /// <summary>
        /// Mirrors ShowLayoutDetails for reports: a name only selects it, while null clears group
        /// 1002 and fills the body and zero flag from the selected item. Editing is enabled only
        /// when the item's pending flag is off.
        /// </summary>
        [Marker(2)]
        private void ShowReportDetails(string name)
        {
            if (!string.IsNullOrEmpty(name))
            {
                SelectItem(ControlIds.PageGroup1001Control1, name);
                return;
            }

            ClearGroup(ControlIds.PageGroup1002);
            SetText(ControlIds.PageGroup1001Edit2, AppHost.GetUserSettings().GetInstrumentSettings().ReportName);

            int index = GetSelectedIndex(ControlIds.PageGroup1001Control1);
            if (index >= 0 && index < pendingRemovals.Count)
            {
                ListItem item = pendingRemovals[index];
                SetText(ControlIds.PageGroup1001Edit1, item.GetName());

                RecordFormatter formatter = LabelStorage.LoadLabel(item.GetName(), RecordFormatter.FormatHost.Report);
                formatter.ParseFormatFlags();
                SetText(ControlIds.PageGroup1002Edit1, formatter.GetFormatBody());
                SetChecked(ControlIds.PageGroup1002Control2, formatter.GetZeroFlag());
                SetReportControlsEnabled(!formatter.GetPendingFlag());
            }
        }

        /// <summary>
        /// Routes Report formats page events: a list selection change shows details, and buttons 1,
        /// 2 and 3 save, delete and propose a new name.
        /// </summary>
        public void HandleReportCommand(BuildNode args)
        {
            if (args.GetKey() == EventKind.SelectionChanged && args.GetSource() == ControlIds.PageGroup1001Control1)
            {
                ShowReportDetails(null);
            }

            if (args.GetKey() == EventKind.ButtonClick)
            {
                if (args.GetSource() == ControlIds.PageGroup1002Button1)
                {
                    SaveReport();
                }
                if (args.GetSource() == ControlIds.PageGroup1002Button2)
                {
                    DeleteReport();
                }
                if (args.GetSource() == ControlIds.PageGroup1002Button3)
                {
                    NewReport();
                }
            }
        }

        /// <summary>
        /// Works like SaveLayout for reports and writes only the body and the zero flag. A stored
        /// report with its pending flag set is left unchanged, and the method returns true either
        /// way.
        /// </summary>
        private bool SaveReport()
        {
            string name = GetText(ControlIds.PageGroup1001Edit1, ParseOptions.Default, null);
            if (!string.IsNullOrEmpty(name))
            {
                RecordFormatter formatter = new RecordFormatter();
                formatter.SetHeader(name);

                RecordFormatter stored = LabelStorage.LoadLabel(formatter.GetHeader(), RecordFormatter.FormatHost.Report);
                if (stored != null && stored.GetPendingFlag())
                {
                    return true;
                }

                formatter.SetFormatBody(GetText(ControlIds.PageGroup1002Edit1, ParseOptions.Default, null));
                formatter.SetZeroFlag(IsChecked(ControlIds.PageGroup1002Control2));
                LabelStorage.SaveLabel(formatter, RecordFormatter.FormatHost.Report);
                RefreshReportList();
                ShowReportDetails(name);
            }

            return true;
        }

        /// <summary>
        /// Deletes the selected report format and refreshes the list and details. It returns true
        /// in every case.
        /// </summary>
        private bool DeleteReport()
        {
            string name = GetSelectedItem(ControlIds.PageGroup1001Control1) as string;
            if (!string.IsNullOrEmpty(name))
            {
                LabelStorage.DeleteLabel(name, RecordFormatter.FormatHost.Report);
                SetText(ControlIds.PageGroup1001Edit1, string.Empty);
                RefreshReportList();
                ShowReportDetails(null);
            }

            return true;
        }

        /// <summary>
        /// Works like NewLayout for report formats: it builds the same base name, makes it unique
        /// among stored reports, and enables the controls without saving.
        /// </summary>
        private bool NewReport()
        {
            string name = GetSelectedItem(ControlIds.PageGroup1001Control1) as string;
            if (string.IsNullOrWhiteSpace(name))
            {
                name = Strings.NewItemName();
            }
            else
            {
                name = name + CacheDecoder.LookupString(1405730553) + Strings.CopySuffix();
            }
            name = LabelStorage.GetUniqueName(name, RecordFormatter.FormatHost.Report);
            SetText(ControlIds.PageGroup1001Edit1, name);
            SetReportControlsEnabled(true);
            return true;
        }

        #endregion

        #region Startup

        /// <summary>
        /// Shows the tolerance-check setting in its box, then leaves the rest of the Startup page
        /// to RefreshProfiles.
        /// </summary>
        private void LoadStartupOptions()
        {
            ToleranceCheckSettings settings = AppHost.GetUserSettings().GetToleranceCheckSettings();
            SetChecked(ControlIds.PageGroup1101Control1, settings.CheckTolerances);
            RefreshProfiles();
        }

        #endregion
    }
}
