/*
 * Backs a tabbed options dialog: LoadFromSettings and LoadDisplayValues copy the user's general,
 * input, instrument and ODBC settings into radio buttons, check boxes and text fields, and
 * SaveToSettings reads the general and input page controls back into the same settings objects.
 * Pages are matched to tabs by their position in Handlers, which SelectPage and ShowForPage use to
 * open the dialog on a given page. HandleCommand reacts to clicks on the font button and on the
 * three path buttons of each data-source group. After a pick or a clear, RefreshDataSources
 * redraws the colour fields and the path buttons' labels. Settings objects are fetched through
 * AppHost.GetUserSettings each time they are needed.
 */
using System.Collections.Generic;
using System.Windows;

using Zalsatra.Core.BaseTypes;
using Zalsatra.Core.Io;
using Zalsatra.Core.Data.DataSource;

using ParseOptions = ValueFormatter.ParseOptions;
namespace App.Views
{
    /// <summary>
    /// Interaction logic for ConnectedView.xaml
    /// </summary>
    public sealed partial class ConnectedView
    {
        #region WindowBase

        /// <summary>
        /// Builds a new list on each call with one name per entry of Handlers, in the same order,
        /// so index i of the result names the tab that SelectPage selects for Handlers[i].
        /// </summary>
        public List<string> GetPageNames()
        {
            List<string> result = new List<string>();
            foreach (OperationRequest handler in Handlers) 
            {
                result.Add(handler.GetName());
            }
            return result;
        }

        /// <summary>
        /// Returns the stored title field as it is; nothing here derives it from the selected page.
        /// </summary>
        public override string Title()
        {
            return title;
        }

        /// <summary>
        /// Selects the tab at index only when it lies from 0 to the handler count minus one; with
        /// five handlers, an index of -1 or 7 leaves the current tab as it was. The result is true
        /// in both cases, so a caller cannot use it to tell whether the tab changed.
        /// </summary>
        public bool SelectPageIndex(int index)
        {
            // GetPageNames builds a whole list here only to supply its count, which equals
            // Handlers.Length.
            if ((index >= 0) && (index < GetPageNames().Count))
            {
                ProfileTabs.SelectedIndex = index;
            }
            return true;
        }

        /// <summary>
        /// Hands out connectionTable itself as this view's command bindings.
        /// </summary>
        public override BindingSet GetCommandBindings()
        {
            return connectionTable;
        }

        #endregion

        /// <summary>
        /// Creates a fresh dialog, selects the page that belongs to binding, then blocks in
        /// ShowDialog until the user closes the dialog.
        /// </summary>
        public static void ShowForPage(ControlBinding binding)
        {
            ConnectedView view = new ConnectedView();
            // The page must be selected before ShowDialog, because ShowDialog does not return
            // while the dialog is open.
            view.SelectPage(binding);
            view.ShowDialog();
        }

        /// <summary>
        /// Shows the page that belongs to the given binding.
        /// </summary>
        public void SelectPage(ControlBinding binding)
        {
            // Scans Handlers in order and selects the tab at the first index whose target equals
            // binding, using the handler index as the tab index. If no handler matches, the loop
            // ends and the selected tab stays as it was.
            for (int i = 0; i < Handlers.Length; i++) 
            {
                if (Handlers[i].GetTarget() == binding) 
                {
                    ProfileTabs.SelectedIndex = i;
                    return;
                }
            }
        }

        /// <summary>
        /// Reads from the general and input preference settings to populate fields in the view.
        /// </summary>
        private void LoadFromSettings()
        {
            // Units maps to three radio buttons: Metric to Control1, Imperial to Control3 and any
            // other value to Control2. SaveToSettings turns that case back into Cadastral whenever
            // neither Control1 nor Control3 is checked.
            GeneralSettings settings = AppHost.GetUserSettings().GetGeneralSettings();
            if (settings.Units == GeneralSettings.CoordinateMode.Metric)
            {
                SetChecked(ConnectedView.ControlIds.PageGroup102Control1, true);
            }
            else if (settings.Units == GeneralSettings.CoordinateMode.Imperial)
            {
                SetChecked(ConnectedView.ControlIds.PageGroup102Control3, true);
            }
            else
            {
                SetChecked(ConnectedView.ControlIds.PageGroup102Control2, true);

            }

            // Control4 is only ever checked here; when UseProjections is false the box keeps
            // whatever state it already had.
            if (settings.UseProjections)
            {
                SetChecked(ConnectedView.ControlIds.PageGroup102Control4, true);
            }

            // Point numbering is a two-button group: Control2 when numbers are shown, Control1
            // otherwise. SaveToSettings reads only Control2.
            if (settings.ShowPointNumbers)
            {
                SetChecked(ConnectedView.ControlIds.PageGroup101Control2, true);
            } 
            else
            {
                SetChecked(ConnectedView.ControlIds.PageGroup101Control1, true);
            }

            // Any StationDisplay other than Visible selects Control2, which SaveToSettings stores
            // as Hidden.
            if (settings.StationDisplay == ProjectionMode.Visible)
            {
                SetChecked(ConnectedView.ControlIds.PageGroup103Control1, true);
            }
            else
            {
                SetChecked(ConnectedView.ControlIds.PageGroup103Control2, true);
            }

            // These six check boxes map one-to-one to boolean settings and are written for false
            // as well, so an unchecked state is set explicitly.
            SetChecked(ConnectedView.ControlIds.PageGroup104Control1, settings.AddEastOffset);
            SetChecked(ConnectedView.ControlIds.PageGroup104Control2, settings.SubtractOffsets);
            SetChecked(ConnectedView.ControlIds.PageGroup104Control3, settings.HeightAsZ);
            SetChecked(ConnectedView.ControlIds.PageGroup104Control4, settings.HeightAsH);
            SetChecked(ConnectedView.ControlIds.PageGroup104Control5, settings.SwapEastNorth);
            SetChecked(ConnectedView.ControlIds.PageGroup104Control6, settings.DecimalComma);

            // These two flags come from the input preferences object, not from the general
            // settings held in settings.
            SetChecked(ConnectedView.ControlIds.PageGroup105Control1, AppHost.GetUserSettings().GetInputPreferences().AutomaticProcessing);
            SetChecked(ConnectedView.ControlIds.PageGroup105Control2, AppHost.GetUserSettings().GetInputPreferences().LongClick);

            // MinuteStation selects Control4, MinutePoint selects Control3, and any other mode
            // selects Control5.
            if (settings.Levelling == GeneralSettings.LevelMode.MinuteStation)
            {
                SetChecked(ConnectedView.ControlIds.PageGroup105Control4, true);
            }
            else if (settings.Levelling == GeneralSettings.LevelMode.MinutePoint)
            {
                SetChecked(ConnectedView.ControlIds.PageGroup105Control3, true);
            }
            else
            {
                SetChecked(ConnectedView.ControlIds.PageGroup105Control5, true);
            }

            SetText(ConnectedView.ControlIds.PageGroup105Edit1, settings.WorkerName);
            SetChecked(ConnectedView.ControlIds.PageGroup106Control1, settings.EditAfterStart);
            SetChecked(ConnectedView.ControlIds.PageGroup106Control2, settings.EditAfterEachObservation);
            SetChecked(ConnectedView.ControlIds.PageGroup107Control1, settings.KeepAddingSites);
            SetChecked(ConnectedView.ControlIds.PageGroup107Control2, settings.OpenAll);

            // Each overtype choice is a pair of buttons set to opposite values, with Button2
            // holding the setting itself. For example, OvertypePoints false checks Button1 and
            // unchecks Button2. SaveToSettings reads only Button2 of each pair.
            SetChecked(ConnectedView.ControlIds.PageGroup121Button1, !settings.OvertypePoints);
            SetChecked(ConnectedView.ControlIds.PageGroup121Button2, settings.OvertypePoints);
            SetChecked(ConnectedView.ControlIds.PageGroup122Button1, !settings.OvertypeLines);
            SetChecked(ConnectedView.ControlIds.PageGroup122Button2, settings.OvertypeLines);
            // Station adding uses a single button, Button1, which SaveToSettings reads back
            // directly.
            SetChecked(ConnectedView.ControlIds.PageGroup123Button1, settings.AddStations);
            SetChecked(ConnectedView.ControlIds.PageGroup124Button1, !settings.OvertypeStations);
            SetChecked(ConnectedView.ControlIds.PageGroup124Button2, settings.OvertypeStations);

            // RefreshDataSources fills the five colour fields and relabels the path buttons from
            // the same general settings.
            RefreshDataSources();
            SetText(ConnectedView.ControlIds.PageGroup120Edit1, settings.Editor);
        }
        /// <summary>
        /// Writes the general and input page controls back into the settings objects and returns
        /// true in every case. Besides plain assignments, it reapplies the default comparer,
        /// reports a changed point-numbering choice, may apply coordinate offsets and sends an add
        /// or overtype command to the view state.
        /// </summary>
        private bool SaveToSettings()
        {
            GeneralSettings settings = AppHost.GetUserSettings().GetGeneralSettings();

            // Both settings objects are marked modified unconditionally, even when no control
            // value differs from the stored one.
            settings.SetModified(true);

            AppHost.GetUserSettings().GetInputPreferences().SetModified(true);

            //first pass
            if (IsChecked(ConnectedView.ControlIds.PageGroup102Control1))
            {
                settings.Units = GeneralSettings.CoordinateMode.Metric;
            }
            else if (IsChecked(ConnectedView.ControlIds.PageGroup102Control3))
            {
                settings.Units = GeneralSettings.CoordinateMode.Imperial;
            }
            else
            {
                settings.Units = GeneralSettings.CoordinateMode.Cadastral;
            }

            settings.UseProjections = IsChecked(ConnectedView.ControlIds.PageGroup102Control4);
            // The default comparer is applied again from the data options' ordering after Units
            // and UseProjections are assigned.
            AppHost.ApplyDefaultComparer(AppHost.GetUserSettings().GetDataOptions().GetOrderingKey());

            // Holds the ShowPointNumbers value from before this save. Comparing it with the newly
            // assigned value below detects a change, so the message appears only when the user
            // flipped the choice.
            bool pointNumberChanged = settings.ShowPointNumbers;
            settings.ShowPointNumbers = IsChecked(ConnectedView.ControlIds.PageGroup101Control2);
            if (pointNumberChanged != settings.ShowPointNumbers)
            {
                // Saving continues after the message, and the new ShowPointNumbers value is kept.
                AppHost.ShowErrorMessage(LogLevel3.ApplyToDataSource, MessageResources2.NumberingChangedText(), null, null, MessageOptions.None);
            }

            if (IsChecked(ConnectedView.ControlIds.PageGroup103Control1))
            {
                settings.StationDisplay = ProjectionMode.Visible;
            }
            else
            {
                settings.StationDisplay = ProjectionMode.Hidden;
            }

            // An unchecked East-offset box is overridden when the setting was on and
            // AppState.IsLicensed returns false: addEast is forced back to true. Example: with the
            // setting true and the box cleared, an unlicensed run gives addEast true and no
            // change, while a licensed run gives false.
            bool addEast = IsChecked(ConnectedView.ControlIds.PageGroup104Control1);
            if ((!addEast) && (settings.AddEastOffset))
            {
                if (!AppState.IsLicensed())
                {
                    addEast = true;
                }
            }
            // ApplyOffsets runs only when the value actually changes. The new value is stored on
            // settings before that call, so ApplyOffsets runs after the assignment.
            if (addEast != settings.AddEastOffset)
            {
                settings.AddEastOffset = addEast;
                AppHost.GetUserSettings().GetGeneralSettings().ApplyOffsets();
            }
            settings.AddEastOffset = addEast;

            settings.SubtractOffsets = IsChecked(ConnectedView.ControlIds.PageGroup104Control2);
            settings.HeightAsZ = IsChecked(ConnectedView.ControlIds.PageGroup104Control3);
            settings.HeightAsH = IsChecked(ConnectedView.ControlIds.PageGroup104Control4);
            settings.SwapEastNorth = IsChecked(ConnectedView.ControlIds.PageGroup104Control5);
            settings.DecimalComma = IsChecked(ConnectedView.ControlIds.PageGroup104Control6);

            //end first pass

            //gui preference settings
            AppHost.GetUserSettings().GetInputPreferences().AutomaticProcessing = IsChecked(ConnectedView.ControlIds.PageGroup105Control1);
            AppHost.GetUserSettings().GetInputPreferences().LongClick = IsChecked(ConnectedView.ControlIds.PageGroup105Control2);

            // Control4 is tested before Control3, so if both were checked MinuteStation wins. With
            // neither checked, the mode becomes NoMinuteStationPoint.
            if (IsChecked(ConnectedView.ControlIds.PageGroup105Control4))
            {
                settings.Levelling = GeneralSettings.LevelMode.MinuteStation;
            }
            else if (IsChecked(ConnectedView.ControlIds.PageGroup105Control3))
            {
                settings.Levelling = GeneralSettings.LevelMode.MinutePoint;
            }
            else
            {
                settings.Levelling = GeneralSettings.LevelMode.NoMinuteStationPoint;
            }
            settings.WorkerName = GetText(ConnectedView.ControlIds.PageGroup105Edit1, ValueFormatter.ParseOptions.Unspecified, null);
            settings.EditAfterStart = IsChecked(ConnectedView.ControlIds.PageGroup106Control1);
            settings.EditAfterEachObservation = IsChecked(ConnectedView.ControlIds.PageGroup106Control2);
            settings.KeepAddingSites = IsChecked(ConnectedView.ControlIds.PageGroup107Control1);
            settings.OpenAll = IsChecked(ConnectedView.ControlIds.PageGroup107Control2);

            //end gui preference settings

            // Each colour is read back from its colour field's text on every save, whether or not
            // the text changed.
            settings.ProjectCoordsColor = GetText(ConnectedView.ControlIds.PageGroup108Edit1, ValueFormatter.ParseOptions.Unspecified, null);
            settings.ActiveCoordsColor = GetText(ConnectedView.ControlIds.PageGroup109Edit1, ValueFormatter.ParseOptions.Unspecified, null);
            settings.PolarColor = GetText(ConnectedView.ControlIds.PageGroup110Edit1, ValueFormatter.ParseOptions.Unspecified, null);
            settings.OrthogonalColor = GetText(ConnectedView.ControlIds.PageGroup111Edit1, ValueFormatter.ParseOptions.Unspecified, null);
            settings.LevellingColor = GetText(ConnectedView.ControlIds.PageGroup112Edit1, ValueFormatter.ParseOptions.Unspecified, null);
            // Editor comes from the same field that LoadFromSettings fills last, after
            // RefreshDataSources.
            settings.Editor = GetText(ConnectedView.ControlIds.PageGroup120Edit1, ValueFormatter.ParseOptions.Unspecified, null);

            // Second pass
            settings.OvertypePoints = IsChecked(ConnectedView.ControlIds.PageGroup121Button2);
            // The view state receives Overtype or Add on every save, matching the stored
            // OvertypePoints choice whether or not it changed. The line and station choices below
            // are stored without such a command.
            AppHost.GetViewState().HandleCommand(settings.OvertypePoints ? DisplayState.DisplayStateFlag.Overtype : DisplayState.DisplayStateFlag.Add);

            settings.OvertypeLines = IsChecked(ConnectedView.ControlIds.PageGroup122Button2);

            settings.AddStations = IsChecked(ConnectedView.ControlIds.PageGroup123Button1);
            settings.OvertypeStations = IsChecked(ConnectedView.ControlIds.PageGroup124Button2);

            // No path above returns false, and every settings change has already been applied by
            // this point.
            return true;
        }

        /// <summary>
        /// Opens a file dialog in the user's data directory, filtered by an ExporterCatalog built
        /// from contentsType and the Number column flag. It returns the chosen file's path, or null
        /// when ShowOpenDialog returns false. HandleCommand passes that result straight to an
        /// Accept method, so a cancelled dialog hands it null, the same value the matching clear
        /// button passes.
        /// </summary>
        [Marker(2)]
        private static GPathName PickDataFile(GDataSource.DataContentsTypes contentsType)
        {
            FileOpenTool dialog = new FileOpenTool(global::DialogBase.DialogKind.DataFile);

            dialog.SetInitialDirectory(AppHost.GetUserSettings().GetFolders().DataDirectory);
            dialog.SetTitle(ResourceStrings.ResourceText066());

            if (dialog.ShowOpenDialog(new ExporterCatalog(contentsType, FieldDescriptor.ColumnFlags.Number), null))
            {
                return dialog.GetCurrentFile().GetPath();
            }
            return null;
        }

        /// <summary>
        /// For each of the five data-source groups, 108 to 112, first resets Button2 and Button3
        /// with SetTxtToButton. Only when that group's stored path is not null or empty does it
        /// then replace their text with Strings.PathAssigned. The reset must come first; otherwise,
        /// after a path is cleared, the buttons would keep the assigned text from the previous
        /// refresh.
        /// </summary>
        private void RefreshPathStates()
        {
            SetTxtToButton(ConnectedView.ControlIds.PageGroup108Button2);
            SetTxtToButton(ConnectedView.ControlIds.PageGroup108Button3);
            // Group 108 follows the current project coordinate path; groups 109 to 112 follow the
            // active coordinate, polar, orthogonal and height paths, in that order.
            if (GPathCommonBase.IsNullOrEmpty(AppHost.GetUserSettings().GetGeneralSettings().CurrentProjectCoordDirectoryGPath()) == false)
            {
                SetText(ConnectedView.ControlIds.PageGroup108Button2, Strings.PathAssigned());
                SetText(ConnectedView.ControlIds.PageGroup108Button3, Strings.PathAssigned());
            }

            SetTxtToButton(ConnectedView.ControlIds.PageGroup109Button2);
            SetTxtToButton(ConnectedView.ControlIds.PageGroup109Button3);
            if (GPathCommonBase.IsNullOrEmpty(AppHost.GetUserSettings().GetGeneralSettings().ActiveCoordDirectoryGPath()) == false)
            {
                SetText(ConnectedView.ControlIds.PageGroup109Button2, Strings.PathAssigned());
                SetText(ConnectedView.ControlIds.PageGroup109Button3, Strings.PathAssigned());
            }

            SetTxtToButton(ConnectedView.ControlIds.PageGroup110Button2);
            SetTxtToButton(ConnectedView.ControlIds.PageGroup110Button3);
            if (GPathCommonBase.IsNullOrEmpty(AppHost.GetUserSettings().GetGeneralSettings().ActiveCoordDirectoryPolarGPath()) == false)
            {
                SetText(ConnectedView.ControlIds.PageGroup110Button2, Strings.PathAssigned());
                SetText(ConnectedView.ControlIds.PageGroup110Button3, Strings.PathAssigned());
            }

            SetTxtToButton(ConnectedView.ControlIds.PageGroup111Button2);
            SetTxtToButton(ConnectedView.ControlIds.PageGroup111Button3);
            if (GPathCommonBase.IsNullOrEmpty(AppHost.GetUserSettings().GetGeneralSettings().ActiveCoordDirectoryOrthoGPath()) == false)
            {
                SetText(ConnectedView.ControlIds.PageGroup111Button2, Strings.PathAssigned());
                SetText(ConnectedView.ControlIds.PageGroup111Button3, Strings.PathAssigned());
            }

            SetTxtToButton(ConnectedView.ControlIds.PageGroup112Button2);
            SetTxtToButton(ConnectedView.ControlIds.PageGroup112Button3);
            if (GPathCommonBase.IsNullOrEmpty(AppHost.GetUserSettings().GetGeneralSettings().ActiveCoordDirectoryHeightGPath()) == false)
            {
                SetText(ConnectedView.ControlIds.PageGroup112Button2, Strings.PathAssigned());
                SetText(ConnectedView.ControlIds.PageGroup112Button3, Strings.PathAssigned());
            }
        }

        /// <summary>
        /// Copies the five colour strings into the edit fields of groups 108 to 112 and then
        /// relabels the path buttons. HandleCommand calls it after each pick or clear so the labels
        /// track the new path.
        /// </summary>
        private void RefreshDataSources()
        {
            // These are the same fields that SaveToSettings reads back into the colour settings on
            // every save.
            SetText(ConnectedView.ControlIds.PageGroup108Edit1, AppHost.GetUserSettings().GetGeneralSettings().ProjectCoordsColor);
            SetText(ConnectedView.ControlIds.PageGroup109Edit1, AppHost.GetUserSettings().GetGeneralSettings().ActiveCoordsColor);
            SetText(ConnectedView.ControlIds.PageGroup110Edit1, AppHost.GetUserSettings().GetGeneralSettings().PolarColor);
            SetText(ConnectedView.ControlIds.PageGroup111Edit1, AppHost.GetUserSettings().GetGeneralSettings().OrthogonalColor);
            SetText(ConnectedView.ControlIds.PageGroup112Edit1, AppHost.GetUserSettings().GetGeneralSettings().LevellingColor);
            RefreshPathStates();
        }

        /// <summary>
        /// Handles only Click commands; any other key is ignored. The font button is tested first,
        /// then each group's three buttons, and every matching branch ends the method, so at most
        /// one action runs per click.
        /// </summary>
        public void HandleCommand(CommandArgs args)
        {
            if (args.GetKey() == CommandId.Click)
            {
                if (args.GetSource() == ConnectedView.ControlIds.PageGroup104Button1)
                {
                    FontPicker fonts = new FontPicker(AppHost.GetUserSettings().GetFontSettings().NormalFont);
                    // Only a confirmed font dialog reports a change: the font settings are passed
                    // to the change tracker and FontsChanged is raised. Cancelling does neither.
                    if (fonts.ShowFontDialog())
                    {
                        SettingsManager.GetChangeTracker().NotifyChanged(AppHost.GetUserSettings().GetFontSettings(), null);
                        EventBus.Raise(NotificationKind.FontsChanged, null);
                        return;
                    }
                }
                else
                {
                    // Each data-source group from 108 to 112 has the same three buttons. Button1
                    // picks a file with PickDataFile and stores it, Button3 stores null, and
                    // Button2 opens the stored path with GetOrCreateDataSource. Only Button1 and
                    // Button3 are followed by RefreshDataSources, since Button2 changes no
                    // setting.
                    if (args.GetSource() == ConnectedView.ControlIds.PageGroup108Button1)
                    {
                        // The content type given to PickDataFile filters the dialog: Coords for
                        // groups 108 and 109, Polar for 110, Orthogonal for 111 and Levelling for
                        // 112.
                        AppHost.GetUserSettings().GetGeneralSettings().AcceptCurrentProjectCoordDirectoryGPath(PickDataFile(GDataSource.DataContentsTypes.Coords));
                        RefreshDataSources();
                        return;
                    }
                    if (args.GetSource() == ConnectedView.ControlIds.PageGroup108Button3)
                    {
                        AppHost.GetUserSettings().GetGeneralSettings().AcceptCurrentProjectCoordDirectoryGPath(null);
                        RefreshDataSources();
                        return;
                    }
                    if (args.GetSource() == ConnectedView.ControlIds.PageGroup108Button2)
                    {
                        // Opens the stored path with three null arguments and leaves the settings
                        // and button labels unchanged.
                        AppHost.GetMessageHub().GetOrCreateDataSource(AppHost.GetUserSettings().GetGeneralSettings().CurrentProjectCoordDirectoryGPath(), null, null, null);
                        return;
                    }
                    if (args.GetSource() == ConnectedView.ControlIds.PageGroup109Button1)
                    {
                        AppHost.GetUserSettings().GetGeneralSettings().AcceptActiveCoordDirectoryGPath(PickDataFile(GDataSource.DataContentsTypes.Coords));
                        RefreshDataSources();
                        return;
                    }
                    if (args.GetSource() == ConnectedView.ControlIds.PageGroup109Button3)
                    {
                        AppHost.GetUserSettings().GetGeneralSettings().AcceptActiveCoordDirectoryGPath(null);
                        RefreshDataSources();
                        return;
                    }
                    if (args.GetSource() == ConnectedView.ControlIds.PageGroup109Button2)
                    {
                        AppHost.GetMessageHub().GetOrCreateDataSource(AppHost.GetUserSettings().GetGeneralSettings().ActiveCoordDirectoryGPath(), null, null, null);
                        return;
                    }
                    if (args.GetSource() == ConnectedView.ControlIds.PageGroup110Button1)
                    {
                        AppHost.GetUserSettings().GetGeneralSettings().AcceptActiveCoordDirectoryPolarGPath(PickDataFile(GDataSource.DataContentsTypes.Polar));
                        RefreshDataSources();
                        return;
                    }
                    if (args.GetSource() == ConnectedView.ControlIds.PageGroup110Button3)
                    {
                        AppHost.GetUserSettings().GetGeneralSettings().AcceptActiveCoordDirectoryPolarGPath(null);
                        RefreshDataSources();
                        return;
                    }
                    if (args.GetSource() == ConnectedView.ControlIds.PageGroup110Button2)
                    {
                        AppHost.GetMessageHub().GetOrCreateDataSource(AppHost.GetUserSettings().GetGeneralSettings().ActiveCoordDirectoryPolarGPath(), null, null, null);
                        return;
                    }
                    if (args.GetSource() == ConnectedView.ControlIds.PageGroup111Button1)
                    {
                        AppHost.GetUserSettings().GetGeneralSettings().AcceptActiveCoordDirectoryOrthoGPath(PickDataFile(GDataSource.DataContentsTypes.Orthogonal));
                        RefreshDataSources();
                        return;
                    }
                    if (args.GetSource() == ConnectedView.ControlIds.PageGroup111Button3)
                    {
                        AppHost.GetUserSettings().GetGeneralSettings().AcceptActiveCoordDirectoryOrthoGPath(null);
                        RefreshDataSources();
                        return;
                    }
                    if (args.GetSource() == ConnectedView.ControlIds.PageGroup111Button2)
                    {
                        AppHost.GetMessageHub().GetOrCreateDataSource(AppHost.GetUserSettings().GetGeneralSettings().ActiveCoordDirectoryOrthoGPath(), null, null, null);
                        return;
                    }
                    if (args.GetSource() == ConnectedView.ControlIds.PageGroup112Button1)
                    {
                        AppHost.GetUserSettings().GetGeneralSettings().AcceptActiveCoordDirectoryHeightGPath(PickDataFile(GDataSource.DataContentsTypes.Levelling));
                        RefreshDataSources();
                        return;
                    }
                    if (args.GetSource() == ConnectedView.ControlIds.PageGroup112Button3)
                    {
                        AppHost.GetUserSettings().GetGeneralSettings().AcceptActiveCoordDirectoryHeightGPath(null);
                        RefreshDataSources();
                        return;
                    }
                    if (args.GetSource() == ConnectedView.ControlIds.PageGroup112Button2)
                    {
                        // This is the last branch of the chain, so no return is needed after it.
                        AppHost.GetMessageHub().GetOrCreateDataSource(AppHost.GetUserSettings().GetGeneralSettings().ActiveCoordDirectoryHeightGPath(), null, null, null);
                    }
                }
            }
        }
        /// <summary>
        /// Fills the display page from the instrument (line) settings and the ODBC export settings.
        /// </summary>
        private void LoadDisplayValues() 
        {
            // When AppState.GetIsEnabled returns false, Control1 of group 211 is collapsed and
            // takes no space in the layout. Nothing in this method makes it visible again when the
            // state is true.
            if (!AppState.GetIsEnabled())
            {
                ResolveElement(ConnectedView.ControlIds.PageGroup211Control1).Visibility = Visibility.Collapsed;
            }

            // Every value below comes from this instrument settings object, except the two
            // precision digit counts and the ODBC export flags.
            InstrumentSettings display = AppHost.GetUserSettings().GetInstrumentSettings();

            // Decimal counts fill edits 1 to 6 of group 201 in the order coordinate, height,
            // distance, angle, area, volume.
            SetNumberItem(ConnectedView.ControlIds.PageGroup201Edit1, display.CoordinateDecimals);
            SetNumberItem(ConnectedView.ControlIds.PageGroup201Edit2, display.HeightDecimals);
            SetNumberItem(ConnectedView.ControlIds.PageGroup201Edit3, display.DistanceDecimals);
            // Edit4 shows the angle decimals and sits between Edit3 and Edit5 of group 201.
            SetNumberItem(ConnectedView.ControlIds.PageGroup201Edit4, display.AngleDecimals);
            SetNumberItem(ConnectedView.ControlIds.PageGroup201Edit5, display.AreaDecimals);
            SetNumberItem(ConnectedView.ControlIds.PageGroup201Edit6, display.VolumeDecimals);

            // These two fields show the current global precision digit counts, not values from
            // the instrument settings.
            SetNumberItem(ConnectedView.ControlIds.PageGroup211Edit1, GNumPrefix.PrecisionDigits());
            SetNumberItem(ConnectedView.ControlIds.PageGroup211Edit2, GNum.RealPrecisionDigits());

            // The eight check boxes of group 202 each mirror one boolean of display and are
            // written whether it is true or false.
            SetChecked(ConnectedView.ControlIds.PageGroup202Control1, display.FlagA);

            SetChecked(ConnectedView.ControlIds.PageGroup202Control2, display.IsLocked);
            SetChecked(ConnectedView.ControlIds.PageGroup202Control3, display.IsVisible);
            SetChecked(ConnectedView.ControlIds.PageGroup202Control4, display.UseDefault);
            SetChecked(ConnectedView.ControlIds.PageGroup202Control5, display.OmitUnitHeight);
            SetChecked(ConnectedView.ControlIds.PageGroup202Control6, display.OmitDefaultDistrict);
            SetChecked(ConnectedView.ControlIds.PageGroup202Control7, display.KeepDefaultZone);
            SetChecked(ConnectedView.ControlIds.PageGroup202Control8, display.ScaleApplied);

            // The scale factor is shown with 14 as the extra argument. This is the only number
            // field here given one.
            SetNumberItem(ConnectedView.ControlIds.PageGroup203Edit1, display.ScaleFactor, 14);

            // DistanceUnit Feet checks Control2; every other unit checks Control1.
            if (display.DistanceUnit == DistanceUnit.Feet)
            {
                SetChecked(ConnectedView.ControlIds.PageGroup204Control2, true);
            }
            else
            {
                SetChecked(ConnectedView.ControlIds.PageGroup204Control1, true);
            }

            // Dms checks Control2, DegDecimal checks Control3, Rad checks Control5, and any other
            // value checks Control1. Control4 of group 205 is never selected here.
            if (display.AngleUnit == AngleUnit.Dms)
            {
                SetChecked(ConnectedView.ControlIds.PageGroup205Control2, true);
            }
            else if (display.AngleUnit == AngleUnit.DegDecimal)
            {
                SetChecked(ConnectedView.ControlIds.PageGroup205Control3, true);
            }
            else if (display.AngleUnit == AngleUnit.Rad)
            {
                SetChecked(ConnectedView.ControlIds.PageGroup205Control5, true);
            }
            else
            {
                SetChecked(ConnectedView.ControlIds.PageGroup205Control1, true);
            }

            // DegDecimal checks Control3, DmsSpaced checks Control4, and any other value checks
            // Control2. Control1 of group 206 is not set by this method.
            if (display.GeographicUnit == AngleUnit.DegDecimal)
            {
                SetChecked(ConnectedView.ControlIds.PageGroup206Control3, true);
            }
            else if (display.GeographicUnit == AngleUnit.DmsSpaced)
            {
                SetChecked(ConnectedView.ControlIds.PageGroup206Control4, true);
            }
            else
            {
                SetChecked(ConnectedView.ControlIds.PageGroup206Control2, true);
            }

            SetNumberItem(ConnectedView.ControlIds.PageGroup206Edit1, display.GeographicDecimals);
            SetChecked(ConnectedView.ControlIds.PageGroup207Control1, display.AutoZoom);
            SetChecked(ConnectedView.ControlIds.PageGroup207Control2, display.CapturedPointsAdmin);
            SetChecked(ConnectedView.ControlIds.PageGroup207Control3, display.AutoConnect);

            // The ODBC export flags come from a separate settings object but share this page with
            // the instrument values.
            OdbcSettings options = AppHost.GetUserSettings().GetOdbcSettings();
            SetChecked(ConnectedView.ControlIds.PageGroup208Control1, options.ExportCheckCoords);
            SetChecked(ConnectedView.ControlIds.PageGroup208Control2, options.ExportCheckNums);
            SetChecked(ConnectedView.ControlIds.PageGroup208Control3, options.ExportAddMerNums);

            SetChecked(ConnectedView.ControlIds.PageGroup209Control1, display.ShowMarkerLabels);

            // The box is checked only for the automatic mode. The manual mode shows it unchecked.
            SetChecked(ConnectedView.ControlIds.PageGroup209Control2, display.Mode == InstrumentSettings.MeasureMode.Automatic);

            SetChecked(ConnectedView.ControlIds.PageGroup209Control3, display.UseCapitalization);
            SetChecked(ConnectedView.ControlIds.PageGroup209Control4, display.VisualizeSignificance);
            SetChecked(ConnectedView.ControlIds.PageGroup210Control1, display.ShowVectorTriangle);
        }
    }
}
