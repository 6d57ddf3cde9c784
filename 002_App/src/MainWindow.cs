/*
 * Connects a WPF ribbon window to a native engine. Ribbon commands and key gestures are bound to
 * handlers that turn each action into an integer command id and send it through
 * GpNativeMethods.InvokeCommand to the native control handle that NativeWindowState currently
 * holds. ApplyItem is what changes that target, so InitializeRibbonLayout and OnSettings decide
 * where later commands land. Can-execute handlers gate commands on demo mode, the dirty flag and
 * the selected tab, and tab index 3 divides the first pages from the data pages. The export paths
 * write either the current control or a fixed set of six toolbar controls, to a file or through a
 * BatchExecutor, and they refuse in demo mode.
 */
using System.Windows;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Input;
using System.Windows.Controls.Primitives;
using System;
using IO = System.IO;
using System.Windows.Threading;
using System.Windows.Forms;
using App.Views;

/// <summary>
/// View model that owns the command wiring and the native handle bookkeeping. When it creates its
/// own MainWindow7, it passes itself to that window as view model. It also overrides Matches to
/// route incoming command strings.
/// </summary>
public sealed class MainWindow : ShellWindow, IDisplayNamed
{
    /// <summary>
    /// Hosted controls whose native handles InitializeRibbonLayout registers in a fixed order.
    /// ToolbarItem14, 16, 21, 23, 24 and 25 form the set that ExportPages and ExportToFile write.
    /// ApplyItem makes 01 the target at startup and makes 14 the target from OnSettings.
    /// </summary>
    public DiagramControl ToolbarItem01, ToolbarItem02, ToolbarItem03, ToolbarItem04, ToolbarItem05, ToolbarItem06, ToolbarItem07, ToolbarItem08, ToolbarItem09, ToolbarItem10, ToolbarItem11, ToolbarItem12, ToolbarItem13, ToolbarItem14, ToolbarItem15, ToolbarItem16, ToolbarItem17, ToolbarItem18, ToolbarItem19, ToolbarItem20, ToolbarItem21, ToolbarItem22, ToolbarItem23, ToolbarItem24, ToolbarItem25;
    /// <summary>
    /// State of the on-top toggle. UpdateOnTopButton copies it onto OnTopButton and sends it to the
    /// native side, and ResetToggle forces it back to false.
    /// </summary>
    private bool isOnTop;
    /// <summary>
    /// Created on first use by OnConnect or OnConnectExst and then shared between them, so each
    /// caller sets its own Filter before showing it.
    /// </summary>
    private SaveFileDialog saveFileDialog;
    /// <summary>
    /// Window that hosts the ribbon. UpdateOnTopButton dereferences it without a null check, so it
    /// has to be set before ResetToggle or OnSetOnTop runs.
    /// </summary>
    private MainWindow7 window;

    /// <summary>
    /// With a null argument the constructor builds its own MainWindow7, hidden from the taskbar,
    /// with this object as view model. The base constructor still receives the argument as passed,
    /// null included, because the replacement window is only created after base(l) has run.
    /// </summary>
    public MainWindow(MainWindow7 l = null)
        : base(l)
    {
        DocumentName(CacheDecoder.LookupString(1405705573));
        SetBaseTitle(CacheDecoder.LookupString(1405810791));
        if (l == null)
        {
            l = new MainWindow7();
            l.SetViewModel(this);
            l.ShowInTaskbar = false;
        }
        // The window is stored first because BindCommands attaches every binding to it, and the
        // handlers reach it later through GetWindow.
        SetWindow(l);
        BindCommands(l);
        // OnModuleLoaded is the BoolChangedHandler handed over here. Whatever bool it is called
        // with feeds both the dirty flag and the native demo mode.
        SetSettings(new ModuleInfo(ModuleId.MODULE_GP, (int)NumericOptions.DefaultStep, new BoolChangedHandler(OnModuleLoaded)));
        SaveDocument();
        // Each DatabaseProjectConnected notification calls OnProjectConnected with this object as
        // the subscriber.
        EventBus.Subscribe(NotificationKind.DatabaseProjectConnected, this, this, new EventHandler<ChangeArgs>(OnProjectConnected), 0);
        // Showing the window comes last, after the bindings and the subscription are in place.
        l.Show();
    }

    public MainWindow7 GetWindow()
    {
        return window;
    }

    public void SetWindow(MainWindow7 l)
    {
        window = l;
    }

    /// <summary>
    /// Both arguments are ignored; this object is passed to DatabaseManager.AppendConnectionInfo on
    /// every notification.
    /// </summary>
    public void OnProjectConnected(object l, ChangeArgs m)
    {
        DatabaseManager.AppendConnectionInfo(this);
    }

    /// <summary>
    /// Runs SaveState on the hosting window. OnModuleLoaded queues this call through
    /// AppHost.RunOnUiThread instead of running it inline.
    /// </summary>
    public void RefreshRibbon()
    {
        GetWindow().SaveState();
    }

    /// <summary>
    /// The same flag goes to SetDirty and to GpNativeMethods.SetDemoMode. CanExecuteEditing,
    /// WriteItems, ImportPages and ExportPages check the demo side through IsDemoMode.
    /// </summary>
    public void OnModuleLoaded(bool l)
    {
        SetDirty(l);
        GpNativeMethods.SetDemoMode(l);
        AppHost.RunOnUiThread(RefreshRibbon);
    }

    /// <summary>
    /// Sends one command id to the handle held by NativeWindowState, with 0 as the extra argument,
    /// and returns the native result. Only OnSettings looks at that result. Because the target
    /// comes from NativeWindowState, the command reaches whichever control ApplyItem selected last.
    /// </summary>
    private long SendCommand(int l)
    {
        return GpNativeMethods.InvokeCommand(NativeWindowState.GetWindowHandle(), l, 0L);
    }

    /// <summary>
    /// The handlers from here through OnQuickPrint share one pattern: ResetToggle clears the on-top
    /// state, then a single command id is sent. ResetToggle sends its own native commands, so the
    /// toggle-off arrives before the handler's command.
    /// </summary>
    private void OnOpen(object l, RoutedEventArgs m)
    {
        ResetToggle();
        SendCommand(16384);
    }

    private void OnSave(object l, RoutedEventArgs m)
    {
        ResetToggle();
        SendCommand(16385);
    }

    private void OnSaveAs(object l, RoutedEventArgs m)
    {
        ResetToggle();
        SendCommand(16386);
    }

    private void OnFormulasEditing(object l, RoutedEventArgs m)
    {
        ResetToggle();
        SendCommand(20487);
    }

    private void OnBarcodeTagsEditing(object l, RoutedEventArgs m)
    {
        ResetToggle();
        SendCommand(20489);
    }

    private void OnPrintPreview(object l, RoutedEventArgs m)
    {
        ResetToggle();
        SendCommand(16389);
    }

    private void OnSendToExcel(object l, RoutedEventArgs m)
    {
        ResetToggle();
        SendCommand(20485);
    }

    private void OnQuickPrint(object l, RoutedEventArgs m)
    {
        ResetToggle();
        SendCommand(16391);
    }

    /// <summary>
    /// This group, through OnRunStartFile, sends its id without calling ResetToggle, so the on-top
    /// state stays as it was.
    /// </summary>
    private void OnGoToVersionSite(object l, RoutedEventArgs m)
    {
        SendCommand(20483);
    }

    private void OnMoveToNewDB(object l, RoutedEventArgs m)
    {
        SendCommand(20563);
    }

    private void OnSetActiveArticle(object l, RoutedEventArgs m)
    {
        SendCommand(20520);
    }

    private void OnExportUniv(object l, RoutedEventArgs m)
    {
        SendCommand(20521);
    }

    private void OnExportRealutom(object l, RoutedEventArgs m)
    {
        SendCommand(20522);
    }

    private void OnImportFromRealutom(object l, RoutedEventArgs m)
    {
        SendCommand(20524);
    }

    private void OnImportFromPostAndTelegraph(object l, RoutedEventArgs m)
    {
        SendCommand(20525);
    }

    private void OnImportFromUniv(object l, RoutedEventArgs m)
    {
        SendCommand(20526);
    }

    private void OnFromDBF(object l, RoutedEventArgs m)
    {
        SendCommand(20527);
    }

    private void OnFromDDP(object l, RoutedEventArgs m)
    {
        SendCommand(20493);
    }

    private void OnFromC001_2018(object l, RoutedEventArgs m)
    {
        SendCommand(20495);
    }

    private void OnFromBRM(object l, RoutedEventArgs m)
    {
        SendCommand(20497);
    }

    private void OnFromMail(object l, RoutedEventArgs m)
    {
        SendCommand(20498);
    }

    private void OnFromOOK(object l, RoutedEventArgs m)
    {
        SendCommand(20530);
    }

    private void OnDown30OOK(object l, RoutedEventArgs m)
    {
        SendCommand(20532);
    }

    private void OnLoad30OOK(object l, RoutedEventArgs m)
    {
        SendCommand(20531);
    }

    private void OnFromPollHP(object l, RoutedEventArgs m)
    {
        SendCommand(20540);
    }

    private void OnFromDHL(object l, RoutedEventArgs m)
    {
        SendCommand(20542);
    }

    private void OnFromDPD(object l, RoutedEventArgs m)
    {
        SendCommand(20550);
    }

    private void OnFromMSP(object l, RoutedEventArgs m)
    {
        SendCommand(20552);
    }

    private void OnFromTNT(object l, RoutedEventArgs m)
    {
        SendCommand(20560);
    }

    private void OnFromTNTIFRV(object l, RoutedEventArgs m)
    {
        SendCommand(20562);
    }

    private void OnFromSRP(object l, RoutedEventArgs m)
    {
        SendCommand(20505);
    }

    private void OnFromZIP(object l, RoutedEventArgs m)
    {
        SendCommand(20506);
    }

    private void OnRenameArticle(object l, RoutedEventArgs m)
    {
        SendCommand(20503);
    }

    private void OnFind(object l, RoutedEventArgs m)
    {
        SendCommand(20490);
    }

    private void OnRunStartFile(object l, RoutedEventArgs m)
    {
        SendCommand(20491);
    }

    /// <summary>
    /// From here through OnHelp the handlers call ResetToggle before sending again.
    /// </summary>
    private void OnWhConsolidateSimple(object l, RoutedEventArgs m)
    {
        ResetToggle();
        SendCommand(20486);
    }

    private void OnWhConsolidateFromFile(object l, RoutedEventArgs m)
    {
        ResetToggle();
        SendCommand(20482);
    }

    private void OnOstatkiConsolidateFromPS(object l, RoutedEventArgs m)
    {
        ResetToggle();
        SendCommand(20492);
    }

    private void OnOstatkiConsolidateFromFile(object l, RoutedEventArgs m)
    {
        ResetToggle();
        SendCommand(20500);
    }

    private void OnOstatkiConsolidateFromPSExact(object l, RoutedEventArgs m)
    {
        ResetToggle();
        SendCommand(20499);
    }

    /// <summary>
    /// Sends 20516, the same id as the inline SortByParameter binding.
    /// </summary>
    private void OnOstatkiConsolidateFromPS_Broad(object l, RoutedEventArgs m)
    {
        ResetToggle();
        SendCommand(20516);
    }

    /// <summary>
    /// Sends 20517, the same id as the inline Sort binding.
    /// </summary>
    private void OnFormatCells(object l, RoutedEventArgs m)
    {
        ResetToggle();
        SendCommand(20517);
    }

    private void OnSimpleFilter(object l, RoutedEventArgs m)
    {
        ResetToggle();
        SendCommand(20518);
    }

    private void OnAdvancedFilter(object l, RoutedEventArgs m)
    {
        ResetToggle();
        SendCommand(20519);
    }

    private void OnInfoAbout(object l, RoutedEventArgs m)
    {
        ResetToggle();
        SendCommand(20571);
    }

    private void OnLicense(object l, RoutedEventArgs m)
    {
        ResetToggle();
        SendCommand(20572);
    }

    private void OnFromC001_GetActiveArticle(object l, RoutedEventArgs m)
    {
        ResetToggle();
        SendCommand(20576);
    }

    private void OnHelp(object l, RoutedEventArgs m)
    {
        ResetToggle();
        SendCommand(16896);
    }

    /// <summary>
    /// Suspends CallbackHost around the native settings command and resumes it only when that
    /// command returns 0. Any other result leaves it suspended here.
    /// </summary>
    private void OnSettings(object l, RoutedEventArgs m)
    {
        ResetToggle();
        int r = 3;
        CallbackHost.Suspend();
        if (SendCommand(20481) == 0L)
        {
            CallbackHost.Resume();
        }

        // A tab index below 3 is moved to tab 3, and ToolbarItem14 becomes the command target. For
        // example, index 1 becomes 3, and every later SendCommand goes to ToolbarItem14's handle.
        // An index of 3 or higher is left alone.
        if (GetWindow() != null && GetWindow().PagesTabControl.SelectedIndex < 3)
        {
            GetWindow().PagesTabControl.SelectedIndex = r;
            ApplyItem(ToolbarItem14);
        }
    }

    /// <summary>
    /// The label and image resource keys come from CacheDecoder lookups. The true branch sends
    /// 20514 and the false branch 20515, so every refresh also reports the current state to the
    /// native side.
    /// </summary>
    private void UpdateOnTopButton()
    {
        if (isOnTop)
        {
            GetWindow().OnTopButton.Label = CacheDecoder.LookupString(1405810767);
            GetWindow().OnTopButton.LargeImageSource = (ImageSource)System.Windows.Application.Current.Resources[CacheDecoder.LookupString(1405812652)];
            SendCommand(20514);
        }
        else
        {
            GetWindow().OnTopButton.Label = CacheDecoder.LookupString(1405812667);
            GetWindow().OnTopButton.LargeImageSource = (ImageSource)System.Windows.Application.Current.Resources[CacheDecoder.LookupString(1405812637)];
            SendCommand(20515);
        }
    }

    /// <summary>
    /// Forces the toggle off, so the button shows its off label and image, and then sends 20515
    /// directly after the refresh.
    /// </summary>
    public void ResetToggle()
    {
        isOnTop = false;
        UpdateOnTopButton();
        SendCommand(20515);
    }

    /// <summary>
    /// Flips the toggle and pushes the new state. This is the only place where isOnTop can become
    /// true.
    /// </summary>
    private void OnSetOnTop(object l, RoutedEventArgs m)
    {
        isOnTop = !isOnTop;
        UpdateOnTopButton();
    }

    /// <summary>
    /// Asks for a target file and, on OK, writes the current control through SaveToFile. Cancelling
    /// writes nothing.
    /// </summary>
    private void OnConnect(object l, RoutedEventArgs m)
    {
        ResetToggle();
        if (saveFileDialog == null)
        {
            saveFileDialog = new SaveFileDialog();
        }

        // The filter is set on every call because the dialog instance is shared with
        // OnConnectExst.
        saveFileDialog.Filter = CacheDecoder.LookupString(1405812709);
        if (saveFileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
        {
            SaveToFile(saveFileDialog.FileName);
        }
    }

    /// <summary>
    /// Same flow as OnConnect, but with its own filter, and it calls ExportToFile, which writes the
    /// six fixed controls.
    /// </summary>
    private void OnConnectExst(object l, RoutedEventArgs m)
    {
        ResetToggle();
        if (saveFileDialog == null)
        {
            saveFileDialog = new SaveFileDialog();
        }

        saveFileDialog.Filter = CacheDecoder.LookupString(1405812692);
        if (saveFileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
        {
            ExportToFile(saveFileDialog.FileName);
        }
    }

    private void OnConvertExst(object l, RoutedEventArgs m)
    {
        ResetToggle();
        SendCommand(16390);
    }

    /// <summary>
    /// Enables the command only while IsDirty is false. If IsDirty throws, the message is shown and
    /// the process exits with code 0, so a failure here ends the application instead of just
    /// disabling the command.
    /// </summary>
    private void CanExecuteWhenClean(object l, CanExecuteRoutedEventArgs m)
    {
        try
        {
            m.CanExecute = !IsDirty();
        }
        catch (Exception ex)
        {
            System.Windows.MessageBox.Show(ex.Message);
            System.Environment.Exit(0);
        }
    }

    /// <summary>
    /// Demo mode disables the command outright. Otherwise it follows the data-page rule (tab index
    /// 3 or higher), and with no window it is enabled.
    /// </summary>
    private void CanExecuteEditing(object l, CanExecuteRoutedEventArgs m)
    {
        if (GpNativeMethods.IsDemoMode())
        {
            m.CanExecute = false;
        }
        else if (GetWindow() != null)
        {
            m.CanExecute = GetWindow().PagesTabControl.SelectedIndex >= 3;
        }
        else
        {
            m.CanExecute = true;
        }
    }

    /// <summary>
    /// Used for commands that are available in every state.
    /// </summary>
    private void CanAlwaysExecute(object l, CanExecuteRoutedEventArgs m)
    {
        m.CanExecute = true;
    }

    /// <summary>
    /// First pages are tab indices below 3: index 2 enables and index 3 disables. A SelectedIndex
    /// of -1, meaning no tab is selected, also counts as a first page. Without a window the command
    /// stays enabled.
    /// </summary>
    private void CanExecuteOnFirstPages(object l, CanExecuteRoutedEventArgs m)
    {
        if (GetWindow() != null)
        {
            m.CanExecute = GetWindow().PagesTabControl.SelectedIndex < 3;
        }
        else
        {
            m.CanExecute = true;
        }
    }

    /// <summary>
    /// Counterpart of CanExecuteOnFirstPages, where index 3 and up enable. With a window present,
    /// the two handlers never both enable at the same index.
    /// </summary>
    private void CanExecuteOnDataPages(object l, CanExecuteRoutedEventArgs m)
    {
        if (GetWindow() != null)
        {
            m.CanExecute = GetWindow().PagesTabControl.SelectedIndex >= 3;
        }
        else
        {
            m.CanExecute = true;
        }
    }

    /// <summary>
    /// Returns true unconditionally, same as CanAlwaysExecute. The sort, filter, format,
    /// consolidation, info, license and glossary commands use this one.
    /// </summary>
    private void CanExecuteTableCommand(object l, CanExecuteRoutedEventArgs m)
    {
        m.CanExecute = true;
    }

    /// <summary>
    /// Each call pairs a command with its executed handler, its can-execute handler and a key
    /// gesture on window l. Commands without a named method use inline delegates that follow the
    /// same pattern, some calling ResetToggle first and some not.
    /// </summary>
    public void BindCommands(Window l)
    {
        BindCommand(l, CommandIds.Help, OnHelp, CanAlwaysExecute, Key.F1, System.Windows.Input.ModifierKeys.None);
        BindCommand(l, ApplicationCommands.New, delegate (object sender, ExecutedRoutedEventArgs e)
        {
            ResetToggle();
            SendCommand(20480);
        }, CanAlwaysExecute, Key.N, System.Windows.Input.ModifierKeys.Control);
        BindCommand(l, ApplicationCommands.Open, OnOpen, CanAlwaysExecute, Key.O, System.Windows.Input.ModifierKeys.Control);
        BindCommand(l, ApplicationCommands.Save, OnSave, CanAlwaysExecute, Key.S, System.Windows.Input.ModifierKeys.Control);
        BindCommand(l, ApplicationCommands.SaveAs, OnSaveAs, CanAlwaysExecute, Key.None, System.Windows.Input.ModifierKeys.None);
        BindCommand(l, CommandIds.FormulasEditing, OnFormulasEditing, CanExecuteEditing, Key.F4, System.Windows.Input.ModifierKeys.None);
        BindCommand(l, CommandIds.BarcodeTagsEditing, OnBarcodeTagsEditing, CanAlwaysExecute, Key.F4, System.Windows.Input.ModifierKeys.None);
        BindCommand(l, ApplicationCommands.Print, delegate (object sender, ExecutedRoutedEventArgs e)
        {
            ResetToggle();
            SendCommand(16388);
        }, CanExecuteWhenClean, Key.P, System.Windows.Input.ModifierKeys.Control);
        BindCommand(l, CommandIds.QuickPrint, OnQuickPrint, CanExecuteWhenClean, Key.None, System.Windows.Input.ModifierKeys.None);
        BindCommand(l, ApplicationCommands.PrintPreview, OnPrintPreview, CanAlwaysExecute, Key.L, System.Windows.Input.ModifierKeys.Control);
        BindCommand(l, CommandIds.SendToExcel, OnSendToExcel, CanAlwaysExecute, Key.None, System.Windows.Input.ModifierKeys.None);
        BindCommand(l, CommandIds.Settings, OnSettings, CanAlwaysExecute, Key.F4, System.Windows.Input.ModifierKeys.None);
        BindCommand(l, CommandIds.SetOnTop, OnSetOnTop, CanAlwaysExecute, Key.None, System.Windows.Input.ModifierKeys.None);
        BindCommand(l, CommandIds.GoToVersionSite, OnGoToVersionSite, CanAlwaysExecute, Key.Insert, System.Windows.Input.ModifierKeys.Control);
        BindCommand(l, CommandIds.CheckNewVersion, delegate (object sender, ExecutedRoutedEventArgs e)
        {
            SendCommand(20484);
        }, CanAlwaysExecute, Key.Delete, System.Windows.Input.ModifierKeys.Control);
        BindCommand(l, ApplicationCommands.Find, OnFind, CanAlwaysExecute, Key.F, System.Windows.Input.ModifierKeys.Control);
        BindCommand(l, CommandIds.FindFurther, delegate (object sender, ExecutedRoutedEventArgs e)
        {
            ResetToggle();
            SendCommand(20504);
        }, CanExecuteOnFirstPages, Key.F3, System.Windows.Input.ModifierKeys.None);
        BindCommand(l, CommandIds.SetActiveArticle, OnSetActiveArticle, CanExecuteOnDataPages, Key.None, System.Windows.Input.ModifierKeys.None);
        BindCommand(l, CommandIds.ExportUniv, OnExportUniv, CanExecuteOnDataPages, Key.None, System.Windows.Input.ModifierKeys.None);
        BindCommand(l, CommandIds.ExportRealutom, OnExportRealutom, CanExecuteOnDataPages, Key.None, System.Windows.Input.ModifierKeys.None);
        BindCommand(l, CommandIds.ExportPostAndTelegraph, delegate (object sender, ExecutedRoutedEventArgs e)
        {
            SendCommand(20523);
        }, CanExecuteOnDataPages, Key.None, System.Windows.Input.ModifierKeys.None);
        BindCommand(l, CommandIds.ImportFromRealutom, OnImportFromRealutom, CanExecuteOnDataPages, Key.None, System.Windows.Input.ModifierKeys.None);
        BindCommand(l, CommandIds.ImportFromPostAndTelegraph, OnImportFromPostAndTelegraph, CanExecuteOnDataPages, Key.None, System.Windows.Input.ModifierKeys.None);
        BindCommand(l, CommandIds.ImportFromUniv, OnImportFromUniv, CanExecuteOnDataPages, Key.None, System.Windows.Input.ModifierKeys.None);
        BindCommand(l, CommandIds.FromDBF, OnFromDBF, CanExecuteOnDataPages, Key.None, System.Windows.Input.ModifierKeys.None);
        BindCommand(l, CommandIds.FromDDP, OnFromDDP, CanExecuteOnDataPages, Key.None, System.Windows.Input.ModifierKeys.None);
        BindCommand(l, CommandIds.FromC001, delegate (object sender, ExecutedRoutedEventArgs e)
        {
            SendCommand(20494);
        }, CanExecuteOnDataPages, Key.None, System.Windows.Input.ModifierKeys.None);
        BindCommand(l, CommandIds.FromC001_2018, OnFromC001_2018, CanExecuteOnDataPages, Key.None, System.Windows.Input.ModifierKeys.None);
        BindCommand(l, CommandIds.FromDKF, delegate (object sender, ExecutedRoutedEventArgs e)
        {
            SendCommand(20496);
        }, CanExecuteOnDataPages, Key.None, System.Windows.Input.ModifierKeys.None);
        BindCommand(l, CommandIds.FromBRM, OnFromBRM, CanExecuteOnDataPages, Key.None, System.Windows.Input.ModifierKeys.None);
        BindCommand(l, CommandIds.FromMail, OnFromMail, CanExecuteOnDataPages, Key.None, System.Windows.Input.ModifierKeys.None);
        BindCommand(l, CommandIds.FromOOK, OnFromOOK, CanExecuteOnDataPages, Key.None, System.Windows.Input.ModifierKeys.None);
        BindCommand(l, CommandIds.Down30OOK, OnDown30OOK, CanExecuteOnDataPages, Key.None, System.Windows.Input.ModifierKeys.None);
        BindCommand(l, CommandIds.Load30OOK, OnLoad30OOK, CanExecuteOnDataPages, Key.None, System.Windows.Input.ModifierKeys.None);
        BindCommand(l, CommandIds.FromPollHP, OnFromPollHP, CanExecuteOnDataPages, Key.None, System.Windows.Input.ModifierKeys.None);
        BindCommand(l, CommandIds.FromDHL, OnFromDHL, CanExecuteOnDataPages, Key.None, System.Windows.Input.ModifierKeys.None);
        BindCommand(l, CommandIds.FromDHLIFRV, delegate (object sender, ExecutedRoutedEventArgs e)
        {
            SendCommand(20541);
        }, CanExecuteOnDataPages, Key.None, System.Windows.Input.ModifierKeys.None);
        BindCommand(l, CommandIds.FromDPD, OnFromDPD, CanExecuteOnDataPages, Key.None, System.Windows.Input.ModifierKeys.None);
        BindCommand(l, CommandIds.FromMSP, OnFromMSP, CanExecuteOnDataPages, Key.None, System.Windows.Input.ModifierKeys.None);
        BindCommand(l, CommandIds.FromDPDIFRV, delegate (object sender, ExecutedRoutedEventArgs e)
        {
            SendCommand(20551);
        }, CanExecuteOnDataPages, Key.None, System.Windows.Input.ModifierKeys.None);
        BindCommand(l, CommandIds.FromTNT, OnFromTNT, CanExecuteOnDataPages, Key.None, System.Windows.Input.ModifierKeys.None);
        BindCommand(l, CommandIds.FromTNTIFRV, OnFromTNTIFRV, CanExecuteOnDataPages, Key.None, System.Windows.Input.ModifierKeys.None);
        BindCommand(l, CommandIds.FromSDEK, delegate (object sender, ExecutedRoutedEventArgs e)
        {
            SendCommand(20561);
        }, CanExecuteOnDataPages, Key.None, System.Windows.Input.ModifierKeys.None);
        BindCommand(l, CommandIds.FromSRP, OnFromSRP, CanExecuteOnDataPages, Key.None, System.Windows.Input.ModifierKeys.None);
        BindCommand(l, CommandIds.FromZIP, OnFromZIP, CanExecuteOnDataPages, Key.None, System.Windows.Input.ModifierKeys.None);
        BindCommand(l, CommandIds.FromSPSR, delegate (object sender, ExecutedRoutedEventArgs e)
        {
            SendCommand(20507);
        }, CanExecuteOnDataPages, Key.None, System.Windows.Input.ModifierKeys.None);
        BindCommand(l, CommandIds.CheckArticle, delegate (object sender, ExecutedRoutedEventArgs e)
        {
            SendCommand(20501);
        }, CanExecuteOnFirstPages, Key.None, System.Windows.Input.ModifierKeys.None);
        BindCommand(l, CommandIds.TrackArticle, delegate (object sender, ExecutedRoutedEventArgs e)
        {
            SendCommand(20502);
        }, CanExecuteOnFirstPages, Key.None, System.Windows.Input.ModifierKeys.None);
        BindCommand(l, CommandIds.RenameArticle, OnRenameArticle, CanExecuteOnFirstPages, Key.None, System.Windows.Input.ModifierKeys.None);
        BindCommand(l, CommandIds.FromC001_GetActiveArticle, OnFromC001_GetActiveArticle, CanAlwaysExecute, Key.None, System.Windows.Input.ModifierKeys.None);
        BindCommand(l, CommandIds.WhConsolidateSimple, OnWhConsolidateSimple, CanAlwaysExecute, Key.None, System.Windows.Input.ModifierKeys.None);
        BindCommand(l, CommandIds.WhConsolidateFromFile, OnWhConsolidateFromFile, CanAlwaysExecute, Key.None, System.Windows.Input.ModifierKeys.None);
        BindCommand(l, CommandIds.OstatkiConsolidateFromPS, OnOstatkiConsolidateFromPS, CanExecuteTableCommand, Key.None, System.Windows.Input.ModifierKeys.None);
        BindCommand(l, CommandIds.OstatkiConsolidateFromFile, OnOstatkiConsolidateFromFile, CanExecuteTableCommand, Key.None, System.Windows.Input.ModifierKeys.None);
        BindCommand(l, CommandIds.OstatkiConsolidateFromPSExact, OnOstatkiConsolidateFromPSExact, CanExecuteTableCommand, Key.None, System.Windows.Input.ModifierKeys.None);
        BindCommand(l, CommandIds.OstatkiConsolidateFromPS_Broad, OnOstatkiConsolidateFromPS_Broad, CanExecuteTableCommand, Key.None, System.Windows.Input.ModifierKeys.None);
        BindCommand(l, CommandIds.Sort, delegate (object sender, ExecutedRoutedEventArgs e)
        {
            ResetToggle();
            SendCommand(20517);
        }, CanExecuteTableCommand, Key.None, System.Windows.Input.ModifierKeys.None);
        BindCommand(l, CommandIds.SortByParameter, delegate (object sender, ExecutedRoutedEventArgs e)
        {
            ResetToggle();
            SendCommand(20516);
        }, CanExecuteTableCommand, Key.None, System.Windows.Input.ModifierKeys.None);
        BindCommand(l, CommandIds.FormatCells, OnFormatCells, CanExecuteTableCommand, Key.None, System.Windows.Input.ModifierKeys.None);
        BindCommand(l, CommandIds.SimpleFilter, OnSimpleFilter, CanExecuteTableCommand, Key.None, System.Windows.Input.ModifierKeys.None);
        BindCommand(l, CommandIds.AdvancedFilter, OnAdvancedFilter, CanExecuteTableCommand, Key.None, System.Windows.Input.ModifierKeys.None);
        BindCommand(l, CommandIds.FilterOff, delegate (object sender, ExecutedRoutedEventArgs e)
        {
            ResetToggle();
            SendCommand(20570);
        }, CanExecuteTableCommand, Key.None, System.Windows.Input.ModifierKeys.None);
        BindCommand(l, CommandIds.InfoAbout, OnInfoAbout, CanExecuteTableCommand, Key.None, System.Windows.Input.ModifierKeys.None);
        BindCommand(l, CommandIds.License, OnLicense, CanExecuteTableCommand, Key.None, System.Windows.Input.ModifierKeys.None);
        BindCommand(l, CommandIds.Glossary, delegate (object sender, ExecutedRoutedEventArgs e)
        {
            ResetToggle();
            SendCommand(20573);
        }, CanExecuteTableCommand, Key.None, System.Windows.Input.ModifierKeys.None);
        BindCommand(l, CommandIds.RunStartFile, OnRunStartFile, CanAlwaysExecute, Key.F3, System.Windows.Input.ModifierKeys.None);
        BindCommand(l, CommandIds.MoveToNewDB, OnMoveToNewDB, CanExecuteOnDataPages, Key.None, System.Windows.Input.ModifierKeys.None);
        BindCommand(l, CommandIds.Users, delegate (object sender, ExecutedRoutedEventArgs e)
        {
            SendCommand(20564);
        }, CanExecuteOnDataPages, Key.None, System.Windows.Input.ModifierKeys.None);
        // SendMail sends no native command. It runs ImportPages, which writes the current control
        // through a BatchExecutor.
        BindCommand(l, CommandIds.SendMail, delegate (object sender, ExecutedRoutedEventArgs e)
        {
            ResetToggle();
            ImportPages();
        }, CanExecuteOnDataPages, Key.None, System.Windows.Input.ModifierKeys.None);
        // Likewise, SendMailWayillistEmails runs ExportPages on the six fixed controls and is
        // enabled on every page.
        BindCommand(l, CommandIds.SendMailWayillistEmails, delegate (object sender, ExecutedRoutedEventArgs e)
        {
            ResetToggle();
            ExportPages();
        }, CanAlwaysExecute, Key.None, System.Windows.Input.ModifierKeys.None);
        // Connect uses the editing rule, so it is off in demo mode. ConnectExst and ConvertExst
        // require IsDirty to be false.
        BindCommand(l, CommandIds.Connect, OnConnect, CanExecuteEditing, Key.None, System.Windows.Input.ModifierKeys.None);
        BindCommand(l, CommandIds.ConnectExst, OnConnectExst, CanExecuteWhenClean, Key.None, System.Windows.Input.ModifierKeys.None);
        BindCommand(l, CommandIds.ConvertExst, OnConvertExst, CanExecuteWhenClean, Key.None, System.Windows.Input.ModifierKeys.None);
    }

    /// <summary>
    /// Registers all toolbar controls with the native side and hands it the window handle and the
    /// process command line. It then scales three controls and makes ToolbarItem01 the first
    /// command target. WindowInteropHelper.Handle is zero until the window has its native window,
    /// so a real handle is only passed once that window exists.
    /// </summary>
    public void InitializeRibbonLayout(MainWindow7 l)
    {
        SetWindow(l);
        IntPtr newWindowHandle = new WindowInteropHelper(l).Handle;
        // Handles are passed in this fixed order, which does not follow the field numbering (01,
        // 03, 06, 09, ... 05). Array position is the only thing that identifies each control to
        // SetSheetHandles.
        GpNativeMethods.SetSheetHandles(new IntPtr[]
        {
            ToolbarItem01.NativeHandle(),
            ToolbarItem03.NativeHandle(),
            ToolbarItem06.NativeHandle(),
            ToolbarItem09.NativeHandle(),
            ToolbarItem11.NativeHandle(),
            ToolbarItem19.NativeHandle(),
            ToolbarItem14.NativeHandle(),
            ToolbarItem16.NativeHandle(),
            ToolbarItem21.NativeHandle(),
            ToolbarItem23.NativeHandle(),
            ToolbarItem24.NativeHandle(),
            ToolbarItem25.NativeHandle(),
            ToolbarItem02.NativeHandle(),
            ToolbarItem04.NativeHandle(),
            ToolbarItem07.NativeHandle(),
            ToolbarItem08.NativeHandle(),
            ToolbarItem10.NativeHandle(),
            ToolbarItem12.NativeHandle(),
            ToolbarItem15.NativeHandle(),
            ToolbarItem17.NativeHandle(),
            ToolbarItem22.NativeHandle(),
            ToolbarItem13.NativeHandle(),
            ToolbarItem20.NativeHandle(),
            ToolbarItem18.NativeHandle(),
            ToolbarItem05.NativeHandle()
        });
        // Setup runs after SetSheetHandles, so the native side already holds the control handles
        // when it receives the window handle and Environment.CommandLine.
        GpNativeMethods.Setup(newWindowHandle, Environment.CommandLine);
        // Only these three controls get a SetScale call here; the other controls are not scaled.
        ToolbarItem14.SetScale(0.92);
        ToolbarItem16.SetScale(0.92);
        ToolbarItem21.SetScale(0.95);
        // Focus goes to ToolbarItem01 before the window becomes visible. ApplyItem then records
        // ToolbarItem01 in NativeWindowState, so SendCommand targets it.
        NativeMethods.SetFocus(ToolbarItem01.NativeHandle());
        l.Visibility = Visibility.Visible;
        ApplyItem(ToolbarItem01);
    }

    /// <summary>
    /// Writes each control as its own section, titled by GetLabel, between BeginDocument and
    /// EndDocument, then calls Finish(true). In demo mode it returns false before touching the
    /// sink. An empty array still produces a begun and ended document with no sections.
    /// </summary>
    private bool WriteItems(IDocumentSink l, DiagramControl[] m)
    {
        if (GpNativeMethods.IsDemoMode())
        {
            return false;
        }

        l.BeginDocument();
        foreach (DiagramControl dataRow in m)
        {
            l.AddSection(dataRow.GetLabel());
            l.WriteItem(null, dataRow);
        }

        l.EndDocument();
        l.Finish(true);
        return true;
    }

    /// <summary>
    /// Writes only the control that NativeWindowState currently holds, through a BatchExecutor with
    /// a report writer and a looked-up subtitle. The result is whatever Prepare returns.
    /// </summary>
    public bool ImportPages()
    {
        if (GpNativeMethods.IsDemoMode())
        {
            return false;
        }

        var dd = new BatchExecutor
        {
            writer = new ExcelReportWriter()
        };
        dd.SetSubtitle(CacheDecoder.LookupString(1405812607));
        return dd.Prepare(new DiagramControl[] { NativeWindowState.GetWindow() });
    }

    /// <summary>
    /// Same as ImportPages, but for the six fixed controls 14, 16, 21, 23, 24 and 25, in that
    /// order.
    /// </summary>
    public bool ExportPages()
    {
        if (GpNativeMethods.IsDemoMode())
        {
            return false;
        }

        var dd = new BatchExecutor
        {
            writer = new ExcelReportWriter()
        };
        dd.SetSubtitle(CacheDecoder.LookupString(1405812564));
        return dd.Prepare(new DiagramControl[] { ToolbarItem14, ToolbarItem16, ToolbarItem21, ToolbarItem23, ToolbarItem24, ToolbarItem25 });
    }

    /// <summary>
    /// Saves the current control to file l through a DocumentSaver. The demo-mode refusal happens
    /// inside WriteItems, after the file name is set.
    /// </summary>
    public bool SaveToFile(string l)
    {
        IDocumentSink r = new DocumentSaver();

        r.SetFileName(l);
        return WriteItems(r, new DiagramControl[] { NativeWindowState.GetWindow() });
    }

    /// <summary>
    /// File counterpart of ExportPages, writing the same six controls in the same order.
    /// </summary>
    public bool ExportToFile(string l)
    {
        IDocumentSink r = new DocumentSaver();

        r.SetFileName(l);
        return WriteItems(r, new DiagramControl[] { ToolbarItem14, ToolbarItem16, ToolbarItem21, ToolbarItem23, ToolbarItem24, ToolbarItem25 });
    }

    /// <summary>
    /// Makes l the active target by focusing its native handle and storing both the handle and the
    /// control in NativeWindowState. SendCommand, ImportPages and SaveToFile all read that state,
    /// so the order of ApplyItem calls decides where they act.
    /// </summary>
    public void ApplyItem(DiagramControl l)
    {
        NativeMethods.SetFocus(l.NativeHandle());
        NativeWindowState.SetWindowHandle(l.NativeHandle());
        NativeWindowState.SetWindow(l);
    }

    /// <summary>
    /// Hands the string to the native parser, then runs a looked-up command through CommandRouter
    /// when the string starts with a looked-up prefix. It returns true for every input, matching or
    /// not. A null string reaches StartsWith and throws a NullReferenceException unless
    /// ParseCommand throws first.
    /// </summary>
    public override bool Matches(string l)
    {
        GpNativeMethods.ParseCommand(l);

        if (l.StartsWith(CacheDecoder.LookupString(1405812362)))
        {
            CommandRouter.Execute(CacheDecoder.LookupString(1405812373));
        }

        return true;
    }
}
