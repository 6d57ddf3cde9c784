/*
 * Keeps the app's licence state in static fields and runs the checks on worker threads.
 * LoadSettings fills the shared ExportContext from key/value lines in a config file.
 * ShowLicenseDialogAsync first checks the stored expiry date, then starts an STA thread. That
 * thread applies an offline licence file if one loads, and otherwise builds an edit session from
 * provider types chosen by DeviceSettings and the context owner. With an active session,
 * StartProvider updates stored counters, validates the module and starts a monitor thread that
 * polls the session until the app is closing. Shutdown adds the run time, releases every module
 * and signals the monitor's wait.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows;
using App.Views;
using Zalsatra.Core.Comp;
using Zalsatra.Core.Io;
using Zalsatra.Core.Msg;

public static class PrinterHelper {
    /// <summary>
    /// MonitorLoop waits on this event for up to ten seconds between heartbeat checks, and Shutdown
    /// sets it so the wait returns early. It is manual-reset and never reset here, so once set it
    /// stays signalled and later waits return at once.
    /// </summary>
    private static readonly ManualResetEvent wakeEvent = new(false);
    /// <summary>
    /// LoadSettings fills this context, the public flag getters read it, and every processor's
    /// CreateSession receives it.
    /// </summary>
    private static readonly ExportContext context = new();
    /// <summary>
    /// Counts heartbeat checks that fail in a row. A success resets it to 0, and the fourth failure
    /// in a row closes the main window.
    /// </summary>
    private static int failureCount;
    /// <summary>
    /// StartProvider picks this list or the verbose one by DeviceSettings.GetIsVerbose(), and the
    /// company list replaces either when the owner is CurrentCompanyOnly. Activator.CreateInstance
    /// builds each type, so it needs a public parameterless constructor.
    /// </summary>
    private static readonly Type[] defaultProviderTypes = { typeof(OfflineChecker) };
    private static readonly Type[] verboseProviderTypes = { typeof(DeviceController) };
    private static readonly Type[] companyProviderTypes = { typeof(DeviceController) };
    /// <summary>
    /// Started on the first check that gets past the guards and never restarted. Once the first
    /// interval has passed, every later check goes through.
    /// </summary>
    private static Stopwatch heartbeatTimer;
    /// <summary>
    /// Set only by StartProvider and null when no provider gave an active session. It stays null
    /// when an offline licence was applied.
    /// </summary>
    private static IEditSession session;
    /// <summary>
    /// Cleared when the startup thread is launched. It is set again after an offline licence loads,
    /// or as soon as StartProvider has tried to create a session, whether or not one is active.
    /// </summary>
    private static bool isReady;
    private static Thread monitorThread;
    /// <summary>
    /// Set at the very start of LoadSettings, so it also reads true after a failed load.
    /// ShowLicenseDialogAsync only logs when it is unset.
    /// </summary>
    private static bool settingsLoaded;
    /// <summary>
    /// A stored pending flag overrides the config: when one exists, the result is whether it is
    /// true. Otherwise the locked flag from LoadSettings is used.
    /// </summary>
    public static bool CanUseOffline() {
        var expected = true;
        var pendingFlag = AppHost.PendingFlagStore.GetPendingFlag();
        if (pendingFlag != null) {
            // The result follows this second read. If it yields null, GetValueOrDefault gives
            // false and the null test fails as well.
            pendingFlag = AppHost.PendingFlagStore.GetPendingFlag();
            return pendingFlag.GetValueOrDefault() == expected & pendingFlag != null;
        }

        return context.GetIsLocked();
    }
    
    /// <summary>
    /// True until LoadSettings sets flag A from its key.
    /// </summary>
    public static bool NeedsActivation() => !context.GetFlagA();
    public static bool IsSubscribed() => context.flagB;
    /// <summary>
    /// Treats the stored year, depth and mode as year, month and day, and returns the day after
    /// that date. The DateTime constructor throws when they do not form a valid date.
    /// </summary>
    public static DateTime? GetExpiryDate() {
        if (DeviceSettings.GetIsStrict()) {
            return new DateTime(DeviceSettings.GetYear(), DeviceSettings.GetDepth(), DeviceSettings.GetMode()).AddDays(1);
        }

        return null;
    }
    
    /// <summary>
    /// The label the licence settings give the licensee (LicenseInfo.LicenseeName reads it only
    /// while the licence is valid).
    /// </summary>
    public static string GetLicenseLabel() => context.GetDefaultLabel();
    public static bool IsReady() => isReady;
    private static void SetReady(bool ready) => isReady = ready;
    /// <summary>
    /// Returns true when the file is missing or was read through, and false when the section is
    /// absent or any line or read throws. Blank lines and lines starting with ';' are skipped,
    /// short lines are logged and skipped, and unknown keys are ignored.
    /// </summary>
    public static bool LoadSettings() {
        settingsLoaded = true;
        string key;
        string value;
        string cfgLine;
        // The folder and file name are joined by plain string concatenation, not Path.Combine.
        var cfgPath = AppHost.GetCommands().GetConfigFolder() + CacheDecoder.LookupString(1405779219);
        if (!File.Exists(cfgPath)) {
            Logger.Log(CacheDecoder.LookupString(1405779325), cfgPath);
            // A missing file is not an error: the context keeps its defaults and the call reports
            // success.
            return true;
        }

        try {
            var dims = new TextParser();
            // The using declaration disposes the reader when the try block ends, including the
            // early return below.
            using var reader = new IniFile(cfgPath);
            if (!reader.HasSection(CacheDecoder.LookupString(1405779295))) {
                Logger.Log(CacheDecoder.LookupString(1405779119), reader);
                return false;
            }

            // Sets the separators that SplitFields uses to break each line into key and value
            // fields.
            dims.SetWhitespace(CacheDecoder.LookupString(1405705445));
            while ((cfgLine = reader.ReadNextLine()) != null) {
                cfgLine = cfgLine.Trim();
                if (cfgLine.Length < 1 || cfgLine[0] == ';') {
                    continue;
                }

                dims.SplitFields(cfgLine);
                // Only the first two fields are used, so a line may carry extra fields.
                if (dims.FieldCount() < 2) {
                    Logger.Log(CacheDecoder.LookupString(1405779079) + cfgPath + CacheDecoder.LookupString(1405779092), cfgLine);
                    continue;
                }

                // The key is lower-cased (current culture) before the literal comparisons, and the
                // value keeps its case.
                key = dims.GetFields()[0].ToLower();
                value = dims.GetFields()[1];
                try {
                    if (key == CacheDecoder.LookupString(1405779170)) {
                        // Every value except that one literal counts as true, so an unexpected
                        // spelling sets the flag.
                        context.SetIsLocked(value != CacheDecoder.LookupString(1405707109));
                    }
                    else if (key == CacheDecoder.LookupString(1405779184)) {
                        context.SetNote(value);
                    }
                    else if (key == CacheDecoder.LookupString(1405779137)) {
                        context.nameA = value;
                    }
                    else if (key == CacheDecoder.LookupString(1405778991)) {
                        context.nameB = value;
                    }
                    else if (key == CacheDecoder.LookupString(1405779006)) {
                        context.nameC = value;
                    }
                    else if (key == CacheDecoder.LookupString(1405778955)) {
                        context.countA = RecordFormat.ParseInt(value);
                    }
                    else if (key == CacheDecoder.LookupString(1405778964)) {
                        context.countB = RecordFormat.ParseInt(value);
                    }
                    else if (key == CacheDecoder.LookupString(1405779047)) {
                        context.countC = RecordFormat.ParseInt(value);
                    }
                    else if (key == CacheDecoder.LookupString(1405779021)) {
                        // The parsed integer is cast straight to ExportOwner, so any number is
                        // accepted, including one that names no member.
                        context.SetOwner((ExportOwner)RecordFormat.ParseInt(value));
                    }
                    else if (key == CacheDecoder.LookupString(1405779033)) {
                        context.SetFlagA(value != CacheDecoder.LookupString(1405707109));
                    }
                    else if (key == CacheDecoder.LookupString(1405764519)) {
                        context.flagB = value != CacheDecoder.LookupString(1405707109);
                    }
                    else if (key == CacheDecoder.LookupString(1405764490)) {
                        context.textA = value;
                    }
                    else if (key == CacheDecoder.LookupString(1405764503)) {
                        context.textB = value;
                    }
                    else if (key == CacheDecoder.LookupString(1405764604)) {
                        context.SetDefaultLabel(value);
                    }
                }
                catch (Exception ex) {
                    // One bad line aborts the whole load with false. Keys applied before it stay
                    // in the context.
                    Logger.Log(CacheDecoder.LookupString(1405764594) + cfgPath + CacheDecoder.LookupString(1405764563) + cfgLine + CacheDecoder.LookupString(1405703542), ex);
                    return false;
                }
            }

            reader.Close();
        }
        catch (Exception ex) {
            // Catches failures opening or reading the file itself, outside the per-line handling.
            Logger.Log(CacheDecoder.LookupString(1405764386) + cfgPath, ex);
            return false;
        }

        return true;
    }
    
    /// <summary>
    /// Creates one processor per type in order and returns the first session that reports itself
    /// active without trying later types. Inactive sessions are kept for an error message. When
    /// none is active, their names and non-zero capacities are joined into one message, shown to
    /// the user, and null is returned.
    /// </summary>
    private static IEditSession? CreateSession(Type[] types, ModuleInfo module) {
        if (types == null) {
            Logger.Log(CacheDecoder.LookupString(1405764355));
            return null;
        }

        List<IEditSession> sessions = new();
        foreach (var type in types) {
            var processor = Activator.CreateInstance(type) as IProcessor;
            if (processor != null) {
                var candidate = processor.CreateSession(context, module);
                if (candidate != null) {
                    if (candidate.IsActive()) {
                        return candidate;
                    }

                    sessions.Add(candidate);
                }
            }
        }

        string message = null;
        foreach (var candidate in sessions) {
            if (string.IsNullOrEmpty(candidate.GetName())) {
                continue;
            }

            // message starts as null, and C# treats null as empty in concatenation. Names are
            // appended with nothing between them: for inactive sessions "A" (capacity 0) and "B"
            // (capacity 5), the text is "AB", the separator and the formatted capacity, with the
            // closing text added below.
            message += candidate.GetName();
            if (candidate.GetCapacity() != 0) {
                message = message + CacheDecoder.LookupString(1405700356) + string.Format(MessageResources2.nch(), candidate.GetCapacity());
            }
        }

        if (!string.IsNullOrEmpty(message)) {
            message = message + CacheDecoder.LookupString(1405700356) + MessageResources2.nco();
            AppHost.ShowErrorMessage(LogLevel3.Error, message, null, null, MessageOptions.None);
        }

        return null;
    }
    
    /// <summary>
    /// Null-safe test that every caller uses before touching a session.
    /// </summary>
    internal static bool IsProviderAvailable(IEditSession? candidate) {
        if (candidate == null) {
            return false;
        }

        return candidate.IsActive();
    }
    
    /// <summary>
    /// Returns whether a session became active and passed module validation, starting the monitor
    /// thread only in that case. On any failure the module's callback, when present, is invoked
    /// with true. InitializeLicense ignores the return value.
    /// </summary>
    private static bool StartProvider(ModuleInfo module) {
        var providerTypes = DeviceSettings.GetIsVerbose() ? verboseProviderTypes : defaultProviderTypes;
        Logger.WriteLog(CacheDecoder.LookupString(1405764464));
        if (context.GetOwner() == ExportOwner.CurrentCompanyOnly) {
            Logger.WriteLog(CacheDecoder.LookupString(1405764421));
            providerTypes = companyProviderTypes;
        }

        session = CreateSession(providerTypes, module);
        // Ready is set before availability is known, so IsReady is true even when no session was
        // found.
        SetReady(true);
        if (IsProviderAvailable(session)) {
            // The order matters: retries and the start counter are updated before validation, so
            // they change even when validation then fails.
            ApplyRetries(session, module);
            IncrementStartCount(session);
            if (!ValidateModule(session, module)) {
                module.GetExtraInfo()?.Invoke(true);
                return false;
            }

            Logger.WriteLog(CacheDecoder.LookupString(1405764436));
            AppHost.ScheduleTitleUpdate();
            Logger.WriteLog(CacheDecoder.LookupString(1405764260));
            // A new Thread is a foreground thread by default, and this loop ends only when the
            // app's run state reaches Closing.
            monitorThread = new Thread(MonitorLoop);
            monitorThread.Name = CacheDecoder.LookupString(1405764281);
            monitorThread.SetApartmentState(ApartmentState.STA);
            monitorThread.Start();

            Logger.WriteLog(CacheDecoder.LookupString(1405764228));
            return true;
        }

        module.GetExtraInfo()?.Invoke(true);
        return false;
    }
    
    /// <summary>
    /// Runs on the monitor thread. It does nothing until the interval has elapsed (60 s when the
    /// context is locked, 5 s otherwise), and nothing in expired mode. A failed check of item 1
    /// increments failureCount, and more than three in a row shut the app down. With MonitorLoop's
    /// ten-second wait, four failures in a row take about forty seconds once checks begin.
    /// </summary>
    private static void CheckHeartbeat(IEditSession? candidate) {
        long interval = context.GetIsLocked() ? 60000U : 5000U;
        if (candidate == null) {
            return;
        }

        if (DeviceSettings.GetIsEnabled()) {
            return;
        }

        heartbeatTimer ??= Stopwatch.StartNew();
        if (heartbeatTimer.ElapsedMilliseconds <= interval) {
            return;
        }

        Logger.WriteLog(CacheDecoder.LookupString(1405764249));
        if (candidate.HasItem(1)) {
            failureCount = 0;
            return;
        }

        failureCount++;
        Logger.WriteLog(CacheDecoder.LookupString(1405764326) + failureCount);
        if (failureCount <= 3) {
            return;
        }

        AppHost.NoOpShutdown();
        if (AppHost.GetMainWindow() != null) {
            // The monitor thread is not the UI thread, so window changes are marshalled. The
            // window stays disabled while the error message is shown and is re-enabled before it
            // is closed.
            AppHost.RunOnUiThread(static () => {
                AppHost.GetMainWindow().Activate();
                AppHost.GetMainWindow().IsEnabled = false;
            });
        }

        AppHost.ShowErrorMessage(LogLevel3.Error, MessageResources2.ncv(), null, null, MessageOptions.None);
        if (AppHost.GetMainWindow() != null) {
            AppHost.RunOnUiThread(static () => { AppHost.GetMainWindow().IsEnabled = true; });
        }

        AppHost.CloseMainWindow();
    }
    
    /// <summary>
    /// Reads every matching descendant element, so a later match overwrites values from an earlier
    /// one. The licence is applied only when major and expiry were both found and major is at least
    /// GlobalState's major. Applying it stores the expiry as year/month/day with strict on and
    /// verbose off. Parse errors and missing attributes end in the catch and return false.
    /// </summary>
    private static bool ApplyOfflineLicense(string licenseXml) {
        try {
            int? major = null;
            int? retries = null;
            DateTime? expiry = null;
            var t = System.Xml.Linq.XElement.Parse(licenseXml).Descendants(CacheDecoder.LookupString(1405764293));
            foreach (var eb in t) {
                var u = eb.Attributes().FirstOrDefault(static attribute => attribute.Name.ToString()
                    .Equals(CacheDecoder.LookupString(1405695261), StringComparison.InvariantCultureIgnoreCase))?.Value?.ToString();
                // When the attribute is missing, u is null and Equals throws. The outer catch
                // turns that into a false result.
                if (!u.Equals(CacheDecoder.LookupString(1405695100), StringComparison.InvariantCultureIgnoreCase)) {
                    continue;
                }

                var v = eb.Elements()
                    .FirstOrDefault(static element => element.Name.ToString()
                        .Equals(CacheDecoder.LookupString(1405685519), StringComparison.InvariantCultureIgnoreCase))?.Value?.ToString();
                if (!string.IsNullOrWhiteSpace(v)) {
                    major = int.Parse(v);
                }

                var w = eb.Elements().FirstOrDefault(static element => element.Name.ToString()
                    .Equals(CacheDecoder.LookupString(1405778323), StringComparison.InvariantCultureIgnoreCase))?.Value?.ToString();
                if (!string.IsNullOrWhiteSpace(w)) {
                    retries = int.Parse(w);
                }

                var x = eb.Elements().FirstOrDefault(static element => element.Name.ToString()
                    .Equals(CacheDecoder.LookupString(1405779229), StringComparison.InvariantCultureIgnoreCase))?.Value?.ToString();
                if (!string.IsNullOrWhiteSpace(x)) {
                    // DateTime.Parse uses the current culture, so the accepted text format depends
                    // on the machine settings.
                    expiry = DateTime.Parse(x);
                }
            }

            if (major.HasValue && expiry.HasValue && major.Value >= GlobalState.Instance.Major) {
                if (retries.HasValue) {
                    GlobalState.Instance.Retries = retries.Value;
                }

                if (expiry.HasValue) {
                    DeviceSettings.SetYear(expiry.Value.Year);
                    DeviceSettings.SetDepth(expiry.Value.Month);
                    DeviceSettings.SetMode(expiry.Value.Day);
                    DeviceSettings.SetIsStrict(true);
                    // With verbose off, TryUnlock returns true for every module, and a later
                    // StartProvider would use the default types.
                    DeviceSettings.SetIsVerbose(false);
                }

                Logger.WriteLog(CacheDecoder.LookupString(1405764314));
                // CheckExpiry returns true only when the licence has expired and expired mode was
                // already on. In that case the licence is rejected.
                if (CheckExpiry()) {
                    return false;
                }

                return true;
            }
        }
        catch (Exception ex) {
            Logger.WriteLog(CacheDecoder.LookupString(1405764148), ex);
        }

        return false;
    }
    
    /// <summary>
    /// Looks for the licence file under the base folder and decodes its text before parsing. A
    /// missing or blank file, or any exception, gives false.
    /// </summary>
    private static bool TryLoadOfflineLicense() {
        try {
            var licensePath = AppHost.GetCommands().GetBaseFolder().Combine(new PathSegment(CacheDecoder.LookupString(1405764115)));
            if (!File.Exists(licensePath.aoka())) {
                return false;
            }

            Logger.WriteLog(string.Format(CacheDecoder.LookupString(1405764195), licensePath));
            var content = File.ReadAllText(licensePath.aoka());
            if (string.IsNullOrWhiteSpace(content)) {
                return false;
            }

            return ApplyOfflineLicense(TextCodec.Decode(content));
        }
        catch {
            return false;
        }
    }
    
    /// <summary>
    /// Runs on the startup thread. An offline licence takes precedence and leaves session null;
    /// otherwise the provider path runs.
    /// </summary>
    private static void InitializeLicense(ModuleInfo module) {
        Logger.WriteLog(CacheDecoder.LookupString(1405764185));
        if (TryLoadOfflineLicense()) {
            SetReady(true);
            AppHost.ScheduleTitleUpdate();
            return;
        }

        StartProvider(module);
    }
    
    /// <summary>
    /// The ten-second wait sits inside the null check, so it paces the loop only while a session
    /// exists.
    /// </summary>
    private static void MonitorLoop() {
        while (AppHost.GetRunState() != AppHost.ApplicationMode.Closing) {
            if (session != null) {
                CheckHeartbeat(session);
                wakeEvent.WaitOne(10000);
            }
        }
    }
    
    /// <summary>
    /// When verbose is off, every module counts as unlocked and the callback is not invoked.
    /// Otherwise the session's state is checked first, then Contains, and the callback receives
    /// true when the module stays locked.
    /// </summary>
    public static bool TryUnlock(ModuleInfo module) {
        if (!DeviceSettings.GetIsVerbose()) {
            return true;
        }

        var unlocked = false;
        if (session != null) {
            if (session.GetState().HasModule(module)) {
                unlocked = true;
            }
            else {
                unlocked = session.Contains(module);
            }
        }

        module.GetExtraInfo().Invoke(!unlocked);
        return unlocked;
    }
    
    /// <summary>
    /// Returns 0 without a session. The TryGetItem result is not checked, so the out value is
    /// returned as the session left it.
    /// </summary>
    private static int GetRemainingUses() {
        var remaining = 0;
        if (session != null) {
            session.TryGetItem(Account.Limit, out remaining);
        }

        return remaining;
    }
    
    public static string GetRemainingUsesText() => GetRemainingUses().ToString();
    public static void ReleaseLicense(ModuleInfo module) {
        if (session != null) {
            session.Remove2(module);
        }
    }
    
    /// <summary>
    /// Builds the stored date and adds two days, so this cut-off falls a day after the date
    /// GetExpiryDate reports. The (int) cast truncates toward zero: 12 hours past the cut-off gives
    /// -0.5, so 0, which still counts as under 30 days. The first expiry shows a warning, turns on
    /// expired mode and returns false. Once expired mode is on, an expired date shows an error and
    /// returns true.
    /// </summary>
    private static bool CheckExpiry() {
        if (DeviceSettings.GetIsStrict()) {
            var expiry = new DateTime(DeviceSettings.GetYear(), DeviceSettings.GetDepth(), DeviceSettings.GetMode()).AddDays(1);
            expiry = expiry.AddDays(1);
            var daysLeft = (int)expiry.Subtract(DateTime.Now).TotalDays;
            if (daysLeft < 0) {
                AppHost.NoOpShutdown();
                if (DeviceSettings.GetIsEnabled()) {
                    AppHost.ShowErrorMessage(LogLevel3.Error, MessageResources2.ncf(), null, null, MessageOptions.None);
                    return true;
                }
                
                AppHost.ShowErrorMessage(LogLevel3.Warning, MessageResources2.nci(), null, null, MessageOptions.None);
                EnableExpiredMode();
                return false;
            }

            if (daysLeft < 30) {
                AppHost.NoOpShutdown();
                // The date shown in the near-expiry warning is the two-day-later cut-off computed
                // above.
                var expiryText = expiry.ToString(CacheDecoder.LookupString(1405723250));
                AppHost.ShowErrorMessage(LogLevel3.Warning, MessageResources2.ncj(), expiryText, null, MessageOptions.None);
            }
        }

        return false;
    }
    
    /// <summary>
    /// Runs the expiry check on the caller's thread and returns false if it blocks startup.
    /// Otherwise it clears the ready flag, starts InitializeLicense on an STA thread and returns
    /// true at once. The outcome shows later through IsReady and the session.
    /// </summary>
    public static bool ShowLicenseDialogAsync(ModuleInfo module) {
        Logger.WriteLog(CacheDecoder.LookupString(1405764014));
        if (!settingsLoaded) {
            Logger.Log(CacheDecoder.LookupString(1405764003));
        }

        if (CheckExpiry()) {
            return false;
        }

        SetReady(false);
        Logger.WriteLog(CacheDecoder.LookupString(1405763991));
        var startupThread = new Thread(() => InitializeLicense(module)) { Name = CacheDecoder.LookupString(1405764068) };
        startupThread.SetApartmentState(ApartmentState.STA);
        startupThread.Start();
        return true;
    }
    
    /// <summary>
    /// Adds the run time for modules of kind 0 and releases every module in the session's state,
    /// iterating a list copy made by ToList. The session is then reset. The wake event is set even
    /// without a session.
    /// </summary>
    public static void Shutdown() {
        if (IsProviderAvailable(session)) {
            foreach (var entry in session.GetState().ToList()) {
                if (entry.GetModule().GetModuleKind() == 0) {
                    UpdateRunTime(session, entry.GetModule());
                }

                ReleaseLicense(entry.GetModule());
            }

            session.Reset();
        }

        wakeEvent.Set();
    }
    
    /// <summary>
    /// Turns on expired mode. CheckHeartbeat and ValidateModule then skip their checks, and
    /// CheckExpiry returns true for an expired date.
    /// </summary>
    private static void EnableExpiredMode() {
        DeviceSettings.SetIsEnabled(true);
        AppHost.ScheduleTitleUpdate();
    }
    
    /// <summary>
    /// Passes in expired mode, and also when no session is active. The stored level must be found.
    /// A level of 0 or less turns on expired mode and passes, and otherwise its bits above the low
    /// 8 must reach the module's sequence number: 0x0305 gives 3, which passes for sequence 3 but
    /// not 4. A main module that falls short gets a blocking dialog on the UI thread. The level is
    /// re-read after each confirmation until it passes or the dialog is not confirmed.
    /// </summary>
    private static bool ValidateModule(IEditSession? candidate, ModuleInfo module) {
        Logger.WriteLog(CacheDecoder.LookupString(1405764040));
        if (DeviceSettings.GetIsEnabled()) {
            return true;
        }

        if (IsProviderAvailable(candidate)) {
            int level;
            if (candidate.TryFindItem(module, out level) != SearchResult.Success) {
                return false;
            }

            while (true) {
                if (level <= 0) {
                    DeviceSettings.SetIsEnabled(true);
                    return true;
                }

                if (level >> 8 >= module.GetSequenceNumber()) {
                    break;
                }

                if (!module.IsMainModule()) {
                    return false;
                }

                AppHost.NoOpShutdown();
                bool? confirmed = false;
                AppHost.GetUiDispatcher().Invoke(() => {
                    var dialog = new PrintJobWindow(candidate);
                    confirmed = dialog.ShowDialog();
                });
                if (confirmed != true) {
                    return false;
                }

                if (candidate.TryFindItem(module, out level) != SearchResult.Success) {
                    return false;
                }
            }
        }

        return true;
    }

    /// <summary>
    /// All whitespace is removed before parsing, so "AB 12\tC" is parsed as "AB12C". A null key
    /// makes Where throw ArgumentNullException. When parsing fails, an input-mistake message is
    /// shown and null is returned.
    /// </summary>
    internal static ValueSet? ParseFeatureKey(string? featureKey) {
        var feature = FeatureFactory.Parse(string.Concat(featureKey.Where(static character => !char.IsWhiteSpace(character))));
        if (feature == null) {
            AppHost.ShowErrorMessage(LogLevel3.InputMistake, MessageResources2.ncs(), null, null, MessageOptions.None);
        }

        return feature;
    }

    /// <summary>
    /// Returns true whenever the session is active, even when the Number item could not be read and
    /// Retries stays unchanged.
    /// </summary>
    private static bool ApplyRetries(IEditSession? candidate, ModuleInfo module) {
        if (!IsProviderAvailable(candidate)) {
            return false;
        }

        int retries;
        if (candidate.TryGetItem(Account.Number, out retries) == SearchResult.Success) {
            GlobalState.Instance.Retries = retries;
        }

        return true;
    }
    
    /// <summary>
    /// Reads the stored start counter and passes the incremented value back through GetItem.
    /// Returns false when no session is active or the counter cannot be read.
    /// </summary>
    private static bool IncrementStartCount(IEditSession? candidate) {
        int startCount;
        if (!IsProviderAvailable(candidate) || candidate.TryGetItem(Account.Counter, out startCount) != SearchResult.Success) {
            return false;
        }

        candidate.GetItem(Account.Counter, ++startCount);
        return true;
    }
    
    /// <summary>
    /// Total minutes are stored as two 16-bit halves. They are combined, the rounded minutes since
    /// process start are added, and the total is split back. High 1 and low 0x10 give 65552; adding
    /// 30 gives 65582, stored as low 0x2E and high 1. The low half is written first, so a failed
    /// high write leaves only the low half updated.
    /// </summary>
    private static bool UpdateRunTime(IEditSession? candidate, ModuleInfo module) {
        if (!IsProviderAvailable(candidate)) {
            return false;
        }

        var now = DateTime.UtcNow;
        var startTime = Process.GetCurrentProcess().StartTime;
        var runTime = now - startTime.ToUniversalTime();
        int lowPart;
        int highPart;
        if (candidate.TryGetItem(Account.TimeLow, out lowPart) != SearchResult.Success || candidate.TryGetItem(Account.TimeHigh, out highPart) != SearchResult.Success) {
            return false;
        }

        // The shift runs in int before the result is widened to long, so a high half of 0x8000 or
        // more gives a negative total.
        long totalMinutes = highPart << 16 | lowPart;
        totalMinutes += (int)Math.Round(runTime.TotalMinutes);
        return candidate.GetItem(Account.TimeLow, (int)(totalMinutes & 0xFFFFL)) == SearchResult.Success && candidate.GetItem(Account.TimeHigh, (int)(totalMinutes >> 16)) == SearchResult.Success;
    }

    /// <summary>
    /// Returns false when the key does not parse (the message is already shown) or when there is no
    /// session or processor.
    /// </summary>
    internal static bool HasPermission(string? featureKey, SearchMode mode) {
        var feature = ParseFeatureKey(featureKey);
        if (feature == null) {
            return false;
        }

        return session?.GetProcessor() != null && session.GetProcessor().Search(feature, mode);
    }

    /// <summary>
    /// Lets the user choose the printer in the print dialog and keeps the choice where the report
    /// pages take their printer from (ReportSettings.PrinterName, as the print settings page keeps it).
    /// </summary>
    public static void SelectPrinter() {
        var reportSettings = AppHost.GetUserSettings().GetReportSettings();
        var printDialog = new System.Windows.Controls.PrintDialog();
        // A cancelled dialog, or one that returns no print queue, leaves the saved printer
        // unchanged.
        if (printDialog.ShowDialog() != true || printDialog.PrintQueue == null) {
            return;
        }

        reportSettings.PrinterName = printDialog.PrintQueue.FullName;
        SettingsManager.GetChangeTracker().NotifyChanged(reportSettings, null);
    }

    /// <summary>
    /// The session may be null here, for example after an offline licence was applied.
    /// </summary>
    public static void ShowActivationDialog() => new PrintJobWindow(session).ShowDialog();
    public static void ShowRenewalDialog() => new DeviceInfoDialog(session).ShowDialog();

    /// <summary>
    /// Writes through GetItem only while a session is active. Otherwise the value is dropped.
    /// </summary>
    internal static void SetStoreValue(Account account, int value) {
        if (IsProviderAvailable(session)) {
            session.GetItem(account, value);
        }
    }
}
