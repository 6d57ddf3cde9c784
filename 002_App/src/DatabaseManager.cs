/*
 * Keeps the application's single database project in static state. It connects and disconnects it,
 * and forwards source operations to it, most of which do nothing unless IsConnected is true. A
 * second group runs script files against a separate session opened from column labels, to copy,
 * add, rename or delete an item for an account. Each of these resolves a script path under the
 * profile's folder, fills placeholders from the account through a TextParser, and runs the
 * statements one by one.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using Zalsatra.Core.BaseTypes;
using Zalsatra.Core.Data.DataSource;

public static partial class DatabaseManager
{
    /// <summary>
    /// Looked up once in the static constructor. BuildParameters and BuildBaseParameters both pass
    /// it to SetSpecialChars.
    /// </summary>
    private static readonly string defaultFolderName;
    /// <summary>
    /// The connected database project; null while no database is connected.
    /// </summary>
    private static ProjectManager projectManager;

    static DatabaseManager()
    {
        defaultFolderName = CacheDecoder.LookupString(1405696537);
        projectManager = null;
    }

    /// <summary>
    /// The project manager of the connected database (the database settings view reads it); null
    /// while not connected.
    /// </summary>
    public static ProjectManager GetProjectManager()
    {
        return projectManager;
    }

    /// <summary>
    /// Needs both a manager and its loaded state, because Connect keeps the new manager in the
    /// field even when its Open call returns false.
    /// </summary>
    public static bool IsConnected()
    {
        return projectManager != null && projectManager.IsLoaded();
    }

    public static bool HasDatabase()
    {
        return projectManager != null && projectManager.HasDatabase();
    }

    public static string GetDefaultFolderName()
    {
        return defaultFolderName;
    }

    /// <summary>
    /// Disconnects first, so no new session is created if the current manager refuses to close.
    /// After Open succeeds, ChangeDatabase runs and DatabaseConnected is raised. Exceptions are
    /// logged and give false.
    /// </summary>
    public static bool Connect()
    {
        try {
            if (!DatabaseManager.Disconnect()) {
                return false;
            }
            projectManager = new ProjectManager(SessionFactory.CreateSession());
            if (!projectManager.Open()) {
                return false;
            }
            projectManager.ChangeDatabase();
            EventBus.Raise(NotificationKind.DatabaseConnected, null);
            return true;
        } catch (Exception arg) {
            Logger.Log(CacheDecoder.LookupString(1405696529), arg, Logger.LogOptions.None);
            return false;
        }
    }

    /// <summary>
    /// If EnsureDatabaseReady refuses, this returns false and keeps the manager. Otherwise it
    /// raises DatabaseDisconnected, but only when it was connected, and clears the field. Called
    /// while disconnected, it just returns true.
    /// </summary>
    public static bool Disconnect()
    {
        if (DatabaseManager.IsConnected()) {
            if (!projectManager.EnsureDatabaseReady()) {
                return false;
            }
            EventBus.Raise(NotificationKind.DatabaseDisconnected, null);
        }
        projectManager = null;
        return true;
    }

    /// <summary>
    /// Passes one formatted line each for the container source, database name, database id and
    /// proxy to target.Matches, skipping any blank value. Nothing is added while there is no
    /// container, and every path returns true, even with a null target.
    /// </summary>
    public static bool AppendConnectionInfo(IDisplayNamed target)
    {
        if (target == null) {
            return true;
        }
        if (projectManager?.GetContainer() != null) {
            if (!string.IsNullOrWhiteSpace(projectManager?.GetContainer()?.GetSource())) {
                target.Matches(string.Concat(CacheDecoder.LookupString(1405696580), projectManager.GetContainer().GetSource(), CacheDecoder.LookupString(1405703542)));
            }
            if (!string.IsNullOrWhiteSpace(projectManager?.CurrentProject()?.GetOptions()?.GetDatabaseName())) {
                target.Matches(string.Concat(CacheDecoder.LookupString(1405696594), projectManager.CurrentProject().GetOptions().GetDatabaseName(), CacheDecoder.LookupString(1405703542)));
            }
            GDbId? dbId = projectManager?.GetDbId();
            // The nullable id is cast to string only when present, so a missing id counts as
            // blank.
            if (!string.IsNullOrWhiteSpace(dbId.HasValue ? (string)dbId.GetValueOrDefault() : null)) {
                target.Matches(string.Format(CacheDecoder.LookupString(1405696418), projectManager.GetDbId()));
            }
            IWebProxy proxy = ProxySettings.GetProxy2();
            if (proxy != null) {
                target.Matches(string.Concat(CacheDecoder.LookupString(1405696398), proxy.ToString(), CacheDecoder.LookupString(1405703542)));
            }
        }
        return true;
    }

    /// <summary>
    /// Matches ignoring case, with the invariant culture. The first matching profile wins, and null
    /// means none matched.
    /// </summary>
    internal static ProfileSettings FindByName(string aName)
    {
        foreach (ProfileSettings profile in ProfileRegistry.Profiles) {
            if (profile.GetName().Equals(aName, StringComparison.InvariantCultureIgnoreCase)) return profile;
        }
        return null;
    }

    /// <summary>
    /// When already connected, this changes the database rather than reconnecting, and returns that
    /// result.
    /// </summary>
    public static bool EnsureConnected()
    {
        if (!DatabaseManager.IsConnected()) {
            return DatabaseManager.Connect();
        }
        return projectManager.ChangeDatabase();
    }

    /// <summary>
    /// Tries one connect if needed. It returns null if still not connected, otherwise whatever
    /// LoadSource gives for the name.
    /// </summary>
    public static GDataSource OpenSource(string s)
    {
        if (!DatabaseManager.IsConnected()) {
            DatabaseManager.Connect();
        }
        if (!DatabaseManager.IsConnected()) {
            return null;
        }
        return projectManager.LoadSource(s);
    }

    /// <summary>
    /// This method and the next two forward to the project manager only while connected, and do
    /// nothing otherwise.
    /// </summary>
    public static void AddSource(GDataSource aSource)
    {
        if (DatabaseManager.IsConnected()) {
            projectManager.ExportPoints(aSource);
        }
    }

    public static void RemoveSource(GDataSource aSource)
    {
        if (DatabaseManager.IsConnected()) {
            projectManager.SaveChanges(aSource);
        }
    }

    public static void ShowSourceWindow(GDataSource aSource)
    {
        if (DatabaseManager.IsConnected()) {
            App.Views.DatabaseSettingsView settingsView = new App.Views.DatabaseSettingsView();
            settingsView.SetDataSource(aSource);
            settingsView.SetController(projectManager);
            settingsView.Show();
        }
    }

    /// <summary>
    /// False while disconnected, so StorePoint is reached only with a connected manager.
    /// </summary>
    public static bool CanUse(IFullPointRecord aRecord, PointRecorder aRecorder)
    {
        return DatabaseManager.IsConnected() && projectManager.StorePoint(aRecord, aRecorder);
    }

    public static void DeleteSource(GDataSource aSource)
    {
        if (DatabaseManager.IsConnected()) {
            projectManager.DeleteRemovedPoints(aSource);
        }
    }

    /// <summary>
    /// Null settings or a blank name give an empty PathName. Otherwise the name is combined under
    /// the application base folder, so a profile named Main resolves to Main inside that folder.
    /// </summary>
    internal static PathName ResolveSettings(ProfileSettings aSettings)
    {
        if (aSettings == null) {
            return new PathName();
        }
        if (string.IsNullOrWhiteSpace(aSettings.GetName())) {
            return new PathName();
        }
        return AppHost.GetCommands().GetBaseFolder().Combine(aSettings.GetName());
    }

    /// <summary>
    /// Reads the whole file and closes it, then substitutes placeholders when a tokenizer is given.
    /// It splits the text into statements on the separator set through SetWhitespace and runs each
    /// non-blank statement in order. A file that will not open, or the first failing statement,
    /// gives false. The finally block disposes the handle on every path.
    /// </summary>
    private static bool RunScript(IProjectSession aDatabase, string aFilePath, TextParser aTokenizer, QueryOptions aOptions)
    {
        using (ExecutionScope scope = new ExecutionScope()) {
            FileHandle fileHandle = new FileHandle(aFilePath);
            bool result;
            try {
                if (!fileHandle.Open(FileAccess.Read, FileMode.Open, FileHandle.LogWriterMode.None)) {
                    result = false;
                } else {
                    string text = fileHandle.ReadToEnd();
                    fileHandle.Close();
                    if (aTokenizer != null) {
                        text = aTokenizer.SubstituteChars(text);
                    }
                    TextParser parser = new TextParser();
                    parser.SetWhitespace(CacheDecoder.LookupString(1405712768));
                    parser.SplitFields(text);
                    foreach (string statement in parser.GetFields()) {
                        if (!string.IsNullOrWhiteSpace(statement) && !aDatabase.Update(statement, aOptions, null)) {
                            result = false;
                            return result;
                        }
                    }
                    result = true;
                }
            } finally {
                fileHandle.Dispose();
            }
            return result;
        }
    }

    /// <summary>
    /// The four cache keys map to the labels' prefix, footer, placeholder and caption. The result
    /// is used to expand the format description into the labels' source.
    /// </summary>
    public static TextParser BuildParameters(ColumnLabels aLabels)
    {
        TextParser parser = new TextParser();
        parser.SetSpecialChars(DatabaseManager.GetDefaultFolderName());
        parser.SetPair(CacheDecoder.LookupString(1405696408), aLabels.GetPrefix());
        parser.SetPair(CacheDecoder.LookupString(1405696493), aLabels.GetFooter());
        parser.SetPair(CacheDecoder.LookupString(1405696482), aLabels.GetPlaceholder());
        parser.SetPair(CacheDecoder.LookupString(1405696500), aLabels.GetCaption());
        return parser;
    }

    /// <summary>
    /// The labels' source is overwritten with the expanded format description, and then HasTable
    /// decides whether the session is usable. On false, the session is disposed here and null is
    /// returned, so callers only dispose sessions they actually receive.
    /// </summary>
    internal static IProjectSession OpenConnection(ColumnLabels aLabels)
    {
        IProjectSession session = SessionFactory.CreateSession();
        TextParser parser = BuildParameters(aLabels);
        aLabels.SetSource(parser.SubstituteChars(aLabels.GetFormat().GetDescription()));
        if (!session.HasTable(aLabels)) {
            session.Dispose();
            return null;
        }
        return session;
    }

    /// <summary>
    /// Two of these keys are the same cache entries that BuildParameters maps to placeholder and
    /// caption; here they take the group name and password.
    /// </summary>
    public static TextParser BuildBaseParameters(AccountInfo aAccount)
    {
        TextParser parser = new TextParser();
        parser.SetSpecialChars(DatabaseManager.GetDefaultFolderName());
        parser.SetPair(CacheDecoder.LookupString(1405696462), aAccount.GetUserName());
        parser.SetPair(CacheDecoder.LookupString(1405696482), aAccount.GetGroupName());
        parser.SetPair(CacheDecoder.LookupString(1405696500), aAccount.GetPassword());
        return parser;
    }

    /// <summary>
    /// A null list or a blank name gives false. Otherwise any entry equal to the name, ignoring
    /// case, gives true, so Admin matches admin.
    /// </summary>
    public static bool ContainsName(IEnumerable<string> aBases, string aBase)
    {
        DatabaseManager.NameMatcher matcher = new DatabaseManager.NameMatcher();
        matcher.name = aBase;
        if (aBases == null) {
            return false;
        }
        if (string.IsNullOrWhiteSpace(matcher.name)) {
            return false;
        }
        return aBases.FirstOrDefault(new Func<string, bool>(matcher.Matches)) != null;
    }

    /// <summary>
    /// Shared shape of the four item commands: check the format and user name, resolve a script
    /// under the profile folder, open a session, run the script with the account placeholders, then
    /// show a success message. A null format is only logged, while a blank user name is shown to
    /// the user.
    /// </summary>
    public static bool CopyItem(ColumnLabels aLabels, AccountInfo aAccount)
    {
        if (aLabels.GetFormat() == null) {
            Logger.Log(CacheDecoder.LookupString(1405696455));
            return false;
        }
        if (string.IsNullOrWhiteSpace(aAccount.GetUserName())) {
            AppHost.ShowErrorMessage(LogLevel3.Error, LocalizedStrings.ResourceString073(), null, null, MessageOptions.None);
            return false;
        }
        // The script file name from the string cache is appended to the folder path. The ?.
        // operator turns a null path into an empty prefix.
        string text = DatabaseManager.ResolveSettings(aLabels.GetFormat())?.ToString() + CacheDecoder.LookupString(1405696289);
        using (IProjectSession session = DatabaseManager.OpenConnection(aLabels)) {
            if (session == null) {
                return false;
            }
            TextParser aFileTokenizer = DatabaseManager.BuildBaseParameters(aAccount);
            if (!DatabaseManager.RunScript(session, text, aFileTokenizer, QueryOptions.None)) {
                return false;
            }
        }
        AppHost.ShowErrorMessage(LogLevel3.Information, MessageResources2.ItemCopied(), aAccount.GetUserName(), null, MessageOptions.None);
        return true;
    }

    /// <summary>
    /// Adds two checks before its script runs: the user name must not be in the format's exclude
    /// list, and the user must answer Yes.
    /// </summary>
    public static bool AddItem(ColumnLabels aLabels, AccountInfo aAccount)
    {
        if (aLabels.GetFormat() == null) {
            Logger.Log(CacheDecoder.LookupString(1405696267));
            return false;
        }
        if (string.IsNullOrWhiteSpace(aAccount.GetUserName())) {
            AppHost.ShowErrorMessage(LogLevel3.Error, LocalizedStrings.ResourceString073(), null, null, MessageOptions.None);
            return false;
        }
        if (DatabaseManager.ContainsName(aLabels.GetFormat().GetExcludes(), aAccount.GetUserName())) {
            AppHost.ShowErrorMessage(LogLevel3.Error, LocalizedStrings.ResourceString064(), aAccount.GetUserName(), null, MessageOptions.None);
            return false;
        }
        if (AppHost.ShowErrorMessage(LogLevel3.Question, MessageResources2.ConfirmAddItem(), aAccount.GetUserName(), null, MessageOptions.YesNo) != DialogResult.Yes) {
            return false;
        }
        string text = DatabaseManager.ResolveSettings(aLabels.GetFormat())?.ToString() + CacheDecoder.LookupString(1405696357);
        using (IProjectSession session = DatabaseManager.OpenConnection(aLabels)) {
            if (session == null) {
                return false;
            }
            TextParser aFileTokenizer = DatabaseManager.BuildBaseParameters(aAccount);
            if (!DatabaseManager.RunScript(session, text, aFileTokenizer, QueryOptions.None)) {
                return false;
            }
        }
        AppHost.ShowErrorMessage(LogLevel3.Information, MessageResources2.ItemAdded(), aAccount.GetUserName(), null, MessageOptions.None);
        return true;
    }

    /// <summary>
    /// Needs a group name that is not already in the format's include list. It picks one of two
    /// main scripts by whether a password is given, then runs a follow-up script only if that file
    /// exists.
    /// </summary>
    public static bool RenameItem(ColumnLabels aLabels, AccountInfo aAccount)
    {
        if (aLabels.GetFormat() == null) {
            Logger.Log(CacheDecoder.LookupString(1405696333));
            return false;
        }
        if (string.IsNullOrWhiteSpace(aAccount.GetUserName())) {
            AppHost.ShowErrorMessage(LogLevel3.Error, LocalizedStrings.ResourceString073(), null, null, MessageOptions.None);
            return false;
        }
        if (string.IsNullOrWhiteSpace(aAccount.GetGroupName())) {
            AppHost.ShowErrorMessage(LogLevel3.Error, LocalizedStrings.ResourceString078(), null, null, MessageOptions.None);
            return false;
        }
        if (DatabaseManager.ContainsName(aLabels.GetFormat().GetIncludes(), aAccount.GetGroupName())) {
            AppHost.ShowErrorMessage(LogLevel3.Error, LocalizedStrings.ResourceString065(), aAccount.GetGroupName(), null, MessageOptions.None);
            return false;
        }
        string path;
        if (string.IsNullOrWhiteSpace(aAccount.GetPassword())) {
            path = DatabaseManager.ResolveSettings(aLabels.GetFormat())?.ToString() + CacheDecoder.LookupString(1405696175);
        } else {
            path = DatabaseManager.ResolveSettings(aLabels.GetFormat())?.ToString() + CacheDecoder.LookupString(1405696140);
        }
        string text = DatabaseManager.ResolveSettings(aLabels.GetFormat())?.ToString() + CacheDecoder.LookupString(1405696155);
        using (IProjectSession session = DatabaseManager.OpenConnection(aLabels)) {
            if (session == null) {
                return false;
            }
            TextParser aFileTokenizer = DatabaseManager.BuildBaseParameters(aAccount);
            if (!DatabaseManager.RunScript(session, path, aFileTokenizer, QueryOptions.None)) {
                return false;
            }
            if (File.Exists(text)) {
                // The follow-up runs with QueryOptions.Optional and its result is ignored, so the
                // success message follows either way.
                DatabaseManager.RunScript(session, text, aFileTokenizer, QueryOptions.Optional);
            }
        }
        AppHost.ShowErrorMessage(LogLevel3.Information, MessageResources2.ItemRenamed(), aAccount.GetGroupName(), null, MessageOptions.None);
        return true;
    }

    public static bool DeleteItem(ColumnLabels aLabels, AccountInfo aAccount)
    {
        if (aLabels.GetFormat() == null) {
            Logger.Log(CacheDecoder.LookupString(1405696249));
            return false;
        }
        if (string.IsNullOrWhiteSpace(aAccount.GetUserName())) {
            AppHost.ShowErrorMessage(LogLevel3.Error, LocalizedStrings.ResourceString073(), null, null, MessageOptions.None);
            return false;
        }
        // The confirmation and the success message both show the group name, although only the
        // user name is checked for blank.
        if (AppHost.ShowErrorMessage(LogLevel3.Question, MessageResources2.ConfirmDeleteItem(), aAccount.GetGroupName(), null, MessageOptions.YesNo) != DialogResult.Yes) {
            return false;
        }
        string text = DatabaseManager.ResolveSettings(aLabels.GetFormat())?.ToString() + CacheDecoder.LookupString(1405696219);
        using (IProjectSession session = DatabaseManager.OpenConnection(aLabels)) {
            if (session == null) {
                return false;
            }
            TextParser aFileTokenizer = DatabaseManager.BuildBaseParameters(aAccount);
            if (!DatabaseManager.RunScript(session, text, aFileTokenizer, QueryOptions.None)) {
                return false;
            }
        }
        AppHost.ShowErrorMessage(LogLevel3.Information, MessageResources2.ItemDeleted(), aAccount.GetGroupName(), null, MessageOptions.None);
        return true;
    }

    /// <summary>
    /// Holds the searched name for ContainsName. The name must be set before Matches is used as the
    /// predicate.
    /// </summary>
    private sealed class NameMatcher
    {
        public string name;

        internal bool Matches(string i)
        {
            return name.Equals(i, StringComparison.InvariantCultureIgnoreCase);
        }
    }
}
