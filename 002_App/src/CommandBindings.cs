/*
 * Wires the main window's commands to their handlers and enabling rules, then carries out each
 * command against the application's current state. The constructor registers every command once on
 * the given BaseWindow. Each registration pairs an execute handler with a CanExecute predicate and
 * a key with its modifiers. Predicates and handlers keep no state of their own. Each time they
 * run, they read the current data source, the active host and the database connection from static
 * services such as AppHost and DatabaseManager. Most handlers first report the command through
 * AppHost.OnExecutedCommand, then open a window, forward to a service or act on the active view.
 */
using App.Views;
using Zalsatra.Core.Data.DataSource;
using Zalsatra.Core.Io;
using System;
using System.Windows;
using System.Windows.Input;

/// <summary>
/// The class has no fields, so every predicate and handler sees the application state as it is at
/// the moment WPF queries or runs the command, not as it was when the bindings were made.
/// </summary>
internal sealed class CommandBindings
{
    /// <summary>
    /// Each call passes the command, its execute handler, its CanExecute predicate and a key with
    /// its modifiers; for example, Key.N with ModifierKeys.Control sits beside the first command.
    /// Handlers declared with plain RoutedEventArgs still fit ExecutedRoutedEventHandler through
    /// delegate parameter contravariance, but they cannot read e.Command or e.Parameter. That is
    /// why the shared handlers that must know which command fired (OpenTool_Executed,
    /// OpenViewer_Executed, RemoveSelectedItem) take ExecutedRoutedEventArgs.
    /// </summary>
    public CommandBindings(BaseWindow l)
    {
        // New, Open and Save use CanExecute_ or CanExecuteSave, and both always report true, so
        // these file commands stay enabled even when no document or data source is open.
        l.AddCommandBinding(
            Descriptors.Probe01, new ExecutedRoutedEventHandler(New_Executed), CanExecute_, (Key.N), ModifierKeys.Control);
        l.AddCommandBinding(
            Descriptors.Probe02, new ExecutedRoutedEventHandler(Open_Executed), CanExecute_, (Key.O), ModifierKeys.Control);
        l.AddCommandBinding(
            Descriptors.Probe03, new ExecutedRoutedEventHandler(Save_Executed), CanExecuteSave, (Key.S), ModifierKeys.Control);
        // Save As on Shift+F2 is enabled only when the current source can build a save context
        // listing at least one format, as CanExecuteEditable checks.
        l.AddCommandBinding(
            Descriptors.Probe04, new ExecutedRoutedEventHandler(SaveAs_Executed), CanExecuteEditable, (Key.F2), ModifierKeys.Shift);
        // Print on Ctrl+P, Print Preview and Print Settings all share CanExecuteData16, so they
        // switch on and off together for the same source.
        l.AddCommandBinding(
            Descriptors.Probe05, new ExecutedRoutedEventHandler(Print_Executed), CanExecuteData16, (Key.P), ModifierKeys.Control);
        l.AddCommandBinding(
            Descriptors.Probe06, new ExecutedRoutedEventHandler(PrintPreview_Executed), CanExecuteData16, Key.None, ModifierKeys.None);
        l.AddCommandBinding(
            Descriptors.Probe07, new ExecutedRoutedEventHandler(Exit_Executed), CanExecute_, Key.None, ModifierKeys.None);
        // Accept filter needs a named, unfrozen source that carries the ListClass contents flag,
        // as CanExecuteList checks.
        l.AddCommandBinding(
            Descriptors.Probe78, new ExecutedRoutedEventHandler(AcceptFilter_Executed), CanExecuteList, Key.None, ModifierKeys.None);
        l.AddCommandBinding(
            Descriptors.Probe79, new ExecutedRoutedEventHandler(PrintSettings_Executed), CanExecuteData16, Key.None, ModifierKeys.None);
        l.AddCommandBinding(
            Descriptors.Probe80, new ExecutedRoutedEventHandler(CoordinateList_Executed), CanExecute_, Key.None, ModifierKeys.None);
        // Each "for source" list variant is enabled only when the current source has the matching
        // contents (coordinates, polar or levelling), while its plain partner is always enabled
        // and opens the list for no particular source.
        l.AddCommandBinding(
            Descriptors.Probe81, new ExecutedRoutedEventHandler(CoordinateListForSource_Executed), CanExecuteCoordinates, Key.None, ModifierKeys.None);
        l.AddCommandBinding(
            Descriptors.Probe82, new ExecutedRoutedEventHandler(PolarList_Executed), CanExecute_, Key.None, ModifierKeys.None);
        l.AddCommandBinding(
            Descriptors.Probe83, new ExecutedRoutedEventHandler(PolarListForSource_Executed), CanExecutePolar, Key.None, ModifierKeys.None);
        l.AddCommandBinding(
            Descriptors.Probe84, new ExecutedRoutedEventHandler(LevellingList_Executed), CanExecute_, Key.None, ModifierKeys.None);
        l.AddCommandBinding(
            Descriptors.Probe85, new ExecutedRoutedEventHandler(LevellingListForSource_Executed), CanExecuteLevelling, Key.None, ModifierKeys.None);
        // Export on Ctrl+E and Export all share a predicate that rejects DataSourceAdapter
        // sources; Export selection instead requires a selection on the source.
        l.AddCommandBinding(
            Descriptors.Probe86, new ExecutedRoutedEventHandler(Export_Executed), CanExecuteWordCreated, (Key.E), ModifierKeys.Control);
        l.AddCommandBinding(
            Descriptors.Probe87, new ExecutedRoutedEventHandler(ExportAll_Executed), CanExecuteWordCreated, Key.None, ModifierKeys.None);
        l.AddCommandBinding(
            Descriptors.Probe88, new ExecutedRoutedEventHandler(ExportSelection_Executed), CanExecuteDataSource, Key.None, ModifierKeys.None);
        l.AddCommandBinding(
            Descriptors.Probe89, new ExecutedRoutedEventHandler(Check_Executed), CanExecuteData, (Key.I), ModifierKeys.Alt);
        l.AddCommandBinding(
            Descriptors.Probe90, new ExecutedRoutedEventHandler(ToggleCodeTable_Executed), CanExecute_, Key.None, ModifierKeys.None);
        l.AddCommandBinding(
            Descriptors.Probe74, new ExecutedRoutedEventHandler(Properties_Executed), CanExecute_, (Key.A), ModifierKeys.Alt);
        l.AddCommandBinding(
            Descriptors.Probe75, new ExecutedRoutedEventHandler(CodeTable_Executed), CanExecute_, Key.None, ModifierKeys.None);
        l.AddCommandBinding(
            Descriptors.Probe76, new ExecutedRoutedEventHandler(Settings_Executed), CanExecute_, Key.None, ModifierKeys.None);
        l.AddCommandBinding(
            Descriptors.Probe77, new ExecutedRoutedEventHandler(RecentFiles_Executed), CanExecute_, Key.None, ModifierKeys.None);
        l.AddCommandBinding(
            Descriptors.Probe72, new ExecutedRoutedEventHandler(ToggleReportManager_Executed), CanExecute_, Key.None, ModifierKeys.None);
        l.AddCommandBinding(
            Descriptors.Probe73, new ExecutedRoutedEventHandler(OpenReport_Executed), CanExecute_, Key.None, ModifierKeys.None);
        // Connect and Disconnect use complementary predicates over DatabaseManager.IsConnected, so
        // exactly one of the two is enabled at any query.
        l.AddCommandBinding(
            Descriptors.Probe17, new ExecutedRoutedEventHandler(Connect_Executed), CanExecuteDisconnected, Key.None, ModifierKeys.None);
        l.AddCommandBinding(
            Descriptors.Probe18, new ExecutedRoutedEventHandler(Disconnect_Executed), CanExecuteConnected, Key.None, ModifierKeys.None);
        l.AddCommandBinding(
            Descriptors.Probe19, new ExecutedRoutedEventHandler(EnsureConnected_Executed), CanExecute_, Key.None, ModifierKeys.None);
        l.AddCommandBinding(
            Descriptors.Probe20, new ExecutedRoutedEventHandler(OpenDatabaseSource_Executed), CanExecute_, Key.None, ModifierKeys.None);
        // Add and Remove source need both a database and a checker on the current source; Show and
        // Delete source need only the database.
        l.AddCommandBinding(
            Descriptors.Probe23, new ExecutedRoutedEventHandler(AddSource_Executed), CanExecuteHasDatabaseWithChecker, Key.None, ModifierKeys.None);
        l.AddCommandBinding(
            Descriptors.Probe24, new ExecutedRoutedEventHandler(RemoveSource_Executed), CanExecuteHasDatabaseWithChecker, Key.None, ModifierKeys.None);
        l.AddCommandBinding(
            Descriptors.Probe25, new ExecutedRoutedEventHandler(ShowSource_Executed), CanExecuteHasDatabase, Key.None, ModifierKeys.None);
        l.AddCommandBinding(
            Descriptors.Probe21, new ExecutedRoutedEventHandler(DatabaseSettings_Executed), CanExecute_, Key.None, ModifierKeys.None);
        l.AddCommandBinding(
            Descriptors.Probe22, new ExecutedRoutedEventHandler(Synchronize_Executed), CanExecuteConnected, Key.None, ModifierKeys.None);
        l.AddCommandBinding(
            Descriptors.Probe26, new ExecutedRoutedEventHandler(DeleteSource_Executed), CanExecuteHasDatabase, Key.None, ModifierKeys.None);
        // The Undo and Redo predicates test the same IsAvailable and IsReady conditions that their
        // handlers test again at execution.
        l.AddCommandBinding(
            Descriptors.Probe08, new ExecutedRoutedEventHandler(Undo_Executed), CanExecuteUndo, (Key.Z), ModifierKeys.Control);
        l.AddCommandBinding(
            Descriptors.Probe09, new ExecutedRoutedEventHandler(Redo_Executed), CanExecuteRedo, (Key.Y), ModifierKeys.Control);
        l.AddCommandBinding(
            Descriptors.Probe11, new ExecutedRoutedEventHandler(Copy_Executed), CanExecuteCopy, (Key.C), ModifierKeys.Control);
        l.AddCommandBinding(
            Descriptors.Probe12, new ExecutedRoutedEventHandler(CopySpecial_Executed), CanExecuteCopy, Key.None, ModifierKeys.None);
        l.AddCommandBinding(
            Descriptors.Probe13, new ExecutedRoutedEventHandler(CopyAll_Executed), CanExecuteCopy, Key.None, ModifierKeys.None);
        l.AddCommandBinding(
            Descriptors.Probe10, new ExecutedRoutedEventHandler(Cut_Executed), CanExecuteCut, (Key.X), ModifierKeys.Control);
        // Paste is enabled through an inline lambda that always reports true, like CanExecute_;
        // its handler does nothing when the host supports neither paste path.
        l.AddCommandBinding(
            Descriptors.Probe14, new ExecutedRoutedEventHandler(Paste_Executed), (s, e) => { e.CanExecute = true; }, (Key.V), ModifierKeys.Control);
        l.AddCommandBinding(
            Descriptors.Probe16, new ExecutedRoutedEventHandler(Reset_Executed), CanExecute_, (Key.F), ModifierKeys.Control);
        l.AddCommandBinding(
            Descriptors.Probe91, new ExecutedRoutedEventHandler(SettingsPage4_Executed), CanExecute_, Key.None, ModifierKeys.None);
        l.AddCommandBinding(
            Descriptors.Probe92, new ExecutedRoutedEventHandler(SettingsPage11_Executed), CanExecute_, Key.None, ModifierKeys.None);
        // Insert, Delete and Enter are bound with no modifiers, and all three commands are always
        // enabled; their handlers decide from the host type whether anything happens.
        l.AddCommandBinding(
            Descriptors.Probe93, new ExecutedRoutedEventHandler(EditMeasurement_Executed), CanExecute_, (Key.Insert), ModifierKeys.None);
        l.AddCommandBinding(
            Descriptors.Probe15, new ExecutedRoutedEventHandler(Delete_Executed), CanExecute_, (Key.Delete), ModifierKeys.None);
        l.AddCommandBinding(
            Descriptors.Probe94, new ExecutedRoutedEventHandler(RefreshView_Executed), CanExecute_, (Key.Enter), ModifierKeys.None);
        l.AddCommandBinding(
            Descriptors.Probe95, new ExecutedRoutedEventHandler(ReloadStore_Executed), CanExecute_, Key.None, ModifierKeys.None);
        l.AddCommandBinding(
            Descriptors.Probe96, new ExecutedRoutedEventHandler(MeasurementLayer_Executed), CanExecute_, Key.None, ModifierKeys.None);
        l.AddCommandBinding(
            Descriptors.Probe97, new ExecutedRoutedEventHandler(ExportTable_Executed), CanExecute_, Key.None, ModifierKeys.None);
        // Point entry on Alt+H and Project on Alt+O require the ListClass contents bit. The
        // handlers then pick a window by exact contents type, so some enabled sources open
        // nothing.
        l.AddCommandBinding(
            WindowDescriptors.PointEntry, new ExecutedRoutedEventHandler(PointEntry_Executed), CanExecuteListClass, (Key.H), ModifierKeys.Alt);
        l.AddCommandBinding(
            WindowDescriptors.Project, new ExecutedRoutedEventHandler(Project_Executed), CanExecuteListClass, (Key.O), ModifierKeys.Alt);
        l.AddCommandBinding(
            WindowDescriptors.PointSettings, new ExecutedRoutedEventHandler(PointSettings_Executed), CanExecuteListClass, Key.None, ModifierKeys.None);
        // Each tool binding from here to the measurement tools shares OpenTool_Executed, which
        // builds the window from the type its Descriptor carries. The predicate chosen per binding
        // is therefore the only thing that ties a tool to source contents: coordinates for the
        // coordinate tools, and polar, orthogonal or levelling for the measurement tools.
        l.AddCommandBinding(
            WindowDescriptors.ListTool1, new ExecutedRoutedEventHandler(OpenTool_Executed), CanExecuteListClass, Key.None, ModifierKeys.None);
        l.AddCommandBinding(
            WindowDescriptors.ListTool2, new ExecutedRoutedEventHandler(OpenTool_Executed), CanExecuteListClass, Key.None, ModifierKeys.None);
        l.AddCommandBinding(
            WindowDescriptors.CoordinateTool1, new ExecutedRoutedEventHandler(OpenTool_Executed), CanExecuteCoordinates, Key.None, ModifierKeys.None);
        l.AddCommandBinding(
            WindowDescriptors.CoordinateTool2, new ExecutedRoutedEventHandler(OpenTool_Executed), CanExecuteCoordinates, Key.None, ModifierKeys.None);
        l.AddCommandBinding(
            WindowDescriptors.CoordinateTool3, new ExecutedRoutedEventHandler(OpenTool_Executed), CanExecuteCoordinates, Key.None, ModifierKeys.None);
        l.AddCommandBinding(
            WindowDescriptors.CoordinateTool4, new ExecutedRoutedEventHandler(OpenTool_Executed), CanExecuteCoordinates, Key.None, ModifierKeys.None);
        l.AddCommandBinding(
            WindowDescriptors.CoordinateTool5, new ExecutedRoutedEventHandler(OpenTool_Executed), CanExecuteCoordinates, Key.None, ModifierKeys.None);
        l.AddCommandBinding(
            WindowDescriptors.CoordinateTool6, new ExecutedRoutedEventHandler(OpenTool_Executed), CanExecuteCoordinates, Key.None, ModifierKeys.None);
        l.AddCommandBinding(
            WindowDescriptors.CoordinateTool7, new ExecutedRoutedEventHandler(OpenTool_Executed), CanExecuteCoordinates, Key.None, ModifierKeys.None);
        l.AddCommandBinding(
            WindowDescriptors.CoordinateTool8, new ExecutedRoutedEventHandler(OpenTool_Executed), CanExecuteCoordinates, Key.None, ModifierKeys.None);
        l.AddCommandBinding(
            WindowDescriptors.MeasurementTool1, new ExecutedRoutedEventHandler(OpenTool_Executed), CanExecuteMeasurement, Key.None, ModifierKeys.None);
        l.AddCommandBinding(
            WindowDescriptors.MeasurementTool2, new ExecutedRoutedEventHandler(OpenTool_Executed), CanExecuteMeasurement, Key.None, ModifierKeys.None);
        l.AddCommandBinding(
            WindowDescriptors.MeasurementTool3, new ExecutedRoutedEventHandler(OpenTool_Executed), CanExecuteMeasurement, Key.None, ModifierKeys.None);
        l.AddCommandBinding(
            WindowDescriptors.MeasurementTool4, new ExecutedRoutedEventHandler(OpenTool_Executed), CanExecuteMeasurement, Key.None, ModifierKeys.None);
        l.AddCommandBinding(
            WindowDescriptors.MeasurementTool5, new ExecutedRoutedEventHandler(OpenTool_Executed), CanExecuteMeasurement, Key.None, ModifierKeys.None);
        l.AddCommandBinding(
            WindowDescriptors.MeasurementTool6, new ExecutedRoutedEventHandler(OpenTool_Executed), CanExecuteMeasurement, Key.None, ModifierKeys.None);
        l.AddCommandBinding(
            WindowDescriptors.MeasurementTool7, new ExecutedRoutedEventHandler(OpenTool_Executed), CanExecuteMeasurement, Key.None, ModifierKeys.None);
        // Probe27 through Probe58 all reach OpenTool_Executed through OpenToolWindow_Executed and
        // are always enabled, whatever source is current.
        l.AddCommandBinding(
            Descriptors.Probe27, new ExecutedRoutedEventHandler(OpenToolWindow_Executed), CanExecute_, Key.None, ModifierKeys.None);
        l.AddCommandBinding(
            Descriptors.Probe28, new ExecutedRoutedEventHandler(OpenToolWindow_Executed), CanExecute_, Key.None, ModifierKeys.None);
        l.AddCommandBinding(
            Descriptors.Probe29, new ExecutedRoutedEventHandler(OpenToolWindow_Executed), CanExecute_, Key.None, ModifierKeys.None);
        l.AddCommandBinding(
            Descriptors.Probe30, new ExecutedRoutedEventHandler(OpenToolWindow_Executed), CanExecute_, Key.None, ModifierKeys.None);
        l.AddCommandBinding(
            Descriptors.Probe31, new ExecutedRoutedEventHandler(OpenToolWindow_Executed), CanExecute_, Key.None, ModifierKeys.None);
        l.AddCommandBinding(
            Descriptors.Probe32, new ExecutedRoutedEventHandler(OpenToolWindow_Executed), CanExecute_, Key.None, ModifierKeys.None);
        l.AddCommandBinding(
            Descriptors.Probe33, new ExecutedRoutedEventHandler(OpenToolWindow_Executed), CanExecute_, Key.None, ModifierKeys.None);
        l.AddCommandBinding(
            Descriptors.Probe34, new ExecutedRoutedEventHandler(OpenToolWindow_Executed), CanExecute_, Key.None, ModifierKeys.None);
        l.AddCommandBinding(
            Descriptors.Probe35, new ExecutedRoutedEventHandler(OpenToolWindow_Executed), CanExecute_, Key.None, ModifierKeys.None);
        l.AddCommandBinding(
            Descriptors.Probe36, new ExecutedRoutedEventHandler(OpenToolWindow_Executed), CanExecute_, Key.None, ModifierKeys.None);
        l.AddCommandBinding(
            Descriptors.Probe37, new ExecutedRoutedEventHandler(OpenToolWindow_Executed), CanExecute_, Key.None, ModifierKeys.None);
        l.AddCommandBinding(
            Descriptors.Probe38, new ExecutedRoutedEventHandler(OpenToolWindow_Executed), CanExecute_, Key.None, ModifierKeys.None);
        l.AddCommandBinding(
            Descriptors.Probe39, new ExecutedRoutedEventHandler(OpenToolWindow_Executed), CanExecute_, Key.None, ModifierKeys.None);
        l.AddCommandBinding(
            Descriptors.Probe40, new ExecutedRoutedEventHandler(OpenToolWindow_Executed), CanExecute_, Key.None, ModifierKeys.None);
        l.AddCommandBinding(
            Descriptors.Probe41, new ExecutedRoutedEventHandler(OpenToolWindow_Executed), CanExecute_, Key.None, ModifierKeys.None);
        l.AddCommandBinding(
            Descriptors.Probe42, new ExecutedRoutedEventHandler(OpenToolWindow_Executed), CanExecute_, Key.None, ModifierKeys.None);
        l.AddCommandBinding(
            Descriptors.Probe43, new ExecutedRoutedEventHandler(OpenToolWindow_Executed), CanExecute_, Key.None, ModifierKeys.None);
        l.AddCommandBinding(
            Descriptors.Probe44, new ExecutedRoutedEventHandler(OpenToolWindow_Executed), CanExecute_, Key.None, ModifierKeys.None);
        l.AddCommandBinding(
            Descriptors.Probe45, new ExecutedRoutedEventHandler(OpenToolWindow_Executed), CanExecute_, Key.None, ModifierKeys.None);
        l.AddCommandBinding(
            Descriptors.Probe46, new ExecutedRoutedEventHandler(OpenToolWindow_Executed), CanExecute_, Key.None, ModifierKeys.None);
        l.AddCommandBinding(
            Descriptors.Probe47, new ExecutedRoutedEventHandler(OpenToolWindow_Executed), CanExecute_, Key.None, ModifierKeys.None);
        l.AddCommandBinding(
            Descriptors.Probe48, new ExecutedRoutedEventHandler(OpenToolWindow_Executed), CanExecute_, Key.None, ModifierKeys.None);
        l.AddCommandBinding(
            Descriptors.Probe49, new ExecutedRoutedEventHandler(OpenToolWindow_Executed), CanExecute_, Key.None, ModifierKeys.None);
        l.AddCommandBinding(
            Descriptors.Probe50, new ExecutedRoutedEventHandler(OpenToolWindow_Executed), CanExecute_, Key.None, ModifierKeys.None);
        l.AddCommandBinding(
            Descriptors.Probe51, new ExecutedRoutedEventHandler(OpenToolWindow_Executed), CanExecute_, Key.None, ModifierKeys.None);
        l.AddCommandBinding(
            Descriptors.Probe52, new ExecutedRoutedEventHandler(OpenToolWindow_Executed), CanExecute_, Key.None, ModifierKeys.None);
        l.AddCommandBinding(
            Descriptors.Probe55, new ExecutedRoutedEventHandler(OpenToolWindow_Executed), CanExecute_, Key.None, ModifierKeys.None);
        l.AddCommandBinding(
            Descriptors.Probe53, new ExecutedRoutedEventHandler(OpenToolWindow_Executed), CanExecute_, Key.None, ModifierKeys.None);
        l.AddCommandBinding(
            Descriptors.Probe54, new ExecutedRoutedEventHandler(OpenToolWindow_Executed), CanExecute_, Key.None, ModifierKeys.None);
        l.AddCommandBinding(
            Descriptors.Probe56, new ExecutedRoutedEventHandler(OpenToolWindow_Executed), CanExecute_, Key.None, ModifierKeys.None);
        l.AddCommandBinding(
            Descriptors.Probe57, new ExecutedRoutedEventHandler(OpenToolWindow_Executed), CanExecute_, Key.None, ModifierKeys.None);
        l.AddCommandBinding(
            Descriptors.Probe58, new ExecutedRoutedEventHandler(OpenToolWindow_Executed), CanExecute_, Key.None, ModifierKeys.None);
        // Probe59 is enabled only when the current source's contents type equals Text exactly, not
        // merely when it contains a Text bit.
        l.AddCommandBinding(
            Descriptors.Probe59, new ExecutedRoutedEventHandler(GeometryCommand_Executed), CanExecuteText, Key.None, ModifierKeys.None);
        // Probe60, Probe61 and Probe62 share OpenViewer_Executed; only Probe60 is singled out
        // there, and it toggles the viewer instead of creating a window.
        l.AddCommandBinding(
            Descriptors.Probe60, new ExecutedRoutedEventHandler(OpenViewer_Executed), CanExecute_, Key.None, ModifierKeys.None);
        l.AddCommandBinding(
            Descriptors.Probe61, new ExecutedRoutedEventHandler(OpenViewer_Executed), CanExecute_, Key.None, ModifierKeys.None);
        l.AddCommandBinding(
            Descriptors.Probe62, new ExecutedRoutedEventHandler(OpenViewer_Executed), CanExecute_, Key.None, ModifierKeys.None);
        l.AddCommandBinding(
            Descriptors.Probe66, new ExecutedRoutedEventHandler(MainWindow_Executed), CanExecute_, Key.None, ModifierKeys.None);
        l.AddCommandBinding(
            Descriptors.Probe63, new ExecutedRoutedEventHandler(SketchWindow_Executed), CanExecute_, Key.None, ModifierKeys.None);
        l.AddCommandBinding(
            Descriptors.Probe64, new ExecutedRoutedEventHandler(DataWindow_Executed), CanExecute_, Key.None, ModifierKeys.None);
        l.AddCommandBinding(
            Descriptors.Probe65, new ExecutedRoutedEventHandler(ViewWindow_Executed), CanExecute_, Key.None, ModifierKeys.None);
        // The report command needs a connection and a tree that is not busy, as
        // CanExecuteConnectedIdle checks.
        l.AddCommandBinding(
            Descriptors.Probe67, new ExecutedRoutedEventHandler(Report_Executed), CanExecuteConnectedIdle, Key.None, ModifierKeys.None);
        l.AddCommandBinding(
            Descriptors.Probe68, new ExecutedRoutedEventHandler(GraphicWindow_Executed), CanExecute_, Key.None, ModifierKeys.None);
        l.AddCommandBinding(
            Descriptors.Probe69, new ExecutedRoutedEventHandler(RunTool_Executed), CanExecute_, Key.None, ModifierKeys.None);
        l.AddCommandBinding(
            Descriptors.Probe71, new ExecutedRoutedEventHandler(SelectRecord_Executed), CanExecute_, Key.None, ModifierKeys.None);
        l.AddCommandBinding(
            WindowDescriptors.OpenSource, new ExecutedRoutedEventHandler(OpenSource), CanExecute_, Key.None, ModifierKeys.None);
        // F9 cycles the visibility style of a filtered view; see CycleStyle for the order of the
        // cycle.
        l.AddCommandBinding(
            WindowDescriptors.CycleStyle, new ExecutedRoutedEventHandler(CycleStyle), CanExecute_, (Key.F9), ModifierKeys.None);
        l.AddCommandBinding(
            WindowDescriptors.TileHorizontally, new ExecutedRoutedEventHandler(TileHorizontally), CanExecute_, Key.None, ModifierKeys.None);
        l.AddCommandBinding(
            WindowDescriptors.TileVertically, new ExecutedRoutedEventHandler(TileVertically), CanExecute_, Key.None, ModifierKeys.None);
        l.AddCommandBinding(
            WindowDescriptors.Cascade, new ExecutedRoutedEventHandler(Cascade), CanExecute_, Key.None, ModifierKeys.None);
        // Ctrl+F4 closes the current view and is enabled whenever any host exists; Shift+F4 closes
        // all sources and is always enabled.
        l.AddCommandBinding(
            WindowDescriptors.CloseDocument, new ExecutedRoutedEventHandler(CloseDocument), CanExecuteView, (Key.F4), ModifierKeys.Control);
        l.AddCommandBinding(
            WindowDescriptors.CloseAll, new ExecutedRoutedEventHandler(CloseAll), CanExecute_, (Key.F4), ModifierKeys.Shift);
        l.AddCommandBinding(
            WindowDescriptors.Help, new ExecutedRoutedEventHandler(ShowHelp), CanExecute_, Key.None, ModifierKeys.None);
        l.AddCommandBinding(
            WindowDescriptors.About, new ExecutedRoutedEventHandler(ShowAbout), CanExecute_, Key.None, ModifierKeys.None);
        l.AddCommandBinding(
            WindowDescriptors.SelectPrinter, new ExecutedRoutedEventHandler(SelectPrinter), CanExecute_, Key.None, ModifierKeys.None);
        l.AddCommandBinding(
            WindowDescriptors.ResetLayout, new ExecutedRoutedEventHandler(ResetLayout), CanExecute_, Key.None, ModifierKeys.None);
        l.AddCommandBinding(
            WindowDescriptors.ShowItem, new ExecutedRoutedEventHandler(ShowSelectedItem), CanExecute_, Key.None, ModifierKeys.None);
        l.AddCommandBinding(
            WindowDescriptors.AddItems, new ExecutedRoutedEventHandler(AddSelectedItems), CanExecute_, Key.None, ModifierKeys.None);
        l.AddCommandBinding(
            WindowDescriptors.RemoveItem, new ExecutedRoutedEventHandler(RemoveSelectedItem), CanExecute_, Key.None, ModifierKeys.None);
        // CoordinateTool9 is bound apart from the other coordinate tools but behaves like them: it
        // is enabled for coordinate sources and opened through OpenTool_Executed.
        l.AddCommandBinding(
            WindowDescriptors.CoordinateTool9, new ExecutedRoutedEventHandler(OpenTool_Executed), CanExecuteCoordinates, Key.None, ModifierKeys.None);
    }
    /// <summary>
    /// Shared predicate for commands with no state requirement; it reports true on every query.
    /// </summary>
    private void CanExecute_(object s, CanExecuteRoutedEventArgs e)
    { 
        e.CanExecute = true;
    }
    private void CanExecuteConnected(object s, CanExecuteRoutedEventArgs e)
    {
        // Enabled exactly while DatabaseManager reports a live connection; used for Disconnect and
        // Synchronize.
        e.CanExecute = DatabaseManager.IsConnected();
    }
    private void CanExecuteConnectedIdle(object s, CanExecuteRoutedEventArgs e)
    {
        // The && short-circuits, so the tree's busy state is only read when a connection exists;
        // both must hold, for example connected but busy gives false.
        e.CanExecute = DatabaseManager.IsConnected() && !AppHost.GetTreeState().IsBusy();
    }
    private void CanExecuteHasDatabase(object s, CanExecuteRoutedEventArgs e)
    {
        // Tests only that a database is selected, not that it is connected; Show source, Delete
        // source and the checker variant build on this.
        e.CanExecute = DatabaseManager.HasDatabase();
    }
    private void CanExecuteHasDatabaseWithChecker(object s, CanExecuteRoutedEventArgs e)
    {
        // e.CanExecute starts false in WPF, so leaving it untouched when no database is
        // selected or there is no checker disables the command; this pattern is used by every predicate
        // below that sets the flag only on success.
        if (DatabaseManager.HasDatabase())
        { if (AppHost.CurrentDataSource?.GetChecker() != null)
        { e.CanExecute = true; } }
    }
    private void CanExecuteDisconnected(object s, CanExecuteRoutedEventArgs e)
    {
        // The exact complement of CanExecuteConnected, so Connect is offered only while
        // disconnected.
        e.CanExecute = !DatabaseManager.IsConnected();
    }
    private void CanExecuteCoordinates(object s, CanExecuteRoutedEventArgs e)
    {
        // The current source is read on every query, and a null source leaves CanExecute at its
        // default false.
        GDataSource source = AppHost.CurrentDataSource;
        if (source != null && source.IsCoordinates())
        { e.CanExecute = true; }
    }
    private void CanExecuteMeasurement(object s, CanExecuteRoutedEventArgs e)
    {
        GDataSource source = AppHost.CurrentDataSource;
        // Used for the measurement tools and accepts any source that reports polar, orthogonal or
        // levelling contents.
        if (source != null && source.IsPolarOrOrthogonalOrLevelling())
        { e.CanExecute = true; }
    }
    private void CanExecutePolar(object s, CanExecuteRoutedEventArgs e)
    {
        GDataSource source = AppHost.CurrentDataSource;
        // Accepts only a source whose contents are purely polar; combined measurement sources are
        // rejected.
        if (source != null && source.IsPolarOnly())
        { e.CanExecute = true; }
    }
    private void CanExecuteLevelling(object s, CanExecuteRoutedEventArgs e)
    {
        GDataSource source = AppHost.CurrentDataSource;
        // Accepts only a source whose contents are purely levelling.
        if (source != null && source.IsLevellingOnly())
        { e.CanExecute = true; }
    }
    private void CanExecuteListClass(object s, CanExecuteRoutedEventArgs e)
    {
        GDataSource source = AppHost.CurrentDataSource;
        // A bit test: any contents type whose ListClass bit is set passes, even when other bits
        // are set too, while a type without that bit yields zero and stays disabled.
        if (source != null && (source.GetContentsType() & GDataSource.DataContentsTypes.ListClass) != 0)
        { e.CanExecute = true; }
    }
    private void CanExecuteText(object s, CanExecuteRoutedEventArgs e)
    {
        GDataSource source = AppHost.CurrentDataSource;
        // Unlike the ListClass bit test, this is an exact equality, so a contents type combining
        // Text with any other flag does not enable the command.
        if (source != null && source.GetContentsType() == GDataSource.DataContentsTypes.Text)
        { e.CanExecute = true; }
    }
    private void CanExecuteView(object s, CanExecuteRoutedEventArgs e)
    {
        // Any host at all enables the command; CloseDocument itself acts only when that host is a
        // DataSourceView.
        if (AppHost.GetDataSourceHost() != null)
        { e.CanExecute = true; }
    }
    private void CanExecuteSave(object s, CanExecuteRoutedEventArgs e)
    { 
        // Always enabled; Save_Executed hands whatever the current source and host are, including
        // null, to the message hub.
        e.CanExecute = true;
    }
    private void CanExecuteData(object s, CanExecuteRoutedEventArgs e)
    { 
        // The explicit false covers the no-source case; with a source present, the result is
        // exactly its IsReadOnly flag.
        e.CanExecute = false;
        GDataSource source = AppHost.CurrentDataSource;
        if (source != null)
        { e.CanExecute = source.IsReadOnly(); }
    }
    private void CanExecuteData16(object s, CanExecuteRoutedEventArgs e)
    { 
        // Same pattern as CanExecuteData, but it reads IsTemporary; this predicate enables Print,
        // Print Preview and Print Settings.
        e.CanExecute = false;
        GDataSource source = AppHost.CurrentDataSource;
        if (source != null)
        { e.CanExecute = source.IsTemporary(); }
    }
    private void CanExecuteList(object s, CanExecuteRoutedEventArgs e)
    {
        GDataSource source = AppHost.CurrentDataSource;
        if (source != null)
        { if (source.IsFrozen()) { return; }
        if (source.IsUnnamed()) { return; }
        // Uses the source's own HasContentsFlag instead of the manual bit test in
        // CanExecuteListClass.
        if (source.HasContentsFlag(GDataSource.DataContentsTypes.ListClass))
        { e.CanExecute = true; } }
    }
    private void CanExecuteEditable(object s, CanExecuteRoutedEventArgs e)
    {
        GDataSource source = AppHost.CurrentDataSource;
        // A context is built on every CanExecute query just to count save formats, and WPF
        // re-queries often, so this call needs to stay cheap; zero formats (or a source that gives no
        // context, such as a report) disables Save As.
        if (source != null && (source.CreateContext(PluginLoader.LoadMode.Save)?.GetCodeGroup().GetEntries().Count ?? 0) > 0)
        { e.CanExecute = true; }
    }
    private void CanExecuteWordCreated(object s, CanExecuteRoutedEventArgs e)
    {
        GDataSource source = AppHost.CurrentDataSource;
        if (source != null)
        { if (source is DataSourceAdapter) { return; }
        // The ?? 0 turns a missing context into a count of zero. Export is enabled only when at
        // least one export format entry exists, which also means Export can rely on CreateContext
        // returning a context.
        if ((source.CreateContext(PluginLoader.LoadMode.Export)?.GetCodeGroup().GetEntries().Count ?? 0) > 0)
        { e.CanExecute = true; } }
    }
    private void CanExecuteDataSource(object s, CanExecuteRoutedEventArgs e)
    {
        GDataSource source = AppHost.CurrentDataSource;
        // The && order checks HasSelection before building the export context, so the context is
        // only created when there is a selection to export.
        if (source != null && source.HasSelection() && (source.CreateContext(PluginLoader.LoadMode.Export)?.GetCodeGroup().GetEntries().Count ?? 0) > 0)
        { e.CanExecute = true; }
    }
    private void CanExecuteCopy(object s, CanExecuteRoutedEventArgs e)
    { 
        // Copy, Copy special and Copy all are always enabled; their handlers do nothing when the
        // host is not of a supported type.
        e.CanExecute = true;
    }
    private void CanExecuteCut(object s, CanExecuteRoutedEventArgs e)
    { 
        // Always enabled; Cut_Executed does nothing for hosts that are neither a
        // DataSourceViewModel nor a DataSourceBase with an editor.
        e.CanExecute = true;
    }
    private void CanExecuteUndo(object s, CanExecuteRoutedEventArgs e)
    {
        // A null source makes ?. yield null, and ?? false turns that into a disabled command.
        if (AppHost.CurrentDataSource?.IsAvailable() ?? false)
        { e.CanExecute = true; }
    }
    private void CanExecuteRedo(object s, CanExecuteRoutedEventArgs e)
    {
        // Redo uses IsReady where Undo uses IsAvailable; each predicate mirrors the test in its
        // own handler.
        if (AppHost.CurrentDataSource?.IsReady() ?? false)
        { e.CanExecute = true; }
    }
    private void Undo_Executed(object s, RoutedEventArgs e)
    {
        // Every handler that calls OnExecutedCommand does so before acting, so the host is
        // notified even when the handler then finds nothing to do.
        AppHost.OnExecutedCommand(s, e);
        GDataSource source = AppHost.CurrentDataSource;
        if (source != null)
        {
            // A text editor source uses its own undo whatever IsAvailable says; any other source
            // undoes through its owner, and only when IsAvailable holds again at execution.
            TextEditorDataSource editor = source as TextEditorDataSource;
            if (editor != null) { editor.Undo3(); }
            else if (source.IsAvailable())
            { source.GetOwner().UndoAll(); }
        }
        // Handled is set even when no undo happened, so the command does not route further up the
        // element tree.
        e.Handled = true;
    }
    private void Redo_Executed(object s, RoutedEventArgs e)
    {
        AppHost.OnExecutedCommand(s, e);
        GDataSource source = AppHost.CurrentDataSource;
        if (source != null)
        {
            TextEditorDataSource editor = source as TextEditorDataSource;
            // Mirrors Undo: text editors redo directly, and other sources redo through their owner
            // only when IsReady holds.
            if (editor != null) { editor.Redo3(); }
            else if (source.IsReady())
            { source.GetOwner().RedoAll(); }
        }
        e.Handled = true;
    }
    private void Delete_Executed(object s, RoutedEventArgs e)
    {
        AppHost.OnExecutedCommand(s, e);
        // A DataSourceViewModel host is served first and returns. The DataSourceBase branch
        // therefore only runs for hosts that are not view models; Cut, Copy and Paste follow the
        // same order.
        DataSourceViewModel viewModel = AppHost.GetDataSourceHost() as DataSourceViewModel;
        if (viewModel != null)
        {
            // View models delete through ApplyChange with the Delete action, not through the
            // viewer.
            viewModel.ApplyChange(ClipboardHelper.ClipboardAction.Delete);
            return;
        }
        DataSourceBase dataSource = AppHost.GetDataSourceHost() as DataSourceBase;
        // GetEditor may return null, and ?. then makes Delete a no-op, as it is for hosts of any
        // other type.
        if (dataSource != null)
        { dataSource.GetEditor()?.Delete(); }
    }
    private void Cut_Executed(object s, RoutedEventArgs e)
    {
        AppHost.OnExecutedCommand(s, e);
        DataSourceViewModel viewModel = AppHost.GetDataSourceHost() as DataSourceViewModel;
        if (viewModel != null)
        {
            // View models cut through the viewer's DeleteOrSelectItem with the Cut action, which
            // differs from the editor path below.
            viewModel.viewer.DeleteOrSelectItem(ClipboardHelper.ClipboardAction.Cut);
            return;
        }
        DataSourceBase dataSource = AppHost.GetDataSourceHost() as DataSourceBase;
        if (dataSource != null)
        { dataSource.GetEditor()?.Cut(); }
    }
    private void Copy_Executed(object s, RoutedEventArgs e)
    {
        AppHost.OnExecutedCommand(s, e);
        DataSourceViewModel viewModel = AppHost.GetDataSourceHost() as DataSourceViewModel;
        if (viewModel != null)
        {
            // Copy passes the default clipboard operation, while cut goes through viewer.DeleteOrSelectItem
            // and delete through ApplyChange; each action takes a different entry point on the
            // view model.
            viewModel.viewer.CopySelection(default(ClipboardHelper.ClipboardOperation));
            return;
        }
        DataSourceBase dataSource = AppHost.GetDataSourceHost() as DataSourceBase;
        // A DataSourceBase without an editor copies nothing, because of the ?. call.
        if (dataSource != null)
        { dataSource.GetEditor()?.Copy(); }
    }
    private void CopySpecial_Executed(object s, RoutedEventArgs e)
    {
        AppHost.OnExecutedCommand(s, e);
        // Copy special exists only on DataSourceBase hosts; a view-model host does nothing here,
        // although the command is always enabled.
        DataSourceBase dataSource = AppHost.GetDataSourceHost() as DataSourceBase;
        if (dataSource != null)
        { dataSource.CopySpecial(); }
    }
    private void CopyAll_Executed(object s, RoutedEventArgs e)
    {
        AppHost.OnExecutedCommand(s, e);
        // Like Copy special, Copy all is only served for DataSourceBase hosts.
        DataSourceBase dataSource = AppHost.GetDataSourceHost() as DataSourceBase;
        if (dataSource != null)
        { dataSource.CopyAll(); }
    }
    private void Paste_Executed(object s, RoutedEventArgs e)
    {
        AppHost.OnExecutedCommand(s, e);
        DataSourceViewModel viewModel = AppHost.GetDataSourceHost() as DataSourceViewModel;
        if (viewModel != null)
        {
            // View models paste through the viewer; the editor branch below is reached only for
            // other hosts.
            viewModel.viewer.PasteSelection();
            return;
        }
        DataSourceBase dataSource = AppHost.GetDataSourceHost() as DataSourceBase;
        if (dataSource != null)
        { dataSource.GetEditor()?.Paste(); }
    }
    private void Reset_Executed(object s, RoutedEventArgs e)
    {
        AppHost.OnExecutedCommand(s, e);
        // The host is fetched twice, once for the type test and once for the call, so both calls
        // must return the same controller for Reset to reach it.
        if (AppHost.GetDataSourceHost() is DataSourceController)
        { AppHost.GetDataSourceHost().Reset(); }
    }
    private void PointEntry_Executed(object s, RoutedEventArgs e)
    {
        AppHost.OnExecutedCommand(s, e);
        // A null source ends the command silently, even though the ListClass predicate would
        // normally have kept it disabled.
        GDataSource source = AppHost.CurrentDataSource;
        if (source == null) { return; }
        ComponentBase window = null;
        // Exact contents types pick the window: Coords opens PointEditDialog, Polar opens
        // PointEntryPage and Orthogonal opens ElementEditorPage. Any other type leaves window
        // null, so nothing opens.
        if (source.GetContentsType() == GDataSource.DataContentsTypes.Coords)
        { window = new PointEditDialog(); }
        else if (source.GetContentsType() == GDataSource.DataContentsTypes.Polar)
        { window = new PointEntryPage(); }
        else if (source.GetContentsType() == GDataSource.DataContentsTypes.Orthogonal)
        { window = new ElementEditorPage(); }
        // Windows here are shown modeless, so the handler returns at once and the window runs
        // alongside the main view.
        if (window != null)
        { window.Show(); }
    }
    public void Project_Executed(object s, RoutedEventArgs e)
    {
        AppHost.OnExecutedCommand(s, e);
        GDataSource source = AppHost.CurrentDataSource;
        if (source == null) { return; }
        ComponentBase window = null;
        // Coords is tested by equality first; any other source carrying a MeasClass contents flag
        // opens ProjectPanel, and the rest open nothing.
        if (source.GetContentsType() == GDataSource.DataContentsTypes.Coords)
        { window = new ProjectWindow(); }
        else if (source.HasContents(GDataSource.DataContentsTypes.MeasClass))
        { window = new ProjectPanel(); }
        if (window != null)
        { window.Show(); }
    }
    private void PointSettings_Executed(object s, RoutedEventArgs e)
    {
        AppHost.OnExecutedCommand(s, e);
        GDataSource source = AppHost.CurrentDataSource;
        if (source == null) { return; }
        ComponentBase window = null;
        // Order matters: Coords equality first, then any MeasClass contents, then an exact Report
        // type, so a source matching an earlier test never reaches a later one.
        if (source.GetContentsType() == GDataSource.DataContentsTypes.Coords)
        { window = new PointSettingsWindow(); }
        else if (source.HasContents(GDataSource.DataContentsTypes.MeasClass))
        { window = new PointIdDialog(); }
        else if (source.GetContentsType() == GDataSource.DataContentsTypes.Report)
        { window = new ReportSettingsWindow(); }
        if (window != null)
        { window.Show(); }
    }
    private void Connect_Executed(object s, RoutedEventArgs e)
    {
        AppHost.OnExecutedCommand(s, e);
        // Connect is only offered while disconnected; the manager does the whole connection work.
        DatabaseManager.Connect();
    }
    private void Disconnect_Executed(object s, RoutedEventArgs e)
    {
        AppHost.OnExecutedCommand(s, e);
        DatabaseManager.Disconnect();
    }
    private void EnsureConnected_Executed(object s, RoutedEventArgs e)
    {
        AppHost.OnExecutedCommand(s, e);
        DatabaseManager.EnsureConnected();
    }
    private void OpenDatabaseSource_Executed(object s, RoutedEventArgs e)
    {
        AppHost.OnExecutedCommand(s, e);
        // OpenSource with null returns the chosen database source, and only a non-null result is
        // handed to DocumentManager to open.
        GDataSource source = DatabaseManager.OpenSource(null);
        if (source != null)
        { DocumentManager.Open(source, null); }
    }
    private void DeleteSource_Executed(object s, RoutedEventArgs e)
    {
        AppHost.OnExecutedCommand(s, e);
        // The current source is passed as is; the enabling predicate checks only for a database,
        // so this may be null.
        DatabaseManager.DeleteSource(AppHost.CurrentDataSource);
    }
    private void AddSource_Executed(object s, RoutedEventArgs e)
    {
        AppHost.OnExecutedCommand(s, e);
        // Add and Remove are enabled only when the current source has a checker, so the manager
        // receives a non-null source when the command runs as enabled.
        DatabaseManager.AddSource(AppHost.CurrentDataSource);
    }
    private void RemoveSource_Executed(object s, RoutedEventArgs e)
    {
        AppHost.OnExecutedCommand(s, e);
        DatabaseManager.RemoveSource(AppHost.CurrentDataSource);
    }
    private void ShowSource_Executed(object s, RoutedEventArgs e)
    {
        AppHost.OnExecutedCommand(s, e);
        // Opens the manager's source window for the current source.
        DatabaseManager.ShowSourceWindow(AppHost.CurrentDataSource);
    }
    private void DatabaseSettings_Executed(object s, RoutedEventArgs e)
    {
        AppHost.OnExecutedCommand(s, e);
        // The configuration page is modal, so this handler returns only after it closes.
        new ConfigPage().ShowDialog();
    }
    private void Synchronize_Executed(object s, RoutedEventArgs e)
    {
        AppHost.OnExecutedCommand(s, e);
        // The connection is checked again at execution, so a connection lost between query and run
        // leaves the project untouched.
        if (DatabaseManager.IsConnected())
        { DatabaseManager.GetProjectManager().ChangeDatabase(); }
    }
    private void ToggleReportManager_Executed(object s, RoutedEventArgs e)
    {
        AppHost.OnExecutedCommand(s, e);
        // Passes the negation of the current state: an open report manager is closed and a closed
        // one is opened.
        ReportManager.ShowReportManager(!ReportManager.IsReportManagerOpen());
    }
    private void OpenReport_Executed(object s, RoutedEventArgs e)
    {
        AppHost.OnExecutedCommand(s, e);
        // Opens a report with no argument and a default ChangeArgs2, leaving the choice to
        // ReportManager.
        ReportManager.OpenReport(null, default(ChangeArgs2));
    }
    private void New_Executed(object s, RoutedEventArgs e)
    {
        AppHost.OnExecutedCommand(s, e);
        // The dialog is modal; a ContentsType of zero after it closes means nothing was chosen,
        // and no source is created.
        ContentsSelectionWindow dialog = new ContentsSelectionWindow();
        dialog.ShowDialog();
        if (dialog.ContentsType != 0)
        {
            // Flags start empty and gain only UpdateTimeStamp when the dialog's static auto-update
            // box was checked.
            GDataSource.CreationFlags flags = 0;
            // The create flag follows the dialog's static automatic-update setting.
            if (ContentsSelectionWindow.g_AutoUpdateChecked)
            { flags |= GDataSource.CreationFlags.UpdateTimeStamp; }
            // The new source belongs to the active document; the coordinate steps below act on it
            // afterwards.
            GDataSource source = AppHost.GetActiveDocument().CreateDataSource(dialog.ContentsType, flags);
            if (dialog.IsCoordsMode)
            {
                (source as CacheableSource)?.ApplyCoordinateMode(true);
                DocumentManager.ClearCoordinates(source);
            }
        }
    }
    private void Open_Executed(object s, RoutedEventArgs e)
    {
        // The whole open sequence sits in one try, so a failure at any step, including mid-loop
        // over files, is logged and the remaining files are not opened.
        try
        {
            AppHost.OnExecutedCommand(s, e);
            FileOpenTool tool = new FileOpenTool(DialogBase.DialogKind.DataFile);
            // The dialog starts in the folder remembered from the previous open, which the loop
            // below updates.
            tool.SetInitialDirectory(AppHost.GetUserSettings().GetFileSettings().LastOpenFolder);
            tool.SetTitle(ResourceStrings.ResourceText066());
            tool.SetMultiselect(true);
            tool.SetShowReadOnly(true);
            // The shared unknown-format object gets the last used format as its group name before
            // the dialog reads it; the filter index later indexes the same object's entries.
            GDataSource.GetUnknownFormat().SetGroupName(AppHost.GetUserSettings().GetFileSettings().LastFormat);
            if (tool.ShowOpenDialog(GDataSource.GetUnknownFormat(), null))
            {
                ArchiveEntry entry = null;
                // A negative filter index means no format was picked, and every file is opened
                // with a null entry.
                if (tool.GetFilterIndex() >= 0)
                {
                    // The filter index maps straight to the entries list; an entry that is not an
                    // ArchiveEntry becomes null through the as-cast.
                    entry = GDataSource.GetUnknownFormat().GetEntries()[tool.GetFilterIndex()] as ArchiveEntry;
                    if (entry != null)
                    {
                        // The chosen format is remembered before the Ignored test, so even an
                        // ignored filter becomes the next LastFormat.
                        AppHost.GetUserSettings().GetFileSettings().LastFormat = entry.GetContent();
                        // A filter flagged Ignored is dropped, and the files are opened with no
                        // explicit entry.
                        if ((entry.GetFlags() & FieldDescriptor.ColumnFlags.Ignored) != 0)
                        { entry = null; }
                        else
                        {
                            entry.SetContent(GDataSource.GetUnknownFormat().GetEntries()[tool.GetFilterIndex()].GetContent());
                            // A format that needs setup shows the export dialog and returns. No
                            // file is opened and the settings change is not signalled, although
                            // LastFormat was already updated above.
                            if ((entry.GetFlags() & FieldDescriptor.ColumnFlags.RequiresSetup) != 0)
                            {
                                new ExportDialog().ShowDialog();
                                return;
                            }
                        }
                    }
                }
                foreach (string fileName in tool.GetFileNames())
                {
                    // Each file gets a fresh DataKey, and the read-only checkbox adds the ReadOnly
                    // access setting to that key.
                    DataKey key = new DataKey();
                    if (tool.GetReadOnlyChecked())
                    { key.SetSettings(key.GetSettings() | FileAccessHelper.AccessSettings.ReadOnly); }
                    GPathName path = new GPathName(fileName);
                    // LastOpenFolder is overwritten for each file, so after a multi-file open the
                    // last file's folder is the one remembered.
                    AppHost.GetUserSettings().GetFileSettings().LastOpenFolder = path.GetDirectory();
                    AppHost.GetMessageHub().GetOrCreateDataSource(path, entry, key, null);
                }
                // Subscribers are told once, after every file has been handed to the hub, that the
                // file settings changed.
                SettingsManager.GetChangeTracker().NotifyChanged(AppHost.GetUserSettings().GetFileSettings(), null);
            }
        }
        catch (Exception ex)
        {
            // The exception is logged with a looked-up message and not rethrown, so a failed open
            // leaves the window running.
            Logger.Log(CacheDecoder.LookupString(1405975994), ex, Logger.LogOptions.None);
        }
    }
    private void Save_Executed(object s, RoutedEventArgs e)
    {
        AppHost.OnExecutedCommand(s, e);
        // The hub receives both the current source and the host, either of which may be null
        // because Save is always enabled.
        AppHost.GetMessageHub().TrySaveDataSource(AppHost.CurrentDataSource, AppHost.GetDataSourceHost());
    }
    private void SaveAs_Executed(object s, RoutedEventArgs e)
    {
        AppHost.OnExecutedCommand(s, e);
        // Save As goes through WriteDataSource; the Shift+F2 predicate makes sure a save format
        // exists first.
        AppHost.GetMessageHub().WriteDataSource(AppHost.CurrentDataSource, AppHost.GetDataSourceHost());
    }
    private void CoordinateList_Executed(object s, RoutedEventArgs e)
    {
        AppHost.OnExecutedCommand(s, e);
        // Null asks for a coordinate list that is tied to no particular source.
        AppHost.GetMessageHub().OpenCoordinateList(null);
    }
    private void CoordinateListForSource_Executed(object s, RoutedEventArgs e)
    {
        AppHost.OnExecutedCommand(s, e);
        // With no host the ?. passes null, which gives the same result as the plain coordinate
        // list command.
        AppHost.GetMessageHub().OpenCoordinateList(AppHost.GetDataSourceHost()?.GetDataSource());
    }
    private void PolarList_Executed(object s, RoutedEventArgs e)
    {
        AppHost.OnExecutedCommand(s, e);
        AppHost.GetMessageHub().OpenPolarList(null);
    }
    private void PolarListForSource_Executed(object s, RoutedEventArgs e)
    {
        AppHost.OnExecutedCommand(s, e);
        AppHost.GetMessageHub().OpenPolarList(AppHost.GetDataSourceHost()?.GetDataSource());
    }
    private void LevellingList_Executed(object s, RoutedEventArgs e)
    {
        AppHost.OnExecutedCommand(s, e);
        AppHost.GetMessageHub().OpenLevellingList(null);
    }
    private void LevellingListForSource_Executed(object s, RoutedEventArgs e)
    {
        AppHost.OnExecutedCommand(s, e);
        AppHost.GetMessageHub().OpenLevellingList(AppHost.GetDataSourceHost()?.GetDataSource());
    }
    private void Export(ContentBox content)
    {
        // Shared by all three export commands; the content argument only adds bits to the export
        // document's container and the dialog title.
        IDataSourceAccessor accessor = AppHost.GetDataSourceHost();
        if (accessor != null)
        {
            GDataSource source = accessor.GetDataSource();
            SaveDialogHandler dialog = new SaveDialogHandler(DialogBase.DialogKind.ExportDataFile);
            // An unnamed source gets a short name inside the last open folder; otherwise its own file
            // name and folder are used. Both branches test IsUnnamed separately and must stay in
            // step.
            if (source.IsUnnamed())
            { dialog.SetFileName(AppHost.GetUserSettings().GetFileSettings().LastOpenFolder.Combine(new PathSegment(source.FormatName(GDataSource.IdentFlags.FileNameOnly)))); }
            else
            { dialog.SetFileName(source.GetPath().GetFileName()); }
            if (!source.IsUnnamed())
            { dialog.SetInitialDirectory(source.GetPath().GetDirectory()); }
            // The context is used without a null check; the export predicates enable these
            // commands only when CreateContext(Export) yields a context with at least one entry.
            ContentDocument document = accessor.GetDataSource().CreateContext(PluginLoader.LoadMode.Export);
            document.SetDataSource(source);
            document.SetAccessor(AppHost.GetDataSourceHost());
            // Content bits are ORed into the existing container; default(ContentBox) adds none, so
            // the whole source is exported.
            document.SetContainer(document.GetContainer() | content);
            // A view-model host supplies its selection model as resolver, so the export document
            // can see what is selected; other hosts export without it.
            if (accessor is DataSourceViewModel viewModel)
            { document.SetResolver(viewModel.GetSelectionModel()); }
            // The document's own title is preferred, and the generic export title is used only
            // when the document has none.
            if (document.GetTitle() == null)
            { dialog.SetTitle(Strings.ExportTitle()); }
            else
            { dialog.SetTitle(document.GetTitle()); }
            // The selection suffix is appended to whichever title was chosen, so a selection
            // export shows the base title followed by Strings.SelectionSuffix().
            if ((content & ContentBox.Selection) != 0)
            { dialog.SetTitle(dialog.GetTitle() + Strings.SelectionSuffix()); }
            // If the dialog is cancelled, nothing is written back: the source, its config and
            // LastExportFolder all stay unchanged.
            if (dialog.SaveFile(document))
            {
                // The path is set before ReadDocument so that the source reads a document that
                // already knows its target file; the folder of that path is remembered last.
                document.SetPath(dialog.GetFileName());
                document.SetSelectedName(document.ToPlainView().GetContent());
                source.ReadDocument(document);
                accessor.GetDataSource().SetConfig(document);
                AppHost.GetUserSettings().GetFileSettings().LastExportFolder = document.GetPath().GetDirectory();
            }
        }
    }
    private void Export_Executed(object s, RoutedEventArgs e)
    {
        AppHost.OnExecutedCommand(s, e);
        IDataSourceAccessor accessor = AppHost.GetDataSourceHost();
        if (accessor != null)
        {
            GDataSource source = accessor.GetDataSource();
            ContentBox content = default(ContentBox);
            // The source's own selection decides the scope: with a selection, Ctrl+E behaves like
            // Export selection, and without one it behaves like Export all.
            if (source.HasSelection())
            { content = ContentBox.Selection; }
            Export(content);
        }
    }
    private void ExportAll_Executed(object s, RoutedEventArgs e)
    {
        AppHost.OnExecutedCommand(s, e);
        // Always exports the whole source, even when a selection exists.
        Export(default(ContentBox));
    }
    private void ExportSelection_Executed(object s, RoutedEventArgs e)
    {
        AppHost.OnExecutedCommand(s, e);
        // Always passes Selection, which the predicate permits only while the source has a
        // selection.
        Export(ContentBox.Selection);
    }
    private void Check_Executed(object s, RoutedEventArgs e)
    {
        AppHost.OnExecutedCommand(s, e);
        IDataSourceAccessor accessor = AppHost.GetDataSourceHost();
        if (accessor != null)
        {
            // A null host skips everything; the source is taken from the host, not from
            // AppHost.CurrentDataSource.
            GDataSource source = accessor.GetDataSource();
            ComponentBase dialog = null;
            // Coordinate sources get DataSourceEditor2 and measurement sources get
            // ObservationDataPage; any other source opens nothing.
            if (source.IsCoordinates())
            { dialog = new DataSourceEditor2(source); }
            else if (source.IsPolarOrOrthogonalOrLevelling())
            { dialog = new ObservationDataPage(source); }
            if (dialog != null)
            { dialog.ShowDialog(); }
        }
    }
    private void ToggleCodeTable_Executed(object s, RoutedEventArgs e)
    {
        AppHost.OnExecutedCommand(s, e);
        // The code table's active state is flipped and CodeTableChanged is raised afterwards, so
        // listeners see the new state.
        CodeTableRegistry.GetCodeTable().SetActive(!CodeTableRegistry.GetCodeTable().IsActive());
        EventBus.Raise(NotificationKind.CodeTableChanged, null);
    }
    private void Properties_Executed(object s, RoutedEventArgs e)
    {
        AppHost.OnExecutedCommand(s, e);
        // Properties on Alt+A is always enabled; the hub decides what to show.
        AppHost.GetMessageHub().ShowProperties();
    }
    private void Settings_Executed(object s, RoutedEventArgs e)
    {
        AppHost.OnExecutedCommand(s, e);
        // The settings dialog opens on its default page and is modal.
        ConnectedView view = new ConnectedView();
        view.ShowDialog();
    }
    private void AcceptFilter_Executed(object s, RoutedEventArgs e)
    {
        AppHost.OnExecutedCommand(s, e);
        // With no source the command ends silently; a source that is not a HiddenFilterDataSource
        // is logged instead.
        if (AppHost.CurrentDataSource == null) { return; }
        HiddenFilterDataSource filter = AppHost.CurrentDataSource as HiddenFilterDataSource;
        if (filter == null)
        {
            Logger.Log(CacheDecoder.LookupString(1405975959), AppHost.CurrentDataSource, null, Logger.LogOptions.None);
            return;
        }
        // The filter accepts with the active host passed along.
        filter.Accepts(AppHost.GetDataSourceHost());
    }
    private void PrintSettings_Executed(object s, RoutedEventArgs e)
    {
        AppHost.OnExecutedCommand(s, e);
        if (AppHost.CurrentDataSource == null) { return; }
        // Coordinates come first, then measurement contents, then reports; each branch shows its
        // own modal settings window and returns.
        if (AppHost.CurrentDataSource.IsCoordinates())
        {
            new PrinterSettingsPage(AppHost.GetDataSourceHost()).ShowDialog();
            return;
        }
        if (AppHost.CurrentDataSource.IsPolarOrOrthogonalOrLevelling())
        {
            new PrintSettingsWindow(AppHost.GetDataSourceHost()).ShowDialog();
            return;
        }
        if (AppHost.CurrentDataSource.IsReport())
        {
            new PrintSettingsPage(AppHost.GetDataSourceHost()).ShowDialog();
            return;
        }
        // Only a source that matches none of the three kinds reaches this log call.
        Logger.Log(CacheDecoder.LookupString(1405976009), AppHost.CurrentDataSource, null, Logger.LogOptions.None);
    }
    private void PrintPreview_Executed(object s, RoutedEventArgs e)
    {
        AppHost.OnExecutedCommand(s, e);
        // The host is passed only if it is a DataSourceView; for any other host the cast yields
        // null, and that null is what PrintService receives.
        PrintService.PrintWithPreview(AppHost.GetDataSourceHost() as DataSourceView, null);
    }
    private void Print_Executed(object s, RoutedEventArgs e)
    {
        AppHost.OnExecutedCommand(s, e);
        // Print shows the print dialog, with the same host cast as Print Preview.
        PrintService.ShowPrintDialog(AppHost.GetDataSourceHost() as DataSourceView, null, null);
    }
    private void Exit_Executed(object s, RoutedEventArgs e)
    {
        // Exit does not call OnExecutedCommand; it only asks the main window to close.
        AppHost.GetMainWindow().Close();
    }
    private void RecentFiles_Executed(object s, RoutedEventArgs e)
    {
        AppHost.OnExecutedCommand(s, e);
        // The recent files page is modal.
        RecentFilesPage page = new RecentFilesPage();
        page.ShowDialog();
    }
    private void SettingsPage4_Executed(object s, RoutedEventArgs e)
    {
        AppHost.OnExecutedCommand(s, e);
        ConnectedView view = new ConnectedView();
        // The page is selected before ShowDialog so that the dialog opens on it;
        // SettingsPage11_Executed does the same with another page.
        view.SelectPage(ConnectedView.ControlIds.PageGroup400Tab4);
        view.ShowDialog();
    }
    private void CodeTable_Executed(object s, RoutedEventArgs e)
    {
        AppHost.OnExecutedCommand(s, e);
        // Three outcomes: an active table is deactivated, an inactive table with entries is
        // activated, and an empty table opens the settings dialog on its code table page. Unlike
        // ToggleCodeTable_Executed, this handler raises no CodeTableChanged event.
        if (CodeTableRegistry.GetCodeTable().IsActive())
        {
            CodeTableRegistry.GetCodeTable().SetActive(false);
            return;
        }
        if (CodeTableRegistry.GetCodeTable().HasEntries())
        {
            CodeTableRegistry.GetCodeTable().SetActive(true);
            return;
        }
        ConnectedView view = new ConnectedView();
        view.SelectPage(ConnectedView.ControlIds.PageGroup700Tab7);
        view.ShowDialog();
    }
    private void SettingsPage11_Executed(object s, RoutedEventArgs e)
    {
        AppHost.OnExecutedCommand(s, e);
        ConnectedView view = new ConnectedView();
        view.SelectPage(ConnectedView.ControlIds.PageGroup1100Tab11);
        view.ShowDialog();
    }
    private void MeasurementLayer_Executed(object s, RoutedEventArgs e)
    {
        AppHost.OnExecutedCommand(s, e);
        // Only view-model hosts can build the measurement layer; any other host makes the command
        // a no-op.
        DataSourceViewModel viewModel = AppHost.GetDataSourceHost() as DataSourceViewModel;
        if (viewModel != null)
        { viewModel.BuildMeasurementLayer(); }
    }
    private void ExportTable_Executed(object s, RoutedEventArgs e)
    {
        AppHost.OnExecutedCommand(s, e);
        // The host type only gates the export; the exporter itself is given the current data
        // source, not the host.
        if (AppHost.GetDataSourceHost() is OrderedTableView)
        {
            TableExporter exporter = new TableExporter();
            exporter.SetSource(AppHost.CurrentDataSource);
            exporter.Run();
        }
    }
    private void EditMeasurement_Executed(object s, RoutedEventArgs e)
    {
        AppHost.OnExecutedCommand(s, e);
        // A null host skips everything, but each branch below then reads AppHost.CurrentDataSource
        // directly.
        if (AppHost.GetDataSourceHost() != null)
        {
            // Coordinate sources are handled first and return; the else-if chain below covers
            // polar, orthogonal and levelling sources in that order.
            if (AppHost.CurrentDataSource.IsCoordinates())
            {
                PointEditor editor = new PointEditor();
                editor.SetDataSource(AppHost.CurrentDataSource);
                editor.Show();
                return;
            }
            if (AppHost.CurrentDataSource.IsPolarOnly())
            {
                PolarMeasurementDialog polarDialog = new PolarMeasurementDialog();
                // The polar, orthogonal and levelling dialogs each need the host to be a
                // CollectionDocument; for any other host nothing opens.
                CollectionDocument document = AppHost.GetDataSourceHost() as CollectionDocument;
                if (document != null)
                {
                    polarDialog.Storage = document;
                    polarDialog.SetDataSource(AppHost.CurrentDataSource);
                    polarDialog.Show();
                }
            }
            else if (AppHost.CurrentDataSource.IsOrthogonalOnly())
            {
                OrthogonalEditDialog orthogonalDialog = new OrthogonalEditDialog();
                CollectionDocument document = AppHost.GetDataSourceHost() as CollectionDocument;
                if (document != null)
                {
                    orthogonalDialog.Document = document;
                    // The orthogonal dialog is given the document and the default mode, but not
                    // the data source.
                    orthogonalDialog.SetMode(default(OrthogonalEditDialog.OrthogonalMode));
                    orthogonalDialog.Show();
                }
            }
            else if (AppHost.CurrentDataSource.IsLevellingOnly())
            {
                LevellingWindow levellingWindow = new LevellingWindow();
                CollectionDocument document = AppHost.GetDataSourceHost() as CollectionDocument;
                if (document != null)
                {
                    levellingWindow.SearchDocument = document;
                    levellingWindow.SetDataSource(AppHost.CurrentDataSource);
                    // The levelling window gets the document, the source and the default mode
                    // before it is shown.
                    levellingWindow.SetMode(default(LevellingWindow.LevellingMode));
                    levellingWindow.Show();
                }
            }
        }
    }
    private void RefreshView_Executed(object s, RoutedEventArgs e)
    {
        AppHost.OnExecutedCommand(s, e);
        DataSourceViewModel viewModel = AppHost.GetDataSourceHost() as DataSourceViewModel;
        // Enter refreshes only view-model hosts and does nothing for any other host.
        if (viewModel != null)
        { viewModel.RefreshView(); }
    }
    private void ReloadStore_Executed(object s, RoutedEventArgs e)
    {
        // Reload does not call OnExecutedCommand; the whole data store is refreshed in Full mode.
        AppHost.GetDataStore().Reload(GDataSource.RefreshMode.Full);
    }
    private void GeometryCommand_Executed(object s, ExecutedRoutedEventArgs e)
    {
        AppHost.OnExecutedCommand(s, e);
        // The when filter runs before the stack unwinds. When AppState.DisabledFeatures.Enabled is
        // true, the exception is not caught here and propagates out of the handler; otherwise it
        // is logged and the command ends. The window handlers below use the same filter.
        try
        {
            GeometryCommandParser parser = new GeometryCommandParser();
            // The parser works on the current source; the predicate admits only a pure Text
            // source.
            parser.SetDataSource(AppHost.CurrentDataSource);
            parser.TryProcess(new KeyBinding2());
        }
        catch (Exception ex) when (!AppState.DisabledFeatures.Enabled)
        {
            Logger.Log(CacheDecoder.LookupString(1405975840) + LocalizedStrings.ResourceString110(), this, ex, Logger.LogOptions.None);
        }
    }
    private void OpenTool_Executed(object s, ExecutedRoutedEventArgs e)
    {
        AppHost.OnExecutedCommand(s, e);
        // Commands that are not Descriptor instances are ignored, since only a Descriptor carries
        // the window type.
        Descriptor command = e.Command as Descriptor;
        if (command == null) { return; }
        try
        {
            // Activator needs a public parameterless constructor. If the type is not a
            // ComponentBase, the as-cast yields null and Show throws. Both failures land in the
            // catch below and are logged with the type name.
            ComponentBase window = Activator.CreateInstance(command.GetWindowType()) as ComponentBase;
            // The polar measurement tool gets the list and its store as Edit measurement gives them.
            if (window is PolarMeasurementDialog polarDialog && AppHost.GetDataSourceHost() is CollectionDocument document && AppHost.CurrentDataSource.IsPolarOnly())
            {
                polarDialog.Storage = document;
                polarDialog.SetDataSource(AppHost.CurrentDataSource);
            }
            // Tool windows open modeless; the polar setup above is the only per-type preparation.
            window.Show();
        }
        catch (Exception ex)
        {
            Logger.Log(CacheDecoder.LookupString(1405975861) + command.GetWindowType().ToString(), ex, Logger.LogOptions.None);
        }
    }
    private void OpenViewer_Executed(object s, ExecutedRoutedEventArgs e)
    {
        AppHost.OnExecutedCommand(s, e);
        Descriptor command = e.Command as Descriptor;
        if (command == null) { return; }
        // Probe60 is matched by reference and toggles the viewer: if it is open it is hidden,
        // otherwise it is shown. The other viewer commands create and show a new window of their
        // Descriptor's type.
        if (ReferenceEquals(command, Descriptors.Probe60))
        {
            if (ViewerCommands.IsViewerOpen())
            {
                ViewerCommands.ShowViewer(false);
                return;
            }
            ViewerCommands.ShowViewer(true);
            return;
        }
        (Activator.CreateInstance(command.GetWindowType()) as ComponentBase).Show();
    }
    private void Report_Executed(object s, ExecutedRoutedEventArgs e)
    {
        AppHost.OnExecutedCommand(s, e);
        try
        {
            // The database check here duplicates part of the enabling predicate, so the
            // error message is reached only if the state changes between query and execution.
            if (!DatabaseManager.HasDatabase())
            {
                // The error is shown only when no database is selected at execution time, and the
                // report is then not built.
                AppHost.ShowErrorMessage(default(LogLevel3), MessageResources2.NoDatabaseText(), null, null, default(MessageOptions));
                return;
            }
            // The device query task is registered before the report is constructed, so it exists
            // by the time Prepare runs.
            Registrar.GetOrCreate(typeof(DeviceQueryTask));
            ReportData report = new ReportData(DatabaseManager.GetProjectManager());
            // The report is registered only when Prepare returns true; a false result drops it
            // without a message.
            if (report.Prepare())
            { ElementRegistry.Register(report); }
        }
        catch (Exception ex) when (!AppState.DisabledFeatures.Enabled)
        {
            Logger.Log(string.Concat(CacheDecoder.LookupString(1405975908), LocalizedStrings.ResourceString110()), this, ex, Logger.LogOptions.None);
        }
    }
    private void GraphicWindow_Executed(object s, ExecutedRoutedEventArgs e)
    {
        AppHost.OnExecutedCommand(s, e);
        try
        {
            // Each run registers a new graphic window; nothing here checks whether one already
            // exists.
            ElementRegistry.Register(new GraphicWindow(null));
        }
        catch (Exception ex) when (!AppState.DisabledFeatures.Enabled)
        {
            Logger.Log(CacheDecoder.LookupString(1405975929) + LocalizedStrings.ResourceString117(), this, ex, Logger.LogOptions.None);
        }
    }
    private void MainWindow_Executed(object s, ExecutedRoutedEventArgs e)
    {
        AppHost.OnExecutedCommand(s, e);
        try
        {
            // A main window is created only when the registry finds no element under the looked-up
            // name, so a second run does nothing while that element is registered. The value
            // returned by Register is passed on to AppendConnectionInfo.
            if (ElementRegistry.FindByName(CacheDecoder.LookupString(1405705573)) == null)
            { DatabaseManager.AppendConnectionInfo(ElementRegistry.Register(new MainWindow(null))); }
        }
        catch (Exception ex) when (!AppState.DisabledFeatures.Enabled)
        {
            Logger.Log(CacheDecoder.LookupString(1405975886) + LocalizedStrings.ResourceString117(), this, ex, Logger.LogOptions.None);
        }
    }
    private void DataWindow_Executed(object s, ExecutedRoutedEventArgs e)
    {
        AppHost.OnExecutedCommand(s, e);
        try
        {
            // Each run registers a new data window; the data, sketch and view window handlers all
            // follow this pattern.
            ElementRegistry.Register(new DataWindow(null));
        }
        catch (Exception ex) when (!AppState.DisabledFeatures.Enabled)
        {
            Logger.Log(CacheDecoder.LookupString(1405975875) + LocalizedStrings.ResourceString117(), this, ex, Logger.LogOptions.None);
        }
    }
    private void SketchWindow_Executed(object s, ExecutedRoutedEventArgs e)
    {
        AppHost.OnExecutedCommand(s, e);
        try
        {
            // The sketch command registers a HostWindow, built with two null arguments.
            ElementRegistry.Register(new HostWindow(null, null));
        }
        catch (Exception ex) when (!AppState.DisabledFeatures.Enabled)
        {
            Logger.Log(CacheDecoder.LookupString(1405975888) + LocalizedStrings.ResourceString117(), this, ex, Logger.LogOptions.None);
        }
    }
    private void ViewWindow_Executed(object s, ExecutedRoutedEventArgs e)
    {
        AppHost.OnExecutedCommand(s, e);
        try
        {
            // Like the data window, a new view window is registered on each run.
            ElementRegistry.Register(new ViewWindow(null));
        }
        catch (Exception ex) when (!AppState.DisabledFeatures.Enabled)
        {
            Logger.Log(CacheDecoder.LookupString(1405975908) + LocalizedStrings.ResourceString117(), this, ex, Logger.LogOptions.None);
        }
    }
    private void RunTool_Executed(object s, ExecutedRoutedEventArgs e)
    {
        AppHost.OnExecutedCommand(s, e);
        try
        {
            // The program path is the command base folder combined with a looked-up file name. It
            // runs with no arguments and default launch flags, and a launch failure falls under
            // the same exception filter.
            ProcessLauncher.RunProcess(AppHost.GetCommands().GetBaseFolder().Combine(new PathSegment(CacheDecoder.LookupString(1405975717))), null, default(LaunchFlags));
        }
        catch (Exception ex) when (!AppState.DisabledFeatures.Enabled)
        {
            Logger.Log(CacheDecoder.LookupString(1405975709) + LocalizedStrings.ResourceString110(), this, ex, Logger.LogOptions.None);
        }
    }
    private void OpenToolWindow_Executed(object s, ExecutedRoutedEventArgs e)
    {
        // This forwards the routed args unchanged, so the Probe commands must also be tool Descriptor
        // instances, or they are ignored.
        OpenTool_Executed(s, e);
    }
    public void OpenSource(object s, ExecutedRoutedEventArgs e)
    {
        AppHost.OnExecutedCommand(s, e);
        // Only a DataSourceView host can open the source dialog; for any other host the command
        // does nothing.
        DataSourceView view = AppHost.GetDataSourceHost() as DataSourceView;
        if (view != null)
        { view.OpenSourceDialog(); }
    }
    public void CycleStyle(object s, ExecutedRoutedEventArgs e)
    {
        AppHost.OnExecutedCommand(s, e);
        // Works only for a view model whose source is a HiddenFilterDataSource; any other host or
        // source leaves the style unchanged.
        DataSourceViewModel viewModel = AppHost.GetDataSourceHost() as DataSourceViewModel;
        if (viewModel != null)
        {
            HiddenFilterDataSource filter = viewModel.GetDataSource() as HiddenFilterDataSource;
            if (filter != null)
            {
                // The cycle is ShowAll to ShowVisible to ShowHidden and back to ShowAll; a style
                // outside the first two, ShowHidden included, falls to this ShowAll default.
                GDataSource.VisibilityMode mode = GDataSource.VisibilityMode.ShowAll;
                if (viewModel.GetSelectionModel().GetStyle() == GDataSource.VisibilityMode.ShowAll)
                { mode = GDataSource.VisibilityMode.ShowVisible; }
                else if (viewModel.GetSelectionModel().GetStyle() == GDataSource.VisibilityMode.ShowVisible)
                { mode = GDataSource.VisibilityMode.ShowHidden; }
                // The filter is changed first and the selection model records the same mode
                // afterwards, so the next press reads the mode now in effect.
                filter.ApplyVisibility(mode);
                viewModel.GetSelectionModel().SetStyle(mode);
            }
        }
    }
    public void TileHorizontally(object s, ExecutedRoutedEventArgs e)
    {
        // Window arrangement calls neither OnExecutedCommand nor any source check; the document
        // host arranges all its windows.
        DocumentManager.GetHost().Arrange(WindowManagerBase.ArrangeMode.TileHorizontally);
    }
    public void TileVertically(object s, ExecutedRoutedEventArgs e)
    {
        DocumentManager.GetHost().Arrange(WindowManagerBase.ArrangeMode.TileVertically);
    }
    public void Cascade(object s, ExecutedRoutedEventArgs e)
    {
        DocumentManager.GetHost().Arrange(WindowManagerBase.ArrangeMode.Cascade);
    }
    public void CloseDocument(object s, ExecutedRoutedEventArgs e)
    {
        // Only a DataSourceView host is closed. CanExecuteView enables the command for any host,
        // so other host types make Ctrl+F4 a no-op.
        DataSourceView view = AppHost.GetDataSourceHost() as DataSourceView;
        if (view != null)
        { DocumentManager.CloseDocument(view); }
    }
    public void CloseAll(object s, ExecutedRoutedEventArgs e)
    {
        // Closes every source of the active document, not only the one being viewed.
        AppHost.GetActiveDocument().CloseAllSources();
    }
    public void ShowAbout(object s, ExecutedRoutedEventArgs e)
    {
        // The about window is modal.
        new AboutWindow().ShowDialog();
    }
    public void ShowHelp(object s, ExecutedRoutedEventArgs e)
    {
        // Help opens with a null argument.
        HelpOpener.ShowHelp(null);
    }
    public void SelectPrinter(object s, ExecutedRoutedEventArgs e)
    {
        PrinterHelper.SelectPrinter();
    }
    public void ResetLayout(object s, ExecutedRoutedEventArgs e)
    {
        // The layout settings are reset and the startup flags cleared; no window is rearranged
        // here.
        AppHost.GetUserSettings().GetLayoutSettings().Reset();
        ProxySettings.ResetStartupFlags();
    }
    private void SelectRecord_Executed(object s, ExecutedRoutedEventArgs e)
    {
        AppHost.OnExecutedCommand(s, e);
        // The dialog lists the records of the connected database's project; without it the list stays empty.
        RecordSelectDialog dialog = new RecordSelectDialog(DatabaseManager.GetProjectManager(), (Zalsatra.Core.BaseTypes.GDbId)null);
        dialog.ShowDialog();
        // DialogResult is a nullable bool; only an explicit true (the dialog has opened the chosen
        // record) reloads the data store, so closing the dialog is treated as cancel.
        if (dialog.DialogResult == true)
        { AppHost.GetDataStore().Reload(GDataSource.RefreshMode.Full); }
    }
    /// <summary>
    /// A click on a control that carries a command (ribbon and menu items bound in the markup) runs
    /// that command with the control's parameter and target.
    /// </summary>
    public void OnClick(object s, RoutedEventArgs e)
    {
        // A sender that is not a command source, or that carries no command, is ignored and leaves
        // the click unhandled.
        ICommandSource source = s as ICommandSource;
        if (source == null || source.Command == null)
        {
            return;
        }
        // Routed commands are executed against a target, other commands only with their parameter.
        RoutedCommand routed = source.Command as RoutedCommand;
        if (routed != null)
        {
            // The as-cast binds tighter than ??, so the fallback is the sender as IInputElement,
            // used when the control sets no CommandTarget.
            routed.Execute(source.CommandParameter, source.CommandTarget ?? s as IInputElement);
        }
        else
        {
            // A non-routed ICommand has no target, so only the parameter is passed.
            source.Command.Execute(source.CommandParameter);
        }
        // The click is marked handled only after a command was executed.
        e.Handled = true;
    }
    public void AddSelectedItems(object s, ExecutedRoutedEventArgs e)
    {
        // Project item commands act only when the hub has a project data source; without one they
        // do nothing.
        DataSourceAdapter adapter = AppHost.GetMessageHub().GetProjectDataSource();
        if (adapter != null)
        {
            DataSourceListPage dialog = new DataSourceListPage();
            // ShowDialog returns a nullable bool, and only an explicit true adds the chosen
            // sources, each in the order GetDataSources returns them.
            if (dialog.ShowDialog() == true)
            {
                foreach (GDataSource source in dialog.GetDataSources())
                { adapter.AddDataSource(source); }
            }
        }
    }
    public void RemoveSelectedItem(object s, ExecutedRoutedEventArgs e)
    {
        DataSourceAdapter adapter = AppHost.GetMessageHub().GetProjectDataSource();
        if (adapter != null)
        {
            // The item comes from the command parameter; a parameter that is not a DataItemNode is
            // ignored.
            DataSourceTreeView.DataItemNode node = e.Parameter as DataSourceTreeView.DataItemNode;
            if (node != null)
            { adapter.RemoveEntry(node.GetDataItem()); }
        }
    }
    public void ShowSelectedItem(object s, ExecutedRoutedEventArgs e)
    {
        if (AppHost.GetMessageHub().GetProjectDataSource() != null)
        {
            // Shows the item of the tree node passed as parameter, provided a project data source
            // exists.
            DataSourceTreeView.DataItemNode node = e.Parameter as DataSourceTreeView.DataItemNode;
            if (node != null)
            { DataItemViewer.Open(node.GetDataItem()); }
        }
    }
}
