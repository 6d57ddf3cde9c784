/*
 * Drives WPF startup: OnStartup reads command-line options into shared application state, refuses
 * to start while another matching window is open, initializes the host, and then runs one of two
 * update paths. The static fields hold the bootstrap instance, the startup context and the
 * application object. They are filled through Initialize and the constructor, so Initialize must
 * run before OnStartup touches the application object. With a common profile, a pending update is
 * applied from it. Otherwise an installed update package may be offered, backed up and handed to
 * an external updater process. The main window is assigned only when the host is not in a shutdown
 * state after these steps.
 */
using System;
using System.IO;
using System.Text;
using System.Windows;
using Zalsatra.Core.Io;
using App.Views;


internal sealed partial class AppBootstrap
{
    /// <summary>
    /// Null until Initialize stores the instance it creates.
    /// </summary>
    private static AppBootstrap s_instance;
    private static StartupContext s_host;
    /// <summary>
    /// Used by OnStartup to switch ShutdownMode and to set StartupUri.
    /// </summary>
    private static MeasureApp s_app;

    /// <summary>
    /// Writes the shared static fields, so each new instance replaces the host and application seen
    /// by every caller.
    /// </summary>
    public AppBootstrap(StartupContext host, MeasureApp app)
    {
        SetHost(host);
        s_app = app;
    }

    /// <summary>
    /// Returns null before Initialize has run.
    /// </summary>
    public static AppBootstrap GetInstance()
    {
        return s_instance;
    }

    private static void SetInstance(AppBootstrap instance)
    {
        s_instance = instance;
    }

    public static StartupContext GetHost()
    {
        return s_host;
    }

    private static void SetHost(StartupContext host)
    {
        s_host = host;
    }

    public static void Initialize(StartupContext host, MeasureApp app)
    {
        SetInstance(new AppBootstrap(host, app));
    }

    /// <summary>
    /// Parses the raw command line through the shared key bindings, then walks every parsed item.
    /// Only visible items act. Each title is compared with a set of looked-up option names, and the
    /// subtitle carries the option's value where one is needed. An item whose title matches none of
    /// them is ignored.
    /// </summary>
    private void ParseCommandLine(string commandLine)
    {
        AppHost.GetKeyBindings().Parse(commandLine);
        foreach (LabelInfo option in AppHost.GetKeyBindings().GetItems())
        {
            if (option.GetVisible())
            {
                if (option.GetTitle() == CacheDecoder.LookupString(1405706798))
                {
                    AppHost.RecentFileState.SetLastPath(option.GetSubtitle());
                }
                if (option.GetTitle() == CacheDecoder.LookupString(1405706787))
                {
                    AppHost.RecentFileState.SetLastFileName(option.GetSubtitle());
                }
                if (option.GetTitle() == CacheDecoder.LookupString(1405706764))
                {
                    AppHost.RecentFileState.SetHasLastFile(true);
                }
                if (option.GetTitle() == CacheDecoder.LookupString(1405706754))
                {
                    AppHost.StartupFlags.SetStartupFlag(true);
                    AppHost.StartupFlags.SetStartupMessage(option.GetSubtitle());
                }
                if (option.GetTitle() == CacheDecoder.LookupString(1405706772))
                {
                    AppState.DisabledFeatures.Enabled = true;
                }
                if (option.GetTitle() == CacheDecoder.LookupString(1405706856))
                {
                    // Two options write the same pending flag; when both appear, the item that
                    // comes later in GetItems order decides the final value.
                    AppHost.PendingFlagStore.SetPendingFlag(true);
                }
                if (option.GetTitle() == CacheDecoder.LookupString(1405706850))
                {
                    AppHost.PendingFlagStore.SetPendingFlag(false);
                }
                if (option.GetTitle() == CacheDecoder.LookupString(1405706870))
                {
                    AppHost.SetIsBusy(true);
                }
                if (option.GetTitle() == CacheDecoder.LookupString(1405706830))
                {
                    AppHost.SetIsLoaded(true);
                }
                if (option.GetTitle() == CacheDecoder.LookupString(1405706822))
                {
                    AppHost.GetUserSettings().SetFilePath(new GPathName(option.GetSubtitle()));
                }
                if (option.GetTitle() == CacheDecoder.LookupString(1405706846))
                {
                    // This busy flag is read by ApplyPendingUpdate, which then only informs the
                    // user instead of asking to restart.
                    AppState.SetIsBusy(true);
                }
                if (option.GetTitle() == CacheDecoder.LookupString(1405706669))
                {
                    AppHost.ProfileState.SetActiveProfile(new PathName(option.GetSubtitle()));
                }
            }
        }
    }

    /// <summary>
    /// The run state becomes Closing before the WPF shutdown so later state checks see it; the
    /// null-conditional skips the call when no Application object exists.
    /// </summary>
    private void Shutdown()
    {
        AppHost.SetRunState(AppHost.ApplicationMode.Closing);
        Application.Current?.Shutdown();
    }

    /// <summary>
    /// Enumerates top-level windows with EnumWindows and returns the title of the first window that
    /// passes two checks: its text starts with prefix (ignoring case), and its module path contains
    /// a looked-up string. Returns null when no window matches or when any exception is thrown.
    /// </summary>
    public static string QueryExistingInstance(string prefix)
    {
        try
        {
            string title = null;
            IntPtr handle = IntPtr.Zero;
            FileOps.EnumWindows(new FileOps.EnumWindowsProc((IntPtr window, IntPtr parameter) =>
            {
                int length = FileOps.GetWindowTextLength(window);
                // Windows without a title are skipped; returning true keeps the enumeration going.
                if (length == 0)
                {
                    return true;
                }
                StringBuilder text = new StringBuilder(length);
                // The size passed is length + 1 because GetWindowText counts the terminating null
                // character, so a 5-character title needs 6.
                FileOps.GetWindowText(window, text, length + 1);
                if (text.ToString().StartsWith(prefix, StringComparison.InvariantCultureIgnoreCase)
                    && GetWindowModulePath(window).Contains(CacheDecoder.LookupString(1405706974), StringComparison.InvariantCultureIgnoreCase))
                {
                    handle = window;
                    title = text.ToString();
                    // Returning false stops EnumWindows at the first match.
                    return false;
                }
                return true;
            }), IntPtr.Zero);
            return title;
        }
        catch (Exception)
        {
        }
        return null;
    }

    public void OnStartup(object sender, StartupEventArgs e)
    {
        // Options are parsed first because the loaded flag checked next, and the profile and busy
        // flags used by the update steps, come from them.
        ParseCommandLine(Environment.CommandLine);
        if (!AppHost.GetIsLoaded())
        {
            // The running-instance check happens only when no option set the loaded flag; a hit
            // shows an error naming that window's title and ends the application.
            string runningTitle = QueryExistingInstance(CacheDecoder.LookupString(1405706686));
            if (!string.IsNullOrWhiteSpace(runningTitle))
            {
                MessageBox.Show(string.Format(LocalizedStrings.ResourceString088(), runningTitle), CacheDecoder.LookupString(1405706637), MessageBoxButton.OK, MessageBoxImage.Error);
                Shutdown();
                return;
            }
        }
        // Explicit shutdown keeps the application alive while update dialogs and message boxes
        // open and close before any main window exists.
        s_app.ShutdownMode = ShutdownMode.OnExplicitShutdown;
        AppHost.InitializeApplication();
        // With a common profile, ApplyPendingUpdate returns true whenever it found an installed
        // update, and startup then ends. Without one, an update result of Started or Failed ends
        // startup, while None continues.
        if (AppHost.ProfileState.HasCommonProfile())
        {
            if (ApplyPendingUpdate())
            {
                Shutdown();
            }
        }
        else
        {
            UpdateResult result = CheckForUpdate();
            if (result == UpdateResult.Started || result == UpdateResult.Failed)
            {
                Shutdown();
            }
        }
        // Switching to OnMainWindowClose ties the application's lifetime to the window loaded from
        // StartupUri.
        if (!AppHost.IsShutdownState())
        {
            s_app.StartupUri = new Uri(CacheDecoder.LookupString(1405706625), UriKind.Relative);
            s_app.ShutdownMode = ShutdownMode.OnMainWindowClose;
        }
    }

    public void OnExit(object sender, ExitEventArgs e)
    {
    }

    /// <summary>
    /// Tests write access by creating a randomly named file in the base folder with DeleteOnClose,
    /// so the file is removed when the stream is disposed. Up to 10 names are tried, and names that
    /// already exist are skipped. The first free name decides the result: true if the file was
    /// created, false if creation threw. If all 10 names exist, false is returned.
    /// </summary>
    private static bool CanWriteToInstallFolder()
    {
        for (int attempt = 0; attempt < 10; attempt++)
        {
            GPathName candidate = AppHost.GetCommands().GetBaseFolder().Combine(new PathSegment(Path.GetRandomFileName()));
            if (!PathUtil.FileExists(candidate, FileHandle.FileCheckOptions.None))
            {
                try
                {
                    using (File.Create(candidate.GetPathText(), 1, FileOptions.DeleteOnClose))
                    {
                    }
                    return true;
                }
                catch
                {
                    return false;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Offers an installed update package and hands it to an external updater. Each failing guard
    /// returns None: start not allowed, no installed client, no files, no update available, or
    /// failed verification. A failed verification also deletes the version folder.
    /// </summary>
    private UpdateResult CheckForUpdate()
    {
        Logger.WriteLog(CacheDecoder.LookupString(1405706724), null);
        if (!AppHost.CanStartApplication())
        {
            Logger.WriteLog(CacheDecoder.LookupString(1405706714), null);
            return UpdateResult.None;
        }
        UpdateClient client = UpdateClient.FindLatestInstalled();
        if (client == null)
        {
            return UpdateResult.None;
        }
        if (!client.HasFiles())
        {
            Logger.WriteLog(CacheDecoder.LookupString(1405706504), null);
            return UpdateResult.None;
        }
        if (!client.IsUpdateAvailable())
        {
            Logger.WriteLog(CacheDecoder.LookupString(1405706617), null);
            return UpdateResult.None;
        }
        if (!client.VerifyAllFiles())
        {
            Logger.WriteLog(CacheDecoder.LookupString(1405706410), null);
            client.DeleteVersionFolder();
            return UpdateResult.None;
        }
        ChoiceDialog dialog = new ChoiceDialog(client);
        dialog.ShowDialog();
        // Discard deletes the version folder; every choice other than Install, including Discard,
        // returns None.
        if (dialog.GetChoice() == UpdateClient.DialogChoice.Discard)
        {
            client.DeleteVersionFolder();
        }
        if (dialog.GetChoice() != UpdateClient.DialogChoice.Install)
        {
            return UpdateResult.None;
        }
        // When offline use is possible, anything but a Yes to the confirmation cancels the
        // installation.
        if (PrinterHelper.CanUseOffline() && AppHost.ShowErrorMessage(LogLevel3.Question, MessageResources2.ConfirmUpdateOffline(), null, null, MessageOptions.YesNo) != DialogResult.Yes)
        {
            return UpdateResult.None;
        }
        // The progress dialog counts three steps: 1 before the backup, 2 before the updater is
        // launched. It is disposed before the execution scope.
        using (new ExecutionScope())
        using (ProgressDialog progress = new ProgressDialog(ProgressDialog.DialogKind.DialogBox))
        {
            progress.SetCaption(MessageResources2.UpdateInProgress());
            progress.SetMaximum(3L);
            progress.SetStatusKind(StatusTypes.StatusKind.Generic);
            progress.SetValue(1L);
            // A failed backup shows an error with the client's log file and returns Failed, which
            // makes OnStartup shut down.
            if (!client.CreateBackup(AppHost.GetCommands().GetBaseFolder()))
            {
                AppHost.ShowErrorMessage(LogLevel3.Default, MessageResources2.BackupFailed(), client.GetLogFile().ToString(), null, MessageOptions.None);
                return UpdateResult.Failed;
            }
            progress.SetValue(2L);
            // The updater runs from the backup directory and receives the install base folder,
            // trailing separator trimmed, placed between two looked-up argument fragments.
            GPathName updater = client.GetBackupDirectory().Combine(UpdateClient.Paths.ConfigFile);
            string arguments = CacheDecoder.LookupString(1405706394) + PathUtil.TrimSeparator(AppHost.GetCommands().GetBaseFolder().ToString()) + CacheDecoder.LookupString(1405706470);
            LaunchFlags flags = LaunchFlags.WaitForExit;
            // If no test file can be written to the base folder, the updater is launched elevated
            // and one more argument is appended.
            if (!CanWriteToInstallFolder())
            {
                flags |= LaunchFlags.Elevated;
                arguments += CacheDecoder.LookupString(1405706494);
            }
            // The launch waits for the updater to exit; a return value of 1 counts as Started, any
            // other value as Failed.
            return ProcessLauncher.RunProcess(updater, arguments, flags) == 1 ? UpdateResult.Started : UpdateResult.Failed;
        }
    }

    /// <summary>
    /// Applies the latest installed update into the active profile. Returns false only when there
    /// is no common profile or no installed client. Otherwise it returns true whether or not the
    /// update applied, which makes OnStartup shut down.
    /// </summary>
    private bool ApplyPendingUpdate()
    {
        if (!AppHost.ProfileState.HasCommonProfile())
        {
            return false;
        }
        UpdateClient client = UpdateClient.FindLatestInstalled();
        if (client == null)
        {
            return false;
        }
        bool applied;
        using (ProgressDialog progress = new ProgressDialog(ProgressDialog.DialogKind.DialogBox))
        {
            progress.SetCaption(MessageResources2.UpdateInProgress());
            progress.SetMaximum(3L);
            progress.SetStatusKind(StatusTypes.StatusKind.Generic);
            // The bar is set straight to its maximum of 3 while ApplyUpdate runs.
            progress.SetValue(3L);
            applied = client.ApplyUpdate(AppHost.ProfileState.GetActiveProfile());
        }
        if (applied)
        {
            // After a successful apply, the busy flag from the command line leads to an
            // information message only; otherwise a Yes to the restart question launches the
            // config file from the active profile without waiting.
            if (AppState.GetIsBusy())
            {
                AppHost.ShowErrorMessage(LogLevel3.Default, MessageResources2.UpdateInstalled(), null, null, MessageOptions.Information);
            }
            else if (AppHost.ShowErrorMessage(LogLevel3.Default, MessageResources2.ConfirmRestart(), null, null, MessageOptions.YesNo) == DialogResult.Yes)
            {
                ProcessLauncher.RunProcess(AppHost.ProfileState.GetActiveProfile().Combine(UpdateClient.Paths.ConfigFile), string.Empty, LaunchFlags.None);
            }
        }
        else
        {
            // A failed apply shows the about window for the client instead.
            new AboutWindow(client).ShowDialog();
        }
        return true;
    }
}
