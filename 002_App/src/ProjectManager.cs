/*
 * Connects to a project database chosen from an XML list of projects and keeps the database's
 * point records in step with coordinate sources in the workspace. LoadProjectsFromXml fills the
 * projects and their measurement sets. Open() shows the configuration dialog and calls
 * Open(ColumnLabels), which fills in the connection labels, connects the session, runs the initial
 * statements and checks the main table; schema and licence checks come after that. Selecting a
 * database id (ChangeDatabase) locks that database's record and raises connect and disconnect
 * events. Points come in through LoadPoints and go out through StorePoint and ExportPoints
 * (insert), SaveChanges (update), DeleteRemovedPoints (delete) and ValidatePoints (compare). All
 * of these build their commands from the current project's setups and report to a PointRecorder,
 * sharing currentProject, container, dbId, context and the filter list.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml.Linq;
using Microsoft.Win32;
using App.Views;
using Zalsatra.Core.BaseTypes;
using Zalsatra.Core.Data.DataSource;
using Zalsatra.Core.Data.Index;
using Zalsatra.Core.Io;

/// <summary>
/// Manages measurement projects and the database records of their points.
/// </summary>
public sealed class ProjectManager : BaseProjectController, IObjectFactory
{
    #region Nested types

    /// <summary>
    /// Selects which point values are written to a record.
    /// </summary>
    [Flags]
    private enum FieldFlags
    {
        None = 0,
        /// <summary>
        /// When set, BuildFieldValues skips the id, number, coordinates, origin, cadastre and zone
        /// parts, rank, auxiliary flag and type. It writes only precision and code, plus the
        /// cadastre slots 16 and 17 for Cadastre setups. UpdateStoredPoint sets this flag for
        /// records that are not the project's own.
        /// </summary>
        AttributesOnly = 1
    }


    /// <summary>
    /// Result of opening a project database.
    /// </summary>
    public enum OpenResult
    {
        None = 0,
        Success = 1,
        Failed = 2,
        /// <summary>
        /// Returned by Open(ColumnLabels) when EnsureDatabaseReady refuses to release the current
        /// session.
        /// </summary>
        Cancelled = 3,
        /// <summary>
        /// Returned when the project's named table is missing and the project is not in read-only
        /// mode. Open() then asks whether to reset the database connection; in read-only mode the
        /// same case gives Failed.
        /// </summary>
        Incompatible = 4
    }


    /// <summary>
    /// Options of comparing workspace points with stored points.
    /// </summary>
    [Flags]
    public enum ExportFlags
    {
        None = 0,
        /// <summary>
        /// In ValidatePoints a differing point is written back through UpdateStoredPoint; without
        /// this flag the stored values replace the workspace item instead. ComparePoints also swaps
        /// its two texts for a secondary geometry present on one side only.
        /// </summary>
        WriteToDatabase = 1,
        /// <summary>
        /// Matches stored records through BuildIdFilter (the point id) instead of through a
        /// coordinate window around the point.
        /// </summary>
        MatchById = 4,
        /// <summary>
        /// Skips candidate records during matching. With Secondary, a candidate is skipped when the
        /// workspace point has no secondary geometry; otherwise, when the stored point is not
        /// complete. Skipped candidates do not count as matches.
        /// </summary>
        CompleteOnly = 8,
        /// <summary>
        /// Position matching uses the extended B geometry and the flagged (secondary) table instead
        /// of geometry A and the main table.
        /// </summary>
        Secondary = 16,
        /// <summary>
        /// A differing point is only reported; nothing is written to the database or to the
        /// workspace.
        /// </summary>
        ReportOnly = 32
    }


    /// <summary>
    /// State of the database licence.
    /// </summary>
    private enum LicenseState
    {
        None = 0,
        Valid = 1,
        /// <summary>
        /// Set by CheckLicense when the viewer's licence command returns false.
        /// </summary>
        Failed = 2,
        Invalid = 3,
        /// <summary>
        /// No licence table was found. CheckLicense offers to launch the viewer and fails in either
        /// case.
        /// </summary>
        Missing = 4
    }


    /// <summary>
    /// Name and value pair passed to the connection settings.
    /// </summary>
    internal sealed class SettingEntry
    {
        internal string Name;
        /// <summary>
        /// When set, BuildSettings passes Value through PasswordCipher.Decrypt before adding the
        /// pair; every entry in SettingEntries sets it.
        /// </summary>
        internal bool IsEncrypted;
        internal string Value;

        public SettingEntry()
        {
        }
    }

    #endregion


    #region Private variables

    /// <summary>
    /// Seven name and value pairs built once in the static constructor; BuildSettings adds them to
    /// each settings parser after the five label pairs.
    /// </summary>
    private static readonly SettingEntry[] SettingEntries;

    internal static readonly string ConfigFileName;

    /// <summary>
    /// The separator of the lists the project's texts hold (statements, choices); the same one
    /// RunInitScripts splits the initial statements with.
    /// </summary>
    internal static readonly string ListSeparator;

    /// <summary>
    /// Relative path of the projects XML file, made from three looked-up parts; LoadProjectsFromXml
    /// resolves it against the host's base path on every load.
    /// </summary>
    private readonly GPathName projectFilePath;

    /// <summary>
    /// Projects read by LoadProjectsFromXml. The list is cleared and refilled on each load and
    /// searched by name, ignoring case.
    /// </summary>
    private readonly List<ProjectReference> projects;

    /// <summary>
    /// Measurement sets from the same XML file; each project's source is the set whose name equals
    /// the project's label.
    /// </summary>
    private readonly List<MeasurementSet> dbInfos;

    /// <summary>
    /// The project chosen by name in Open. Many methods read its source and setups without a null
    /// check, so Open must set it before they run.
    /// </summary>
    private ProjectReference currentProject;

    /// <summary>
    /// Point filter list. It starts empty and is replaced only in read-only mode (LoadFilters).
    /// ResolveCadastreNo, UpdatePoint and StorePoint consult it.
    /// </summary>
    private PointFilters.FilterList settings;

    /// <summary>
    /// Formats ids, coordinates and numbers for BuildFieldValues, CheckFormulaRules and the match
    /// filters.
    /// </summary>
    private readonly ValueFormatter formatter;

    /// <summary>
    /// The formatter the project's values are written with (a clone of the program's).
    /// </summary>
    internal ValueFormatter Formatter => formatter;

    /// <summary>
    /// The connection settings (table labels) of the open project database; null before Open.
    /// </summary>
    private ColumnLabels container;

    /// <summary>
    /// The id of the selected database; the empty id while none is selected.
    /// </summary>
    private GDbId dbId = (GDbId)null;

    /// <summary>
    /// The point context the points are stored with (ExportPoints sets it).
    /// </summary>
    private PointContext context;

    #endregion


    #region Connection state

    public ColumnLabels GetContainer()
    {
        return container;
    }

    internal void SetContainer(ColumnLabels value)
    {
        container = value;
    }

    public GDbId GetDbId()
    {
        return dbId;
    }

    internal void SetDbId(GDbId value)
    {
        dbId = value;
    }

    /// <summary>
    /// A database is selected (its id is set).
    /// </summary>
    internal bool HasDatabase()
    {
        return GetDbId() != (GDbId)null;
    }

    /// <summary>
    /// The project's session is connected.
    /// </summary>
    internal bool IsConnected()
    {
        // Connection is judged by the base class's IsLoaded, whether or not a database id is
        // selected. Open() returns at once while it holds, and EnsureDatabaseReady has nothing to
        // release while it does not.
        return IsLoaded();
    }

    internal PointContext GetContext()
    {
        return context;
    }

    internal void SetContext(PointContext value)
    {
        context = value;
    }

    /// <summary>
    /// LoadPoints, ValidatePoints and ReadRecord pass this object to the session as the factory; a
    /// reader requested through this member goes to OpenQuery with the same arguments.
    /// </summary>
    IDataReader IObjectFactory.CreateReader(IObjectFactory factory, PointImportBatch batch, GDbId dbId, DateValue mainTable, DateValue secondaryTable, string filter, IFrozen report)
    {
        return OpenQuery(factory, batch, dbId, mainTable, secondaryTable, filter, report);
    }

    #endregion


    #region Constructors

    internal ProjectManager(IProjectSession session) : base(session)
    {
        projectFilePath = new PathName(CacheDecoder.LookupString(1405708074)).Combine(CacheDecoder.LookupString(1405708049)).Combine(new PathSegment(CacheDecoder.LookupString(1405696032)));
        projects = new List<ProjectReference>();
        dbInfos = new List<MeasurementSet>();
        settings = new PointFilters.FilterList();
        formatter = GeometryFactory.GetFormatter().Clone();
        SetSession(session);
    }


    /// <summary>
    /// Runs once before the type is first used. Six entries share one looked-up value and the last
    /// has its own; all seven are marked encrypted.
    /// </summary>
    static ProjectManager()
    {
        SettingEntries = new SettingEntry[]
        {
            new SettingEntry() { Name = CacheDecoder.LookupString(1405696053), IsEncrypted = true, Value = CacheDecoder.LookupString(1405696030) },
            new SettingEntry() { Name = CacheDecoder.LookupString(1405696117), IsEncrypted = true, Value = CacheDecoder.LookupString(1405696030) },
            new SettingEntry() { Name = CacheDecoder.LookupString(1405696095), IsEncrypted = true, Value = CacheDecoder.LookupString(1405696030) },
            new SettingEntry() { Name = CacheDecoder.LookupString(1405697959), IsEncrypted = true, Value = CacheDecoder.LookupString(1405696030) },
            new SettingEntry() { Name = CacheDecoder.LookupString(1405697928), IsEncrypted = true, Value = CacheDecoder.LookupString(1405696030) },
            new SettingEntry() { Name = CacheDecoder.LookupString(1405697936), IsEncrypted = true, Value = CacheDecoder.LookupString(1405696030) },
            new SettingEntry() { Name = CacheDecoder.LookupString(1405698041), IsEncrypted = true, Value = CacheDecoder.LookupString(1405698011) }
        };
        ConfigFileName = CacheDecoder.LookupString(1405697842);
        ListSeparator = CacheDecoder.LookupString(1405712768);
    }

    #endregion


    #region Projects

    /// <summary>
    /// Returns the list itself, so FindProjectByName and MarkUsedDataSources see the result of the
    /// last load.
    /// </summary>
    public List<ProjectReference> GetProjects()
    {
        return projects;
    }


    private List<MeasurementSet> GetDbInfos()
    {
        return dbInfos;
    }


    public ProjectReference CurrentProject()
    {
        return currentProject;
    }


    public void SetCurrentProject(ProjectReference project)
    {
        currentProject = project;
    }


    /// <summary>
    /// True when the current project's measurement set reports IsReadOnly. It is false, with a log
    /// entry, when no project or no set is chosen. StorePoint, UpdateStoredPoint, DeletePoint and
    /// ComparePoints use it to decide whether to check ids and handle the secondary table.
    /// </summary>
    internal bool HasMainLayer()
    {
        if (CurrentProject() == null)
        {
            Logger.Log(CacheDecoder.LookupString(1405697796));
            return false;
        }
        if (CurrentProject().GetSource() == null)
        {
            Logger.Log(CacheDecoder.LookupString(1405697896));
            return false;
        }
        return CurrentProject().GetSource().IsReadOnly();
    }


    /// <summary>
    /// True when the current project's set reports IsStandard. The schema and licence checks run
    /// only in that case; otherwise they pass (IsSchemaTooNew false, CheckSchemaVersion true,
    /// GetLicenseState Valid, CheckLicense true).
    /// </summary>
    internal bool HasSecondaryLayer()
    {
        if (CurrentProject() == null)
        {
            Logger.Log(CacheDecoder.LookupString(1405697862));
            return false;
        }
        if (CurrentProject().GetSource() == null)
        {
            Logger.Log(CacheDecoder.LookupString(1405697706));
            return false;
        }
        return CurrentProject().GetSource().IsStandard();
    }


    /// <summary>
    /// Read-only mode means the profile document of the current project's options is
    /// ProjectDocument.ReadOnly. In this mode the filter list is loaded, short ids get their
    /// cadastre number from it, and lock and archive fields are neither read nor written. A missing
    /// main table then gives Failed rather than Incompatible.
    /// </summary>
    internal override bool IsReadOnlyMode()
    {
        if (CurrentProject() == null)
        {
            Logger.Log(CacheDecoder.LookupString(1405697664));
            return false;
        }
        if (CurrentProject().GetOptions() == null)
        {
            Logger.Log(CacheDecoder.LookupString(1405697764));
            return false;
        }
        return CurrentProject().GetOptions().Profile.GetDocument() == ProjectDocument.ReadOnly;
    }


    /// <summary>
    /// Empty until a database is selected and labels exist. Otherwise it joins the container's
    /// legend and prefix with a looked-up separator.
    /// </summary>
    public override string GetDescription()
    {
        if (!HasDatabase() || GetContainer() == null)
        {
            return string.Empty;
        }
        return string.Concat(GetContainer().GetLegend(), CacheDecoder.LookupString(1405697730), GetContainer().GetPrefix());
    }


    /// <summary>
    /// Names reported by the session; MarkUsedDataSources enables only the projects whose database
    /// name is among them.
    /// </summary>
    public string[] GetRequiredNames()
    {
        return GetSession().GetTableNames();
    }


    /// <summary>
    /// The profile turns the table name into query text, and QueryValue must then find exactly one
    /// row with one value, or the result is null. CreateRecordFromValues and InsertPoint cast this
    /// result to the GDbId of the record they have just inserted.
    /// </summary>
    internal string ResolveValue(ProfileSettings profile, string tableName)
    {
        string query = profile.ResolveFilterText(tableName);
        return QueryValue(query, QueryOptions.None);
    }


    /// <summary>
    /// Builds the substitution pairs: five label values under looked-up names, then the
    /// SettingEntries, decrypted when marked. Open uses the parser to expand the connection
    /// template into the container's source, and RunInitScripts expands each initial statement with
    /// it. The parser reads the labels when it is built, so the labels must be filled in first.
    /// </summary>
    internal TextParser BuildSettings(ColumnLabels labels)
    {
        TextParser parser = new TextParser();
        parser.SetSpecialChars(DatabaseManager.GetDefaultFolderName());
        parser.SetPair(CacheDecoder.LookupString(1405696408), labels.GetPrefix());
        parser.SetPair(CacheDecoder.LookupString(1405696493), labels.GetFooter());
        parser.SetPair(CacheDecoder.LookupString(1405696482), labels.GetPlaceholder());
        parser.SetPair(CacheDecoder.LookupString(1405696500), labels.GetCaption());
        parser.SetPair(CacheDecoder.LookupString(1405696462), labels.GetLegend());
        foreach (SettingEntry entry in SettingEntries)
        {
            string value = entry.IsEncrypted ? PasswordCipher.Decrypt(entry.Value) : entry.Value;
            parser.SetPair(entry.Name, value);
        }
        return parser;
    }


    /// <summary>
    /// Hands the request to the session's batch reader along with the main and secondary tables.
    /// LoadPoints passes the batch's source text as the filter; ValidatePoints passes null for both
    /// the filter and the report.
    /// </summary>
    public IDataReader OpenQuery(IObjectFactory factory, PointImportBatch batch, GDbId dbId, DateValue mainTable, DateValue secondaryTable, string filter, IFrozen report)
    {
        return GetSession().OpenBatchReader(factory, batch, dbId, mainTable, secondaryTable, filter, report);
    }


    /// <summary>
    /// Stops at the first table of the project's set that the session rejects; a set with no tables
    /// gives true.
    /// </summary>
    private bool CheckTables(ProjectReference project)
    {
        foreach (DateValue table in project.GetSource().Items())
        {
            if (!GetSession().CheckTable(table, QueryOptions.None))
            {
                return false;
            }
        }
        return true;
    }


    /// <summary>
    /// Connects the project named by the labels. A missing header, format, footer or note is filled
    /// from the user's page settings and the project options. The note is then expanded into the
    /// container's source. The session's table check, the initial statements and the main-table
    /// check follow in that order. The finally block clears the WPF override cursor on every exit
    /// from the try block.
    /// </summary>
    public OpenResult Open(ColumnLabels labels)
    {
        using (new ExecutionScope())
        {
            // The selected database id is cleared first, so a failure leaves no database selected.
            SetDbId((GDbId)null);
            // A session that cannot be released (changes not discarded, or exclusive access
            // refused) gives Cancelled rather than Failed.
            if (!EnsureDatabaseReady())
            {
                return OpenResult.Cancelled;
            }
            // A blank header is replaced by the project name from the user's page settings. If the
            // result is null or empty, an error is shown and the open fails.
            if (string.IsNullOrWhiteSpace(labels.GetHeader()))
            {
                labels.SetHeader(AppHost.GetUserSettings().GetPageSettings().ProjectName);
            }
            if (string.IsNullOrEmpty(labels.GetHeader()))
            {
                AppHost.ShowErrorMessage(LogLevel3.Error, LocalizedStrings.ResourceString076(), null, null, MessageOptions.None);
                return OpenResult.Failed;
            }
            // The name is matched ignoring case; an unknown name is logged and the open fails.
            SetCurrentProject(FindProjectByName(labels.GetHeader()));
            if (CurrentProject() == null)
            {
                Logger.Log(CacheDecoder.LookupString(1405697754), AppHost.GetUserSettings().GetPageSettings().ProjectName, null, null, Logger.LogOptions.None);
                return OpenResult.Failed;
            }
            // The labels become the container before they are filled in, so GetContainer below
            // sees the filled values through the same object.
            SetContainer(labels);
            if (labels.GetFormat() == null)
            {
                labels.SetFormat(CurrentProject().GetOptions().Profile);
            }
            if (string.IsNullOrWhiteSpace(labels.GetFooter()))
            {
                labels.SetFooter(CurrentProject().GetOptions().GetDatabaseName());
            }
            if (string.IsNullOrWhiteSpace(labels.GetNote()))
            {
                labels.SetNote(CurrentProject().GetOptions().GetConnectionTemplate());
            }
            // The parser is built after the defaults are filled in so it holds the final label
            // values; the note, with the parser's substitutions applied, becomes the container's
            // source.
            TextParser parser = BuildSettings(GetContainer());
            GetContainer().SetSource(parser.SubstituteChars(GetContainer().GetNote()));
            try
            {
                // The session checks the container first; a false answer fails the open before any
                // initial statement runs.
                if (!GetSession().HasTable(GetContainer()))
                {
                    return OpenResult.Failed;
                }
                // The initial statements run before the main table is looked for; RunInitScripts
                // returns true in every case, so its result is not checked.
                RunInitScripts(CurrentProject(), parser);
                // The table of FindNamedItem must exist. If it does not, the session is
                // disconnected at once; the result is Incompatible outside read-only mode, so
                // Open() can offer a reset, and Failed in read-only mode.
                if (!TableExists(CurrentProject().GetSource().FindNamedItem().GetTableName()))
                {
                    GetSession().Disconnect();
                    if (!IsReadOnlyMode())
                    {
                        return OpenResult.Incompatible;
                    }
                    return OpenResult.Failed;
                }
                CheckTables(CurrentProject());
                SetContainer(labels);
                return OpenResult.Success;
            }
            catch (Exception ex)
            {
                // Any exception from the session steps above is shown as a project-open error, and
                // the result is Failed.
                AppHost.ShowErrorMessage(LogLevel3.Error, MessageResources2.ProjectOpenFailed(), null, ex, MessageOptions.None);
                return OpenResult.Failed;
            }
            finally
            {
                System.Windows.Input.Mouse.OverrideCursor = null;
            }
        }
    }


    /// <summary>
    /// Opens a connection interactively and returns true at once if already connected. Otherwise it
    /// releases the session, loads the projects from XML, marks the usable ones, checks a
    /// registered component, and shows ConfigPage. After the dialog is accepted, Open(labels) runs
    /// behind a progress page. Success also needs a schema no newer than supported and a passing
    /// licence check; if either fails, the new connection is released again. The result is true
    /// only when the connection is made and both checks pass.
    /// </summary>
    public override bool Open()
    {
        if (IsConnected())
        {
            return true;
        }
        SetDbId((GDbId)null);
        if (!EnsureDatabaseReady())
        {
            return false;
        }
        if (!LoadProjectsFromXml())
        {
            return false;
        }
        MarkUsedDataSources();
        VerifyRegistry();
        ConfigPage dialog = new ConfigPage(this);
        bool? accepted = dialog.ShowDialog();
        // A dialog result other than true (closed or cancelled) ends the open with false.
        if (accepted != true)
        {
            return false;
        }
        // The project is looked up by the name stored in the user's page settings; an empty name
        // shows an error.
        if (string.IsNullOrEmpty(AppHost.GetUserSettings().GetPageSettings().ProjectName))
        {
            AppHost.ShowErrorMessage(LogLevel3.Error, LocalizedStrings.ResourceString076(), null, null, MessageOptions.None);
            return false;
        }
        SetCurrentProject(FindProjectByName(AppHost.GetUserSettings().GetPageSettings().ProjectName));
        if (CurrentProject() == null)
        {
            Logger.Log(CacheDecoder.LookupString(1405697595), AppHost.GetUserSettings().GetPageSettings().ProjectName, null, null, Logger.LogOptions.None);
            return false;
        }
        // Only prefix, placeholder, caption and legend are set here from the user's page settings;
        // Open(labels) fills header, format, footer and note when they are missing.
        ColumnLabels labels = new ColumnLabels();
        labels.SetPrefix(AppHost.GetUserSettings().GetPageSettings().FirstValue);
        labels.SetPlaceholder(AppHost.GetUserSettings().GetPageSettings().SecondValue);
        labels.SetCaption(AppHost.GetUserSettings().GetPageSettings().ThirdValue);
        labels.SetLegend(AppHost.GetUserSettings().GetPageSettings().FourthValue);
        bool opened = false;
        using (ReportPage page = new ReportPage())
        {
            page.Show();
            page.ShowProgress();
            OpenResult result = Open(labels);
            page.Close();
            if (result == OpenResult.Success)
            {
                // A schema newer than the project supports, or a failed licence check, closes the
                // connection Open(labels) just made through EnsureDatabaseReady and returns false.
                if (IsSchemaTooNew())
                {
                    EnsureDatabaseReady();
                    return false;
                }
                if (!CheckLicense())
                {
                    EnsureDatabaseReady();
                    return false;
                }
                SetContainer(labels);
                opened = true;
            }
            else if (result == OpenResult.Incompatible && AppHost.ShowErrorMessage(LogLevel3.Question, MessageResources2.IncompatibleDatabase(), GetContainer().GetLegend(), null, MessageOptions.YesNo) == DialogResult.Yes)
            {
                ResetDatabaseConnection();
            }
        }
        return opened;
    }

    #endregion


    #region Queries

    /// <summary>
    /// True only when neither Quiet nor Optional is set; the query helpers log their row and
    /// value-count mismatches only in that case. Example: Optional alone gives false, so the
    /// Optional lookup in GetSchemaVersion is never logged.
    /// </summary>
    public static bool IsSilent(QueryOptions options)
    {
        return (options & (QueryOptions.Quiet | QueryOptions.Optional)) == 0;
    }


    /// <summary>
    /// Reads a single value. The result is null when the session returns no row list, when there is
    /// not exactly one row, or when that row's items are null or not exactly one. Otherwise it is
    /// the text of the single item. Example: a query that finds two rows gives null, and this is
    /// logged unless Quiet or Optional is set.
    /// </summary>
    public string QueryValue(string query, QueryOptions options)
    {
        List<ElementSet> rows = GetSession().GetRows(query, options);
        if (rows == null)
        {
            return null;
        }
        if (rows.Count != 1)
        {
            if (IsSilent(options))
            {
                Logger.Log(CacheDecoder.LookupString(1405697556), query, null, null, Logger.LogOptions.None);
            }
            return null;
        }
        if (rows[0].GetItems() == null)
        {
            if (IsSilent(options))
            {
                Logger.Log(CacheDecoder.LookupString(1405697608), query, null, null, Logger.LogOptions.None);
            }
            return null;
        }
        if (rows[0].GetItems().Length != 1)
        {
            if (IsSilent(options))
            {
                Logger.Log(CacheDecoder.LookupString(1405697453), query, null, null, Logger.LogOptions.None);
            }
            return null;
        }
        return rows[0].GetItems()[0].GetText();
    }


    /// <summary>
    /// Joins the query and the filter text with a looked-up text; a null filter or a blank filter
    /// text leaves the query unchanged.
    /// </summary>
    private string AppendCondition(string query, ValidationReport filter)
    {
        if (filter != null && !string.IsNullOrWhiteSpace(filter.GetText()))
        {
            return string.Concat(query, CacheDecoder.LookupString(1405697436), filter.GetText());
        }
        return query;
    }


    /// <summary>
    /// RecordExists, IsOwnRecord, UpdateStoredPoint and CanDelete send their record filters through
    /// this overload.
    /// </summary>
    private string QueryValue(string query, ValidationReport filter, QueryOptions options)
    {
        query = AppendCondition(query, filter);
        return QueryValue(query, options);
    }


    internal List<ElementSet> QueryAll(string query, QueryOptions options)
    {
        return GetSession().GetRows(query, options);
    }


    /// <summary>
    /// Like QueryValue, but returns the whole single row. It gives null when there is no row list,
    /// when the row count is not one, or when the row's items are null. A wrong row count is always
    /// logged, whatever the options.
    /// </summary>
    internal ElementSet QueryUnique(string query, QueryOptions options)
    {
        List<ElementSet> rows = QueryAll(query, options);
        if (rows == null)
        {
            return null;
        }
        if (rows.Count != 1)
        {
            Logger.Log(CacheDecoder.LookupString(1405697426), query, null, null, Logger.LogOptions.None);
            return null;
        }
        if (rows[0].GetItems() == null)
        {
            Logger.Log(CacheDecoder.LookupString(1405697478), query, null, null, Logger.LogOptions.None);
            return null;
        }
        return rows[0];
    }


    /// <summary>
    /// Runs a command through the session's Update and returns its result; RunInitScripts passes
    /// the unexpanded statement as the label.
    /// </summary>
    internal bool Execute(string command, QueryOptions options, string label)
    {
        return GetSession().Update(command, options, label);
    }


    /// <summary>
    /// Refuses, with a log entry, any command whose filter text is blank, so DeleteRecord never
    /// runs without a condition. Otherwise command and filter are joined with the same text
    /// AppendCondition uses.
    /// </summary>
    private bool Execute(string command, ValidationReport filter, QueryOptions options, string label)
    {
        if (string.IsNullOrWhiteSpace(filter.GetText()))
        {
            Logger.Log(CacheDecoder.LookupString(1405697323), command, null, null, Logger.LogOptions.None);
            return false;
        }
        command = string.Concat(command, CacheDecoder.LookupString(1405697436), filter.GetText());
        return Execute(command, options, label);
    }


    /// <summary>
    /// The project's version text holds initial statements separated by ListSeparator. Each
    /// statement is expanded with the settings parser and run, and blank results are skipped.
    /// Example: two statements around one separator give two Execute calls, each labelled with its
    /// raw statement. The result of each statement is ignored, and the method returns true in every
    /// case.
    /// </summary>
    private bool RunInitScripts(ProjectReference project, TextParser parser)
    {
        if (!string.IsNullOrWhiteSpace(project.GetVersion()))
        {
            TextParser splitter = new TextParser();
            splitter.SetWhitespace(CacheDecoder.LookupString(1405712768));
            splitter.SplitFields(project.GetVersion());
            foreach (string field in splitter.GetFields())
            {
                string command = parser.SubstituteChars(field);
                if (!string.IsNullOrWhiteSpace(command))
                {
                    Execute(command, QueryOptions.None, field);
                }
            }
        }
        return true;
    }


    /// <summary>
    /// Only a set whose name equals CodeString.PrimaryKey (ignoring case) has a schema version to
    /// read. The query is Optional, so a missing value is not logged. Other sets give the empty
    /// string, which makes the schema checks skip the comparison.
    /// </summary>
    private string GetSchemaVersion(ProjectReference project)
    {
        if (project.GetSource().Name().Equals(CodeString.PrimaryKey, StringComparison.InvariantCultureIgnoreCase))
        {
            return QueryValue(CacheDecoder.LookupString(1405697281), QueryOptions.Optional);
        }
        return string.Empty;
    }


    /// <summary>
    /// Chooses the cadastre number for an id. A Full id with a number in range keeps it. In
    /// read-only mode, a Short id's number is looked up as a filter entry of the context's database
    /// and replaced by that entry's cadastre number. Every other case takes the context's number.
    /// Example: a Short id numbered 7 with no entry 7 writes a report line, shows the report and
    /// gives 0; the storing steps then reject this for non-special ids.
    /// </summary>
    internal GCadastreNo ResolveCadastreNo(PointContext context, IKeyedItem id, PointRecorder recorder)
    {
        if (id.GetStatus() == GPntId.IdStatus.Full)
        {
            if (id.GetCadastreNo().IsInRange())
            {
                return id.GetCadastreNo();
            }
        }
        if (IsReadOnlyMode() && id.GetStatus() == GPntId.IdStatus.Short)
        {
            // The short id's own cadastre part is the key into the filter list.
            int number = (int)id.GetCadastreNo();
            PointFilters.FilterEntry entry = settings.FindByNumber(context.GetDbId(), number);
            if (entry == null)
            {
                recorder.WriteRaw(string.Format(ReportResources.ResourceText040(), number), ActionMode.Default);
                ReportManager.ShowReportManagerForSource(recorder);
                return (GCadastreNo)0;
            }
            return (GCadastreNo)entry.GetCadastreNumber();
        }
        return context.GetCadastreNo();
    }

    #endregion


    #region Schema and licence

    /// <summary>
    /// Compares the database's schema version with the version in the set's description, both
    /// parsed with RecordFormat.ParseInt. Only a newer database shows a warning and returns true.
    /// Example: database 5 against supported 4 gives true; 3 against 4 gives false here, though
    /// CheckSchemaVersion rejects it. A blank version on either side skips the check, and an
    /// exception is logged and counts as too new.
    /// </summary>
    private bool IsSchemaTooNew()
    {
        if (!HasSecondaryLayer())
        {
            return false;
        }
        try
        {
            string schemaVersion = GetSchemaVersion(CurrentProject());
            if (!string.IsNullOrWhiteSpace(schemaVersion) && !string.IsNullOrWhiteSpace(CurrentProject().GetSource().Description()))
            {
                int databaseVersion = RecordFormat.ParseInt(schemaVersion);
                int supportedVersion = RecordFormat.ParseInt(CurrentProject().GetSource().Description());
                if (databaseVersion > supportedVersion)
                {
                    string message = string.Format(LocalizedStrings.ResourceString082(), supportedVersion, databaseVersion);
                    AppHost.ShowErrorMessage(LogLevel3.Warning, message, null, null, MessageOptions.None);
                    return true;
                }
            }
            return false;
        }
        catch (Exception ex)
        {
            Logger.Log(CacheDecoder.LookupString(1405697407), ex, Logger.LogOptions.None);
            return true;
        }
    }


    /// <summary>
    /// A stricter form of the check, used by ChangeDatabase. A database version above or below the
    /// supported one shows the matching warning and returns false. Equal versions, a blank version
    /// or a non-standard set pass. An exception is logged and fails the check.
    /// </summary>
    private bool CheckSchemaVersion()
    {
        if (!HasSecondaryLayer())
        {
            return true;
        }
        try
        {
            string schemaVersion = GetSchemaVersion(CurrentProject());
            if (!string.IsNullOrWhiteSpace(schemaVersion) && !string.IsNullOrWhiteSpace(CurrentProject().GetSource().Description()))
            {
                int databaseVersion = RecordFormat.ParseInt(schemaVersion);
                int supportedVersion = RecordFormat.ParseInt(CurrentProject().GetSource().Description());
                if (databaseVersion > supportedVersion)
                {
                    string message = string.Format(LocalizedStrings.ResourceString082(), supportedVersion, databaseVersion);
                    AppHost.ShowErrorMessage(LogLevel3.Warning, message, null, null, MessageOptions.None);
                    return false;
                }
                if (databaseVersion < supportedVersion)
                {
                    string message = string.Format(LocalizedStrings.ResourceString083(), supportedVersion, databaseVersion);
                    AppHost.ShowErrorMessage(LogLevel3.Warning, message, null, null, MessageOptions.None);
                    return false;
                }
            }
            return true;
        }
        catch (Exception ex)
        {
            Logger.Log(CacheDecoder.LookupString(1405697361), ex, Logger.LogOptions.None);
            return false;
        }
    }


    /// <summary>
    /// Optional keeps a missing table out of the log; the table exists when CheckTable returns a
    /// table description.
    /// </summary>
    private bool TableExists(string tableName)
    {
        return GetSession().CheckTable(tableName, QueryOptions.Optional) != null;
    }


    /// <summary>
    /// Non-standard sets are always Valid. Otherwise a missing licence table gives Missing. A table
    /// without the looked-up field is Valid only when the schema version equals one looked-up text,
    /// and Invalid otherwise. With the field present, a looked-up query must return one expected
    /// text for the state to be Valid.
    /// </summary>
    private LicenseState GetLicenseState()
    {
        if (!HasSecondaryLayer())
        {
            return LicenseState.Valid;
        }
        DateValue table = GetSession().CheckTable(CacheDecoder.LookupString(1405697163), QueryOptions.Optional);
        if (table == null)
        {
            return LicenseState.Missing;
        }
        if (table.FindField(CacheDecoder.LookupString(1405697175)) == null)
        {
            if (GetSchemaVersion(CurrentProject()) == CacheDecoder.LookupString(1405697252))
            {
                return LicenseState.Valid;
            }
            return LicenseState.Invalid;
        }
        if (QueryValue(CacheDecoder.LookupString(1405697277), QueryOptions.None) == CacheDecoder.LookupString(1405697236))
        {
            return LicenseState.Valid;
        }
        return LicenseState.Invalid;
    }


    /// <summary>
    /// Missing: asks whether to launch the viewer for this database and fails either way. Valid:
    /// runs the viewer's licence command and reads the state again. Invalid, whether found first or
    /// after that command: looks up a contact for the schema version (or uses a fixed text), warns,
    /// may launch the viewer, and fails. Otherwise the result is true only when the licence command
    /// succeeded.
    /// </summary>
    private bool CheckLicense()
    {
        if (!HasSecondaryLayer())
        {
            return true;
        }
        LicenseState state = GetLicenseState();
        PathName folder;
        string contact;
        LicenseState result = LicenseState.Valid;
        if (state == LicenseState.Missing)
        {
            if (AppHost.ShowErrorMessage(LogLevel3.Warning, LocalizedStrings.ResourceString085(), null, null, MessageOptions.YesNo) == DialogResult.Yes)
            {
                ViewerLauncher.LaunchViewer(GetContainer(), (string)GetDbId());
            }
            return false;
        }
        if (state == LicenseState.Valid)
        {
            folder = AppHost.GetCommands().GetDataFolder().Combine(new ResourcePath(CacheDecoder.LookupString(1405697064)));
            // The folder is created before the write test; a folder that cannot be written is
            // replaced by an empty path instead of failing the check.
            PathUtil.CreateDirectory(folder);
            if (!PathUtil.IsWritable(folder))
            {
                folder = new PathName(string.Empty);
            }
            result = ViewerLauncher.RunViewerCommand(GetContainer(), GetDbId(), ViewerLauncher.ViewerMode.License, folder.FullPath(), ViewerLauncher.ViewerFlags.None) ? LicenseState.Valid : LicenseState.Failed;
            state = GetLicenseState();
        }
        if (state == LicenseState.Invalid)
        {
            string version = QueryValue(CacheDecoder.LookupString(1405697281), QueryOptions.None);
            // The contact query is built around the schema version read just before; it is
            // Optional, so a missing contact is not logged.
            contact = QueryValue(string.Concat(CacheDecoder.LookupString(1405697080), version, CacheDecoder.LookupString(1405697136)), QueryOptions.Optional);
            if (string.IsNullOrWhiteSpace(contact))
            {
                contact = CacheDecoder.LookupString(1405707029);
            }
            string message = string.Format(LocalizedStrings.ResourceString084(), contact);
            if (AppHost.ShowErrorMessage(LogLevel3.Warning, message, null, null, MessageOptions.YesNoDefaultNo) == DialogResult.Yes)
            {
                ViewerLauncher.LaunchViewer(GetContainer(), (string)GetDbId());
            }
            return false;
        }
        return result == LicenseState.Valid;
    }

    #endregion


    #region Database connection

    /// <summary>
    /// Launches the viewer for the container with no database id; Open() calls this after the user
    /// agrees to reset an incompatible database.
    /// </summary>
    public override void ResetDatabaseConnection()
    {
        ViewerLauncher.LaunchViewer(GetContainer(), null);
    }


    /// <summary>
    /// Without a connection this falls back to the interactive Open. Otherwise the schema version
    /// must match exactly before the record editor opens for the current database. The result is
    /// true only when the editor dialog returns true.
    /// </summary>
    public override bool ChangeDatabase()
    {
        if (!IsConnected())
        {
            return Open();
        }
        if (!CheckSchemaVersion())
        {
            return false;
        }
        RecordEditor editor = new RecordEditor(this, GetDbId());
        bool? result = editor.ShowDialog();
        if (result == true)
        {
            return true;
        }
        return false;
    }


    /// <summary>
    /// Deselects through ChangeDatabase(null), which unlocks the old record and raises the
    /// disconnect event through DisconnectProject.
    /// </summary>
    public override void DisconnectDatabase()
    {
        if (GetDbId() != (GDbId)null)
        {
            ChangeDatabase((GDbId)null);
        }
    }


    /// <summary>
    /// Switches the selected database; selecting the current id again does nothing and returns
    /// true. A locked target (IsLocked may ask to unlock it) returns false. Otherwise the old
    /// database is unlocked and deselected, the new id is stored, and for a non-null id its record
    /// is locked and the connect event raised. The old lock is released before the new one is
    /// taken, and a null id only disconnects.
    /// </summary>
    public bool ChangeDatabase(GDbId dbId)
    {
        if (dbId != GetDbId())
        {
            if (IsLocked(dbId, true))
            {
                return false;
            }
            DisconnectProject();
            SetDbId(dbId);
            if (dbId != (GDbId)null)
            {
                SetLockState(dbId, true);
                ObjectHolder holder = new ObjectHolder();
                holder.SetValue(this);
                EventBus.Raise(NotificationKind.DatabaseProjectConnected, holder, null);
            }
        }
        return true;
    }


    /// <summary>
    /// Raises the connect event without changing the selection or any lock. A null id raises
    /// nothing, and the result is always true.
    /// </summary>
    public bool NotifyConnected(GDbId dbId)
    {
        if (dbId != (GDbId)null)
        {
            ObjectHolder holder = new ObjectHolder();
            holder.SetValue(this);
            EventBus.Raise(NotificationKind.DatabaseProjectConnected, holder, null);
        }
        return true;
    }


    /// <summary>
    /// An invalid id is unavailable without a query. Otherwise the query built from the named table
    /// and the id must return the same looked-up text that SetLockState writes when locking.
    /// </summary>
    public bool IsDatabaseAvailable(GDbId dbId)
    {
        if (!dbId.IsValid())
        {
            return false;
        }
        string query = string.Format(CacheDecoder.LookupString(1405697088), CurrentProject().GetSource().FindNamedItem().GetTableName(), dbId);
        return QueryValue(query, QueryOptions.None) == CacheDecoder.LookupString(1405699136);
    }


    /// <summary>
    /// Reads one field of a database's record in the named table. A missing field and a field at
    /// index 0 are both logged and give null. The value is the first item of the single row
    /// QueryUnique returns.
    /// </summary>
    private string GetFieldValue(GDbId dbId, string fieldName)
    {
        int index = CurrentProject().GetSource().FindNamedItem().IndexOf(fieldName);
        if (index <= 0)
        {
            Logger.Log(string.Concat(CacheDecoder.LookupString(1405682612), fieldName, CacheDecoder.LookupString(1405682578)));
            return null;
        }
        string query = string.Format(CacheDecoder.LookupString(1405682657), CurrentProject().GetSource().FindNamedItem().GetFields()[index].GetAlias(), CurrentProject().GetSource().FindNamedItem().GetTableName(), dbId);
        return QueryUnique(query, QueryOptions.None)[0].GetText();
    }


    /// <summary>
    /// Writes one field of a database's record. Both the key field and the named field must exist.
    /// The id and the value are formatted by their own fields and placed into a looked-up template
    /// in the order table, field alias, value, key. The result is the session's update result.
    /// </summary>
    private bool SetFieldValue(GDbId dbId, string fieldName, string value)
    {
        ConfigEntry keyField = CurrentProject().GetSource().FindNamedItem().FindField(CurrentProject().GetSource().FindNamedItem().GetKeyName());
        if (keyField == null)
        {
            Logger.Log(string.Concat(CacheDecoder.LookupString(1405682648), CurrentProject().GetSource().FindNamedItem().GetKeyName(), CacheDecoder.LookupString(1405682578)));
            return false;
        }
        string key = keyField.FormatValue((string)dbId);
        ConfigEntry field = CurrentProject().GetSource().FindNamedItem().FindField(fieldName);
        if (field == null)
        {
            Logger.Log(string.Concat(CacheDecoder.LookupString(1405682486), fieldName, CacheDecoder.LookupString(1405682578)));
            return false;
        }
        value = field.FormatValue(value);
        string command = string.Format(CacheDecoder.LookupString(1405682540), new object[] { CurrentProject().GetSource().FindNamedItem().GetTableName(), field.GetAlias(), value, key });
        return GetSession().Update(command, QueryOptions.None, null);
    }


    /// <summary>
    /// Not locked for an invalid id or in read-only mode; a database that is not available counts
    /// as locked. Otherwise the record's lock value is read, and empty or the text SetLockState
    /// writes when unlocking means free. For a locked record the second value of the row is shown
    /// in a question; answering Yes clears the lock and counts the record as free.
    /// </summary>
    private bool IsLocked(GDbId dbId, bool askToUnlock)
    {
        if (!dbId.IsValid())
        {
            return false;
        }
        if (IsReadOnlyMode())
        {
            return false;
        }
        if (!IsDatabaseAvailable(dbId))
        {
            return true;
        }
        string query = string.Format(CacheDecoder.LookupString(1405682502), CurrentProject().GetSource().FindNamedItem().GetTableName(), dbId);
        ElementSet values = QueryUnique(query, QueryOptions.None);
        if (string.IsNullOrEmpty(values[0].GetText()) || values[0].GetText() == CacheDecoder.LookupString(1405707109))
        {
            return false;
        }
        if (askToUnlock && AppHost.ShowErrorMessage(LogLevel3.Question, MessageResources2.DatabaseLocked(), values[1].GetText(), null, MessageOptions.YesNo) == DialogResult.Yes)
        {
            SetLockState(dbId, false);
            return false;
        }
        return true;
    }


    /// <summary>
    /// In read-only mode nothing is written and the result is true. Otherwise the lock field gets
    /// one of two looked-up texts; IsArchived and SetArchived use the same pair for the archive
    /// field.
    /// </summary>
    public bool SetLockState(GDbId dbId, bool locked)
    {
        if (IsReadOnlyMode())
        {
            return true;
        }
        return SetFieldValue(dbId, LookupKeys.LookupKeySeven, locked ? CacheDecoder.LookupString(1405699136) : CacheDecoder.LookupString(1405707109));
    }


    /// <summary>
    /// The archive flag is read from the LookupKeyNine field. In read-only mode, or for a database
    /// that is not available, the record counts as not archived.
    /// </summary>
    private bool IsArchived(GDbId dbId)
    {
        if (IsReadOnlyMode())
        {
            return false;
        }
        if (!IsDatabaseAvailable(dbId))
        {
            return false;
        }
        return GetFieldValue(dbId, LookupKeys.LookupKeyNine) == CacheDecoder.LookupString(1405699136);
    }


    /// <summary>
    /// Returns false without writing in read-only mode or for a database that is not available.
    /// </summary>
    private bool SetArchived(GDbId dbId, bool archived)
    {
        if (IsReadOnlyMode())
        {
            return false;
        }
        if (!IsDatabaseAvailable(dbId))
        {
            return false;
        }
        return SetFieldValue(dbId, LookupKeys.LookupKeyNine, archived ? CacheDecoder.LookupString(1405699136) : CacheDecoder.LookupString(1405707109));
    }


    /// <summary>
    /// Releases the session so that another one can be opened; with no connection there is nothing
    /// to release. Outside shutdown, exclusive tree access must be granted. Then every data source
    /// with an active checker must discard its changes, and the first refusal stops the release.
    /// Only then is the database deselected, which unlocks its record, and the session
    /// disconnected. Callers treat false as cancelled.
    /// </summary>
    public override bool EnsureDatabaseReady()
    {
        if (!IsConnected())
        {
            return true;
        }
        // During shutdown the exclusive-access check is skipped.
        if (!AppHost.IsShutdownState() && !AppHost.GetTreeState().CheckAccess(IFlagSettings.PermissionKind.Exclusive))
        {
            return false;
        }
        foreach (GDataSource source in AppHost.GetMessageHub().GetDataSources())
        {
            if (source.HasActiveChecker() && !source.DiscardChanges())
            {
                return false;
            }
        }
        // The record is unlocked through DisconnectProject while the session is still connected;
        // the session disconnects only after that.
        DisconnectProject();
        GetSession().Disconnect();
        return true;
    }


    /// <summary>
    /// The record is unlocked before the id is cleared, since SetLockState needs the id; the
    /// disconnect event follows. Nothing happens when no database is selected.
    /// </summary>
    public void DisconnectProject()
    {
        if (HasDatabase())
        {
            SetLockState(GetDbId(), false);
            SetDbId((GDbId)null);
            ObjectHolder holder = new ObjectHolder();
            holder.SetValue(this);
            EventBus.Raise(NotificationKind.DatabaseProjectDisconnected, holder, null);
        }
    }


    /// <summary>
    /// Returns the first project whose name matches, ignoring case, or null; a null name matches
    /// nothing, because string.Equals with a null argument is false.
    /// </summary>
    public ProjectReference FindProjectByName(string name)
    {
        return GetProjects().Find(project => project.GetName().Equals(name, StringComparison.InvariantCultureIgnoreCase));
    }


    /// <summary>
    /// A project is enabled only when its database name matches one of the session's names,
    /// ignoring case. All other projects are disabled, so each call recomputes the state of every
    /// project.
    /// </summary>
    public void MarkUsedDataSources()
    {
        string[] names = GetRequiredNames();
        foreach (ProjectReference project in GetProjects())
        {
            project.SetEnabled(names.Any(name => project.GetOptions().GetDatabaseName().Equals(name, StringComparison.InvariantCultureIgnoreCase)));
        }
    }


    /// <summary>
    /// Looks for the file registered under a class id in the 32-bit view of HKEY_CLASSES_ROOT. It
    /// tries one key pattern, then a second, and reads the key's default value as a path. The file
    /// version, formatted from its major, minor and build parts, must equal expectedVersion
    /// exactly. Each failure (no path, no version info, a mismatch, an exception) gives false, with
    /// an error shown only when showErrors is set. The log gets the expected and found versions
    /// either way.
    /// </summary>
    public bool CheckRegistryVersion(string title, string classId, string expectedVersion, bool showErrors)
    {
        try
        {
            Logger.WriteLog(string.Concat(new string[] { CacheDecoder.LookupString(1405682359), title, CacheDecoder.LookupString(1405682329), expectedVersion, CacheDecoder.LookupString(1405682403) }), null);
            string path = null;
            using (RegistryKey root = RegistryKey.OpenBaseKey(RegistryHive.ClassesRoot, RegistryView.Registry32))
            {
                using (RegistryKey key = root.OpenSubKey(string.Concat(CacheDecoder.LookupString(1405682421), classId, CacheDecoder.LookupString(1405682398)), false))
                {
                    if (key != null)
                    {
                        path = key.GetValue(null)?.ToString();
                    }
                }
                if (path == null)
                {
                    using (RegistryKey key = root.OpenSubKey(string.Concat(CacheDecoder.LookupString(1405682212), classId, CacheDecoder.LookupString(1405682398)), false))
                    {
                        if (key != null)
                        {
                            path = key.GetValue(null)?.ToString();
                        }
                    }
                }
                if (string.IsNullOrWhiteSpace(path))
                {
                    if (showErrors)
                    {
                        AppHost.ShowErrorMessage(LogLevel3.Error, string.Concat(string.Format(LocalizedStrings.ResourceString099(), title), LocalizedStrings.ResourceString100()), null, null, MessageOptions.None);
                    }
                    return false;
                }
                // Turning the path into a full path is best effort; any exception leaves the
                // registry text unchanged.
                try
                {
                    string fullPath = new FileInfo(path).FullName;
                    if (!string.IsNullOrWhiteSpace(fullPath))
                    {
                        path = fullPath;
                    }
                }
                catch
                {
                }
                try
                {
                    // FileVersionInfo.GetVersionInfo throws FileNotFoundException for a missing
                    // file, and the catch below reports this with the path.
                    FileVersionInfo info = FileVersionInfo.GetVersionInfo(path);
                    if (info == null)
                    {
                        if (showErrors)
                        {
                            AppHost.ShowErrorMessage(LogLevel3.Error, string.Concat(string.Format(LocalizedStrings.ResourceString096(), path), LocalizedStrings.ResourceString100()), null, null, MessageOptions.None);
                        }
                        return false;
                    }
                    string version = string.Format(CacheDecoder.LookupString(1405682233), info.FileMajorPart, info.FileMinorPart, info.FileBuildPart);
                    Logger.WriteLog(string.Concat(new string[] { CacheDecoder.LookupString(1405682359), title, CacheDecoder.LookupString(1405682187), version, CacheDecoder.LookupString(1405682194), path, CacheDecoder.LookupString(1405706470) }), null);
                    // The revision part of the file version is not part of the comparison text.
                    if (version == expectedVersion)
                    {
                        return true;
                    }
                    if (showErrors)
                    {
                        AppHost.ShowErrorMessage(LogLevel3.Error, string.Concat(string.Format(LocalizedStrings.ResourceString101(), path, expectedVersion, version), LocalizedStrings.ResourceString100()), null, null, MessageOptions.None);
                    }
                    return false;
                }
                catch (Exception ex)
                {
                    if (showErrors)
                    {
                        AppHost.ShowErrorMessage(LogLevel3.Error, string.Concat(string.Format(LocalizedStrings.ResourceString097(), path), LocalizedStrings.ResourceString100()), null, ex, MessageOptions.None);
                    }
                    return false;
                }
            }
        }
        catch (Exception ex)
        {
            // Failures while opening the registry keys end here and are reported without a path.
            if (showErrors)
            {
                AppHost.ShowErrorMessage(LogLevel3.Error, string.Concat(LocalizedStrings.ResourceString097(), LocalizedStrings.ResourceString100()), null, ex, MessageOptions.None);
            }
            return false;
        }
    }


    /// <summary>
    /// Checks the registered component against the version text DeviceSettings.GetPath returns,
    /// with errors shown, unless PrinterHelper reports that offline use is possible.
    /// </summary>
    public void VerifyRegistry()
    {
        if (!PrinterHelper.CanUseOffline())
        {
            CheckRegistryVersion(CacheDecoder.LookupString(1405682278), CacheDecoder.LookupString(1405682290), DeviceSettings.GetPath(), true);
        }
    }


    /// <summary>
    /// Reads the projects file. The first element of one name holds the measurement sets, each with
    /// tables that hold pairs and field entries; the first element of another name holds the
    /// projects. Both lists are cleared only after the file has loaded, so an unreadable file keeps
    /// the previous lists. A missing element makes First() throw. The catch filter is checked at
    /// throw time: while AppState.DisabledFeatures.Enabled is true the exception is not caught
    /// here.
    /// </summary>
    public bool LoadProjectsFromXml()
    {
        GPathName fileName = AppHost.CombineWithBasePath(projectFilePath);
        try
        {
            XElement root = XElement.Load(fileName.FullPath());
            GetDbInfos().Clear();
            GetProjects().Clear();
            foreach (XElement setElement in root.Elements(XName.Get(CacheDecoder.LookupString(1405682087))).First().Elements(XName.Get(CacheDecoder.LookupString(1405682096))))
            {
                MeasurementSet set = MeasurementSet.FromXml(setElement);
                foreach (XElement tableElement in setElement.Elements(XName.Get(CacheDecoder.LookupString(1405682048))))
                {
                    DateValue table = DateValue.FromXml(tableElement);
                    foreach (XElement pairElement in tableElement.Elements(XName.Get(CacheDecoder.LookupString(1405682068))))
                    {
                        table.GetPairs().Add(NameValuePair.FromXml(pairElement));
                    }
                    foreach (XElement fieldElement in tableElement.Elements(XName.Get(CacheDecoder.LookupString(1405682148))))
                    {
                        table.GetFields().Add(ConfigEntry.ReadFromElement(table, fieldElement));
                    }
                    set.Items().Add(table);
                }
                GetDbInfos().Add(set);
            }
            foreach (XElement projectElement in root.Elements(XName.Get(CacheDecoder.LookupString(1405682169))).First().Elements(XName.Get(CacheDecoder.LookupString(1405682120))))
            {
                ProjectReference project = ProjectReference.FromXml(projectElement);
                if (project != null)
                {
                    // Set names are compared with ==, so case must match exactly, unlike
                    // FindProjectByName. A project with no matching set is logged and still added,
                    // with a null source.
                    project.SetSource(GetDbInfos().FirstOrDefault(set => set.Name() == project.GetLabel()));
                    if (project.GetSource() == null)
                    {
                        Logger.Log(CacheDecoder.LookupString(1405682142), project.GetLabel(), null, null, Logger.LogOptions.None);
                    }
                    else
                    {
                        project.GetSource().ResolveSetups();
                    }
                    GetProjects().Add(project);
                }
            }
            return true;
        }
        catch (Exception ex) when (!AppState.DisabledFeatures.Enabled)
        {
            Logger.Log(CacheDecoder.LookupString(1405681982), fileName, ex, Logger.LogOptions.None);
            return false;
        }
    }

    #endregion


    #region Database records

    /// <summary>
    /// Updates one record. values is indexed like the table's fields, and its key item must be
    /// non-blank. Each other field from index 1 with a non-null item, neither public nor protected,
    /// becomes alias=value. An empty value writes a looked-up empty-value text, but an empty
    /// disabled field is logged and stops the update. Example: fields [key, a, b] with values
    /// ["12", "x", null] give one assignment for a, and a condition comparing key with 12
    /// formatted.
    /// </summary>
    public bool WriteRecordFromValues(DateValue table, ElementSet values)
    {
        if (!IsConnected())
        {
            return false;
        }
        StringBuilder command;
        // A negative index means the table has no field with its key name; nothing is written
        // then.
        int keyIndex = table.IndexOf(table.GetKeyName());
        if (keyIndex < 0)
        {
            Logger.Log(CacheDecoder.LookupString(1405681942), table, null, Logger.LogOptions.None);
            return false;
        }
        string key = values.GetItems()[keyIndex].GetText();
        if (string.IsNullOrWhiteSpace(key))
        {
            return false;
        }
        command = new StringBuilder(string.Concat(CacheDecoder.LookupString(1405682033), table.GetTableName(), CacheDecoder.LookupString(1405681991)));
        bool first = true;
        // Field 0 is never assigned; the key goes only into the condition at the end.
        for (int i = 1; i < table.GetFields().Count; i++)
        {
            ConfigEntry field = table.GetFields()[i];
            if (values.GetItems()[i] != null)
            {
                string value = values.GetItems()[i].GetText();
                if (!field.IsPublic() && !field.IsProtected())
                {
                    if (!first)
                    {
                        command.Append(',');
                    }
                    first = false;
                    command.Append(field.GetAlias());
                    command.Append('=');
                    if (string.IsNullOrEmpty(value))
                    {
                        if (!field.GetEnabled())
                        {
                            Logger.Log(CacheDecoder.LookupString(1405682011), field.GetPath(), null, null, Logger.LogOptions.None);
                            return false;
                        }
                        command.Append(CacheDecoder.LookupString(1405696786));
                    }
                    else
                    {
                        command.Append(field.FormatValue(value));
                    }
                }
            }
        }
        // The condition is joined with the same looked-up text that AppendCondition and Execute
        // use for filters.
        command.Append(CacheDecoder.LookupString(1405697436));
        command.Append(table.GetFields()[keyIndex].GetAlias());
        command.Append('=');
        command.Append(table.GetFields()[keyIndex].FormatValue(key));
        return Execute(command.ToString(), QueryOptions.None, null);
    }


    /// <summary>
    /// Creates a new record in the named table. Each field gets an empty holder, and disabled
    /// fields get the looked-up text that SetLockState writes when locking, so
    /// CreateRecordFromValues does not reject them as empty. The id comes from
    /// CreateRecordFromValues; the result is null when the table has no key field or the insert
    /// fails.
    /// </summary>
    public GDbId CreateNewDatabase()
    {
        ElementSet values = new ElementSet();
        values.SetItems(new TextHolder[CurrentProject().GetSource().FindNamedItem().GetFields().Count]);
        DateValue table = CurrentProject().GetSource().FindNamedItem();
        for (int i = 0; i < table.GetFields().Count; i++)
        {
            values.GetItems()[i] = new TextHolder();
            if (!table.GetFields()[i].GetEnabled())
            {
                values.GetItems()[i].SetText(CacheDecoder.LookupString(1405699136));
            }
        }
        int keyIndex = table.IndexOf(table.GetKeyName());
        if (keyIndex < 0)
        {
            return (GDbId)null;
        }
        // The key is emptied after the loop, which also overwrites the text of a disabled key
        // field.
        values.GetItems()[keyIndex].SetText(string.Empty);
        GDbId dbId = CreateRecordFromValues(table, values);
        if (dbId != (GDbId)null)
        {
            return dbId;
        }
        return (GDbId)null;
    }


    internal bool IsCurrentDatabase(GDbId dbId)
    {
        return dbId == GetDbId();
    }


    /// <summary>
    /// Deselects the database first when it is the current one, then runs the viewer in Delete mode
    /// with the id as argument. ResolveDatabaseId calls it to remove a database it created when the
    /// import fails.
    /// </summary>
    public bool SelectDatabase(GDbId dbId)
    {
        if (IsCurrentDatabase(dbId))
        {
            DisconnectDatabase();
        }
        return ViewerLauncher.RunViewerCommand(GetContainer(), dbId, ViewerLauncher.ViewerMode.Delete, (string)dbId, ViewerLauncher.ViewerFlags.None);
    }


    /// <summary>
    /// Asks the tree state for shared or exclusive access; the result is whether access was
    /// granted.
    /// </summary>
    public bool SetAccessMode(bool shared)
    {
        IFlagSettings.PermissionKind kind = shared ? IFlagSettings.PermissionKind.Shared : IFlagSettings.PermissionKind.Exclusive;
        if (!AppHost.GetTreeState().CheckAccess(kind))
        {
            return false;
        }
        return true;
    }


    /// <summary>
    /// A database already archived counts as moved and returns true. Otherwise the file must pass
    /// the creatable check, and the current database must get exclusive access and is deselected.
    /// The database is then exported to the file, flagged as archived, and moved by the viewer; the
    /// result is the viewer's move result.
    /// </summary>
    public bool MoveDatabase(GDbId dbId, GPathName fileName, ViewerLauncher.ViewerFlags flags)
    {
        if (IsArchived(dbId))
        {
            return true;
        }
        if (!PathUtil.CanCreateFile(fileName, FileHandle.AccessKind.Read))
        {
            return false;
        }
        if (IsCurrentDatabase(dbId))
        {
            if (!SetAccessMode(false))
            {
                return false;
            }
            DisconnectDatabase();
        }
        if (!ExportToFile(fileName, dbId, flags))
        {
            return false;
        }
        SetArchived(dbId, true);
        return ViewerLauncher.RunViewerCommand(GetContainer(), dbId, ViewerLauncher.ViewerMode.Move, (string)dbId, ViewerLauncher.ViewerFlags.None);
    }


    /// <summary>
    /// Archived databases are not exported. Otherwise the viewer's Export mode writes the database
    /// to the file with the given flags.
    /// </summary>
    private bool ExportToFile(GPathName fileName, GDbId dbId, ViewerLauncher.ViewerFlags flags)
    {
        if (IsArchived(dbId))
        {
            return false;
        }
        return ViewerLauncher.RunViewerCommand(GetContainer(), dbId, ViewerLauncher.ViewerMode.Export, fileName.FullPath(), flags);
    }


    /// <summary>
    /// After the file check it runs the same viewer Export command as ExportToFile, so an archived
    /// database gives false.
    /// </summary>
    public bool ImportFileToDatabase(GDbId dbId, GPathName fileName, ViewerLauncher.ViewerFlags flags)
    {
        if (!PathUtil.CanCreateFile(fileName, FileHandle.AccessKind.Read))
        {
            return false;
        }
        return ExportToFile(fileName, dbId, flags);
    }


    /// <summary>
    /// After the file check it runs the viewer's Attach mode with an empty-string id and the file's
    /// full path.
    /// </summary>
    public bool AttachFile(GPathName fileName)
    {
        if (!PathUtil.CanCreateFile(fileName, FileHandle.AccessKind.Read))
        {
            return false;
        }
        return ViewerLauncher.RunViewerCommand(GetContainer(), (GDbId)string.Empty, ViewerLauncher.ViewerMode.Attach, fileName.FullPath(), ViewerLauncher.ViewerFlags.None);
    }


    /// <summary>
    /// After the file check it runs the viewer's Detach mode with an empty-string id and the file's
    /// full path.
    /// </summary>
    public bool DetachFile(GPathName fileName)
    {
        if (!PathUtil.CanCreateFile(fileName, FileHandle.AccessKind.Read))
        {
            return false;
        }
        return ViewerLauncher.RunViewerCommand(GetContainer(), (GDbId)string.Empty, ViewerLauncher.ViewerMode.Detach, fileName.FullPath(), ViewerLauncher.ViewerFlags.None);
    }


    /// <summary>
    /// Builds an insert using the same field rules as WriteRecordFromValues. Each field from index
    /// 1 with a non-null item, neither public nor protected, adds its alias to one list and its
    /// formatted value (or the empty-value text) to the other. An empty disabled field shows an
    /// error and gives null. After the command succeeds, the new id is read with ResolveValue and
    /// the container's format profile, so Open must have set the container.
    /// </summary>
    internal GDbId CreateRecordFromValues(DateValue table, ElementSet values)
    {
        if (!IsConnected())
        {
            return (GDbId)null;
        }
        if (table.IndexOf(table.GetKeyName()) < 0)
        {
            return (GDbId)null;
        }
        StringBuilder command;
        StringBuilder names = new StringBuilder();
        StringBuilder valueList = new StringBuilder();
        bool first = true;
        for (int i = 1; i < table.GetFields().Count; i++)
        {
            ConfigEntry field = table.GetFields()[i];
            if (values.GetItems()[i] != null)
            {
                string value = values.GetItems()[i].GetText();
                if (!field.IsPublic() && !field.IsProtected())
                {
                    if (!first)
                    {
                        names.Append(',');
                        valueList.Append(',');
                    }
                    first = false;
                    names.Append(field.GetAlias());
                    if (string.IsNullOrEmpty(value))
                    {
                        valueList.Append(CacheDecoder.LookupString(1405696786));
                        if (!field.GetEnabled())
                        {
                            AppHost.ShowErrorMessage(LogLevel3.Error, string.Format(LocalizedStrings.ResourceString062(), field.GetPath()), null, null, MessageOptions.None);
                            return (GDbId)null;
                        }
                    }
                    else
                    {
                        valueList.Append(field.FormatValue(value));
                    }
                }
            }
        }
        // The command is assembled as a looked-up opening, the table name, a looked-up text, the
        // names, another looked-up text, the values and a closing parenthesis.
        command = new StringBuilder(CacheDecoder.LookupString(1405681792));
        command.Append(table.GetTableName());
        command.Append(CacheDecoder.LookupString(1405696793));
        command.Append(names);
        command.Append(CacheDecoder.LookupString(1405681811));
        command.Append(valueList);
        command.Append(')');
        if (Execute(command.ToString(), QueryOptions.None, null))
        {
            return (GDbId)ResolveValue(GetContainer().GetFormat(), table.GetTableName());
        }
        return (GDbId)null;
    }


    /// <summary>
    /// Imports a file into a database. An invalid id first creates a new database; if that also
    /// fails, the invalid id is returned. A successful silent import returns the id. On failure a
    /// database created here is removed again through SelectDatabase, an existing one is left as it
    /// was, and the empty-string id is returned.
    /// </summary>
    public GDbId ResolveDatabaseId(GPathName fileName, GDbId dbId)
    {
        bool existing = true;
        if (!dbId.IsValid())
        {
            dbId = CreateNewDatabase();
            existing = false;
        }
        if (!dbId.IsValid())
        {
            return dbId;
        }
        if (ViewerLauncher.RunViewerCommand(GetContainer(), dbId, ViewerLauncher.ViewerMode.Import, fileName.FullPath(), ViewerLauncher.ViewerFlags.Silent))
        {
            return dbId;
        }
        if (!existing)
        {
            SelectDatabase(dbId);
        }
        return (GDbId)string.Empty;
    }

    #endregion


    #region Points

    /// <summary>
    /// Reads the batch's points from the main and secondary tables into the source within one
    /// transaction. Flagged batches have their points unlocked. After the commit the source gets
    /// the point count and its geometry names, and it is marked loaded when any point has a
    /// secondary geometry. For unflagged batches an ItemSequence becomes the source's checker, with
    /// one binding from record id to point id for each item. SaveChanges and DeleteRemovedPoints
    /// depend on that checker.
    /// </summary>
    public override bool LoadPoints(PointImportBatch batch, GDataSource source)
    {
        using (new ExecutionScope())
        {
            source.SetExtraInfo(batch);
            // The report pairs the batch with the unflagged table; it becomes the sequence's
            // style, and ValidatePoints reads it back as its base filter.
            ValidationReport report = new ValidationReport(batch, CurrentProject().GetSource().FindUnflaggedItem());
            DateValue mainTable = CurrentProject().GetSource().FindUnflaggedItem();
            DateValue secondaryTable = CurrentProject().GetSource().FindFlaggedItem();
            IDataReader reader = OpenQuery(this, batch, GetDbId(), mainTable, secondaryTable, batch.GetSource(), report);
            // Unless the reader's IsEof reports true, nothing is read and the load fails.
            if (!reader.IsEof())
            {
                return false;
            }
            bool hasSecondary = false;
            int count = 0;
            using (IScope transaction = source.BeginTransaction(null))
            {
                while (reader.GetElements(QueryOptions.None) != null)
                {
                    GPoint point = GetSession().ReadPoint(reader);
                    if (point == null)
                    {
                        // A row that cannot be read returns before Commit, so the transaction
                        // scope ends with the points added so far uncommitted.
                        return false;
                    }
                    if (batch.IsFlagged())
                    {
                        point.SetLocked(false);
                    }
                    if (!source.AddObject(point, transaction, GDataSource.SourceKind.Database, null))
                    {
                        return false;
                    }
                    count++;
                    // One point with a secondary geometry is enough to mark the whole source
                    // loaded after the commit.
                    if (!hasSecondary && point.HasPoint())
                    {
                        hasSecondary = true;
                    }
                }
                transaction.Commit();
            }
            source.SetOrdinal(count);
            // Geometry 0 is named after the main table's caption only when a secondary table also
            // exists.
            if (source.HasGeometry(0) && secondaryTable != null)
            {
                source.SetGeometryName(0, mainTable.GetCaption());
            }
            if (hasSecondary)
            {
                (source as CacheableSource).SetLoaded(true);
                if (source.HasGeometry(1) && secondaryTable != null)
                {
                    source.SetGeometryName(1, secondaryTable.GetCaption());
                }
            }
            // The binding array is sized from the source's full item count and filled in cursor
            // order below.
            int itemCount = source.CountItems(DataScope.All);
            ItemSequence sequence = new ItemSequence(this, itemCount);
            sequence.SetStyle(report);
            // Flagged batches get no checker here, so SaveChanges and DeleteRemovedPoints refuse
            // sources that have no checker.
            if (!batch.IsFlagged())
            {
                source.SetChecker(sequence);
                int index = 0;
                GDataSourceCursor cursor = new GDataSourceCursor(source, GDataSourceCursor.CursorTypes.SearchCursor, null);
                while (cursor.MoveNext())
                {
                    Binding2 binding = new Binding2();
                    // Each binding maps a record's database id to the point's id;
                    // DeleteRemovedPoints later searches the source for each database id.
                    binding.SetDbId(cursor.GetCurrent().GetDbId());
                    binding.SetTarget(cursor.GetCurrent().GetId());
                    sequence.GetBindings()[index] = binding;
                    index++;
                }
            }
            source.Refresh();
        }
        return true;
    }


    /// <summary>
    /// Loads the points of the selected database into a new coordinate source: the points the shared
    /// batch of the range page (PointEditorPage2) selects, read from the main table or, given a
    /// name, from the table of that name with the main table's layout (OdbcDatabase's alias). The
    /// source is made without a view: the command that asked for it opens its one view. Null
    /// when no database is selected or the points could not be read.
    /// </summary>
    public GDataSource LoadSource(string alias)
    {
        if (!HasDatabase() || !AppHost.HasActiveDocument())
        {
            return null;
        }
        // The loaded points are bound to the database's context (ItemSequence takes it as parent;
        // SaveChanges and DeleteRemovedPoints write through it).
        SetContext(CreateContext((string)GetDbId()));
        if (GetContext() == null)
        {
            return null;
        }
        PointImportBatch batch = PointEditorPage2.getDialogData();
        batch.SetSource(alias);
        GDataSource source = AppHost.GetMessageHub().CreateSource(GDataSource.DataContentsTypes.Coords, null, GDataSource.CreationFlags.UpdateTimeStamp);
        if (source == null)
        {
            return null;
        }
        if (!LoadPoints(batch, source))
        {
            // A failed load removes the new source, so no half-filled source stays in the host.
            AppHelpers.RemoveSource(source);
            return null;
        }
        return source;
    }



    /// <summary>
    /// Reads the named table's row for the id through a filter on that table's key field. The
    /// result is null when no reader opens or when IsEof is false; otherwise it is the first row's
    /// elements. The reader is disposed on every path.
    /// </summary>
    private ElementSet ReadRecord(GDbId dbId)
    {
        ValidationReport filter = ValidationReport.CreateForField(dbId, CurrentProject().GetSource().FindNamedItem());
        using (IDataReader reader = GetSession().OpenReader(this, CurrentProject().GetSource().FindNamedItem(), filter, null, false))
        {
            if (reader == null)
            {
                return null;
            }
            if (!reader.IsEof())
            {
                return null;
            }
            return reader.GetElements(QueryOptions.None);
        }
    }


    /// <summary>
    /// Only auxiliary points are synchronised. A complete point with no secondary geometry copies
    /// its primary geometry to the secondary. An incomplete point with a secondary geometry copies
    /// it back to the primary. When both exist but differ, only a report line is written and
    /// nothing is copied.
    /// </summary>
    private void SyncGeometries(GPoint point, PointRecorder recorder)
    {
        if (point.IsAuxiliary())
        {
            if (point.IsComplete() && !point.HasPoint())
            {
                point.CopyPrimaryToSecondary();
                return;
            }
            if (!point.IsComplete() && point.HasPoint())
            {
                point.CopySecondaryToPrimary();
                return;
            }
            if (point.IsComplete() && point.HasPoint() && !point.GetPrimaryGeometry().Equals(point.GetSecondaryGeometry()))
            {
                string label = string.Format(ReportResources.ResourceText026(), recorder.GetTranslator().Format(point.PntId(), ValueFormatter.FormatOptions.Full));
                recorder.WriteRaw(string.Concat(label, ReportResources.ResourceText039()), ActionMode.Default);
            }
        }
    }


    /// <summary>
    /// A point without a fixed position takes its secondary geometry as primary and has its
    /// precision reset to 0 before the auxiliary sync. The result is always true.
    /// </summary>
    private bool PreparePoint(GPoint point, PointRecorder recorder)
    {
        if (!point.IsFixed())
        {
            point.CopySecondaryToPrimary();
            point.SetPrecision((GPntPrec)0);
        }
        SyncGeometries(point, recorder);
        return true;
    }


    /// <summary>
    /// Puts a point into the form that is stored or compared: primary geometry active, and the
    /// cadastre part of the id resolved. With the FillCadastreData setting, missing cadastre and
    /// zone numbers are filled in. Types other than '0', '1' and '2' take the type group of the
    /// primary setup, a missing origin is derived from precision when an origin slot exists, and a
    /// valid code has a looked-up text removed.
    /// </summary>
    protected void NormalizeGeometry(PointContext context, GPoint point, PointRecorder recorder)
    {
        point.SetActiveGeometryIndex(GPoint.PrimaryIndex);
        // The id is rebuilt with the resolved cadastre number first; the fill step below resolves
        // again for the point's own cadastre field.
        point.SetPntId(new GPntId(point.PntId(), ResolveCadastreNo(context, point.PntId(), recorder)));
        if (AppHost.GetUserSettings().GetProjectSettings().FillCadastreData)
        {
            if (!point.GetCadastreNo().HasValue())
            {
                point.SetCadastreNo(ResolveCadastreNo(context, point.PntId(), recorder));
            }
            if (!point.GetZpmzNo().HasValue())
            {
                point.SetZoneNumber(point.PntId().GetZpmzNo());
            }
        }
        // Example: a point of type '5' becomes the group of the setup's type slot, while '0', '1'
        // and '2' are kept; without a type slot nothing changes.
        if (point.GetType() != (GPntType)'0' && point.GetType() != (GPntType)'1' && point.GetType() != (GPntType)'2' && CurrentProject().GetSource().PrimarySetup().GetSlot12() != null)
        {
            point.SetPntType((GPntType)CurrentProject().GetSource().PrimarySetup().GetSlot12().GetGroup());
        }
        if (CurrentProject().GetSource().PrimarySetup().GetSlot13() != null)
        {
            if (!point.GetOrigin().HasValue())
            {
                // Precision '3' gives origin '1'; a precision whose int value lies between 52 and
                // 56 inclusive gives origin '3'; any other precision leaves the origin empty.
                if (point.GetPrecision() == (GPntPrec)'3')
                {
                    point.SetOrigin((GPntOrigin)'1');
                }
                else if ((int)point.GetPrecision() >= 52 && (int)point.GetPrecision() <= 56)
                {
                    point.SetOrigin((GPntOrigin)'3');
                }
            }
        }
        if (point.IsPntCodeValid())
        {
            point.SetPntCode((GPntCode)point.GetCode().GetCodeString().Replace(CacheDecoder.LookupString(1405706470), string.Empty));
        }
    }


    /// <summary>
    /// The id as it is written to the record: its prefix rebuilt from its cadastre and zone parts.
    /// </summary>
    private static GPntId NormalizeId(GPntId id)
    {
        return new GPntId(id, id.GetNumPrefix().GetNormalized());
    }


    /// <summary>
    /// Builds the slot and value entries of one record from a point. Without AttributesOnly it
    /// writes the normalised id, number, coordinates A and B (and C when present), origin,
    /// cadastre, zone, rank and the auxiliary flag. Precision and code are always written. Cadastre
    /// setups also get the point's own cadastre and zone numbers when they are positive. A null
    /// value is passed for any part that is absent.
    /// </summary>
    private EntryList BuildFieldValues(ServiceContext setup, GPoint point, FieldFlags flags)
    {
        EntryList entries = new EntryList();
        int typeValue;
        string zoneText;
        GZoneNumber zone;
        if ((flags & FieldFlags.AttributesOnly) == 0)
        {
            entries.AddEntry(setup.GetSlot02(), formatter.Format(NormalizeId(point.PntId()), ValueFormatter.FormatOptions.Full));
            entries.AddEntry(setup.GetSlot05(), formatter.Format(point.PntId().GetPointNumber()));
            entries.AddEntry(setup.GetSlot06(), formatter.Format(point.GetCoordinateA()));
            entries.AddEntry(setup.GetSlot07(), formatter.Format(point.GetCoordinateB()));
            if (point.HasCoordinateC())
            {
                entries.AddEntry(setup.GetSlot08(), formatter.Format(point.GetCoordinateC()));
            }
            entries.AddEntry(setup.GetSlot13(), point.GetOrigin().HasValue() ? point.GetOrigin().ToStringOrEmpty() : null);
            // Special ids write no cadastre number; a zero zone number also writes none.
            entries.AddEntry(setup.GetSlot11(), point.PntId().IsSpecial() ? null : point.PntId().GetCadastreNo().ToText());
            zoneText = null;
            if (!point.PntId().IsSpecial() && (int)point.PntId().GetZpmzNo() != 0)
            {
                zone = point.PntId().GetZpmzNo();
                zoneText = zone.ToText();
            }
            entries.AddEntry(setup.GetSlot03(), zoneText);
            // The rank is written only when it is positive.
            entries.AddEntry(setup.GetSlot04(), point.PntId().GetRank() > 0 ? point.PntId().GetRank().ToString() : null);
            // The auxiliary flag uses the same two looked-up texts that SetLockState writes for
            // locked and unlocked.
            entries.AddEntry(setup.GetSlot15(), point.IsAuxiliary() ? CacheDecoder.LookupString(1405699136) : CacheDecoder.LookupString(1405707109));
        }
        string precisionText = null;
        GPntPrec precision = point.GetPrecision();
        // A precision counts only when it has a value with a positive digit value; otherwise null
        // is written.
        if (precision.HasValue() && precision.GetDigitValue() > 0)
        {
            precisionText = precision.ToText();
        }
        entries.AddEntry(setup.GetSlot09(), precisionText);
        entries.AddEntry(setup.GetSlot14(), point.GetCode().GetCodeString());
        if ((flags & FieldFlags.AttributesOnly) == 0)
        {
            typeValue = point.GetType().GetNumericValue();
            // The type is written only as 0 or 2: values outside -1 to 2 become 0, and -1 or 1
            // write nothing. Example: a numeric type of 5 is written as 0.
            if (typeValue < -1 || typeValue > 2)
            {
                typeValue = 0;
            }
            if (typeValue == 0 || typeValue == 2)
            {
                entries.AddEntry(setup.GetSlot12(), typeValue.ToString());
            }
        }
        if (setup.GetAppSettings() == AppSettings.Cadastre)
        {
            int cadastreNumber = point.GetCadastreNo().ToInt();
            entries.AddEntry(setup.GetSlot16(), cadastreNumber > 0 ? cadastreNumber.ToString() : null);
            zone = point.GetZpmzNo();
            int zoneNumber = zone.ToInt();
            entries.AddEntry(setup.GetSlot17(), zoneNumber > 0 ? zoneNumber.ToString() : null);
        }
        return entries;
    }


    /// <summary>
    /// Updates one record through OdbcDatabase.ExecuteUpdate. It needs a selected database, a point
    /// with a fixed position, and a point the filter list accepts. The filter selects the record id
    /// within the context's database. A count above one is logged and fails; zero still counts as
    /// success, and the setup's notifier records the update.
    /// </summary>
    private bool UpdatePoint(PointContext context, ServiceContext setup, GPoint point, GDbId dbId, PointRecorder recorder, FieldFlags flags)
    {
        if (!HasDatabase())
        {
            return false;
        }
        if (point == null)
        {
            return false;
        }
        if (!point.IsFixed())
        {
            return false;
        }
        // The filter list is consulted even outside read-only mode; there it is the list built in
        // the constructor unless it was loaded earlier.
        if (!settings.ValidatePoint(point, context.GetDbId(), this, recorder))
        {
            return false;
        }
        EntryList entries = BuildFieldValues(setup, point, flags);
        ValidationReport filter = BuildRecordFilter(setup, dbId, context.GetDbId());
        new ExportJob(this, CurrentProject());
        int count = (GetSession() as OdbcDatabase).ExecuteUpdate(setup.GetHostInfo(), entries, filter);
        if (count > 1)
        {
            Logger.Log(CacheDecoder.LookupString(1405681916), count.ToString(), null, null, Logger.LogOptions.None);
            return false;
        }
        setup.GetNotifier().Record(dbId, RecordKind.Updated);
        return true;
    }


    /// <summary>
    /// Returns true when a duplicate is found, after writing a report line; false lets the point be
    /// stored. Because &amp;&amp; binds tighter than ||, read-only mode alone selects the combined
    /// query. That query checks the id parts and both coordinates together, as it does when both
    /// duplicate settings are on. With only one setting on, only the id parts or only the
    /// coordinates are checked. Every query is limited to the context's database.
    /// </summary>
    internal bool CheckFormulaRules(PointContext context, ServiceContext setup, GPoint point, PointRecorder recorder)
    {
        ReportRow row = new ReportRow(context, point.PntId(), this, recorder);
        string coordinateA = formatter.Format(point.GetCoordinateA());
        string coordinateB = formatter.Format(point.GetCoordinateB());
        if (IsReadOnlyMode() || AppHost.GetUserSettings().GetProjectSettings().CheckDuplicateCoordinates && AppHost.GetUserSettings().GetProjectSettings().CheckDuplicateIds)
        {
            // The arguments must follow the looked-up template: table; the cadastre alias with the
            // row's suffix texts; the zone alias with the prefix texts; the rank alias with the
            // kind texts; the number alias with the identifier; both coordinate pairs; and the
            // context alias with the database id.
            string query = string.Format(CacheDecoder.LookupString(1405681700), new object[] { setup.GetHostInfo().GetTableName(), setup.GetSlot11().GetAlias(), row.Suffix, row.Text, setup.GetSlot03().GetAlias(), row.Prefix, row.Description, setup.GetSlot04().GetAlias(), row.Kind, row.ValueText, setup.GetSlot05().GetAlias(), row.Identifier, setup.GetSlot06().GetAlias(), coordinateA, setup.GetSlot07().GetAlias(), coordinateB, setup.GetSlot10().GetAlias(), context.GetDbId() });
            // Any answer other than one looked-up text counts as a duplicate, including null from
            // a failed query.
            if (QueryValue(query, QueryOptions.Quiet) != CacheDecoder.LookupString(1405707109))
            {
                recorder.WriteRaw(string.Concat(string.Format(ReportResources.ResourceText048(), recorder.GetTranslator().Format(point.PntId(), ValueFormatter.FormatOptions.Full)), IsReadOnlyMode() ? ReportResources.ResourceText051() : ReportResources.ResourceText052()), ActionMode.Default);
                return true;
            }
            return false;
        }
        if (AppHost.GetUserSettings().GetProjectSettings().CheckDuplicateIds)
        {
            string query = string.Format(CacheDecoder.LookupString(1405683644), new object[] { setup.GetHostInfo().GetTableName(), setup.GetSlot11().GetAlias(), row.Suffix, row.Text, setup.GetSlot03().GetAlias(), row.Prefix, row.Description, setup.GetSlot04().GetAlias(), row.Kind, row.ValueText, setup.GetSlot05().GetAlias(), row.Identifier, setup.GetSlot10().GetAlias(), context.GetDbId() });
            if (QueryValue(query, QueryOptions.Quiet) != CacheDecoder.LookupString(1405707109))
            {
                recorder.WriteRaw(string.Concat(string.Format(ReportResources.ResourceText048(), recorder.GetTranslator().Format(point.PntId(), ValueFormatter.FormatOptions.Full)), IsReadOnlyMode() ? ReportResources.ResourceText049() : ReportResources.ResourceText050()), ActionMode.Default);
                return true;
            }
            return false;
        }
        if (AppHost.GetUserSettings().GetProjectSettings().CheckDuplicateCoordinates)
        {
            string query = string.Format(CacheDecoder.LookupString(1405683669), new object[] { setup.GetHostInfo().GetTableName(), setup.GetSlot06().GetAlias(), coordinateA, setup.GetSlot07().GetAlias(), coordinateB, setup.GetSlot10().GetAlias(), context.GetDbId() });
            if (QueryValue(query, QueryOptions.Quiet) != CacheDecoder.LookupString(1405707109))
            {
                recorder.WriteRaw(string.Concat(string.Format(ReportResources.ResourceText048(), recorder.GetTranslator().Format(point.PntId(), ValueFormatter.FormatOptions.Full)), IsReadOnlyMode() ? ReportResources.ResourceText041() : ReportResources.ResourceText042()), ActionMode.Default);
                return true;
            }
            return false;
        }
        return false;
    }


    /// <summary>
    /// A point goes to the database only with a fixed position and a valid id; what it lacks is
    /// written to the report.
    /// </summary>
    private bool CheckPoint(GPoint point, PointRecorder recorder)
    {
        string label = string.Format(ReportResources.ResourceText048(), recorder.GetTranslator().Format(point.PntId(), ValueFormatter.FormatOptions.Full));
        if (!point.IsFixed())
        {
            recorder.WriteRaw(string.Concat(label, ReportResources.ResourceText053()), ActionMode.Default);
            return false;
        }
        if (!GPntId.IsValid(point.PntId()))
        {
            recorder.WriteRaw(string.Concat(label, ReportResources.ResourceText054()), ActionMode.Default);
            return false;
        }
        return true;
    }


    /// <summary>
    /// Inserts one point through a setup. It refuses when there is no database, no point, or no
    /// fixed position, and also a special id of rank 0 or a normal id with cadastre number 0. Types
    /// outside two looked-up values take the setup's type group when one is set. The full field set
    /// is written, plus the context's database id and, when dbId is already valid, the record id.
    /// Exceptions are logged and shown, and the result is false.
    /// </summary>
    private bool InsertPoint(PointContext context, ServiceContext setup, GPoint point, ref GDbId dbId, PointRecorder recorder)
    {
        try
        {
            if (!HasDatabase())
            {
                return false;
            }
            if (point == null)
            {
                return false;
            }
            if (!point.IsFixed())
            {
                return false;
            }
            if (point.PntId().IsSpecial())
            {
                if (point.PntId().GetRank() == 0)
                {
                    return false;
                }
            }
            else if ((int)point.PntId().GetCadastreNo() == 0)
            {
                return false;
            }
            GPntType pointType;
            if (point.GetType() != (GPntType)CacheDecoder.LookupString(1405707109) && point.GetType() != (GPntType)CacheDecoder.LookupString(1405704642) && setup.GetSlot12() != null && !string.IsNullOrWhiteSpace(setup.GetSlot12().GetGroup()))
            {
                point.SetPntType((GPntType)setup.GetSlot12().GetGroup());
                pointType = point.GetType();
                // When the setup's group gives no type value, a looked-up fallback type is set
                // instead.
                if (!pointType.HasValue())
                {
                    point.SetPntType((GPntType)CacheDecoder.LookupString(1405704642));
                }
            }
            EntryList entries = BuildFieldValues(setup, point, FieldFlags.None);
            // The context's database id goes into slot 10, the column BuildFilterById uses to keep
            // records of one database apart.
            entries.AddEntry(setup.GetSlot10(), (string)context.GetDbId());
            if (dbId.IsValid())
            {
                // Slot 01 gets the record id only when one is already known; otherwise it is read
                // back with ResolveValue after the insert.
                entries.AddEntry(setup.GetSlot01(), dbId.ToString());
            }
            new ExportJob(this, CurrentProject());
            if ((GetSession() as OdbcDatabase).ExecuteInsert(setup.GetHostInfo(), entries))
            {
                // An invalid dbId is set from the new record here, so a later insert through the
                // secondary setup writes the same id.
                if (!dbId.IsValid())
                {
                    dbId = (GDbId)ResolveValue(CurrentProject().GetOptions().Profile, setup.GetHostInfo().GetTableName());
                }
                setup.GetNotifier().Record(dbId, RecordKind.Inserted);
                return true;
            }
        }
        catch (Exception ex)
        {
            Logger.Log(CacheDecoder.LookupString(1405683564), ex, Logger.LogOptions.Silent);
            AppHost.ShowErrorMessage(LogLevel3.Warning, LocalizedStrings.ResourceString066(), null, ex, MessageOptions.None);
        }
        return false;
    }


    /// <summary>
    /// Only read-only mode replaces the filter list, loading it for the current database; otherwise
    /// the existing list stays.
    /// </summary>
    private void LoadFilters()
    {
        if (IsReadOnlyMode())
        {
            settings = PointFilters.FilterList.Load(this, (string)GetDbId());
        }
    }


    /// <summary>
    /// Stores a new point. The result of GetTypedItem is normalised and checked: position and id
    /// when HasMainLayer or read-only, then duplicates, then the filter list in read-only mode,
    /// then the rank or cadastre part. It is then inserted through the primary setup. Outside
    /// read-only mode a point with a secondary geometry is inserted again through the secondary
    /// setup, reusing the id from the first insert. dbId starts at its default and is filled by the
    /// first insert.
    /// </summary>
    public bool StorePoint(PointContext context, GPoint point, PointRecorder recorder, out GDbId dbId)
    {
        dbId = default(GDbId);
        if (point == null)
        {
            Logger.Log(CacheDecoder.LookupString(1405683540));
            return false;
        }
        GPoint copy = point.GetTypedItem();
        NormalizeGeometry(context, copy, recorder);
        bool valid = true;
        if (!HasDatabase())
        {
            return false;
        }
        if (HasMainLayer() || IsReadOnlyMode())
        {
            if (!CheckPoint(copy, recorder))
            {
                return false;
            }
        }
        // A duplicate stops the store before any insert, even when the other checks passed.
        if (CheckFormulaRules(context, CurrentProject().GetSource().PrimarySetup(), copy, recorder))
        {
            return false;
        }
        if (IsReadOnlyMode() && !settings.ValidatePoint(copy, context.GetDbId(), this, recorder))
        {
            valid = false;
        }
        // Here a zero cadastre number writes its own report line; InsertPoint would refuse the
        // same point without one.
        if (HasMainLayer() || IsReadOnlyMode())
        {
            if (copy.PntId().IsSpecial())
            {
                if (copy.PntId().GetRank() == 0)
                {
                    valid = false;
                }
            }
            else if ((int)copy.PntId().GetCadastreNo() == 0)
            {
                recorder.WriteRaw(string.Concat(string.Format(ReportResources.ResourceText048(), recorder.GetTranslator().Format(copy.PntId(), ValueFormatter.FormatOptions.Full)), string.Format(ReportResources.ResourceText055(), copy.PntId().GetCadastreNo())), ActionMode.Default);
                valid = false;
            }
        }
        if (!valid)
        {
            return false;
        }
        if (!InsertPoint(context, CurrentProject().GetSource().PrimarySetup(), copy, ref dbId, recorder))
        {
            return false;
        }
        if (!IsReadOnlyMode() && copy.HasPoint())
        {
            // The secondary insert uses another typed item with its geometries swapped before the
            // secondary setup writes it.
            GPoint secondary = copy.GetTypedItem();
            secondary.SwapGeometries();
            if (!InsertPoint(context, CurrentProject().GetSource().SecondarySetup(), secondary, ref dbId, recorder))
            {
                return false;
            }
        }
        return true;
    }


    /// <summary>
    /// Prepares the record's typed item and stores it with the context set by the last ExportPoints
    /// or LoadSource; the new id is discarded.
    /// </summary>
    public override bool StorePoint(IFullPointRecord record, PointRecorder recorder)
    {
        GPoint point = record.GetTypedItem();
        PreparePoint(point, recorder);
        GDbId dbId;
        return StorePoint(GetContext(), point, recorder, out dbId);
    }


    /// <summary>
    /// Inserts the points of a coordinate source into the selected database. The context is rebuilt
    /// from the current database first, and outside read-only mode a selection is required. After
    /// the user confirms, each selected point is stored behind a cancellable progress dialog, and
    /// an object that is not a point ends the loop. The report gets the number of points stored and
    /// is shown. The result is true once the loop has run, even when nothing was stored.
    /// </summary>
    public override bool ExportPoints(GDataSource source)
    {
        if (source == null)
        {
            return false;
        }
        if (!source.IsCoordinates())
        {
            return false;
        }
        SetContext(CreateContext((string)GetDbId()));
        PointRecorder recorder = new PointRecorder();
        recorder.BeginRecord(ReportResources.ResourceText038());
        if (!IsReadOnlyMode() && !source.HasSelection())
        {
            AppHost.ShowErrorMessage(LogLevel3.Info, LocalizedStrings.ResourceString228(), null, null, MessageOptions.None);
            return false;
        }
        if (!HasDatabase())
        {
            return false;
        }
        LoadFilters();
        if (AppHost.ShowErrorMessage(LogLevel3.Info, string.Format(MessageResources2.ConfirmPointExport(), source.GetSelectionCount()), null, null, MessageOptions.YesNo) != DialogResult.Yes)
        {
            return false;
        }
        GDataSourceCursor cursor = new GDataSourceCursor(source, GDataSourceCursor.CursorTypes.SearchCursor, null);
        // With no selection, which only read-only mode lets through, every point of the source is
        // exported.
        if (source.HasSelection())
        {
            cursor.SetSearchFlags(GDataSourceCursor.SearchFlags.SkipUnselected);
        }
        using (new ExecutionScope())
        {
            using (ProgressDialog progress = new ProgressDialog(MessageResources2.ExportingPoints(), (string)null))
            {
                progress.SetCancellable(true);
                progress.SetCursor(cursor);
                progress.SetStatusKind(StatusTypes.StatusKind.Generic);
                int count = 0;
                while (cursor.MoveNext())
                {
                    progress.Step(cursor);
                    if (progress.IsCancelled())
                    {
                        // Cancelling writes a notice; points stored before the cancel stay in the
                        // database.
                        UserCancel.WriteNotice(recorder);
                        break;
                    }
                    GPoint point = cursor.GetCurrentObject().GetTypedItem() as GPoint;
                    if (point == null)
                    {
                        break;
                    }
                    if (StorePoint(point, recorder))
                    {
                        count++;
                    }
                }
                recorder.WriteRaw(string.Format(ReportResources.ResourceText044(), count), ActionMode.Default);
            }
        }
        ReportManager.ShowReportManagerForSource(recorder);
        return true;
    }


    /// <summary>
    /// Condition text tying the setup's context column, qualified by the table name, to the given
    /// database id.
    /// </summary>
    internal ValidationReport BuildFilterById(ServiceContext setup, GDbId contextId)
    {
        ValidationReport filter = new ValidationReport();
        filter.SetText(string.Format(CacheDecoder.LookupString(1405683329), setup.GetHostInfo().GetTableName(), setup.GetSlot10().GetAlias(), contextId));
        return filter;
    }


    /// <summary>
    /// The same condition without the table name; CanDelete uses it in queries named by each pair's
    /// key rather than by the host table.
    /// </summary>
    internal ValidationReport BuildFilterByCode(ServiceContext setup, GDbId contextId)
    {
        ValidationReport filter = new ValidationReport();
        filter.SetText(string.Format(CacheDecoder.LookupString(1405706046), setup.GetSlot10().GetAlias(), contextId));
        return filter;
    }


    /// <summary>
    /// Combines the condition on the record id in the setup's host table with the context
    /// condition, so updates, deletes and existence checks reach only records of one database.
    /// </summary>
    private ValidationReport BuildRecordFilter(ServiceContext setup, GDbId dbId, GDbId contextId)
    {
        return ValidationReport.CreateForField(dbId, setup.GetHostInfo()).Append(BuildFilterById(setup, contextId));
    }


    /// <summary>
    /// The query is a looked-up text plus the host table name, filtered to one record. Any answer
    /// other than one looked-up text counts as existing, including null from a failed or multi-row
    /// query.
    /// </summary>
    private bool RecordExists(ServiceContext setup, GDbId dbId, GDbId contextId)
    {
        ValidationReport filter = BuildRecordFilter(setup, dbId, contextId);
        return QueryValue(string.Concat(CacheDecoder.LookupString(1405683347), setup.GetHostInfo().GetTableName()), filter, QueryOptions.None) != CacheDecoder.LookupString(1405707109);
    }


    /// <summary>
    /// A record is the project's own unless its stored point type is '2' (a point taken over from
    /// elsewhere): only own records get new coordinates and may be deleted.
    /// </summary>
    private bool IsOwnRecord(GDbId dbId)
    {
        ServiceContext setup = CurrentProject().GetSource().PrimarySetup();
        // Without a type slot, every record counts as the project's own.
        if (setup.GetSlot12() == null)
        {
            return true;
        }
        ValidationReport filter = BuildRecordFilter(setup, dbId, GetDbId());
        string query = string.Format(CacheDecoder.LookupString(1405683421), setup.GetSlot12().GetAlias(), setup.GetHostInfo().GetTableName());
        string pointType = QueryValue(query, filter, QueryOptions.None);
        // A null or empty stored type also counts as own.
        return string.IsNullOrEmpty(pointType) || (GPntType)pointType != (GPntType)'2';
    }


    /// <summary>
    /// The secondary record gets type '0' only when the record is the project's own and the primary
    /// point has type '0'; every other case gives '2'.
    /// </summary>
    private void AdjustSecondaryType(GPoint point, GPoint secondary, GDbId dbId)
    {
        if (IsOwnRecord(dbId))
        {
            if (point.GetType() == (GPntType)'0')
            {
                secondary.SetPntType((GPntType)'0');
                return;
            }
            secondary.SetPntType((GPntType)'2');
            return;
        }
        secondary.SetPntType((GPntType)'2');
    }


    /// <summary>
    /// Deletes one record from the setup's table by id and database; the blank-filter check in
    /// Execute applies.
    /// </summary>
    private bool DeleteRecord(ServiceContext setup, GDbId dbId, GDbId contextId)
    {
        ValidationReport filter = BuildRecordFilter(setup, dbId, contextId);
        string command = string.Format(CacheDecoder.LookupString(1405683447), setup.GetHostInfo().GetTableName());
        return Execute(command, filter, QueryOptions.None, null);
    }


    /// <summary>
    /// Updates a stored point and keeps its secondary record in step. The normalised point must
    /// pass CheckPoint, and a record that is not the project's own is updated with attribute fields
    /// only. With HasMainLayer and a secondary setup, a fixed secondary geometry is updated or
    /// inserted. A geometry that is not fixed has its existing secondary record deleted when the
    /// record is own or the stored type differs from a looked-up text. Exceptions are logged and
    /// shown, and the result is false.
    /// </summary>
    private bool UpdateStoredPoint(PointContext context, GPoint point, GDbId dbId, PointRecorder recorder)
    {
        try
        {
            GPoint copy = point.GetTypedItem();
            NormalizeGeometry(context, copy, recorder);
            if (!HasDatabase())
            {
                return false;
            }
            if (!CheckPoint(copy, recorder))
            {
                return false;
            }
            bool ownRecord = IsOwnRecord(dbId);
            FieldFlags flags = FieldFlags.None;
            if (!ownRecord)
            {
                flags |= FieldFlags.AttributesOnly;
            }
            if (!UpdatePoint(context, CurrentProject().GetSource().PrimarySetup(), copy, dbId, recorder, flags))
            {
                return false;
            }
            if (HasMainLayer() && CurrentProject().GetSource().SecondarySetup() != null)
            {
                GPoint secondary = copy.GetTypedItem();
                secondary.SwapGeometries();
                // Whether a secondary record exists decides between update and insert, or between
                // delete and doing nothing.
                bool exists = RecordExists(CurrentProject().GetSource().SecondarySetup(), dbId, context.GetDbId());
                if (secondary.IsFixed())
                {
                    if (exists)
                    {
                        AdjustSecondaryType(copy, secondary, dbId);
                        if (!UpdatePoint(context, CurrentProject().GetSource().SecondarySetup(), secondary, dbId, recorder, FieldFlags.None))
                        {
                            return false;
                        }
                    }
                    else
                    {
                        AdjustSecondaryType(copy, secondary, dbId);
                        // InsertPoint receives the valid dbId, so the secondary record is written
                        // with the primary record's id.
                        if (!InsertPoint(context, CurrentProject().GetSource().SecondarySetup(), secondary, ref dbId, recorder))
                        {
                            return false;
                        }
                    }
                }
                else if (exists)
                {
                    ValidationReport filter = BuildRecordFilter(CurrentProject().GetSource().SecondarySetup(), dbId, context.GetDbId());
                    string query = string.Format(CacheDecoder.LookupString(1405683421), CurrentProject().GetSource().SecondarySetup().GetSlot12().GetAlias(), CurrentProject().GetSource().SecondarySetup().GetHostInfo().GetTableName());
                    string pointType = QueryValue(query, filter, QueryOptions.None);
                    if (ownRecord || pointType != CacheDecoder.LookupString(1405707109))
                    {
                        if (!DeleteRecord(CurrentProject().GetSource().SecondarySetup(), dbId, context.GetDbId()))
                        {
                            return false;
                        }
                    }
                }
            }
            return true;
        }
        catch (Exception ex)
        {
            Logger.Log(CacheDecoder.LookupString(1405683239), this, ex, Logger.LogOptions.Silent);
            AppHost.ShowErrorMessage(LogLevel3.Warning, LocalizedStrings.ResourceString063(), null, ex, MessageOptions.None);
            return false;
        }
    }


    /// <summary>
    /// Builds the context for a database id. The context's own id is the selected database, while
    /// the record is read for the dbId argument; LoadSource and ExportPoints pass the same id for
    /// both. The cadastre and zone numbers are parsed from the record's LookupKeyFour and
    /// LookupKeyFive columns. A blank id or a missing record is logged and gives null.
    /// </summary>
    private PointContext CreateContext(string dbId)
    {
        if (string.IsNullOrWhiteSpace(dbId))
        {
            Logger.Log(CacheDecoder.LookupString(1405683204));
            return null;
        }
        PointContext context = new PointContext();
        context.SetDbId(GetDbId());
        context.SetRecord(ReadRecord((GDbId)dbId));
        if (context.GetRecord() == null)
        {
            Logger.Log(CacheDecoder.LookupString(1405683307));
            return null;
        }
        int cadastreIndex = CurrentProject().GetSource().FindNamedItem().IndexOf(LookupKeys.LookupKeyFour);
        context.SetCadastreNo(new GCadastreNo(new int?(RecordFormat.ParseInt(context.GetRecord()[cadastreIndex].GetText()))));
        int zoneIndex = CurrentProject().GetSource().FindNamedItem().IndexOf(LookupKeys.LookupKeyFive);
        context.SetZoneNumber(new GZoneNumber(new int?(RecordFormat.ParseInt(context.GetRecord()[zoneIndex].GetText()))));
        return context;
    }


    /// <summary>
    /// Writes changed workspace points back to their records. The source's checker must exist and
    /// report a project point, and its parent context gets the current record again. Each temporary
    /// point marked as changed is prepared. Its cadastre number is resolved when the checker is an
    /// ItemSequence. A special id with rank of 0 or less, or a zero cadastre number, is skipped;
    /// other points are updated. Clearing the changed mark happens within one transaction, and an
    /// object that is not a point returns before the commit.
    /// </summary>
    public override bool SaveChanges(GDataSource source)
    {
        if (source == null)
        {
            return false;
        }
        if (source.GetChecker() == null)
        {
            Logger.Log(CacheDecoder.LookupString(1405683270));
            return false;
        }
        if (!source.GetChecker().HasProjectPoint())
        {
            Logger.Log(CacheDecoder.LookupString(1405683125));
            return false;
        }
        PointContext context = source.GetChecker().GetParent();
        context.SetRecord(ReadRecord(source.GetChecker().GetParent().GetDbId()));
        int count = 0;
        if (IsReadOnlyMode())
        {
            LoadFilters();
        }
        PointRecorder recorder = new PointRecorder();
        ItemRegistry.Upsert(recorder);
        recorder.BeginRecord(ReportResources.ResourceText001());
        GDataSourceCursor cursor = new GDataSourceCursor(source, GDataSourceCursor.CursorTypes.SearchCursor, null);
        // A positive source kind limits the cursor to the selected items.
        if (source.GetKind() > 0)
        {
            cursor.SetSearchFlags(GDataSourceCursor.SearchFlags.SkipUnselected);
        }
        using (IScope transaction = cursor.GetDataSource().BeginTransaction(null))
        {
            while (cursor.MoveNext())
            {
                GPoint point = cursor.GetCurrentObject().GetTypedItem() as GPoint;
                if (point == null)
                {
                    Logger.Log(CacheDecoder.LookupString(1405683174), cursor, null, Logger.LogOptions.None);
                    return false;
                }
                if (point.IsTemporary() && point.IsChangedAgainstDb())
                {
                    PreparePoint(point, recorder);
                    if (source.GetChecker() is ItemSequence)
                    {
                        // Only sources whose checker is an ItemSequence resolve the cadastre
                        // number here.
                        point.SetPntId(new GPntId(point.PntId(), ResolveCadastreNo(context, point.PntId(), recorder)));
                    }
                    if (point.PntId().IsSpecial())
                    {
                        if (point.PntId().GetRank() <= 0)
                        {
                            continue;
                        }
                    }
                    else if ((int)point.PntId().GetCadastreNo() == 0)
                    {
                        continue;
                    }
                    if (UpdateStoredPoint(context, point, point.GetDbId(), recorder))
                    {
                        point.SetChangedAgainstDb(false);
                        // The cleared mark is written back to the source within the same
                        // transaction.
                        cursor.Update(point, transaction, NotifyMode.Immediate, GDataSource.StoreOptions.None);
                        count++;
                    }
                }
            }
            transaction.Commit();
        }
        string summary = string.Format(ReportResources.ResourceText002(), count);
        recorder.WriteRaw(summary, ActionMode.Default);
        ReportManager.ShowReportManagerForSource(recorder);
        source.NotifyContentsChanged();
        return true;
    }


    /// <summary>
    /// A record may be deleted only when it is the project's own and, for every pair of the primary
    /// host table, the pair's query filtered to this id and database returns the looked-up text.
    /// The first other answer writes a report line and refuses.
    /// </summary>
    private bool CanDelete(PointContext context, GDbId dbId, IKeyedItem id, PointRecorder recorder)
    {
        if (!IsOwnRecord(dbId))
        {
            recorder.WriteFormatted(ReportResources.ResourceText006(), new string[] { recorder.GetTranslator().Format(id, ValueFormatter.FormatOptions.Full) });
            return false;
        }
        foreach (NameValuePair pair in CurrentProject().GetSource().PrimarySetup().GetHostInfo().GetPairs())
        {
            ValidationReport filter = ValidationReport.CreateMessage(pair.GetKey(), pair.GetValue(), (string)dbId).Append(BuildFilterByCode(CurrentProject().GetSource().PrimarySetup(), context.GetDbId()));
            if (QueryValue(string.Concat(CacheDecoder.LookupString(1405683347), pair.GetKey()), filter, QueryOptions.None) != CacheDecoder.LookupString(1405707109))
            {
                recorder.WriteFormatted(ReportResources.ResourceText007(), new string[] { recorder.GetTranslator().Format(id, ValueFormatter.FormatOptions.Full) });
                return false;
            }
        }
        return true;
    }


    /// <summary>
    /// When HasMainLayer and a secondary setup exist, the secondary record is deleted first; a
    /// failure there stops before the primary delete.
    /// </summary>
    private bool DeletePoint(PointContext context, GDbId dbId, PointRecorder recorder)
    {
        if (!HasDatabase())
        {
            return false;
        }
        if (HasMainLayer() && CurrentProject().GetSource().SecondarySetup() != null && !DeleteRecord(CurrentProject().GetSource().SecondarySetup(), dbId, context.GetDbId()))
        {
            return false;
        }
        if (!DeleteRecord(CurrentProject().GetSource().PrimarySetup(), dbId, context.GetDbId()))
        {
            return false;
        }
        return true;
    }


    /// <summary>
    /// Deletes the records of points that were loaded but are no longer in the source. For each
    /// binding of the checker, the whole source is scanned for an item with the same database id. A
    /// binding with no such item is deleted when CanDelete allows it, and the notifier records
    /// this. A failed delete returns false at once, keeping the earlier deletes. The scan restarts
    /// for each binding, so the work grows with bindings times items.
    /// </summary>
    public override bool DeleteRemovedPoints(GDataSource source)
    {
        if (source == null)
        {
            return false;
        }
        if (source.GetChecker() == null)
        {
            Logger.Log(CacheDecoder.LookupString(1405683165));
            return false;
        }
        if (!source.GetChecker().HasProjectPoint())
        {
            Logger.Log(CacheDecoder.LookupString(1405682958));
            return false;
        }
        PointContext context = source.GetChecker().GetParent();
        PointRecorder recorder = new PointRecorder();
        ItemRegistry.Upsert(recorder);
        recorder.BeginRecord(ReportResources.ResourceText003());
        int count = 0;
        foreach (Binding2 binding in source.GetChecker().GetBindings())
        {
            bool found = false;
            GDataSourceCursor cursor = new GDataSourceCursor(source, GDataSourceCursor.CursorTypes.SearchCursor, null);
            while (cursor.MoveNext())
            {
                if (cursor.GetCurrent().GetDbId() == binding.GetDbId())
                {
                    found = true;
                    break;
                }
            }
            if (!found && CanDelete(context, binding.GetDbId(), binding.GetTarget(), recorder))
            {
                if (!DeletePoint(context, binding.GetDbId(), recorder))
                {
                    return false;
                }
                count++;
                CurrentProject().GetSource().PrimarySetup().GetNotifier().Record(binding.GetDbId(), RecordKind.Deleted);
            }
        }
        recorder.WriteRaw(string.Format(ReportResources.ResourceText004(), count), ActionMode.Default);
        ReportManager.ShowReportManagerForSource(recorder);
        return true;
    }

    #endregion


    #region Point comparison

    /// <summary>
    /// For a Full id, the identifier must equal the id field. The prefix, suffix and kind fields
    /// are each followed by the row's two texts for that part. All four conditions are qualified by
    /// the table name and joined by a looked-up connector. Any other id only compares the
    /// unqualified id field with the formatted full id.
    /// </summary>
    private ValidationReport BuildIdFilter(PointContext context, IFullPointRecord record, DateValue table, PointRecorder recorder)
    {
        ValidationReport filter = new ValidationReport();
        StringBuilder text = new StringBuilder();
        if (record.GetId().GetStatus() == GPntId.IdStatus.Full)
        {
            ReportRow row = new ReportRow(context, record.GetId(), this, recorder);
            ConfigEntry idField = table.FindField(UiLabels.label05);
            ConfigEntry prefixField = table.FindField(UiLabels.label03);
            ConfigEntry suffixField = table.FindField(UiLabels.label11);
            ConfigEntry kindField = table.FindField(UiLabels.label04);
            text.Append(table.GetTableName()).Append('.').Append(idField.GetAlias()).Append('=').Append(row.Identifier);
            text.Append(CacheDecoder.LookupString(1405683065)).Append(table.GetTableName()).Append('.').Append(prefixField.GetAlias()).Append(row.Prefix).Append(row.Description);
            text.Append(CacheDecoder.LookupString(1405683065)).Append(table.GetTableName()).Append('.').Append(suffixField.GetAlias()).Append(row.Suffix).Append(row.Text);
            text.Append(CacheDecoder.LookupString(1405683065)).Append(table.GetTableName()).Append('.').Append(kindField.GetAlias()).Append(row.Kind).Append(row.ValueText);
        }
        else
        {
            ConfigEntry idField = table.FindField(UiLabels.label05);
            text.Append(idField.GetAlias()).Append('=').Append(formatter.Format(record.GetId(), ValueFormatter.FormatOptions.Full));
        }
        filter.SetText(text.ToString());
        return filter;
    }


    /// <summary>
    /// Matches records in a window around the point. The X field is compared with the bounds A −
    /// tolerance and A + tolerance, and the Y field with B − tolerance and B + tolerance, each
    /// bound formatted as a coordinate. Secondary uses the extended B geometry and otherwise
    /// geometry A. A geometry without a fixed position gives null, and ValidatePoints skips that
    /// point. Example: A = 1000.00 with tolerance 0.05 gives the bounds 999.95 and 1000.05.
    /// </summary>
    private ValidationReport BuildPositionFilter(IFullPointRecord record, DateValue table, ExportFlags flags)
    {
        IPointGeometryView geometry;
        double tolerance;
        StringBuilder text;
        ValidationReport filter = new ValidationReport();
        text = new StringBuilder();
        if ((flags & ExportFlags.Secondary) != 0)
        {
            geometry = record.GetExtendedB();
        }
        else
        {
            geometry = record.GetExtendedA();
        }
        if (!geometry.IsFixed())
        {
            return null;
        }
        ConfigEntry xField = table.FindField(UiLabels.label06);
        ConfigEntry yField = table.FindField(UiLabels.label07);
        tolerance = AppHost.GetUserSettings().GetProjectSettings().SearchTolerance;
        text.Append('(').Append(table.GetTableName()).Append('.').Append(xField.GetAlias()).Append(CacheDecoder.LookupString(1405683021)).Append(formatter.Format(new GCoordinate(GCoordinate.CoordinateType.TypeX, (double)geometry.GetCoordinateA() - tolerance))).Append(CacheDecoder.LookupString(1405683065)).Append(formatter.Format(new GCoordinate(GCoordinate.CoordinateType.TypeX, (double)geometry.GetCoordinateA() + tolerance))).Append(')');
        text.Append(CacheDecoder.LookupString(1405683037)).Append(table.GetTableName()).Append('.').Append(yField.GetAlias()).Append(CacheDecoder.LookupString(1405683021)).Append(formatter.Format(new GCoordinate(GCoordinate.CoordinateType.TypeY, (double)geometry.GetCoordinateB() - tolerance))).Append(CacheDecoder.LookupString(1405683065)).Append(formatter.Format(new GCoordinate(GCoordinate.CoordinateType.TypeY, (double)geometry.GetCoordinateB() + tolerance))).Append(')');
        filter.SetText(text.ToString());
        return filter;
    }


    /// <summary>
    /// Collects the differences between a workspace point and a stored one into a text and returns
    /// whether any were found. Ids are always compared. Coordinates are compared with a tolerance
    /// of 0.005, for the primary geometry when both are complete. Precision, type, origin,
    /// auxiliary flag and code count only when the primary setup has the matching slot. Cadastre
    /// and zone numbers count only when the workspace point has a secondary geometry. Secondary
    /// geometries count only with HasMainLayer.
    /// </summary>
    public bool ComparePoints(PointContext context, GPoint point, GPoint stored, ExportFlags flags, out string differences, PointRecorder recorder)
    {
        string text = string.Empty;
        bool differs = false;
        if (!GPntId.AreEqual(stored.PntId(), point.PntId()))
        {
            text += string.Format(ReportResources.ResourceText016(), recorder.GetTranslator().Format(stored.PntId(), ValueFormatter.FormatOptions.Full), recorder.GetTranslator().Format(point.PntId(), ValueFormatter.FormatOptions.Full));
            differs = true;
        }
        if (point.IsComplete() && stored.IsComplete())
        {
            if (!MathUtil.IsWithinTolerance((double)point.GetPrimaryGeometry().GetCoordinateA(), (double)stored.GetPrimaryGeometry().GetCoordinateA(), 0.005) || !MathUtil.IsWithinTolerance((double)point.GetPrimaryGeometry().GetCoordinateB(), (double)stored.GetPrimaryGeometry().GetCoordinateB(), 0.005))
            {
                text += string.Format(ReportResources.ResourceText017());
                differs = true;
            }
        }
        if (CurrentProject().GetSource().PrimarySetup().GetSlot09() != null && stored.GetPrecision() != point.GetPrecision())
        {
            text += string.Format(ReportResources.ResourceText018(), recorder.GetTranslator().Format(stored.GetPrecision()), recorder.GetTranslator().Format(point.GetPrecision()));
            differs = true;
        }
        if (CurrentProject().GetSource().PrimarySetup().GetSlot12() != null && stored.GetType() != point.GetType())
        {
            text += string.Format(ReportResources.ResourceText022(), recorder.GetTranslator().Format(stored.GetType()), recorder.GetTranslator().Format(point.GetType()));
            differs = true;
        }
        if (CurrentProject().GetSource().PrimarySetup().GetSlot13() != null && stored.GetOrigin() != point.GetOrigin())
        {
            text += string.Format(ReportResources.ResourceText015(), recorder.GetTranslator().Format(stored.GetOrigin()), recorder.GetTranslator().Format(point.GetOrigin()));
            differs = true;
        }
        if (CurrentProject().GetSource().PrimarySetup().GetSlot15() != null && stored.IsAuxiliary() != point.IsAuxiliary())
        {
            text += string.Format(ReportResources.ResourceText010());
            differs = true;
        }
        if (point.HasPoint())
        {
            if (CurrentProject().GetSource().SecondarySetup().GetSlot16() != null && (int)stored.GetCadastreNo() != (int)point.GetCadastreNo())
            {
                text += string.Format(ReportResources.ResourceText012(), recorder.GetTranslator().Format(stored.GetCadastreNo()), recorder.GetTranslator().Format(point.GetCadastreNo()));
                differs = true;
            }
            if (CurrentProject().GetSource().SecondarySetup().GetSlot17() != null && (int)stored.GetZpmzNo() != (int)point.GetZpmzNo())
            {
                text += string.Format(ReportResources.ResourceText023(), recorder.GetTranslator().Format(stored.GetZpmzNo()), recorder.GetTranslator().Format(point.GetZpmzNo()));
                differs = true;
            }
        }
        if (HasMainLayer())
        {
            // WriteToDatabase swaps the two report texts between the cases where only the
            // workspace point or only the stored point has a secondary geometry.
            if (point.HasPoint() && !stored.HasPoint())
            {
                if ((flags & ExportFlags.WriteToDatabase) != 0)
                {
                    text += string.Format(ReportResources.ResourceText030());
                }
                else
                {
                    text += string.Format(ReportResources.ResourceText031());
                }
                differs = true;
            }
            if (!point.HasPoint() && stored.HasPoint())
            {
                if ((flags & ExportFlags.WriteToDatabase) != 0)
                {
                    text += string.Format(ReportResources.ResourceText031());
                }
                else
                {
                    text += string.Format(ReportResources.ResourceText030());
                }
                differs = true;
            }
            if (point.HasPoint() && stored.HasPoint())
            {
                if (!MathUtil.IsWithinTolerance((double)point.GetSecondaryGeometry().GetCoordinateA(), (double)stored.GetSecondaryGeometry().GetCoordinateA(), 0.005) || !MathUtil.IsWithinTolerance((double)point.GetSecondaryGeometry().GetCoordinateB(), (double)stored.GetSecondaryGeometry().GetCoordinateB(), 0.005))
                {
                    text += string.Format(ReportResources.ResourceText021());
                    differs = true;
                }
                // Secondary precisions are compared only when both points have a secondary
                // geometry.
                if (stored.GetSecondaryGeometry().GetPrecision() != point.GetSecondaryGeometry().GetPrecision())
                {
                    text += string.Format(ReportResources.ResourceText019(), recorder.GetTranslator().Format(stored.GetSecondaryGeometry().GetPrecision()), recorder.GetTranslator().Format(point.GetSecondaryGeometry().GetPrecision()));
                    differs = true;
                }
            }
        }
        if (CurrentProject().GetSource().PrimarySetup().GetSlot14() != null && stored.GetCode() != point.GetCode())
        {
            text += string.Format(ReportResources.ResourceText013(), recorder.GetTranslator().Format(stored.GetCode()), recorder.GetTranslator().Format(point.GetCode()));
            differs = true;
        }
        // For a stored record of type '2', its cadastre number must equal the one resolved for the
        // workspace id, and 0 is expected for special ids.
        if (CurrentProject().GetSource().PrimarySetup().GetSlot11() != null && stored.GetType() == (GPntType)'2')
        {
            GCadastreNo cadastreNo = ResolveCadastreNo(context, point.PntId(), recorder);
            if (point.PntId().IsSpecial())
            {
                cadastreNo = (GCadastreNo)0;
            }
            if ((int)stored.PntId().GetCadastreNo() != (int)cadastreNo)
            {
                text += string.Format(ReportResources.ResourceText011(), recorder.GetTranslator().Format(stored.PntId().GetCadastreNo()), recorder.GetTranslator().Format(cadastreNo));
                differs = true;
            }
        }
        differences = text;
        return differs;
    }


    /// <summary>
    /// Compares each selected workspace point with the stored records that match it, either by id
    /// (MatchById) or by a coordinate window. The base filter LoadPoints stored in the ItemSequence
    /// narrows the match. Points with an id suffix are only reported. Exactly one match is
    /// compared; no match counts as missing and several count as ambiguous. A differing point is
    /// reported, written to the database, or replaced in the workspace, according to the flags. A
    /// table of the five counts ends the report.
    /// </summary>
    public bool ValidatePoints(GDataSource source, ExportFlags flags)
    {
        if (!HasDatabase())
        {
            return false;
        }
        string message;
        GPoint point, stored;
        PointRecorder recorder = new PointRecorder(ReportResources.ResourceText008());
        GDataSourceCursor cursor;
        TextTable table;
        OdbcRecordReader reader;
        int matches;
        string countFormat;
        PointContext context = GetContext();
        LoadFilters();
        ValidationReport filter;
        bool differs;
        DateValue mainTable = CurrentProject().GetSource().FindUnflaggedItem();
        ValidationReport baseFilter;
        int missingCount, ambiguousCount, checkedCount, equalCount, differentCount;
        bool updated;
        DateValue secondaryTable = CurrentProject().GetSource().FindFlaggedItem();
        baseFilter = null;
        // Without an ItemSequence checker, no base filter narrows the matches.
        ItemSequence sequence = source.GetChecker() as ItemSequence;
        if (sequence != null)
        {
            baseFilter = sequence.GetStyle() as ValidationReport;
        }
        // One reader serves every point: each point sets a new decorator and clears the command
        // text before the IsEof check.
        reader = OpenQuery(this, source.GetExtraInfo(), GetDbId(), mainTable, secondaryTable, null, null) as OdbcRecordReader;
        cursor = new GDataSourceCursor(source, GDataSourceCursor.CursorTypes.SearchCursor, null);
        if (source.HasSelection())
        {
            cursor.SetSearchFlags(GDataSourceCursor.SearchFlags.SkipUnselected);
        }
        missingCount = 0;
        ambiguousCount = 0;
        checkedCount = 0;
        equalCount = 0;
        differentCount = 0;
        using (ProgressDialog progress = new ProgressDialog(MessageResources2.ComparingPoints(), (string)null))
        {
            progress.SetCursor(cursor);
            progress.SetStatusKind(StatusTypes.StatusKind.Generic);
            using (IScope transaction = cursor.GetDataSource().BeginTransaction(null))
            {
                while (cursor.MoveNext())
                {
                    progress.Step(cursor);
                    point = cursor.GetCurrentObject().GetTypedItem() as GPoint;
                    NormalizeGeometry(context, point, recorder);
                    string pointLabel = string.Format(ReportResources.ResourceText026(), recorder.GetTranslator().Format(point.PntId(), ValueFormatter.FormatOptions.Full));
                    if (point.PntId().HasSuffix())
                    {
                        recorder.WriteRaw(string.Concat(pointLabel, ReportResources.ResourceText027()), ActionMode.Default);
                    }
                    else
                    {
                        if ((flags & ExportFlags.MatchById) != 0)
                        {
                            filter = BuildIdFilter(context, point, mainTable, recorder);
                        }
                        else
                        {
                            DateValue searchTable;
                            if ((flags & ExportFlags.Secondary) != 0)
                            {
                                searchTable = secondaryTable;
                            }
                            else
                            {
                                searchTable = mainTable;
                            }
                            filter = BuildPositionFilter(point, searchTable, flags);
                            if (filter == null)
                            {
                                // A point whose geometry has no fixed position is skipped here and
                                // not counted as checked.
                                continue;
                            }
                        }
                        if (baseFilter != null)
                        {
                            reader.SetQueryDecorator(baseFilter.Append(filter));
                        }
                        else
                        {
                            reader.SetQueryDecorator(filter);
                        }
                        reader.SetCommandText(null);
                        if (!reader.IsEof())
                        {
                            // An IsEof result of false ends the whole comparison with false,
                            // before the transaction is committed.
                            return false;
                        }
                        matches = 0;
                        // PreparePoint runs after the filter is built, so matching uses the point
                        // as it was before its secondary geometry could be copied to the primary.
                        PreparePoint(point, recorder);
                        differs = false;
                        message = string.Empty;
                        stored = null;
                        while (reader.GetElements(QueryOptions.None) != null)
                        {
                            stored = GetSession().ReadPoint(reader);
                            if (stored == null)
                            {
                                Logger.Log(CacheDecoder.LookupString(1405683026));
                                return false;
                            }
                            if ((flags & ExportFlags.CompleteOnly) != 0)
                            {
                                if ((flags & ExportFlags.Secondary) != 0)
                                {
                                    if (!point.HasPoint())
                                    {
                                        continue;
                                    }
                                }
                                else if (!stored.IsComplete())
                                {
                                    continue;
                                }
                            }
                            matches++;
                            // With several matches, message and differs keep only the last
                            // comparison; the ambiguous branch below then discards the difference.
                            differs = ComparePoints(context, point, stored, flags, out message, recorder);
                        }
                        // No match reports the point as missing; differs is reset so nothing is
                        // written.
                        if (matches < 1)
                        {
                            message += ReportResources.ResourceText025();
                            message += ReportResources.ResourceText009();
                            differs = false;
                            missingCount++;
                        }
                        else if (matches > 1)
                        {
                            message += string.Format(ReportResources.ResourceText024(), matches);
                            message += ReportResources.ResourceText009();
                            differs = false;
                            ambiguousCount++;
                        }
                        else if (differs)
                        {
                            differentCount++;
                            updated = true;
                            if ((flags & ExportFlags.ReportOnly) != 0)
                            {
                                message += ReportResources.ResourceText029();
                            }
                            else
                            {
                                if ((flags & ExportFlags.WriteToDatabase) != 0)
                                {
                                    updated = UpdateStoredPoint(context, point, stored.GetDbId(), recorder);
                                }
                                else
                                {
                                    // Without WriteToDatabase the workspace item is replaced by
                                    // the stored point. The stored point takes the workspace
                                    // item's storage place, engine id, selection, note, highlight
                                    // and lock, and its changed mark is cleared.
                                    stored.SetStorageLocation(point.GetStorageLocation());
                                    stored.SetStorageEngineId(point.GetEngineId());
                                    stored.IsSelected = point.IsSelected;
                                    stored.SetNote(point.GetNote());
                                    stored.SetHighlighted(point.IsHighlighted());
                                    stored.SetLocked(point.IsLocked());
                                    updated = cursor.Update(stored, transaction, NotifyMode.Immediate, GDataSource.StoreOptions.None);
                                    cursor.SetAttribute(DataObjectAttributes.ChangedAgainstDb, false);
                                }
                                if (updated)
                                {
                                    message += ReportResources.ResourceText028();
                                }
                                else
                                {
                                    message += ReportResources.ResourceText009();
                                }
                            }
                        }
                        else
                        {
                            equalCount++;
                        }
                        if (!string.IsNullOrWhiteSpace(message))
                        {
                            recorder.WriteRaw(string.Concat(pointLabel, message), ActionMode.Default);
                        }
                        // Points with an id suffix and points skipped for lack of a fixed position
                        // are not counted here.
                        checkedCount++;
                    }
                }
                transaction.Commit();
            }
        }
        recorder.WriteBlankLines(1);
        table = new TextTable();
        // One looked-up format string is used for all five counts.
        countFormat = CacheDecoder.LookupString(1405682840);
        table.SetCaption(ReportResources.ResourceText032());
        table.AddEntry(ReportResources.ResourceText033(), string.Format(countFormat, checkedCount), DataType.Unset, CellFlags.None);
        table.AddEntry(ReportResources.ResourceText035(), string.Format(countFormat, equalCount), DataType.Unset, CellFlags.None);
        table.AddEntry(ReportResources.ResourceText034(), string.Format(countFormat, differentCount), DataType.Unset, CellFlags.None);
        table.AddEntry(ReportResources.ResourceText037(), string.Format(countFormat, missingCount), DataType.Unset, CellFlags.None);
        table.AddEntry(ReportResources.ResourceText036(), string.Format(countFormat, ambiguousCount), DataType.Unset, CellFlags.None);
        recorder.ApplyLayout(table, FormatOptions.Default);
        ReportManager.ShowReportManagerForSource(recorder);
        return true;
    }

    #endregion
}
