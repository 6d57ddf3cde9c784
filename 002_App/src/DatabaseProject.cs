/*
 * Connects the application to a catalog database listed in an XML project file, checks the
 * catalog's version and upgrade state, and moves survey points between in-memory data sources and
 * database tables. LoadProjectsFromXml fills the project and schema lists. ShowConnectionDialog or
 * TryConnect then picks the current project by name and connects through pif(), and the version
 * and state checks decide whether that connection is kept. Most later operations read
 * GetCurrentProject().yhm() for table and column layout, so they assume a selected project with a
 * schema. Point writes pass through InitializePoint and BuildPointValues into the hfc layer and,
 * when the catalog is ready, a second hfe layer. Point updates and deletes are filtered by both a
 * record id and the owning source id.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Text;
using System.Xml.Linq;
using Zalsatra.Core.BaseTypes;
using Zalsatra.Core.Data.DataSource;
using Zalsatra.Core.Io;
using Microsoft.Win32;

public sealed class DatabaseProject : ProjectBase, IDatabaseProject
{
    /// <summary>
    /// pig(source) is called last, after every field set in this constructor already has a value.
    /// </summary>
    internal DatabaseProject(ItemSource source) : base(source)
    {
        // Three path pieces are joined with aaoe. The result is relative and becomes a file path
        // only through AppContext.coq in LoadProjectsFromXml.
        catalogPath = new FilePath(StringLookup.lih(-1417691368)).aaoe(StringLookup.lih(-1417691357)).aaoe(new PathSegment(StringLookup.lih(-1417682258)));
        projects = new List<ProjectInfo>();
        schemas = new List<ProjectSchema>();
        geometry = new bib.GeometryService();
        formatter = FormatterRegistry.phg().aage();
        pig(source);
    }

    /// <summary>
    /// Builds the fixed table that BuildRequestParams appends to every request parameter set. All
    /// seven entries are marked Encoded, so each value goes through zd.khx before it is stored, and
    /// six of them share one value lookup.
    /// </summary>
    static DatabaseProject()
    {
        reportFields = new ReportField[]
        {
            new ReportField { Key = StringLookup.lih(-1417682269), Encoded = true, Value = StringLookup.lih(-1417682232) },
            new ReportField { Key = StringLookup.lih(-1417682205), Encoded = true, Value = StringLookup.lih(-1417682232) },
            new ReportField { Key = StringLookup.lih(-1417682423), Encoded = true, Value = StringLookup.lih(-1417682232) },
            new ReportField { Key = StringLookup.lih(-1417682383), Encoded = true, Value = StringLookup.lih(-1417682232) },
            new ReportField { Key = StringLookup.lih(-1417682346), Encoded = true, Value = StringLookup.lih(-1417682232) },
            new ReportField { Key = StringLookup.lih(-1417682306), Encoded = true, Value = StringLookup.lih(-1417682232) },
            new ReportField { Key = StringLookup.lih(-1417682329), Encoded = true, Value = StringLookup.lih(-1417682555) }
        };
        defaultTag = StringLookup.lih(-1417682468);
    }

    /// <summary>
    /// Filled only by LoadProjectsFromXml, which clears and refills this same list instance.
    /// GetProjects hands out the live list, so callers holding it see each reload.
    /// </summary>
    private List<ProjectInfo> projects;
    /// <summary>
    /// Parsed before projects in LoadProjectsFromXml, because each project is linked to the schema
    /// whose hew() equals its yhk().
    /// </summary>
    private List<ProjectSchema> schemas;
    /// <summary>
    /// Set by TryConnect and ShowConnectionDialog through FindProjectByName, and null when the name
    /// was not found. Nearly all catalog operations below dereference it through
    /// GetCurrentProject().
    /// </summary>
    private ProjectInfo currentProject;
    public List<ProjectInfo> GetProjects()
    {
        return projects;
    }
    private List<ProjectSchema> GetSchemas()
    {
        return schemas;
    }
    public ProjectInfo GetCurrentProject()
    {
        return currentProject;
    }
    /// <summary>
    /// There is no validation here. Null clears the current project, after which IsCatalogReady,
    /// IsCatalogOpen and IsServerMode report errors and return false.
    /// </summary>
    public void SetCurrentProject(ProjectInfo project)
    {
        currentProject = project;
    }
    /// <summary>
    /// Returns the schema's hfg() flag. A missing project or schema is reported and yields false,
    /// so TryAddPoint, SavePoint, RemovePointRecords and DescribeDifferences then skip or limit
    /// their hfe layer work.
    /// </summary>
    internal bool IsCatalogReady()
    {
        if (GetCurrentProject() == null)
        {
            ErrorReporter.qtn(StringLookup.lih(-1417682478));
            return false;
        }
        if (GetCurrentProject().yhm() == null)
        {
            ErrorReporter.qtn(StringLookup.lih(-1417682442));
            return false;
        }
        return GetCurrentProject().yhm().hfg();
    }
    /// <summary>
    /// Same checks as IsCatalogReady, but returns hfh(). When this is false, GetCatalogState
    /// returns Ready and CheckCatalogState and IsCatalogVersionCurrent return true, while
    /// IsCatalogTooNew returns true.
    /// </summary>
    internal bool IsCatalogOpen()
    {
        if (GetCurrentProject() == null)
        {
            ErrorReporter.qtn(StringLookup.lih(-1417682672));
            return false;
        }
        if (GetCurrentProject().yhm() == null)
        {
            ErrorReporter.qtn(StringLookup.lih(-1417682636));
            return false;
        }
        return GetCurrentProject().yhm().hfh();
    }
    /// <summary>
    /// Server mode depends only on the current project's yhs().aoxo.nhz() being bqw.Server. With no
    /// project or no yhs(), an error is reported and false is returned, so the local-mode branches
    /// run.
    /// </summary>
    internal override bool IsServerMode()
    {
        if (GetCurrentProject() == null)
        {
            ErrorReporter.qtn(StringLookup.lih(-1417682610));
            return false;
        }
        if (GetCurrentProject().yhs() == null)
        {
            ErrorReporter.qtn(StringLookup.lih(-1417682574));
            return false;
        }
        return GetCurrentProject().yhs().aoxo.nhz() == bqw.Server;
    }
    /// <summary>
    /// Yields an empty string unless __nc5a698320c1611baf1db081e() is true and
    /// __nb618ea8ff28d6f75e773cbdc() returns an object. Otherwise it joins that object's abwh() and
    /// abwb() with a lookup separator.
    /// </summary>
    public override string GetDisplayName()
    {
        if (!__nc5a698320c1611baf1db081e() || __nb618ea8ff28d6f75e773cbdc() == null)
        {
            return string.Empty;
        }
        return __nb618ea8ff28d6f75e773cbdc().abwh() + StringLookup.lih(-1417682804) + __nb618ea8ff28d6f75e773cbdc().abwb();
    }
    /// <summary>
    /// RefreshSelections compares each project's yhs().kpp() against this array.
    /// </summary>
    public string[] GetStoredNames()
    {
        return pif().__n9bcd74619200e436a145bbc8();
    }
    /// <summary>
    /// Lets the Choice build the query for tableName and expects exactly one value back.
    /// InsertRecord and InsertPointRecord use it to read back the id after an insert; any row or
    /// cell count other than one gives null.
    /// </summary>
    internal string ResolveNameId(Choice choice, string tableName)
    {
        string query = choice.nip(tableName);
        return QuerySingleValue(query, bw.None);
    }
    /// <summary>
    /// Starts from the set returned by ChangeApplier.ngs(), adds five values taken from the
    /// options, and then adds every entry of reportFields. TryConnect uses the result in two ways:
    /// it picks one value by the options' abwj() key, and it takes from it the command texts that
    /// RunInitCommands executes.
    /// </summary>
    internal ParameterSet BuildRequestParams(ConnectionOptions options)
    {
        ParameterSet parameters = new ParameterSet();
        parameters.oyb(ChangeApplier.ngs());
        parameters.oyu(StringLookup.lih(-1417679802), options.abwb());
        parameters.oyu(StringLookup.lih(-1417679749), options.abvx());
        parameters.oyu(StringLookup.lih(-1417679764), options.abwd());
        parameters.oyu(StringLookup.lih(-1417679774), options.abwf());
        parameters.oyu(StringLookup.lih(-1417682024), options.abwh());
        foreach (ReportField field in reportFields)
        {
            string value = field.Encoded ? zd.khx(field.Value) : field.Value;
            parameters.oyu(field.Key, value);
        }
        return parameters;
    }
    /// <summary>
    /// Passes all arguments unchanged to pif(). PopulateDataSource supplies a filter, while
    /// UpdatePoints passes null for condition and filter and sets the filter per point afterwards.
    /// </summary>
    public aqd CreateQuery(IDatabaseProject project, kw settings, GDbId databaseId, CatalogTable mainTable, CatalogTable extraTable, string condition, aqe filter)
    {
        return pif().__nff4d778e90a7e8d50cfc5091(project, settings, databaseId, mainTable, extraTable, condition, filter);
    }
    /// <summary>
    /// Checks each table of the project's schema through pif(), in list order. It returns false at
    /// the first table that fails and true for an empty table list.
    /// </summary>
    private bool EnsureTablesExist(ProjectInfo project)
    {
        foreach (CatalogTable table in project.yhm().hev())
        {
            if (!pif().__n663046d87961f6fbc96f178d(table, bw.None))
            {
                return false;
            }
        }
        return true;
    }
    /// <summary>
    /// Runs the whole connect sequence for one set of options. In order, it drops the current
    /// database id, releases any open connection, resolves the project name, fills blank options
    /// from the project, connects, runs the project's init commands and confirms that the main
    /// record table exists. The result steers ShowConnectionDialog: Canceled when the old
    /// connection may not be released, CatalogMissing when the main table is absent in local mode,
    /// Failed on other errors. guard is disposed in the outer finally on every path.
    /// </summary>
    public ConnectResult TryConnect(ConnectionOptions options)
    {
        up guard = new up();
        try
        {
            // pih(null) runs before CanDisconnect, and a refusal from CanDisconnect ends the
            // attempt with Canceled.
            pih(null);
            if (!CanDisconnect())
            {
                return ConnectResult.Canceled;
            }
            // A blank project name in the options is taken from the aphm setting. If it is still
            // empty after that, the error is shown and the attempt fails before any connection is
            // made.
            if (string.IsNullOrWhiteSpace(options.abvv()))
            {
                options.abvw(AppContext.coc().tee().aphm);
            }
            if (string.IsNullOrEmpty(options.abvv()))
            {
                AppContext.cpb(LogSeverity.Error, RuleFactory.abjl(), null, null, MessageOptions.None);
                return ConnectResult.Failed;
            }
            // FindProjectByName ignores case. A null result means the name is not in the list
            // loaded from XML; the report always uses the aphm setting value as its argument.
            SetCurrentProject(FindProjectByName(options.abvv()));
            if (GetCurrentProject() == null)
            {
                ErrorReporter.qtn(StringLookup.lih(-1417682812), AppContext.coc().tee().aphm, null, null, ErrorReporter.asb.None);
                return ConnectResult.Failed;
            }
            // pie(options) is called here with partly filled options, and again after a successful
            // connect, once the project defaults below have been copied in.
            pie(options);
            // Only options the caller left empty are filled from the project's yhs(). A null
            // abvz() gets aoxo, a blank abvx() gets kpp(), and a blank abwj() gets kpr().
            if (options.abvz() == null)
            {
                options.abwa(GetCurrentProject().yhs().aoxo);
            }
            if (string.IsNullOrWhiteSpace(options.abvx()))
            {
                options.abvy(GetCurrentProject().yhs().kpp());
            }
            if (string.IsNullOrWhiteSpace(options.abwj()))
            {
                options.abwk(GetCurrentProject().yhs().kpr());
            }
            // The parameter set is built from the object returned by
            // __nb618ea8ff28d6f75e773cbdc(), not from the options argument. The entry keyed by
            // that object's abwj() value is stored back through abwm before pif() connects.
            ParameterSet parameters = BuildRequestParams(__nb618ea8ff28d6f75e773cbdc());
            __nb618ea8ff28d6f75e773cbdc().abwm(parameters.ozg(__nb618ea8ff28d6f75e773cbdc().abwj()));
            // Any exception from here on is shown and turned into Failed. The finally clears WPF's
            // Mouse.OverrideCursor whatever the outcome, so no overriding cursor stays in place
            // after the attempt.
            try
            {
                if (!pif().__nfca619ce76b2538396bce6df(__nb618ea8ff28d6f75e773cbdc()))
                {
                    return ConnectResult.Failed;
                }
                // Init commands run before the table check, so they run on the new connection.
                // Their individual results do not change the outcome.
                RunInitCommands(GetCurrentProject(), parameters);
                // The main table is looked up silently. When it is absent,
                // pif().__ne4d234305746246c652c5a75() is called, the same call CanDisconnect makes
                // when it releases a connection. Local mode then answers CatalogMissing, which
                // lets ShowConnectionDialog ask about running __n1fde0271a8a28cefa246e66c; server
                // mode simply fails.
                if (!TableExists(GetCurrentProject().yhm().hfi().xlb()))
                {
                    pif().__ne4d234305746246c652c5a75();
                    if (!IsServerMode())
                    {
                        return ConnectResult.CatalogMissing;
                    }
                    return ConnectResult.Failed;
                }
                EnsureTablesExist(GetCurrentProject());
                pie(options);
                return ConnectResult.Connected;
            }
            catch (Exception ex)
            {
                AppContext.cpb(LogSeverity.Error, apw.pxw(), null, ex, MessageOptions.None);
                return ConnectResult.Failed;
            }
            finally
            {
                System.Windows.Input.Mouse.OverrideCursor = null;
            }
        }
        finally
        {
            if (guard != null)
            {
                guard.Dispose();
            }
        }
    }
    /// <summary>
    /// Interactive connect. It returns true at once when pii() already holds. Otherwise it releases
    /// the current connection, reloads projects from XML, refreshes the selections, checks the
    /// registered component and shows ConnectionDialog. After the dialog, the project and options
    /// come from the AppContext.coc().tee() settings and TryConnect runs behind a loader window. A
    /// Connected result must still pass both catalog checks or the connection is released again;
    /// only a fully accepted connection returns true.
    /// </summary>
    public override bool ShowConnectionDialog()
    {
        if (pii())
        {
            return true;
        }
        pih(null);
        if (!CanDisconnect())
        {
            return false;
        }
        if (!LoadProjectsFromXml())
        {
            return false;
        }
        RefreshSelections();
        // EnsureComponentRegistered only reports a mismatch, and nothing in this method depends on
        // its outcome.
        EnsureComponentRegistered();
        var dialog = new Views.ConnectionDialog(this);
        if (dialog.ShowDialog() != true)
        {
            return false;
        }
        if (string.IsNullOrEmpty(AppContext.coc().tee().aphm))
        {
            AppContext.cpb(LogSeverity.Error, RuleFactory.abjl(), null, null, MessageOptions.None);
            return false;
        }
        SetCurrentProject(FindProjectByName(AppContext.coc().tee().aphm));
        if (GetCurrentProject() == null)
        {
            ErrorReporter.qtn(StringLookup.lih(-1417682779), AppContext.coc().tee().aphm, null, null, ErrorReporter.asb.None);
            return false;
        }
        // A fresh options object gets only the four connection settings. The project name, abvz,
        // abvx and abwj stay empty, so TryConnect fills them from aphm and the project's yhs().
        ConnectionOptions options = new ConnectionOptions();
        options.abwc(AppContext.coc().tee().aphl);
        options.abwe(AppContext.coc().tee().aphh);
        options.abwg(AppContext.coc().tee().aphj);
        options.abwi(AppContext.coc().tee().aphk);
        var value = false;
        // The loader window is shown, and osb() is called, before the blocking TryConnect call.
        // The window is closed before any message box below appears, and the using block disposes
        // it on every path.
        using (var loaderWindow = new Views.dje_zEJJABAG65GLLFQH4W46CVH6KAKKBF4D2WZ_ejd())
        {
            loaderWindow.Show();
            loaderWindow.osb();
            ConnectResult result = TryConnect(options);
            loaderWindow.Close();
            if (result == ConnectResult.Connected)
            {
                // The too-new check runs before the state check. A catalog newer than the program
                // is rejected, and the connection released, before any upgrade script could run
                // against it.
                if (IsCatalogTooNew())
                {
                    // Both rejection paths call CanDisconnect to release the connection; whatever
                    // it returns, false follows.
                    CanDisconnect();
                    return false;
                }
                if (!CheckCatalogState())
                {
                    CanDisconnect();
                    return false;
                }
                // pie(options) runs again only after both catalog checks pass, just before value
                // becomes true.
                pie(options);
                value = true;
            }
            else if (result == ConnectResult.CatalogMissing)
            {
                // Answering yes runs __n1fde0271a8a28cefa246e66c, which passes the current options
                // to bqs.aaes with a null id. value stays false either way, so the caller still
                // sees no connection.
                if (AppContext.cpb(LogSeverity.Question, apw.pyl(), __nb618ea8ff28d6f75e773cbdc().abwh(), null, MessageOptions.YesNo) == sz.Yes)
                {
                    __n1fde0271a8a28cefa246e66c();
                }
            }
        }
        return value;
    }
    /// <summary>
    /// True when neither bw.NoErrors nor bw.Silent is set, which is when the query helpers may
    /// report errors. Example: bw.None masks to 0 and gives true, while bw.Silent keeps its own bit
    /// and gives false.
    /// </summary>
    public static bool HasNoFlags(bw flags)
    {
        return (flags & (bw.NoErrors | bw.Silent)) == 0;
    }
    /// <summary>
    /// Accepts only a result of exactly one row whose cell array holds exactly one cell, and
    /// returns that cell's mcn() text. Example: two rows, or one row with two cells, both give
    /// null, with a report unless HasNoFlags is false. A null list from pif() gives null without a
    /// report here. Callers compare the result with lookup constants, so a failed query counts as
    /// not equal in those comparisons.
    /// </summary>
    public string QuerySingleValue(string query, bw flags)
    {
        List<RecordRow> rows = pif().__n99709492419bf8d9829b84ee(query, flags);
        if (rows == null)
        {
            return null;
        }
        if (rows.Count != 1)
        {
            if (HasNoFlags(flags))
            {
                ErrorReporter.qtn(StringLookup.lih(-1417682750), query, null, null, ErrorReporter.asb.None);
            }
            return null;
        }
        if (rows[0].xrx() == null)
        {
            if (HasNoFlags(flags))
            {
                ErrorReporter.qtn(StringLookup.lih(-1417682922), query, null, null, ErrorReporter.asb.None);
            }
            return null;
        }
        if (rows[0].xrx().Length != 1)
        {
            if (HasNoFlags(flags))
            {
                ErrorReporter.qtn(StringLookup.lih(-1417682885), query, null, null, ErrorReporter.asb.None);
            }
            return null;
        }
        return rows[0].xrx()[0].mcn();
    }
    /// <summary>
    /// Appends the filter's qjw() condition after a lookup separator only when the filter exists
    /// and the condition is not blank. Otherwise the query is returned as given, so a null filter
    /// means no condition.
    /// </summary>
    private string AppendFilter(string query, RecordFilter filter)
    {
        if (filter != null && !string.IsNullOrWhiteSpace(filter.qjw()))
        {
            return query + StringLookup.lih(-1417682870) + filter.qjw();
        }
        return query;
    }
    /// <summary>
    /// Appends the filter condition before querying. RecordExists, CanRemovePoint and SavePoint
    /// pass layer filters through here.
    /// </summary>
    private string QuerySingleValue(string query, RecordFilter filter, bw flags)
    {
        query = AppendFilter(query, filter);
        return QuerySingleValue(query, flags);
    }
    /// <summary>
    /// Returns pif()'s row list as it is, null included.
    /// </summary>
    internal List<RecordRow> QueryList(string query, bw flags)
    {
        return pif().__n99709492419bf8d9829b84ee(query, flags);
    }
    /// <summary>
    /// Unlike QuerySingleValue, this reports a wrong row count or a null cell array whatever the
    /// flags say, and it allows any number of cells. Callers index cells [0] and [1] of the
    /// returned row directly.
    /// </summary>
    internal RecordRow QuerySingleRow(string query, bw flags)
    {
        List<RecordRow> rows = QueryList(query, flags);
        if (rows == null)
        {
            return null;
        }
        if (rows.Count != 1)
        {
            ErrorReporter.qtn(StringLookup.lih(-1417682820), query, null, null, ErrorReporter.asb.None);
            return null;
        }
        if (rows[0].xrx() == null)
        {
            ErrorReporter.qtn(StringLookup.lih(-1417681008), query, null, null, ErrorReporter.asb.None);
            return null;
        }
        return rows[0];
    }
    /// <summary>
    /// name goes to pif() along with the command. RunInitCommands passes the init command's name;
    /// the other callers pass null.
    /// </summary>
    internal bool ExecuteCommand(string command, bw flags, string name)
    {
        return pif().__n98e92da8f00184e4a61f1662(command, flags, name);
    }
    /// <summary>
    /// Refuses to run, with a report, when the filter's condition is blank, so a command meant for
    /// a filtered set of rows is not sent without its condition. DeleteRecords relies on this.
    /// </summary>
    private bool ExecuteCommand(string command, RecordFilter filter, bw flags, string name)
    {
        if (string.IsNullOrWhiteSpace(filter.qjw()))
        {
            ErrorReporter.qtn(StringLookup.lih(-1417680971), command, null, null, ErrorReporter.asb.None);
            return false;
        }
        command = command + StringLookup.lih(-1417682870) + filter.qjw();
        return ExecuteCommand(command, flags, name);
    }
    /// <summary>
    /// yho() holds a list of command names, split using the separator set by oyd. Each name is
    /// looked up in the request parameters, and a non-blank command text is executed under that
    /// name. Names without a command are skipped, failures do not stop the loop, and the method
    /// returns true in every case.
    /// </summary>
    private bool RunInitCommands(ProjectInfo project, ParameterSet parameters)
    {
        if (!string.IsNullOrWhiteSpace(project.yho()))
        {
            ParameterSet commands = new ParameterSet();
            commands.oyd(StringLookup.lih(-1417698894));
            commands.oza(project.yho());
            foreach (string name in commands.oyo())
            {
                string command = parameters.ozg(name);
                if (!string.IsNullOrWhiteSpace(command))
                {
                    ExecuteCommand(command, bw.None, name);
                }
            }
        }
        return true;
    }
    /// <summary>
    /// Reads the version with a silent query, but only when the schema's hew() equals hi.ehi,
    /// ignoring case. Any other schema yields an empty string, which makes IsCatalogTooNew return
    /// false and IsCatalogVersionCurrent return true.
    /// </summary>
    private string GetCatalogVersion(ProjectInfo project)
    {
        if (project.yhm().hew().Equals(hi.ehi, StringComparison.InvariantCultureIgnoreCase))
        {
            return QuerySingleValue(StringLookup.lih(-1417680945), bw.Silent);
        }
        return string.Empty;
    }
    /// <summary>
    /// Three cases, checked in order. A cadastral id whose number passes anbo() is returned as it
    /// is. In server mode, a local id's number is looked up for the source through geometry.xwr; a
    /// failed lookup writes a message, calls bgf.xin(sink) and yields 0. Everything else, including
    /// a cadastral id that fails anbo(), takes the source's own wuz() number.
    /// </summary>
    internal GCadastreNo ResolveCadastreNumber(PointSource source, bnm pointId, MessageSink sink)
    {
        if (pointId.__n39af6547e1557bdcf5c676c8() == GPntId.cfq.Cadastral)
        {
            if (pointId.__nd883b1b62437d24c5fa81cdb().anbo())
            {
                return pointId.__nd883b1b62437d24c5fa81cdb();
            }
        }
        if (IsServerMode() && pointId.__n39af6547e1557bdcf5c676c8() == GPntId.cfq.Local)
        {
            // The local point number is the same __nd883b1b62437d24c5fa81cdb() value, cast to int
            // for the lookup.
            int number = (int)pointId.__nd883b1b62437d24c5fa81cdb();
            bib.GeometryResult result = geometry.xwr(source.wuv(), number);
            if (result == null)
            {
                sink.wni(string.Format(acz.lko(), number), aep.Default);
                bgf.xin(sink);
                return (GCadastreNo)0;
            }
            return (GCadastreNo)result.xxg();
        }
        return source.wuz();
    }
    /// <summary>
    /// Returns true, which makes ShowConnectionDialog refuse the connection, in three cases: the
    /// catalog is not open, the stored version is higher than the schema's expected hey() version,
    /// or reading either one throws. Both versions are parsed with yv.kfo. Example: stored 12
    /// against expected 11 warns and returns true, while 11 against 12 returns false.
    /// </summary>
    private bool IsCatalogTooNew()
    {
        if (!IsCatalogOpen())
        {
            return true;
        }
        try
        {
            string version = GetCatalogVersion(GetCurrentProject());
            if (!string.IsNullOrWhiteSpace(version) && !string.IsNullOrWhiteSpace(GetCurrentProject().yhm().hey()))
            {
                int databaseVersion = yv.kfo(version);
                int expectedVersion = yv.kfo(GetCurrentProject().yhm().hey());
                if (databaseVersion > expectedVersion)
                {
                    string message = string.Format(RuleFactory.abjr(), expectedVersion, databaseVersion);
                    AppContext.cpb(LogSeverity.Warning, message, null, null, MessageOptions.None);
                    return true;
                }
            }
            return false;
        }
        catch (Exception ex)
        {
            ErrorReporter.qtn(StringLookup.lih(-1417680919), ex, ErrorReporter.asb.None);
            return true;
        }
    }
    /// <summary>
    /// Stricter than IsCatalogTooNew: any difference between stored and expected version, in either
    /// direction, warns with its own message and returns false, and so does an exception. A closed
    /// catalog, or a blank version on either side, counts as current. The no-argument
    /// __nebe890c8c982fb86c996c95d calls this before EditDialog opens.
    /// </summary>
    private bool IsCatalogVersionCurrent()
    {
        if (!IsCatalogOpen())
        {
            return true;
        }
        int databaseVersion, expectedVersion;
        try
        {
            string version = GetCatalogVersion(GetCurrentProject());
            if (!string.IsNullOrWhiteSpace(version) && !string.IsNullOrWhiteSpace(GetCurrentProject().yhm().hey()))
            {
                databaseVersion = yv.kfo(version);
                expectedVersion = yv.kfo(GetCurrentProject().yhm().hey());
                if (databaseVersion > expectedVersion)
                {
                    string message = string.Format(RuleFactory.abjr(), expectedVersion, databaseVersion);
                    AppContext.cpb(LogSeverity.Warning, message, null, null, MessageOptions.None);
                    return false;
                }
                if (databaseVersion < expectedVersion)
                {
                    string message = string.Format(RuleFactory.abjs(), expectedVersion, databaseVersion);
                    AppContext.cpb(LogSeverity.Warning, message, null, null, MessageOptions.None);
                    return false;
                }
            }
            return true;
        }
        catch (Exception ex)
        {
            ErrorReporter.qtn(StringLookup.lih(-1417681089), ex, ErrorReporter.asb.None);
            return false;
        }
    }
    /// <summary>
    /// Looks the table up silently, so an absent table gives false with no message.
    /// </summary>
    private bool TableExists(string tableName)
    {
        return pif().__n663046d87961f6fbc96f178d(tableName, bw.Silent) != null;
    }
    /// <summary>
    /// Decides the catalog state from its structure. A closed catalog counts as Ready, and an
    /// absent named table as Missing. If that table lacks the named column, the catalog is Ready
    /// only when its version text equals one lookup constant. Otherwise a single-value query must
    /// return another constant for Ready, and any other result, null included, means Outdated.
    /// </summary>
    private CatalogState GetCatalogState()
    {
        if (!IsCatalogOpen())
        {
            return CatalogState.Ready;
        }
        CatalogTable table = pif().__n663046d87961f6fbc96f178d(StringLookup.lih(-1417681067), bw.Silent);
        if (table == null)
        {
            return CatalogState.Missing;
        }
        if (table.xls(StringLookup.lih(-1417681087)) == null)
        {
            if (GetCatalogVersion(GetCurrentProject()) == StringLookup.lih(-1417681038))
            {
                return CatalogState.Ready;
            }
            return CatalogState.Outdated;
        }
        if (QuerySingleValue(StringLookup.lih(-1417681045), bw.None) == StringLookup.lih(-1417681278))
        {
            return CatalogState.Ready;
        }
        return CatalogState.Outdated;
    }
    /// <summary>
    /// Turns GetCatalogState into a yes or no for ShowConnectionDialog. Missing offers bqs.aaes and
    /// then returns false. Ready runs the Upgrade operation of bqs.aaet and reads the state again.
    /// Outdated, whether found at first or after that upgrade, shows the version description,
    /// offers bqs.aaes and returns false, so an initially Outdated catalog never reaches the
    /// upgrade call. Otherwise the answer is whether the upgrade call succeeded.
    /// </summary>
    private bool CheckCatalogState()
    {
        if (!IsCatalogOpen())
        {
            return true;
        }
        CatalogState state = GetCatalogState();
        CatalogState result = CatalogState.Ready;
        if (state == CatalogState.Missing)
        {
            if (AppContext.cpb(LogSeverity.Warning, RuleFactory.abju(), null, null, MessageOptions.YesNo) == sz.Yes)
            {
                bqs.aaes(__nb618ea8ff28d6f75e773cbdc(), (string)__n338e8e6c7f85481fd3951947());
            }
            return false;
        }
        if (state == CatalogState.Ready)
        {
            // The script path is built under AppContext.cmk().prb(). bme.yzq is called on it
            // first, and then bme.yzm decides whether the path is kept or replaced by an empty
            // one.
            FilePath scriptPath = AppContext.cmk().prb().aaoe(new yi(StringLookup.lih(-1417681226)));
            bme.yzq(scriptPath);
            if (!bme.yzm(scriptPath))
            {
                scriptPath = new FilePath(string.Empty);
            }
            result = bqs.aaet(__nb618ea8ff28d6f75e773cbdc(), __n338e8e6c7f85481fd3951947(), bqs.bqu.Upgrade, scriptPath.GetPath(), bqs.bqt.Normal) ? CatalogState.Ready : CatalogState.Failed;
            // The state is read again so that an upgrade which leaves the catalog Outdated still
            // falls into the prompt below.
            state = GetCatalogState();
        }
        if (state == CatalogState.Outdated)
        {
            string version = QuerySingleValue(StringLookup.lih(-1417680945), bw.None);
            // The description query embeds the version text from the previous query. When nothing
            // usable comes back, the description falls back to a lookup constant.
            string description = QuerySingleValue(StringLookup.lih(-1417681242) + version + StringLookup.lih(-1417681378), bw.Silent);
            if (string.IsNullOrWhiteSpace(description))
            {
                description = StringLookup.lih(-1417692377);
            }
            string message = string.Format(RuleFactory.abjt(), description);
            if (AppContext.cpb(LogSeverity.Warning, message, null, null, MessageOptions.YesNoWarning) == sz.Yes)
            {
                bqs.aaes(__nb618ea8ff28d6f75e773cbdc(), (string)__n338e8e6c7f85481fd3951947());
            }
            return false;
        }
        return result == CatalogState.Ready;
    }
    /// <summary>
    /// Passes the current options to bqs.aaes with a null database id. ShowConnectionDialog calls
    /// it when the user agrees after a CatalogMissing result.
    /// </summary>
    public override void __n1fde0271a8a28cefa246e66c()
    {
        bqs.aaes(__nb618ea8ff28d6f75e773cbdc(), null);
    }
    /// <summary>
    /// Without pii(), this falls back to __nfca619ce76b2538396bce6df() and returns its result. With
    /// pii(), the catalog version must match exactly before EditDialog opens for the current
    /// database id, and only a dialog result of true counts.
    /// </summary>
    public override bool __nebe890c8c982fb86c996c95d()
    {
        if (!pii())
        {
            return __nfca619ce76b2538396bce6df();
        }
        if (!IsCatalogVersionCurrent())
        {
            return false;
        }
        Views.EditDialog dialog = new Views.EditDialog(this, __n338e8e6c7f85481fd3951947());
        bool? result = dialog.ShowDialog();
        if (result.GetValueOrDefault() == true)
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// Delegates to the GDbId overload with null, which, unless IsLockedByOther stops it, runs
    /// NotifyDisconnected and stores null without raising the connected event.
    /// </summary>
    public override void DisconnectCurrent()
    {
        if (__n338e8e6c7f85481fd3951947() != null)
        {
            __nebe890c8c982fb86c996c95d(null);
        }
    }
    /// <summary>
    /// Switching to the same id returns true without doing anything. For a different id,
    /// IsLockedByOther returning true stops the switch; it may first ask whether to unlock.
    /// Otherwise the old database is released through NotifyDisconnected before pih stores the new
    /// id. A non-null id is then marked selected, and DatabaseProjectConnected is raised with this
    /// project as the argument.
    /// </summary>
    public bool __nebe890c8c982fb86c996c95d(GDbId databaseId)
    {
        if (databaseId != __n338e8e6c7f85481fd3951947())
        {
            if (IsLockedByOther(databaseId, true))
            {
                return false;
            }
            NotifyDisconnected();
            pih(databaseId);
            if (databaseId != null)
            {
                MarkDatabaseSelected(databaseId, true);
                na args = new na();
                args.gfk(this);
                EventBus.ctu(bfn.DatabaseProjectConnected, args, null);
            }
        }
        return true;
    }
    /// <summary>
    /// Raises the same event as the switch above without changing any state. A null id raises
    /// nothing, and true is returned either way.
    /// </summary>
    public bool RaiseDatabaseConnected(GDbId databaseId)
    {
        if (databaseId != null)
        {
            na args = new na();
            args.gfk(this);
            EventBus.ctu(bfn.DatabaseProjectConnected, args, null);
        }
        return true;
    }
    /// <summary>
    /// An invalid id (aneo() false) gives false without a query. Otherwise a single-value query on
    /// the main hfi() table must return one particular lookup constant. IsLockedByOther, IsImported
    /// and SetImported all gate on this.
    /// </summary>
    public bool HasActiveRecord(GDbId databaseId)
    {
        if (!databaseId.aneo())
        {
            return false;
        }
        string query = string.Format(StringLookup.lih(-1417681394), GetCurrentProject().yhm().hfi().xlb(), databaseId);
        return QuerySingleValue(query, bw.None) == StringLookup.lih(-1417699826);
    }
    /// <summary>
    /// The column is found by name in hfi(), and an index of zero or below is reported and gives
    /// null. The query reads that column for the given id and returns cell [0] of the single row.
    /// </summary>
    private string GetRecordValue(GDbId databaseId, string columnName)
    {
        int columnIndex = GetCurrentProject().yhm().hfi().xlr(columnName);
        if (columnIndex <= 0)
        {
            ErrorReporter.qtn(StringLookup.lih(-1417681374) + columnName + StringLookup.lih(-1417681284));
            return null;
        }
        string query = string.Format(StringLookup.lih(-1417681297), GetCurrentProject().yhm().hfi().xky()[columnIndex].psq(), GetCurrentProject().yhm().hfi().xlb(), databaseId);
        return QuerySingleRow(query, bw.None)[0].mcn();
    }
    /// <summary>
    /// Both the key column, named by hfi().xlj(), and the target column must exist; otherwise the
    /// missing name is reported and false is returned. The id and the new value are each rendered
    /// through their own column's puf() before they go into the update command that pif() executes.
    /// </summary>
    private bool SetRecordValue(GDbId databaseId, string columnName, string value)
    {
        apl keyColumn = GetCurrentProject().yhm().hfi().xls(GetCurrentProject().yhm().hfi().xlj());
        if (keyColumn == null)
        {
            ErrorReporter.qtn(StringLookup.lih(-1417681530) + GetCurrentProject().yhm().hfi().xlj() + StringLookup.lih(-1417681284));
            return false;
        }
        string keyValue = keyColumn.puf((string)databaseId);
        apl column = GetCurrentProject().yhm().hfi().xls(columnName);
        if (column == null)
        {
            ErrorReporter.qtn(StringLookup.lih(-1417681504) + columnName + StringLookup.lih(-1417681284));
            return false;
        }
        value = column.puf(value);
        string command = string.Format(StringLookup.lih(-1417681414),
            GetCurrentProject().yhm().hfi().xlb(),
            column.psq(),
            value,
            keyValue);
        return pif().__n98e92da8f00184e4a61f1662(command, bw.None, null);
    }
    /// <summary>
    /// Invalid ids and server mode are never locked, while an id without an active record counts as
    /// locked. The lock row's first cell means free when it is empty or equals a lookup constant.
    /// Otherwise, with askToUnlock, the user is asked using the second cell's text; yes clears the
    /// record's selected flag and reports the record free.
    /// </summary>
    private bool IsLockedByOther(GDbId databaseId, bool askToUnlock)
    {
        if (!databaseId.aneo())
        {
            return false;
        }
        if (IsServerMode())
        {
            return false;
        }
        if (!HasActiveRecord(databaseId))
        {
            return true;
        }
        string query = string.Format(StringLookup.lih(-1417681648),
            GetCurrentProject().yhm().hfi().xlb(), databaseId);
        RecordRow row = QuerySingleRow(query, bw.None);
        if (string.IsNullOrEmpty(row[0].mcn()) || row[0].mcn() == StringLookup.lih(-1417692329))
        {
            return false;
        }
        if (askToUnlock && AppContext.cpb(LogSeverity.Question, apw.pym(), row[1].mcn(), null, MessageOptions.YesNo) == sz.Yes)
        {
            MarkDatabaseSelected(databaseId, false);
            return false;
        }
        return true;
    }
    /// <summary>
    /// Server mode keeps no selection flag and returns true without writing. In local mode, the
    /// record's aql.qds column gets one of two lookup constants, depending on selected.
    /// </summary>
    public bool MarkDatabaseSelected(GDbId databaseId, bool selected)
    {
        if (IsServerMode())
        {
            return true;
        }
        return SetRecordValue(databaseId, aql.qds, selected ? StringLookup.lih(-1417699826) : StringLookup.lih(-1417692329));
    }
    /// <summary>
    /// Server mode and an inactive record both give false. Otherwise the aql.qdu column is compared
    /// with the same constant that MarkDatabaseSelected writes for true.
    /// </summary>
    private bool IsImported(GDbId databaseId)
    {
        if (IsServerMode())
        {
            return false;
        }
        if (!HasActiveRecord(databaseId))
        {
            return false;
        }
        return GetRecordValue(databaseId, aql.qdu) == StringLookup.lih(-1417699826);
    }
    /// <summary>
    /// Server mode or an inactive record returns false without writing. Otherwise the aql.qdu
    /// column gets one of the same two constants MarkDatabaseSelected uses.
    /// </summary>
    private bool SetImported(GDbId databaseId, bool imported)
    {
        if (IsServerMode())
        {
            return false;
        }
        if (!HasActiveRecord(databaseId))
        {
            return false;
        }
        return SetRecordValue(databaseId, aql.qdu, imported ? StringLookup.lih(-1417699826) : StringLookup.lih(-1417692329));
    }
    /// <summary>
    /// Returns true at once when pii() is false. Otherwise, unless AppContext.cmj() holds, the work
    /// mode must switch to Local through coe().cxd. Then no data source from AppContext.cne().hhi()
    /// may have anyf() true while aobn() is false. Any refusal returns false with the connection
    /// untouched; only after all checks pass do NotifyDisconnected and pif()'s
    /// __ne4d234305746246c652c5a75 run.
    /// </summary>
    public override bool CanDisconnect()
    {
        if (!pii())
        {
            return true;
        }
        if (!AppContext.cmj())
        {
            if (!AppContext.coe().cxd(bmk.bml.Local))
            {
                return false;
            }
        }
        foreach (GDataSource dataSource in AppContext.cne().hhi())
        {
            if (dataSource.anyf() && !dataSource.aobn())
            {
                return false;
            }
        }
        NotifyDisconnected();
        pif().__ne4d234305746246c652c5a75();
        return true;
    }
    /// <summary>
    /// Runs only while __nc5a698320c1611baf1db081e() holds. The current id from
    /// __n338e8e6c7f85481fd3951947() goes to MarkDatabaseSelected before pih(null) runs; then
    /// DatabaseProjectDisconnected is raised.
    /// </summary>
    public void NotifyDisconnected()
    {
        if (__nc5a698320c1611baf1db081e())
        {
            MarkDatabaseSelected(__n338e8e6c7f85481fd3951947(), false);
            pih(null);
            na args = new na();
            args.gfk(this);
            EventBus.ctu(bfn.DatabaseProjectDisconnected, args, null);
        }
    }
    /// <summary>
    /// Matches yhg() ignoring case. List.Find returns the first match, or null when there is none,
    /// so duplicate names in the XML resolve to the earlier entry.
    /// </summary>
    public ProjectInfo FindProjectByName(string name)
    {
        return GetProjects().Find((ProjectInfo project) => project.yhg().Equals(name, StringComparison.InvariantCultureIgnoreCase));
    }
    /// <summary>
    /// Sets each project's yhr flag to whether its yhs().kpp() appears in GetStoredNames, ignoring
    /// case. An empty array sets every flag to false.
    /// </summary>
    public void RefreshSelections()
    {
        string[] storedNames = GetStoredNames();
        foreach (ProjectInfo project in GetProjects())
        {
            project.yhr(Enumerable.Any(storedNames, delegate (string storedName)
            {
                return project.yhs().kpp().Equals(storedName, StringComparison.InvariantCultureIgnoreCase);
            }));
        }
    }
    /// <summary>
    /// Finds the server file registered for classId under HKEY_CLASSES_ROOT in the 32-bit registry
    /// view, trying a second key when the first yields no default value. It then compares the
    /// file's version with expectedVersion. Every failure returns false, with a message only when
    /// showErrors is set, and a trace entry is written before and after the comparison.
    /// </summary>
    public bool CheckRegisteredVersion(string componentName, string classId, string expectedVersion, bool showErrors)
    {
        try
        {
            ErrorReporter.qtk(StringLookup.lih(-1417681631) + componentName + StringLookup.lih(-1417681593) + expectedVersion + StringLookup.lih(-1417681555), null);
            string serverPath = null;
            using (RegistryKey root = RegistryKey.OpenBaseKey(RegistryHive.ClassesRoot, RegistryView.Registry32))
            {
                using (RegistryKey serverKey = root.OpenSubKey(StringLookup.lih(-1417681565) + classId + StringLookup.lih(-1417681784), false))
                {
                    if (serverKey != null)
                    {
                        // GetValue(null) reads the key's default value. The null-conditional keeps
                        // an absent value as null, so the fallback key is tried.
                        serverPath = serverKey.GetValue(null)?.ToString();
                    }
                }
                if (serverPath == null)
                {
                    using (RegistryKey fallbackKey = root.OpenSubKey(StringLookup.lih(-1417681742) + classId + StringLookup.lih(-1417681784), false))
                    {
                        if (fallbackKey != null)
                        {
                            serverPath = fallbackKey.GetValue(null)?.ToString();
                        }
                    }
                }
                if (string.IsNullOrWhiteSpace(serverPath))
                {
                    if (showErrors)
                    {
                        AppContext.cpb(LogSeverity.Error, string.Format(RuleFactory.abki(), componentName) + RuleFactory.abkj(), null, null, MessageOptions.None);
                    }
                    return false;
                }
                // Expanding to a full path is best effort; if FileInfo throws, the registered text
                // is used unchanged.
                try
                {
                    string fullPath = new System.IO.FileInfo(serverPath).FullName;
                    if (!string.IsNullOrWhiteSpace(fullPath))
                    {
                        serverPath = fullPath;
                    }
                }
                catch
                {
                }
                try
                {
                    FileVersionInfo versionInfo = FileVersionInfo.GetVersionInfo(serverPath);
                    if (versionInfo == null)
                    {
                        if (showErrors)
                        {
                            AppContext.cpb(LogSeverity.Error, string.Format(RuleFactory.abkf(), serverPath) + RuleFactory.abkj(), null, null, MessageOptions.None);
                        }
                        return false;
                    }
                    // Only the major, minor and build parts go into the text, so the file's
                    // revision part never affects the result.
                    string actualVersion = string.Format(StringLookup.lih(-1417681753),
                        versionInfo.FileMajorPart,
                        versionInfo.FileMinorPart,
                        versionInfo.FileBuildPart);
                    ErrorReporter.qtk(StringLookup.lih(-1417681631) + componentName + StringLookup.lih(-1417681707) + actualVersion + StringLookup.lih(-1417681668) + serverPath +
                        StringLookup.lih(-1417692972), null);
                    // Plain string equality. Example: parts 5, 2 and 0 match only an
                    // expectedVersion made from those same three numbers in the same lookup
                    // format.
                    if (actualVersion == expectedVersion)
                    {
                        return true;
                    }
                    if (showErrors)
                    {
                        AppContext.cpb(LogSeverity.Error, string.Format(RuleFactory.abkk(), serverPath, expectedVersion, actualVersion) + RuleFactory.abkj(), null, null, MessageOptions.None);
                    }
                    return false;
                }
                catch (Exception ex)
                {
                    if (showErrors)
                    {
                        AppContext.cpb(LogSeverity.Error, string.Format(RuleFactory.abkg(), serverPath) + RuleFactory.abkj(), null, ex, MessageOptions.None);
                    }
                    return false;
                }
            }
        }
        catch (Exception ex)
        {
            if (showErrors)
            {
                AppContext.cpb(LogSeverity.Error, RuleFactory.abkg() + RuleFactory.abkj(), null, ex, MessageOptions.None);
            }
            return false;
        }
    }
    /// <summary>
    /// Skipped when LicenseState.xur() is true. Otherwise it checks one component against the
    /// version from hv.err() and shows any error.
    /// </summary>
    public void EnsureComponentRegistered()
    {
        if (!LicenseState.xur())
        {
            CheckRegisteredVersion(StringLookup.lih(-1417681680), StringLookup.lih(-1417681892), hv.err(), true);
        }
    }
    /// <summary>
    /// Reads the XML from the path resolved from catalogPath and rebuilds the schemas, then the
    /// projects. Each schema element becomes a ProjectSchema whose tables carry their link and
    /// column elements. Each project element is then parsed and linked to its schema. The lists are
    /// cleared only after the file has loaded, so an unreadable file keeps the previous lists,
    /// while an exception during parsing can leave them partly filled. Exceptions are reported and
    /// give false unless akr.aks.ofh is true, in which case they propagate.
    /// </summary>
    public bool LoadProjectsFromXml()
    {
        GPathName path = AppContext.coq(catalogPath);
        XElement root;
        ProjectSchema schema;
        CatalogTable table;
        try
        {
            root = XElement.Load(path.GetPath());
            GetSchemas().Clear();
            GetProjects().Clear();
            // First() throws when the container element is absent, and that ends in the catch
            // below like any other parse failure.
            foreach (XElement schemaElement in root.Elements(XName.Get(StringLookup.lih(-1417681871))).First().Elements(XName.Get(StringLookup.lih(-1417681826))))
            {
                schema = ProjectSchema.hfo(schemaElement);
                foreach (XElement tableElement in schemaElement.Elements(XName.Get(StringLookup.lih(-1417681842))))
                {
                    table = CatalogTable.xlo(tableElement);
                    foreach (XElement linkElement in tableElement.Elements(XName.Get(StringLookup.lih(-1417681854))))
                    {
                        table.xla().Add(beh.wnz(linkElement));
                    }
                    foreach (XElement columnElement in tableElement.Elements(XName.Get(StringLookup.lih(-1417681806))))
                    {
                        table.xky().Add(apl.puh(table, columnElement));
                    }
                    schema.hev().Add(table);
                }
                GetSchemas().Add(schema);
            }
            foreach (XElement projectElement in root.Elements(XName.Get(StringLookup.lih(-1417681817))).First().Elements(XName.Get(StringLookup.lih(-1417684074))))
            {
                ProjectInfo project = ProjectInfo.yhu(projectElement);
                if (project != null)
                {
                    // The schema link compares hew() and yhk() with ==, so unlike the project
                    // lookup it is case-sensitive. A project without a matching schema is reported
                    // but still added, and IsCatalogReady and IsCatalogOpen report it again later.
                    project.yhn(Enumerable.FirstOrDefault(GetSchemas(), (ProjectSchema item) => item.hew() == project.yhk()));
                    if (project.yhm() == null)
                    {
                        ErrorReporter.qtn(StringLookup.lih(-1417684088), project.yhk(), null, null, ErrorReporter.asb.None);
                    }
                    else
                    {
                        // hfn() runs only for projects whose schema was found.
                        project.yhm().hfn();
                    }
                    GetProjects().Add(project);
                }
            }
            return true;
        }
        catch (Exception ex) when (!akr.aks.ofh)
        {
            ErrorReporter.qtn(StringLookup.lih(-1417684056), path, ex, ErrorReporter.asb.None);
            return false;
        }
    }
    /// <summary>
    /// Builds one update command for the row. Each column from index 1 on is assigned when its cell
    /// is not null and the column is neither pua() nor pub(). Empty values become a lookup constant
    /// where ptu() allows it, and other values go through the column's puf(). The command ends with
    /// a condition on the xlj() key column. No connection, no key column or a blank key gives false
    /// before anything runs.
    /// </summary>
    public bool SaveRecordChanges(CatalogTable table, RecordRow row)
    {
        if (!pii())
        {
            return false;
        }
        int keyIndex = table.xlr(table.xlj());
        if (keyIndex < 0)
        {
            ErrorReporter.qtn(StringLookup.lih(-1417684032), table, null, ErrorReporter.asb.None);
            return false;
        }
        string keyValue = row.xrx()[keyIndex].mcn();
        if (string.IsNullOrWhiteSpace(keyValue))
        {
            return false;
        }
        StringBuilder command = new StringBuilder(StringLookup.lih(-1417684193) + table.xlb() + StringLookup.lih(-1417684207));
        bool first = true;
        // Column 0 is never assigned here, because the loop starts at 1. Example: with columns 0
        // to 3 and column 2 marked pub(), only columns 1 and 3 are written, separated by one
        // comma.
        for (int index = 1; index < table.xky().Count; index++)
        {
            apl column = table.xky()[index];
            if (row.xrx()[index] != null)
            {
                string value = row.xrx()[index].mcn();
                if (!column.pua() && !column.pub())
                {
                    if (!first)
                    {
                        command.Append(',');
                    }
                    first = false;
                    command.Append(column.psq());
                    command.Append('=');
                    if (string.IsNullOrEmpty(value))
                    {
                        // An empty value in a column without ptu() aborts the whole save, with a
                        // report naming the column's pss().
                        if (!column.ptu())
                        {
                            ErrorReporter.qtn(StringLookup.lih(-1417684219), column.pss(), null, null, ErrorReporter.asb.None);
                            return false;
                        }
                        command.Append(StringLookup.lih(-1417679364));
                    }
                    else
                    {
                        command.Append(column.puf(value));
                    }
                }
            }
        }
        command.Append(StringLookup.lih(-1417682870));
        command.Append(table.xky()[keyIndex].psq());
        command.Append('=');
        command.Append(table.xky()[keyIndex].puf(keyValue));
        return ExecuteCommand(command.ToString(), bw.None, null);
    }
    /// <summary>
    /// Creates a row sized to hfi()'s columns, in which every column without ptu() holds one lookup
    /// constant and the key cell is empty, then hands it to InsertRecord. Returns the new id, or
    /// null when the table has no key column or the insert fails.
    /// </summary>
    public GDbId InsertDefaultRecord()
    {
        RecordRow row = new RecordRow();
        row.xry(new RecordCell[GetCurrentProject().yhm().hfi().xky().Count]);
        CatalogTable table = GetCurrentProject().yhm().hfi();
        int index;
        for (index = 0; index < table.xky().Count; index++)
        {
            row.xrx()[index] = new RecordCell();
            if (!table.xky()[index].ptu())
            {
                row.xrx()[index].mco(StringLookup.lih(-1417699826));
            }
        }
        // The key index is checked after the row is filled. A negative index means the table has
        // no key column, and nothing is inserted.
        int keyIndex = table.xlr(table.xlj());
        if (keyIndex < 0)
        {
            return null;
        }
        // The key cell is emptied after the loop, which overrides any constant set for it there.
        row.xrx()[keyIndex].mco(string.Empty);
        GDbId databaseId = InsertRecord(table, row);
        if (databaseId != null)
        {
            return databaseId;
        }
        return null;
    }
    /// <summary>
    /// DeleteDatabaseRecord and ImportFile use this to release the open database before changing
    /// it.
    /// </summary>
    internal bool IsActiveDatabase(GDbId databaseId)
    {
        return databaseId == __n338e8e6c7f85481fd3951947();
    }
    /// <summary>
    /// An active database is disconnected before the Delete operation runs. The id string is also
    /// passed as that operation's path argument.
    /// </summary>
    public bool DeleteDatabaseRecord(GDbId databaseId)
    {
        if (IsActiveDatabase(databaseId))
        {
            DisconnectCurrent();
        }
        return bqs.aaet(__nb618ea8ff28d6f75e773cbdc(), databaseId, bqs.bqu.Delete, (string)databaseId, bqs.bqt.Normal);
    }
    /// <summary>
    /// Maps true to bmk.bml.Database and false to Local, and returns whether AppContext.coe().cxd
    /// accepted the switch.
    /// </summary>
    public bool SetWorkMode(bool databaseMode)
    {
        bmk.bml mode = databaseMode ? bmk.bml.Database : bmk.bml.Local;
        if (!AppContext.coe().cxd(mode))
        {
            return false;
        }
        return true;
    }
    /// <summary>
    /// An already imported record returns true with no work. Otherwise the file must pass bme.yzu
    /// for reading, and an active database is first moved to Local mode and disconnected. The file
    /// is then stored, the record is flagged imported, and finally the Import operation runs.
    /// </summary>
    public bool ImportFile(GDbId databaseId, GPathName path, bqs.bqt mode)
    {
        if (IsImported(databaseId))
        {
            return true;
        }
        if (!bme.yzu(path, ard.arh.Read))
        {
            return false;
        }
        if (IsActiveDatabase(databaseId))
        {
            if (!SetWorkMode(false))
            {
                return false;
            }
            DisconnectCurrent();
        }
        if (!StoreFile(path, databaseId, mode))
        {
            return false;
        }
        SetImported(databaseId, true);
        return bqs.aaet(__nb618ea8ff28d6f75e773cbdc(), databaseId, bqs.bqu.Import, (string)databaseId, bqs.bqt.Normal);
    }
    /// <summary>
    /// Refuses records that are already imported, so ReplaceFile on an imported record returns
    /// false. Otherwise it runs the Store operation with the given mode.
    /// </summary>
    private bool StoreFile(GPathName path, GDbId databaseId, bqs.bqt mode)
    {
        if (IsImported(databaseId))
        {
            return false;
        }
        return bqs.aaet(__nb618ea8ff28d6f75e773cbdc(), databaseId, bqs.bqu.Store, path.GetPath(), mode);
    }
    public bool ReplaceFile(GDbId databaseId, GPathName path, bqs.bqt mode)
    {
        if (!bme.yzu(path, ard.arh.Read))
        {
            return false;
        }
        return StoreFile(path, databaseId, mode);
    }
    /// <summary>
    /// Register works on a path without a record, so an empty id is passed.
    /// </summary>
    public bool RegisterFile(GPathName path)
    {
        if (!bme.yzu(path, ard.arh.Read))
        {
            return false;
        }
        return bqs.aaet(__nb618ea8ff28d6f75e773cbdc(), (GDbId)string.Empty, bqs.bqu.Register, path.GetPath(), bqs.bqt.Normal);
    }
    /// <summary>
    /// Unregister, like RegisterFile, passes an empty id and needs only a readable path.
    /// </summary>
    public bool UnregisterFile(GPathName path)
    {
        if (!bme.yzu(path, ard.arh.Read))
        {
            return false;
        }
        return bqs.aaet(__nb618ea8ff28d6f75e773cbdc(), (GDbId)string.Empty, bqs.bqu.Unregister, path.GetPath(), bqs.bqt.Normal);
    }
    /// <summary>
    /// Uses the same column rules as SaveRecordChanges (from index 1, non-null cells, neither pua()
    /// nor pub()) to build a column list and a matching value list, then executes the insert. The
    /// new row's id is read back through ResolveNameId with the options' abvz() choice. No
    /// connection, no key column, an empty value in a column without ptu(), or a failed command all
    /// give null.
    /// </summary>
    internal GDbId InsertRecord(CatalogTable table, RecordRow row)
    {
        if (!pii())
        {
            return null;
        }
        if (table.xlr(table.xlj()) < 0)
        {
            return null;
        }
        StringBuilder columns = new StringBuilder();
        StringBuilder values = new StringBuilder();
        bool first = true;
        // Columns and values are appended in step with one shared first flag, so both lists have
        // the same length when the loop finishes.
        for (int index = 1; index < table.xky().Count; index++)
        {
            apl column = table.xky()[index];
            if (row.xrx()[index] != null)
            {
                string value = row.xrx()[index].mcn();
                if (!column.pua() && !column.pub())
                {
                    if (!first)
                    {
                        columns.Append(',');
                        values.Append(',');
                    }
                    first = false;
                    columns.Append(column.psq());
                    if (string.IsNullOrEmpty(value))
                    {
                        values.Append(StringLookup.lih(-1417679364));
                        if (!column.ptu())
                        {
                            AppContext.cpb(LogSeverity.Error, string.Format(RuleFactory.abiy(), column.pss()), null, null, MessageOptions.None);
                            return null;
                        }
                    }
                    else
                    {
                        values.Append(column.puf(value));
                    }
                }
            }
        }
        // The command is assembled from a prefix, the table name, an opening text, the column
        // list, a middle text, the value list and a closing parenthesis.
        StringBuilder command = new StringBuilder(StringLookup.lih(-1417684146));
        command.Append(table.xlb());
        command.Append(StringLookup.lih(-1417679417));
        command.Append(columns);
        command.Append(StringLookup.lih(-1417684099));
        command.Append(values);
        command.Append(')');
        if (ExecuteCommand(command.ToString(), bw.None, null))
        {
            return (GDbId)ResolveNameId(__nb618ea8ff28d6f75e773cbdc().abvz(), table.xlb());
        }
        return null;
    }
    /// <summary>
    /// Makes sure the file has a record: an invalid id first gets a new default record, and if that
    /// fails too the invalid id is returned as it is. The file is then attached quietly, and on
    /// success the id is returned. On failure, a record created here is deleted again (an id passed
    /// in is left alone) and an empty id is returned.
    /// </summary>
    public GDbId EnsureRecordId(GPathName path, GDbId databaseId)
    {
        bool existing = true;
        if (!databaseId.aneo())
        {
            databaseId = InsertDefaultRecord();
            existing = false;
        }
        if (!databaseId.aneo())
        {
            return databaseId;
        }
        if (bqs.aaet(__nb618ea8ff28d6f75e773cbdc(), databaseId, bqs.bqu.Attach, path.GetPath(), bqs.bqt.Quiet))
        {
            return databaseId;
        }
        if (!existing)
        {
            DeleteDatabaseRecord(databaseId);
        }
        return (GDbId)string.Empty;
    }
    /// <summary>
    /// Fills dataSource with the points of the current database. The settings are applied, and a
    /// query over the main hfj() and extra hfk() tables is opened with a filter built from the
    /// settings. pif() turns each row into a GPoint, which is added as coming from the database.
    /// Afterwards, table names are set for slots 0 and 1, and a beb source holding the filter is
    /// created. Unless settings.fun() holds, that source is attached and filled with one entry per
    /// record.
    /// </summary>
    public override bool PopulateDataSource(kw settings, GDataSource dataSource)
    {
        up guard = new up();
        try
        {
            dataSource.anxm(settings);
            RecordFilter filter = new RecordFilter(settings, GetCurrentProject().yhm().hfj());
            CatalogTable mainTable = GetCurrentProject().yhm().hfj();
            CatalogTable extraTable = GetCurrentProject().yhm().hfk();
            settings.fuj();
            aqd query = CreateQuery(this, settings, __n338e8e6c7f85481fd3951947(), mainTable, extraTable, settings.fuj(), filter);
            if (!query.__na0c39a3eaa0a60f49257177a())
            {
                return false;
            }
            bool hasExtra = true;
            int count = 0;
            mg changes = dataSource.aoam(null);
            try
            {
                while (query.__n8098d1ff50a2b868e8c5e02a(bw.None) != null)
                {
                    GPoint point = pif().__nad0be4be692f69e3d867f529(query);
                    if (point == null)
                    {
                        return false;
                    }
                    // When settings.fun() holds, each point gets andg(false), and the same setting
                    // later skips attaching the beb source.
                    if (settings.fun())
                    {
                        point.andg(false);
                    }
                    if (!dataSource.aoaz(point, changes, GDataSource.cge.FromDatabase, null))
                    {
                        return false;
                    }
                    count++;
                    if (!hasExtra && point.__n431426eb6a9447a519b1286a())
                    {
                        hasExtra = true;
                    }
                }
                // Changes are committed with __nb187840e8f5b5842fd75f7e5 only after the loop ends
                // normally; an early return disposes them without that call.
                changes.__nb187840e8f5b5842fd75f7e5();
            }
            finally
            {
                if (changes != null)
                {
                    changes.Dispose();
                }
            }
            dataSource.anyh(count);
            // Slot 0 gets the main table's xlf() and slot 1 the extra table's, each only when
            // anyw() accepts the slot and an extra table exists.
            if (dataSource.anyw(0) && extraTable != null)
            {
                dataSource.aoak(0, mainTable.xlf());
            }
            if (hasExtra)
            {
                ((dataSource as td).htg(true));
                if (dataSource.anyw(1) && extraTable != null)
                {
                    dataSource.aoak(1, extraTable.xlf());
                }
            }
            // The beb source is sized by aobk(azz.All). Its entries array is filled by position in
            // cursor order, pairing each record's database id with its point id.
            // SyncMissingRecords later walks these entries to find records that are no longer in
            // the data source.
            int recordCount = dataSource.aobk(azz.All);
            beb databaseSource = new beb(this, recordCount);
            databaseSource.wkl(filter);
            if (!settings.fun())
            {
                dataSource.anye(databaseSource);
                int position = 0;
                GDataSourceCursor cursor = new GDataSourceCursor(dataSource, GDataSourceCursor.cgj.All, null);
                while (cursor.aofc())
                {
                    bsd[] entries = databaseSource.__n19ab60ec2e960e52cd1fd346();
                    int entryIndex = position;
                    bsd entry = new bsd();
                    entry.aapi(cursor.aoek().__nb435a5f92d7ecf11a80885b9());
                    entry.aapg(cursor.aoek().__n48faf30d6ee8e58003147212());
                    entries[entryIndex] = entry;
                    position++;
                }
            }
            dataSource.aodf();
            return true;
        }
        finally
        {
            if (guard != null)
            {
                guard.Dispose();
            }
        }
    }
    /// <summary>
    /// Reads the single hfi() row for databaseId through a query that the using block disposes. A
    /// null query, a query that does not open, or no row all give null.
    /// </summary>
    private RecordRow LoadRecord(GDbId databaseId)
    {
        RecordFilter filter = RecordFilter.qkc(databaseId, GetCurrentProject().yhm().hfi());
        using (aqd query = pif().__n3999447a4f51bd4aa123f8d0(this, GetCurrentProject().yhm().hfi(), filter, null, false))
        {
            if (query == null)
            {
                return null;
            }
            if (!query.__na0c39a3eaa0a60f49257177a())
            {
                return null;
            }
            return query.__n8098d1ff50a2b868e8c5e02a(bw.None);
        }
    }
    /// <summary>
    /// Only points with andl() are checked. If only __naf8ab767d4460aab3713fbe0 holds (the anqg
    /// side), anso() runs; if only __n431426eb6a9447a519b1286a holds (the anqi side), ansp() runs.
    /// If both hold but anqg does not match anqi, a message goes to the sink. A point with neither
    /// side is left as it is.
    /// </summary>
    private void CheckPointGeometry(GPoint point, MessageSink sink)
    {
        if (point.andl())
        {
            if (point.__naf8ab767d4460aab3713fbe0() && !point.__n431426eb6a9447a519b1286a())
            {
                point.anso();
                return;
            }
            if (!point.__naf8ab767d4460aab3713fbe0() && point.__n431426eb6a9447a519b1286a())
            {
                point.ansp();
                return;
            }
            if (point.__naf8ab767d4460aab3713fbe0() && point.__n431426eb6a9447a519b1286a() && !point.anqg().__n6bbb2829bd90ff6e3bf49f5f(point.anqi()))
            {
                string prefix = string.Format(acz.lka(), sink.wmc().aagk((bnm)point.anct(), FormatStyle.LookupFlag.Full));
                sink.wni(prefix + acz.lkn(), aep.Default);
            }
        }
    }
    /// <summary>
    /// A point failing __n1af030d643ec4f2c5e9a5653 gets ansp() and precision 0 before the geometry
    /// check. The method returns true in every case.
    /// </summary>
    private bool PreparePoint(GPoint point, MessageSink sink)
    {
        if (!point.__n1af030d643ec4f2c5e9a5653())
        {
            point.ansp();
            point.anqe((GPntPrec)0);
        }
        CheckPointGeometry(point, sink);
        return true;
    }
    /// <summary>
    /// Normalizes a point before it is compared or written. anpw gets GPoint.anpi, and the point id
    /// is rebuilt with the number from ResolveCadastreNumber. With the apht setting, blank cadastre
    /// and zone numbers are filled in. A type other than '0', '1' or '2' is replaced by the hfc
    /// layer's isd() pte() value, and an unset origin is derived from the precision.
    /// </summary>
    protected void InitializePoint(PointSource source, GPoint point, MessageSink sink)
    {
        point.anpw(GPoint.anpi);
        point.ancu(new GPntId(point.anct(), ResolveCadastreNumber(source, point.anct(), sink)));
        if (AppContext.coc().tee().apht)
        {
            if (!point.__neb5daaba0a12818c8d1d8c2a().anbn())
            {
                point.anpv(ResolveCadastreNumber(source, point.anct(), sink));
            }
            if (!point.__nde01a5f5bfd17c017c2c04d7().antn())
            {
                point.anpu(point.anct().__ndc5a11f0d03d7235da3243ee());
            }
        }
        if (point.__na819775d1951eddd6e9fb496() != (GPntType)'0' && point.__na819775d1951eddd6e9fb496() != (GPntType)'1' && point.__na819775d1951eddd6e9fb496() != (GPntType)'2' && GetCurrentProject().yhm().hfc().isd() != null)
        {
            point.ancx((GPntType)GetCurrentProject().yhm().hfc().isd().pte());
        }
        if (GetCurrentProject().yhm().hfc().isf() != null && !point.__n880de8c04ca9cb394fba0011().anog())
        {
            // The origin is derived from precision character codes: precision '3' gives origin
            // '1', and any precision from '4' to '8' gives origin '3'. Example: precision '5' has
            // code 53, inside 52 to 56, so the origin becomes '3'; precision '2' or '9' leaves the
            // origin unset.
            if (point.__n6e0500e4cda220e81d19da48() == (GPntPrec)'3')
            {
                point.anqf((GPntOrigin)'1');
            }
            else if ((int)point.__n6e0500e4cda220e81d19da48() >= '4' && (int)point.__n6e0500e4cda220e81d19da48() <= '8')
            {
                point.anqf((GPntOrigin)'3');
            }
        }
        // When __n326a89880c4203ce3c61775b() holds, the code is rebuilt from the text of
        // __nb6cdce89ce2334f4e8cb9913() with every occurrence of one lookup string removed.
        if (point.__n326a89880c4203ce3c61775b())
        {
            point.ancv((GPntCode)point.__nb6cdce89ce2334f4e8cb9913().__n45891fef13cc72ec7cc4b0fa().Replace(StringLookup.lih(-1417692972), string.Empty));
        }
    }
    /// <summary>
    /// Builds the column-to-value map for one point on a layer. CoordinatesOnly skips the identity
    /// and attribute columns but keeps the precision, the code and, on an Extended layer, the
    /// cadastre and zone numbers. Columns whose value does not apply get null rather than being
    /// left out. The exceptions are the irv column and the type column, which are added only when
    /// they apply.
    /// </summary>
    private of BuildPointValues(vc layer, GPoint point, PointFlags flags)
    {
        of values = new of();
        if ((flags & PointFlags.CoordinatesOnly) == 0)
        {
            values.gkz(layer.irj(), formatter.aagk((bnm)pin(point.anct()), FormatStyle.LookupFlag.Full));
            values.gkz(layer.irp(), formatter.aagk(point.anct().annj()));
            values.gkz(layer.irr(), formatter.aagk(point.__nc4ac277b0787fcfcecdc961b()));
            values.gkz(layer.irt(), formatter.aagk(point.__nb468d26b48eea767bdea441b()));
            if (point.__nd6e9d84b36ece4b000a1c1f6())
            {
                values.gkz(layer.irv(), formatter.aagk(point.__n23327e55643b6fc94189174d()));
            }
            values.gkz(layer.isf(), point.__n880de8c04ca9cb394fba0011().anog() ? point.__n880de8c04ca9cb394fba0011().anoj() : null);
            // The isb and irl columns are filled only when __n9d5acc83385d7d8b2625e49a() is false,
            // and the zone text also needs a nonzero zone number.
            values.gkz(layer.isb(), !point.anct().__n9d5acc83385d7d8b2625e49a() ? point.anct().__nd883b1b62437d24c5fa81cdb().anbp() : null);
            string zoneText = null;
            if (!point.anct().__n9d5acc83385d7d8b2625e49a() && (int)point.anct().__ndc5a11f0d03d7235da3243ee() != 0)
            {
                GZpmzNo zone = point.anct().__ndc5a11f0d03d7235da3243ee();
                zoneText = zone.anto();
            }
            values.gkz(layer.irl(), zoneText);
            if (!point.anct().__n9d5acc83385d7d8b2625e49a() && (int)point.anct().__ndc5a11f0d03d7235da3243ee() != 0)
            {
                GZpmzNo zone = point.anct().__ndc5a11f0d03d7235da3243ee();
                zoneText = zone.anto();
            }
            values.gkz(layer.irn(), point.anct().__n9dd59c150d4a8221a3c188c8() > 0 ? point.anct().__n9dd59c150d4a8221a3c188c8().ToString() : null);
            values.gkz(layer.isj(), point.andl() ? StringLookup.lih(-1417699826) : StringLookup.lih(-1417692329));
        }
        string precisionText = null;
        GPntPrec precision = point.__n6e0500e4cda220e81d19da48();
        // Precision text is written only when anok() holds and anon() is above zero; otherwise the
        // irx column gets null.
        if (precision.anok())
        {
            precision = point.__n6e0500e4cda220e81d19da48();
            if (precision.anon() > 0)
            {
                precision = point.__n6e0500e4cda220e81d19da48();
                precisionText = precision.anop();
            }
        }
        values.gkz(layer.irx(), precisionText);
        values.gkz(layer.ish(), point.__nb6cdce89ce2334f4e8cb9913().__n45891fef13cc72ec7cc4b0fa());
        if ((flags & PointFlags.CoordinatesOnly) == 0)
        {
            // Type codes outside -1 to 2 are treated as 0, and only codes 0 and 2 are written.
            // Example: an anoy() of 5 becomes 0 and is written as 0, while 1 and -1 write nothing.
            int typeCode = point.__na819775d1951eddd6e9fb496().anoy();
            if (typeCode < -1 || typeCode > 2)
            {
                typeCode = 0;
            }
            if (typeCode == 0 || typeCode == 2)
            {
                values.gkz(layer.isd(), typeCode.ToString());
            }
        }
        // On an Extended layer, cadastre and zone numbers are written only when above zero, and
        // null otherwise.
        if (layer.irf() == bjx.Extended)
        {
            int cadastreNumber = point.__neb5daaba0a12818c8d1d8c2a().anbq();
            values.gkz(layer.isl(), cadastreNumber > 0 ? cadastreNumber.ToString() : null);
            GZpmzNo zoneNumber = point.__nde01a5f5bfd17c017c2c04d7();
            int zoneValue = zoneNumber.antp();
            values.gkz(layer.isn(), zoneValue > 0 ? zoneValue.ToString() : null);
        }
        return values;
    }
    /// <summary>
    /// Updates the point's row in one layer, matched by record id and owning source id. It needs a
    /// connection, a non-null point that passes __n1af030d643ec4f2c5e9a5653, and a passed
    /// geometry.xwt check. The values come from BuildPointValues with the given flags. On success,
    /// the layer's isp() records the id as Updated.
    /// </summary>
    private bool UpdatePointRecord(PointSource source, vc layer, GPoint point, GDbId databaseId, MessageSink sink, PointFlags flags)
    {
        if (!__nc5a698320c1611baf1db081e())
        {
            return false;
        }
        if (point == null)
        {
            return false;
        }
        if (!point.__n1af030d643ec4f2c5e9a5653())
        {
            return false;
        }
        if (!geometry.xwt(point, source.wuv(), this, sink))
        {
            return false;
        }
        of values = BuildPointValues(layer, point, flags);
        RecordFilter filter = BuildRecordFilter(layer, databaseId, source.wuv());
        new xk(this, GetCurrentProject());
        // lar's result is treated as an affected-row count, and only a count above one is handled
        // as a failure.
        int updated = ((pif() as abt).lar(layer.ird(), values, filter));
        if (updated > 1)
        {
            ErrorReporter.qtn(StringLookup.lih(-1417684118), updated.ToString(), null, null, ErrorReporter.asb.None);
            return false;
        }
        layer.isp().kiz(databaseId, arc.Updated);
        return true;
    }
    /// <summary>
    /// Checks whether a point like this one already exists for the source, and writes a message
    /// when it does. The settings choose the test. Server mode, or both aphr and aphs set, compares
    /// identity and coordinates. aphs alone compares identity, aphr alone compares coordinates, and
    /// neither means no test and false. A query result other than one lookup constant counts as a
    /// duplicate, and that includes null from a failed query.
    /// </summary>
    internal bool ReportDuplicatePoint(PointSource source, vc layer, GPoint point, MessageSink sink)
    {
        hr identity = new hr(source, point.anct(), this, sink);
        string xText = formatter.aagk(point.__nc4ac277b0787fcfcecdc961b());
        string yText = formatter.aagk(point.__nb468d26b48eea767bdea441b());
        // Operator precedence makes this IsServerMode() || (aphr && aphs), so server mode always
        // takes the combined test, whatever the two settings say.
        if (IsServerMode() || AppContext.coc().tee().aphr && AppContext.coc().tee().aphs)
        {
            string query = string.Format(StringLookup.lih(-1417684302),
                layer.ird().xlb(),
                layer.isb().psq(),
                identity.eqe,
                identity.eqa,
                layer.irl().psq(),
                identity.eqf,
                identity.eqb,
                layer.irn().psq(),
                identity.eqg,
                identity.eqc,
                layer.irp().psq(),
                identity.eqd,
                layer.irr().psq(),
                xText,
                layer.irt().psq(),
                yText,
                layer.irz().psq(),
                source.wuv());
            if (QuerySingleValue(query, bw.NoErrors) != StringLookup.lih(-1417692329))
            {
                sink.wni(string.Format(acz.lkw(), sink.wmc().aagk((bnm)point.anct(), FormatStyle.LookupFlag.Full)) + (IsServerMode() ? acz.lkz() : acz.lla()), aep.Default);
                return true;
            }
            return false;
        }
        if (AppContext.coc().tee().aphs)
        {
            string query = string.Format(StringLookup.lih(-1417684438),
                layer.ird().xlb(),
                layer.isb().psq(),
                identity.eqe,
                identity.eqa,
                layer.irl().psq(),
                identity.eqf,
                identity.eqb,
                layer.irn().psq(),
                identity.eqg,
                identity.eqc,
                layer.irp().psq(),
                identity.eqd,
                layer.irz().psq(),
                source.wuv());
            if (QuerySingleValue(query, bw.NoErrors) != StringLookup.lih(-1417692329))
            {
                sink.wni(string.Format(acz.lkw(), sink.wmc().aagk((bnm)point.anct(), FormatStyle.LookupFlag.Full)) + (IsServerMode() ? acz.lkx() : acz.lky()), aep.Default);
                return true;
            }
            return false;
        }
        if (AppContext.coc().tee().aphr)
        {
            string query = string.Format(StringLookup.lih(-1417684605),
                layer.ird().xlb(),
                layer.irr().psq(),
                xText,
                layer.irt().psq(),
                yText,
                layer.irz().psq(),
                source.wuv());
            if (QuerySingleValue(query, bw.NoErrors) != StringLookup.lih(-1417692329))
            {
                sink.wni(string.Format(acz.lkw(), sink.wmc().aagk((bnm)point.anct(), FormatStyle.LookupFlag.Full)) + (IsServerMode() ? acz.lkp() : acz.lkq()), aep.Default);
                return true;
            }
            return false;
        }
        return false;
    }
    /// <summary>
    /// Inserts the point into one layer for the source. It rejects a missing connection, a null or
    /// invalid point, and an id without a usable number: the __n9dd59c150d4a8221a3c188c8 number
    /// when __n9d5acc83385d7d8b2625e49a holds, the cadastre number otherwise. The irz owner column
    /// always gets the source id. A valid databaseId is written into irh; otherwise the new id is
    /// read back after the insert and returned through ref, so the caller can reuse it for a second
    /// layer.
    /// </summary>
    private bool InsertPointRecord(PointSource source, vc layer, GPoint point, ref GDbId databaseId, MessageSink sink)
    {
        if (!__nc5a698320c1611baf1db081e())
        {
            return false;
        }
        if (point == null)
        {
            return false;
        }
        if (!point.__n1af030d643ec4f2c5e9a5653())
        {
            return false;
        }
        if (point.anct().__n9d5acc83385d7d8b2625e49a())
        {
            if (point.anct().__n9dd59c150d4a8221a3c188c8() == 0)
            {
                return false;
            }
        }
        else if ((int)point.anct().__nd883b1b62437d24c5fa81cdb() == 0)
        {
            return false;
        }
        // A type other than the two lookup constants is replaced by the layer's isd() pte() text
        // when that is not blank. If the result then fails anow(), the second constant is used.
        if (point.__na819775d1951eddd6e9fb496() != (GPntType)StringLookup.lih(-1417692329) && point.__na819775d1951eddd6e9fb496() != (GPntType)StringLookup.lih(-1417706612) && layer.isd() != null && !string.IsNullOrWhiteSpace(layer.isd().pte()))
        {
            point.ancx((GPntType)layer.isd().pte());
            GPntType pointType = point.__na819775d1951eddd6e9fb496();
            if (!pointType.anow())
            {
                point.ancx((GPntType)StringLookup.lih(-1417706612));
            }
        }
        of values = BuildPointValues(layer, point, PointFlags.None);
        values.gkz(layer.irz(), (string)source.wuv());
        if (databaseId.aneo())
        {
            values.gkz(layer.irh(), databaseId.anen());
        }
        new xk(this, GetCurrentProject());
        // lat's bool result decides whether the id is resolved and recorded as Inserted in the
        // layer's isp().
        if (((pif() as abt).lat(layer.ird(), values)))
        {
            if (!databaseId.aneo())
            {
                // The id is read back with the project's yhs().aoxo choice, while InsertRecord
                // uses the options' abvz(). TryConnect fills abvz from aoxo when the caller left
                // it empty.
                databaseId = (GDbId)ResolveNameId(GetCurrentProject().yhs().aoxo, layer.ird().xlb());
            }
            layer.isp().kiz(databaseId, arc.Inserted);
            return true;
        }
        return false;
    }
    /// <summary>
    /// In server mode, the geometry service is rebuilt for the current database id. In local mode,
    /// the instance from the constructor or an earlier refresh stays in place.
    /// </summary>
    private void RefreshGeometryService()
    {
        if (IsServerMode())
        {
            geometry = bib.GeometryService.xwq(this, (string)__n338e8e6c7f85481fd3951947());
        }
    }
    /// <summary>
    /// Adds a new point for the source, working on the object returned by
    /// __n7ddff287e2e0248f740d2460(). The checks run in order: connection, pio (only when the
    /// catalog is ready or in server mode), duplicates, server geometry and a usable number; any
    /// failure returns false. The hfc record is inserted first. In local mode, a point with the
    /// anqi side also gets an hfe record under the same id, built from a further copy after anrq().
    /// </summary>
    public bool TryAddPoint(PointSource source, GPoint point, MessageSink sink, out GDbId databaseId)
    {
        databaseId = default(GDbId);
        if (point == null)
        {
            ErrorReporter.qtn(StringLookup.lih(-1417684486));
            return false;
        }
        GPoint copy = point.__n7ddff287e2e0248f740d2460();
        InitializePoint(source, copy, sink);
        // valid collects the geometry and number checks, so both of them run before the method
        // gives up.
        bool valid = true;
        if (!__nc5a698320c1611baf1db081e())
        {
            return false;
        }
        if (IsCatalogReady() || IsServerMode())
        {
            if (!pio(copy, sink))
            {
                return false;
            }
        }
        if (ReportDuplicatePoint(source, GetCurrentProject().yhm().hfc(), copy, sink))
        {
            return false;
        }
        if (IsServerMode() && !geometry.xwt(copy, source.wuv(), this, sink))
        {
            valid = false;
        }
        if (IsCatalogReady() || IsServerMode())
        {
            // An id where __n9d5acc83385d7d8b2625e49a holds and whose number is 0 fails without a
            // message. A cadastral id with number 0 is reported together with that number.
            if (copy.anct().__n9d5acc83385d7d8b2625e49a())
            {
                if (copy.anct().__n9dd59c150d4a8221a3c188c8() == 0)
                {
                    valid = false;
                }
            }
            else if ((int)copy.anct().__nd883b1b62437d24c5fa81cdb() == 0)
            {
                sink.wni(string.Format(acz.lkw(), sink.wmc().aagk((bnm)copy.anct(), FormatStyle.LookupFlag.Full)) + string.Format(acz.lld(), copy.anct().__nd883b1b62437d24c5fa81cdb()), aep.Default);
                valid = false;
            }
        }
        if (!valid)
        {
            return false;
        }
        if (!InsertPointRecord(source, GetCurrentProject().yhm().hfc(), copy, ref databaseId, sink))
        {
            return false;
        }
        // Only local mode writes the hfe record here; in server mode only the hfc record is
        // inserted.
        if (!IsServerMode() && copy.__n431426eb6a9447a519b1286a())
        {
            GPoint extraPoint = copy.__n7ddff287e2e0248f740d2460();
            extraPoint.anrq();
            if (!InsertPointRecord(source, GetCurrentProject().yhm().hfe(), extraPoint, ref databaseId, sink))
            {
                return false;
            }
        }
        return true;
    }
    /// <summary>
    /// The record's copy is prepared with PreparePoint and then added for the source returned by
    /// pij(). The new id is not used further.
    /// </summary>
    public override bool TryAddPointFromRecord(PointRecord record, MessageSink sink)
    {
        GPoint point = record.__n7ddff287e2e0248f740d2460();
        PreparePoint(point, sink);
        GDbId databaseId;
        return TryAddPoint(pij(), point, sink, out databaseId);
    }
    /// <summary>
    /// Runs __ne4c3a8b923ec14cc0114e9ec over the points of dataSource and reports how many it
    /// accepted. dataSource must be non-null and pass anzc(), and in local mode it must also pass
    /// anzt(). The point source is rebuilt from the current record, and the user must confirm. When
    /// anzt() holds, only selected points are visited.
    /// </summary>
    public override bool ExportPointsReport(GDataSource dataSource)
    {
        if (dataSource == null)
        {
            return false;
        }
        if (!dataSource.anzc())
        {
            return false;
        }
        // CreatePointSource may return null, and pik receives whatever it returns.
        pik(CreatePointSource((string)__n338e8e6c7f85481fd3951947()));
        MessageSink sink = new MessageSink();
        sink.wmg(acz.lkm());
        if (!IsServerMode())
        {
            if (!dataSource.anzt())
            {
                AppContext.cpb(LogSeverity.Info, RuleFactory.abph(), null, null, MessageOptions.None);
                return false;
            }
        }
        if (!__nc5a698320c1611baf1db081e())
        {
            return false;
        }
        RefreshGeometryService();
        if (AppContext.cpb(LogSeverity.Info, string.Format(apw.pyc(), dataSource.anzr()), null, null, MessageOptions.YesNo) != sz.Yes)
        {
            return false;
        }
        GDataSourceCursor cursor = new GDataSourceCursor(dataSource, GDataSourceCursor.cgj.All, null);
        if (dataSource.anzt())
        {
            cursor.aoff(GDataSourceCursor.SearchFlags.SkipUnselected);
        }
        up guard = new up();
        try
        {
            agz progress = new agz(apw.pzy(), null);
            try
            {
                progress.__nb9dc7807a004685468c50648(true);
                progress.__n3564a0bb9bed9a90bcba54b3(cursor);
                progress.__nb9f69cfd22af1eb7316c2a21(bmh.bmi.Generic);
                int count = 0;
                while (cursor.aofc())
                {
                    progress.mvu(cursor);
                    // When progress.__nd036a772f47d308c0b685c62() holds, oc.gku(sink) runs and the
                    // loop stops, but the count reached so far is still reported.
                    if (progress.__nd036a772f47d308c0b685c62())
                    {
                        oc.gku(sink);
                        break;
                    }
                    GPoint point = cursor.aofy().__n7ddff287e2e0248f740d2460();
                    if (point == null)
                    {
                        break;
                    }
                    // Only points for which __ne4c3a8b923ec14cc0114e9ec returns true are counted.
                    if (__ne4c3a8b923ec14cc0114e9ec(point, sink))
                    {
                        count++;
                    }
                }
                sink.wni(string.Format(acz.lks(), count), aep.Default);
            }
            finally
            {
                if (progress != null)
                {
                    progress.Dispose();
                }
            }
        }
        finally
        {
            if (guard != null)
            {
                guard.Dispose();
            }
        }
        bgf.xin(sink);
        return true;
    }
    /// <summary>
    /// The condition text comes from a lookup format filled with the layer's table name, its irz
    /// owner column and the id. BuildRecordFilter calls this with the owner id.
    /// </summary>
    internal RecordFilter BuildIdFilter(vc layer, GDbId databaseId)
    {
        RecordFilter filter = new RecordFilter();
        filter.qjx(string.Format(StringLookup.lih(-1417684729),
            layer.ird().xlb(),
            layer.irz().psq(),
            databaseId));
        return filter;
    }
    /// <summary>
    /// The same owner condition without the table name. CanRemovePoint uses it for queries on
    /// linked tables.
    /// </summary>
    internal RecordFilter BuildOwnerFilter(vc layer, GDbId databaseId)
    {
        RecordFilter filter = new RecordFilter();
        filter.qjx(string.Format(StringLookup.lih(-1417707096),
            layer.irz().psq(),
            databaseId));
        return filter;
    }
    /// <summary>
    /// Combines the record-id filter from RecordFilter.qkc with the owner filter through qjz.
    /// Updates, deletes and existence checks therefore touch only rows of this record and this
    /// source.
    /// </summary>
    private RecordFilter BuildRecordFilter(vc layer, GDbId recordId, GDbId ownerId)
    {
        return RecordFilter.qkc(recordId, layer.ird()).qjz(BuildIdFilter(layer, ownerId));
    }
    /// <summary>
    /// A single-value query on the layer table with the combined filter. Any result other than one
    /// lookup constant counts as existing, null included.
    /// </summary>
    private bool RecordExists(vc layer, GDbId recordId, GDbId ownerId)
    {
        RecordFilter filter = BuildRecordFilter(layer, recordId, ownerId);
        return QuerySingleValue(StringLookup.lih(-1417684683) + layer.ird().xlb(), filter, bw.None) != StringLookup.lih(-1417692329);
    }
    /// <summary>
    /// The second-layer type is '0' only when pim(databaseId) holds and the source point's type is
    /// '0'. Every other case sets '2'.
    /// </summary>
    private void ApplyPointType(GPoint sourcePoint, GPoint targetPoint, GDbId databaseId)
    {
        if (pim(databaseId))
        {
            if (sourcePoint.__na819775d1951eddd6e9fb496() == (GPntType)'0')
            {
                targetPoint.ancx((GPntType)'0');
                return;
            }
            targetPoint.ancx((GPntType)'2');
            return;
        }
        targetPoint.ancx((GPntType)'2');
    }
    /// <summary>
    /// Builds the delete command for the layer table and runs it through the filtered
    /// ExecuteCommand, which will not run without a condition.
    /// </summary>
    private bool DeleteRecords(vc layer, GDbId recordId, GDbId ownerId)
    {
        RecordFilter filter = BuildRecordFilter(layer, recordId, ownerId);
        string command = string.Format(StringLookup.lih(-1417684647), layer.ird().xlb());
        return ExecuteCommand(command, filter, bw.None, null);
    }
    /// <summary>
    /// Writes an existing point back for the source. When pim(databaseId) is false, only the
    /// CoordinatesOnly columns of the hfc record are updated. With a ready catalog and an hfe
    /// layer, the second-layer record is then brought in line from a copy after anrq(). A valid
    /// copy updates or inserts after ApplyPointType; an invalid one deletes an existing record
    /// under the condition checked below. Exceptions are shown as a warning, reported silently, and
    /// give false.
    /// </summary>
    private bool SavePoint(PointSource source, GPoint point, GDbId databaseId, MessageSink sink)
    {
        try
        {
            GPoint copy = point.__n7ddff287e2e0248f740d2460();
            InitializePoint(source, copy, sink);
            if (!__nc5a698320c1611baf1db081e())
            {
                return false;
            }
            if (!pio(copy, sink))
            {
                return false;
            }
            bool ownRecord = pim(databaseId);
            PointFlags flags = PointFlags.None;
            if (!ownRecord)
            {
                flags |= PointFlags.CoordinatesOnly;
            }
            if (!UpdatePointRecord(source, GetCurrentProject().yhm().hfc(), copy, databaseId, sink, flags))
            {
                return false;
            }
            if (IsCatalogReady() && GetCurrentProject().yhm().hfe() != null)
            {
                GPoint extraPoint = copy.__n7ddff287e2e0248f740d2460();
                extraPoint.anrq();
                // Existence is checked once, before the branch, because the same answer chooses
                // between update and insert, and between delete and doing nothing.
                bool exists = RecordExists(GetCurrentProject().yhm().hfe(), databaseId, source.wuv());
                if (extraPoint.__n1af030d643ec4f2c5e9a5653())
                {
                    if (exists)
                    {
                        ApplyPointType(copy, extraPoint, databaseId);
                        if (!UpdatePointRecord(source, GetCurrentProject().yhm().hfe(), extraPoint, databaseId, sink, PointFlags.None))
                        {
                            return false;
                        }
                    }
                    else
                    {
                        ApplyPointType(copy, extraPoint, databaseId);
                        if (!InsertPointRecord(source, GetCurrentProject().yhm().hfe(), extraPoint, ref databaseId, sink))
                        {
                            return false;
                        }
                    }
                }
                else if (exists)
                {
                    RecordFilter filter = BuildRecordFilter(GetCurrentProject().yhm().hfe(), databaseId, source.wuv());
                    // The hfe type column is read for this record. A failed query gives null,
                    // which also differs from the constant, so the record is deleted even when it
                    // is not the point's own.
                    string query = string.Format(StringLookup.lih(-1417684669), GetCurrentProject().yhm().hfe().isd().psq(), GetCurrentProject().yhm().hfe().ird().xlb());
                    string typeValue = QuerySingleValue(query, filter, bw.None);
                    if (ownRecord || typeValue != StringLookup.lih(-1417692329))
                    {
                        if (!DeleteRecords(GetCurrentProject().yhm().hfe(), databaseId, source.wuv()))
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
            AppContext.cpb(LogSeverity.Warning, RuleFactory.abiz(), null, ex, MessageOptions.None);
            ErrorReporter.qtn(StringLookup.lih(-1417684631), this, ex, ErrorReporter.asb.Silent);
            return false;
        }
    }
    /// <summary>
    /// Builds a point source for a database id. A blank id is reported and gives null, and so does
    /// an id whose hfi() record cannot be loaded. The source's own id is set from the current
    /// database id and its record from databaseId. Its cadastre and zone numbers are parsed with
    /// yv.kfo from the record cells of the aql.qdp and aql.qdq columns.
    /// </summary>
    private PointSource CreatePointSource(string databaseId)
    {
        if (string.IsNullOrWhiteSpace(databaseId))
        {
            ErrorReporter.qtn(StringLookup.lih(-1417684854));
            return null;
        }
        PointSource source = new PointSource();
        source.wuw(__n338e8e6c7f85481fd3951947());
        source.wuy(LoadRecord((GDbId)databaseId));
        if (source.wux() == null)
        {
            ErrorReporter.qtn(StringLookup.lih(-1417684819));
            return null;
        }
        int cadastreIndex = GetCurrentProject().yhm().hfi().xlr(aql.qdp);
        source.wva(new GCadastreNo(yv.kfo(source.wux()[cadastreIndex].mcn())));
        int zoneIndex = GetCurrentProject().yhm().hfi().xlr(aql.qdq);
        source.wvc(new GZpmzNo(yv.kfo(source.wux()[zoneIndex].mcn())));
        return source;
    }
    /// <summary>
    /// Saves changed points from dataSource back to the database. The data source must carry a
    /// valid anyd() source, whose record is reloaded first. A cursor visits the points, only the
    /// selected ones when any are selected. Each point passing __n245075252a3d5a127bdde70c and
    /// andp() is prepared, skipped if it lacks a usable number, and saved with its own database id.
    /// aoch() runs after the commit and the summary.
    /// </summary>
    public override bool ImportPoints(GDataSource dataSource)
    {
        if (dataSource == null)
        {
            return false;
        }
        if (dataSource.anyd() == null)
        {
            ErrorReporter.qtn(StringLookup.lih(-1417684792));
            return false;
        }
        if (!dataSource.anyd().__ne413bee56e4462f1ef361c18())
        {
            ErrorReporter.qtn(StringLookup.lih(-1417684965));
            return false;
        }
        // The point source comes from anyd(), and its record is reloaded from the database by the
        // source's own id before any point is saved.
        PointSource source = dataSource.anyd().__n8b20821ef99a49091e3bc46a();
        source.wuy(LoadRecord(dataSource.anyd().__n8b20821ef99a49091e3bc46a().wuv()));
        int savedCount = 0;
        if (IsServerMode())
        {
            RefreshGeometryService();
        }
        MessageSink sink = new MessageSink();
        ue.iac(sink);
        sink.wmg(acz.ljb());
        GDataSourceCursor cursor = new GDataSourceCursor(dataSource, GDataSourceCursor.cgj.All, null);
        // Selected-only mode applies when __n16a0a435e1d638c7cfd9e95c() is above zero.
        if (dataSource.__n16a0a435e1d638c7cfd9e95c() > 0)
        {
            cursor.aoff(GDataSourceCursor.SearchFlags.SkipUnselected);
        }
        mg changes = cursor.aoel().aoam(null);
        try
        {
            while (cursor.aofc())
            {
                GPoint point = cursor.aofy().__n7ddff287e2e0248f740d2460();
                if (point == null)
                {
                    // A null point aborts the whole import with false. The changes made so far are
                    // disposed without __nb187840e8f5b5842fd75f7e5 being called.
                    ErrorReporter.qtn(StringLookup.lih(-1417684952), cursor, null, ErrorReporter.asb.None);
                    return false;
                }
                if (point.__n245075252a3d5a127bdde70c() && point.andp())
                {
                    PreparePoint(point, sink);
                    // When anyd() is a beb, the id is rebuilt with the resolved cadastre number,
                    // the same rebuild InitializePoint performs.
                    if (dataSource.anyd() is beb)
                    {
                        point.ancu(new GPntId(point.anct(), ResolveCadastreNumber(source, point.anct(), sink)));
                    }
                    // Points without a usable number are skipped. Where
                    // __n9d5acc83385d7d8b2625e49a holds, a positive __n9dd59c150d4a8221a3c188c8 is
                    // needed; otherwise a nonzero cadastre number.
                    if (point.anct().__n9d5acc83385d7d8b2625e49a())
                    {
                        if (point.anct().__n9dd59c150d4a8221a3c188c8() <= 0)
                        {
                            continue;
                        }
                    }
                    else if ((int)point.anct().__nd883b1b62437d24c5fa81cdb() == 0)
                    {
                        continue;
                    }
                    // A saved point gets andq(false) and is written back into the data source
                    // through the cursor with all fields; only these points are counted.
                    if (SavePoint(source, point, point.__nb435a5f92d7ecf11a80885b9(), sink))
                    {
                        point.andq(false);
                        cursor.aofu(point, changes, GDataSource.cgd.Default, GDataSource.cgh.All);
                        savedCount++;
                    }
                }
            }
            changes.__nb187840e8f5b5842fd75f7e5();
        }
        finally
        {
            if (changes != null)
                changes.Dispose();
        }
        string summary = string.Format(acz.ljc(), savedCount);
        sink.wni(summary, aep.Default);
        bgf.xin(sink);
        dataSource.aoch();
        return true;
    }
    /// <summary>
    /// A record may be removed only when pim(databaseId) holds and no table linked from the hfc
    /// layer table through xla() still has a row pointing at this id for the same source. Each
    /// link's table and column feed RecordFilter.qkb, which is narrowed by the owner filter. A
    /// result other than one lookup constant, null included, blocks removal with a message naming
    /// the point.
    /// </summary>
    private bool CanRemovePoint(PointSource source, GDbId databaseId, bnm pointId, MessageSink sink)
    {
        if (!pim(databaseId))
        {
            sink.wni(acz.ljg(), sink.wmc().aagk(pointId, FormatStyle.LookupFlag.Full));
            return false;
        }
        // Links are checked in turn, and the first one that still refers to the id stops the
        // removal.
        foreach (beh link in GetCurrentProject().yhm().hfc().ird().xla())
        {
            RecordFilter filter = RecordFilter.qkb(link.wnv(), link.wnx(), (string)databaseId).qjz(BuildOwnerFilter(GetCurrentProject().yhm().hfc(), source.wuv()));
            if (QuerySingleValue(StringLookup.lih(-1417684683) + link.wnv(), filter, bw.None) != StringLookup.lih(-1417692329))
            {
                sink.wni(acz.ljh(), sink.wmc().aagk(pointId, FormatStyle.LookupFlag.Full));
                return false;
            }
        }
        return true;
    }
    /// <summary>
    /// When the catalog is ready and hfe exists, the hfe record is deleted before the hfc record. A
    /// failed first delete returns false and leaves the hfc record in place.
    /// </summary>
    private bool RemovePointRecords(PointSource source, GDbId databaseId, MessageSink sink)
    {
        if (!__nc5a698320c1611baf1db081e())
        {
            return false;
        }
        if (IsCatalogReady() && GetCurrentProject().yhm().hfe() != null)
        {
            if (!DeleteRecords(GetCurrentProject().yhm().hfe(), databaseId, source.wuv()))
            {
                return false;
            }
        }
        if (!DeleteRecords(GetCurrentProject().yhm().hfc(), databaseId, source.wuv()))
        {
            return false;
        }
        return true;
    }
    /// <summary>
    /// Removes database records for points that are no longer in dataSource. The entries filled by
    /// PopulateDataSource are matched by database id, with a fresh full cursor scan for each entry,
    /// so n entries against m records take up to n times m comparisons. Example: entries for ids 1,
    /// 2 and 3 against records with ids 1 and 3 leave id 2, which is deleted if CanRemovePoint
    /// allows. A failed delete stops the run with false.
    /// </summary>
    public override bool SyncMissingRecords(GDataSource dataSource)
    {
        if (dataSource == null)
        {
            return false;
        }
        if (dataSource.anyd() == null)
        {
            ErrorReporter.qtn(StringLookup.lih(-1417684925));
            return false;
        }
        if (!dataSource.anyd().__ne413bee56e4462f1ef361c18())
        {
            ErrorReporter.qtn(StringLookup.lih(-1417683056));
            return false;
        }
        PointSource source = dataSource.anyd().__n8b20821ef99a49091e3bc46a();
        MessageSink sink = new MessageSink();
        ue.iac(sink);
        sink.wmg(acz.ljd());
        int removedCount = 0;
        foreach (bsd entry in dataSource.anyd().__n19ab60ec2e960e52cd1fd346())
        {
            bool found = false;
            // The cursor is created without SkipUnselected, so unselected records also count as
            // present.
            GDataSourceCursor cursor = new GDataSourceCursor(dataSource, GDataSourceCursor.cgj.All, null);
            while (cursor.aofc())
            {
                if (cursor.aoek().__nb435a5f92d7ecf11a80885b9() == entry.aaph())
                {
                    found = true;
                    break;
                }
            }
            if (!found && CanRemovePoint(source, entry.aaph(), entry.aapf(), sink))
            {
                if (!RemovePointRecords(source, entry.aaph(), sink))
                {
                    return false;
                }
                removedCount++;
                // The removal is recorded in the hfc layer's isp() under the entry's id.
                GetCurrentProject().yhm().hfc().isp().kiz(entry.aaph(), arc.Removed);
            }
        }
        sink.wni(string.Format(acz.lje(), removedCount), aep.Default);
        bgf.xin(sink);
        return true;
    }
    /// <summary>
    /// Cadastral ids match on four table-qualified columns. The name column equals eqd. The zone,
    /// cadastre and number columns are each followed directly by a pair of fields from identity,
    /// with lookup joiners between the parts and no operator added here. Other ids match only on
    /// the name column, against the formatted full id.
    /// </summary>
    private RecordFilter BuildIdentityFilter(PointSource source, PointRecord record, CatalogTable table, MessageSink sink)
    {
        RecordFilter filter = new RecordFilter();
        StringBuilder condition = new StringBuilder();
        if (record.__n48faf30d6ee8e58003147212().__n39af6547e1557bdcf5c676c8() == GPntId.cfq.Cadastral)
        {
            hr identity = new hr(source, record.__n48faf30d6ee8e58003147212(), this, sink);
            apl nameColumn = table.xls(boc.zkz);
            apl zoneColumn = table.xls(boc.zkx);
            apl cadastreColumn = table.xls(boc.zlf);
            apl numberColumn = table.xls(boc.zky);
            condition.Append(table.xlb()).Append('.').Append(nameColumn.psq()).Append('=').Append(identity.eqd);
            condition.Append(StringLookup.lih(-1417682977)).Append(table.xlb()).Append('.').Append(zoneColumn.psq()).Append(identity.eqf).Append(identity.eqb);
            condition.Append(StringLookup.lih(-1417682977)).Append(table.xlb()).Append('.').Append(cadastreColumn.psq()).Append(identity.eqe).Append(identity.eqa);
            condition.Append(StringLookup.lih(-1417682977)).Append(table.xlb()).Append('.').Append(numberColumn.psq()).Append(identity.eqg).Append(identity.eqc);
        }
        else
        {
            apl nameColumn = table.xls(boc.zkz);
            condition.Append(nameColumn.psq()).Append('=').Append(formatter.aagk(record.__n48faf30d6ee8e58003147212(), FormatStyle.LookupFlag.Full));
        }
        filter.qjx(condition.ToString());
        return filter;
    }
    /// <summary>
    /// Matches stored points whose x and y lie within the aphv tolerance of the record's position.
    /// The __n3512c4b470f7c6f6a143b769 position is used with UseSecondary, and
    /// __na25291f23d478714c87c0e86 otherwise. An invalid position returns null, and UpdatePoints
    /// then skips the point. Example: x 1000.00 with tolerance 0.05 gives bounds 999.95 and
    /// 1000.05, each rendered through formatter as an x coordinate.
    /// </summary>
    private RecordFilter BuildCoordinateFilter(PointRecord record, CatalogTable table, CompareFlags flags)
    {
        RecordFilter filter = new RecordFilter();
        StringBuilder condition = new StringBuilder();
        tc position;
        if ((flags & CompareFlags.UseSecondary) != 0)
        {
            position = record.__n3512c4b470f7c6f6a143b769();
        }
        else
        {
            position = record.__na25291f23d478714c87c0e86();
        }
        if (!position.__n1af030d643ec4f2c5e9a5653())
        {
            return null;
        }
        apl xColumn = table.xls(boc.zla);
        apl yColumn = table.xls(boc.zlb);
        double tolerance = AppContext.coc().tee().aphv;
        condition.Append('(').Append(table.xlb()).Append('.').Append(xColumn.psq()).Append(StringLookup.lih(-1417682989)).Append(formatter.aagk(new GCoordinate(GCoordinate.CoordinateType.TypeX, (double)position.__nc4ac277b0787fcfcecdc961b() - tolerance))).Append(StringLookup.lih(-1417682977)).Append(formatter.aagk(new GCoordinate(GCoordinate.CoordinateType.TypeX, (double)position.__nc4ac277b0787fcfcecdc961b() + tolerance))).Append(')');
        condition.Append(StringLookup.lih(-1417683005)).Append(table.xlb()).Append('.').Append(yColumn.psq()).Append(StringLookup.lih(-1417682989)).Append(formatter.aagk(new GCoordinate(GCoordinate.CoordinateType.TypeY, (double)position.__nb468d26b48eea767bdea441b() - tolerance))).Append(StringLookup.lih(-1417682977)).Append(formatter.aagk(new GCoordinate(GCoordinate.CoordinateType.TypeY, (double)position.__nb468d26b48eea767bdea441b() + tolerance))).Append(')');
        filter.qjx(condition.ToString());
        return filter;
    }
    /// <summary>
    /// Collects one message per differing attribute between point and stored, and returns whether
    /// any differed. Most attribute checks run only where the hfc layer has the matching column.
    /// anqg and anqi coordinates are compared through brl.aalz with 0.005. The last check applies
    /// to a stored type of '2': it recomputes the expected cadastre number, 0 for ids where
    /// __n9d5acc83385d7d8b2625e49a holds, and compares it with the stored one.
    /// </summary>
    public bool DescribeDifferences(PointSource source, GPoint point, GPoint stored, CompareFlags flags, out string details, MessageSink sink)
    {
        string text = string.Empty;
        bool differs = false;
        if (!GPntId.anno((bnm)stored.anct(), (bnm)point.anct()))
        {
            text += string.Format(acz.ljq(),
                sink.wmc().aagk((bnm)stored.anct(), FormatStyle.LookupFlag.Full),
                sink.wmc().aagk((bnm)point.anct(), FormatStyle.LookupFlag.Full));
            differs = true;
        }
        if (point.__naf8ab767d4460aab3713fbe0() && stored.__naf8ab767d4460aab3713fbe0())
        {
            if (!brl.aalz((double)point.anqg().__nc4ac277b0787fcfcecdc961b(), (double)stored.anqg().__nc4ac277b0787fcfcecdc961b(), 0.005) || !brl.aalz((double)point.anqg().__nb468d26b48eea767bdea441b(), (double)stored.anqg().__nb468d26b48eea767bdea441b(), 0.005))
            {
                text += string.Format(acz.ljr());
                differs = true;
            }
        }
        if (GetCurrentProject().yhm().hfc().irx() != null && stored.__n6e0500e4cda220e81d19da48() != point.__n6e0500e4cda220e81d19da48())
        {
            text += string.Format(acz.ljs(),
                sink.wmc().aagk(stored.__n6e0500e4cda220e81d19da48()),
                sink.wmc().aagk(point.__n6e0500e4cda220e81d19da48()));
            differs = true;
        }
        if (GetCurrentProject().yhm().hfc().isd() != null && stored.__na819775d1951eddd6e9fb496() != point.__na819775d1951eddd6e9fb496())
        {
            text += string.Format(acz.ljw(),
                sink.wmc().aagk(stored.__na819775d1951eddd6e9fb496()),
                sink.wmc().aagk(point.__na819775d1951eddd6e9fb496()));
            differs = true;
        }
        if (GetCurrentProject().yhm().hfc().isf() != null && stored.__n880de8c04ca9cb394fba0011() != point.__n880de8c04ca9cb394fba0011())
        {
            text += string.Format(acz.ljp(),
                sink.wmc().aagk(stored.__n880de8c04ca9cb394fba0011()),
                sink.wmc().aagk(point.__n880de8c04ca9cb394fba0011()));
            differs = true;
        }
        if (GetCurrentProject().yhm().hfc().isj() != null && stored.andl() != point.andl())
        {
            text += string.Format(acz.ljk());
            differs = true;
        }
        // These two checks read the hfe layer's columns, so they run only for points with the anqi
        // side.
        if (point.__n431426eb6a9447a519b1286a())
        {
            if (GetCurrentProject().yhm().hfe().isl() != null && (int)stored.__neb5daaba0a12818c8d1d8c2a() != (int)point.__neb5daaba0a12818c8d1d8c2a())
            {
                text += string.Format(acz.ljm(),
                    sink.wmc().aagk(stored.__neb5daaba0a12818c8d1d8c2a()),
                    sink.wmc().aagk(point.__neb5daaba0a12818c8d1d8c2a()));
                differs = true;
            }
            if (GetCurrentProject().yhm().hfe().isn() != null && (int)stored.__nde01a5f5bfd17c017c2c04d7() != (int)point.__nde01a5f5bfd17c017c2c04d7())
            {
                text += string.Format(acz.ljx(),
                    sink.wmc().aagk(stored.__nde01a5f5bfd17c017c2c04d7()),
                    sink.wmc().aagk(point.__nde01a5f5bfd17c017c2c04d7()));
                differs = true;
            }
        }
        if (IsCatalogReady())
        {
            // When the anqi side is present on only one of the two points, the message chosen is
            // swapped by WriteToDatabase.
            if (point.__n431426eb6a9447a519b1286a() && !stored.__n431426eb6a9447a519b1286a())
            {
                if ((flags & CompareFlags.WriteToDatabase) != 0)
                {
                    text += string.Format(acz.lke());
                }
                else
                {
                    text += string.Format(acz.lkf());
                }
                differs = true;
            }
            if (!point.__n431426eb6a9447a519b1286a() && stored.__n431426eb6a9447a519b1286a())
            {
                if ((flags & CompareFlags.WriteToDatabase) != 0)
                {
                    text += string.Format(acz.lkf());
                }
                else
                {
                    text += string.Format(acz.lke());
                }
                differs = true;
            }
            if (point.__n431426eb6a9447a519b1286a() && stored.__n431426eb6a9447a519b1286a())
            {
                if (!brl.aalz((double)point.anqi().__nc4ac277b0787fcfcecdc961b(), (double)stored.anqi().__nc4ac277b0787fcfcecdc961b(), 0.005) || !brl.aalz((double)point.anqi().__nb468d26b48eea767bdea441b(), (double)stored.anqi().__nb468d26b48eea767bdea441b(), 0.005))
                {
                    text += string.Format(acz.ljv());
                    differs = true;
                }
                if (stored.anqi().__n6e0500e4cda220e81d19da48() != point.anqi().__n6e0500e4cda220e81d19da48())
                {
                    text += string.Format(acz.ljt(),
                        sink.wmc().aagk(stored.anqi().__n6e0500e4cda220e81d19da48()),
                        sink.wmc().aagk(point.anqi().__n6e0500e4cda220e81d19da48()));
                    differs = true;
                }
            }
        }
        if (GetCurrentProject().yhm().hfc().ish() != null && stored.__nb6cdce89ce2334f4e8cb9913() != point.__nb6cdce89ce2334f4e8cb9913())
        {
            text += string.Format(acz.ljn(),
                sink.wmc().aagk((ji)stored.__nb6cdce89ce2334f4e8cb9913()),
                sink.wmc().aagk((ji)point.__nb6cdce89ce2334f4e8cb9913()));
            differs = true;
        }
        if (GetCurrentProject().yhm().hfc().isb() != null && stored.__na819775d1951eddd6e9fb496() == (GPntType)'2')
        {
            GCadastreNo expected = ResolveCadastreNumber(source, point.anct(), sink);
            if (point.anct().__n9d5acc83385d7d8b2625e49a())
            {
                expected = (GCadastreNo)0;
            }
            if ((int)stored.anct().__nd883b1b62437d24c5fa81cdb() != (int)expected)
            {
                text += string.Format(acz.ljl(),
                    sink.wmc().aagk(stored.anct().__nd883b1b62437d24c5fa81cdb()),
                    sink.wmc().aagk(expected));
                differs = true;
            }
        }
        details = text;
        return differs;
    }
    /// <summary>
    /// Compares each point of dataSource with database records, sorts it into unchanged, changed,
    /// missing or ambiguous, and ends with a summary table. With MatchById, BuildIdentityFilter
    /// finds the matches; otherwise BuildCoordinateFilter does, on the table chosen by
    /// UseSecondary. The beb source's filter narrows either one when it exists. A single differing
    /// match is then handled according to the flags.
    /// </summary>
    public bool UpdatePoints(GDataSource dataSource, CompareFlags flags)
    {
        if (!__nc5a698320c1611baf1db081e())
        {
            return false;
        }
        string details;
        GPoint point, match;
        MessageSink sink = new MessageSink(acz.lji());
        GDataSourceCursor cursor;
        PointSource source = pij();
        RefreshGeometryService();
        mg changes;
        RecordFilter filter;
        bool differs;
        CatalogTable mainTable = GetCurrentProject().yhm().hfj();
        RecordFilter baseFilter = null;
        CatalogTable extraTable = GetCurrentProject().yhm().hfk();
        beb databaseSource = dataSource.anyd() as beb;
        if (databaseSource != null)
        {
            baseFilter = databaseSource.wkk() as RecordFilter;
        }
        bsq query = CreateQuery(this, dataSource.anxl(), __n338e8e6c7f85481fd3951947(), mainTable, extraTable, null, null) as bsq;
        cursor = new GDataSourceCursor(dataSource, GDataSourceCursor.cgj.All, null);
        if (dataSource.anzt())
        {
            cursor.aoff(GDataSourceCursor.SearchFlags.SkipUnselected);
        }
        int missingCount = 0;
        int ambiguousCount = 0;
        int changedCount = 0;
        int processedCount = 0;
        int unchangedCount = 0;
        agz progress = new agz(apw.qab(), null);
        try
        {
            progress.__n3564a0bb9bed9a90bcba54b3(cursor);
            progress.__nb9f69cfd22af1eb7316c2a21(bmh.bmi.Generic);
            changes = cursor.aoel().aoam(null);
            try
            {
                while (cursor.aofc())
                {
                    progress.mvu(cursor);
                    point = cursor.aofy().__n7ddff287e2e0248f740d2460();
                    InitializePoint(source, point, sink);
                    string prefix = string.Format(acz.lka(), sink.wmc().aagk((bnm)point.anct(), FormatStyle.LookupFlag.Full));
                    // Points for which __n39856f9580c6a867f1d16d47() holds are reported and
                    // skipped without counting as processed.
                    if (point.anct().__n39856f9580c6a867f1d16d47())
                    {
                        sink.wni(prefix + acz.lkb(), aep.Default);
                    }
                    else
                    {
                        CatalogTable table;
                        if ((flags & CompareFlags.MatchById) != 0)
                        {
                            filter = BuildIdentityFilter(source, point, mainTable, sink);
                        }
                        else
                        {
                            if ((flags & CompareFlags.UseSecondary) != 0)
                            {
                                table = extraTable;
                            }
                            else
                            {
                                table = mainTable;
                            }
                            filter = BuildCoordinateFilter(point, table, flags);
                            if (filter == null)
                            {
                                // A point whose chosen position is invalid is skipped without a
                                // message and is not counted.
                                continue;
                            }
                        }
                        if (baseFilter != null)
                        {
                            // The same query serves every point: its filter is replaced each time,
                            // and aatq(null) is called before it is reopened.
                            query.aatw(baseFilter.qjz(filter));
                        }
                        else
                        {
                            query.aatw(filter);
                        }
                        query.aatq(null);
                        if (!query.__na0c39a3eaa0a60f49257177a())
                        {
                            return false;
                        }
                        int found = 0;
                        PreparePoint(point, sink);
                        differs = false;
                        details = string.Empty;
                        match = null;
                        while (query.__n8098d1ff50a2b868e8c5e02a(bw.None) != null)
                        {
                            match = pif().__nad0be4be692f69e3d867f529(query);
                            if (match == null)
                            {
                                ErrorReporter.qtn(StringLookup.lih(-1417682956));
                                return false;
                            }
                            // With RequireGeometry, a match is skipped when the point lacks the
                            // anqi side under UseSecondary, or when the match lacks the anqg side
                            // otherwise. Skipped matches do not count toward found.
                            if ((flags & CompareFlags.RequireGeometry) != 0)
                            {
                                if ((flags & CompareFlags.UseSecondary) != 0)
                                {
                                    if (!point.__n431426eb6a9447a519b1286a())
                                    {
                                        continue;
                                    }
                                }
                                else if (!match.__naf8ab767d4460aab3713fbe0())
                                {
                                    continue;
                                }
                            }
                            found++;
                            // Each match overwrites details and differs. With several matches, the
                            // text from the last one stays and the ambiguity note is appended to
                            // it.
                            differs = DescribeDifferences(source, point, match, flags, out details, sink);
                        }
                        // Example: zero matches count as missing, and three matches count as
                        // ambiguous with 3 in the message. Both cases clear differs, so nothing is
                        // saved.
                        if (found < 1)
                        {
                            details += acz.ljz();
                            details += acz.ljj();
                            differs = false;
                            missingCount++;
                        }
                        else if (found > 1)
                        {
                            details += string.Format(acz.ljy(), found);
                            details += acz.ljj();
                            differs = false;
                            ambiguousCount++;
                        }
                        else if (differs)
                        {
                            changedCount++;
                            bool saved = true;
                            // ReportOnly is tested first, so it wins over WriteToDatabase when
                            // both are set and only a note is added.
                            if ((flags & CompareFlags.ReportOnly) != 0)
                            {
                                details += acz.lkd();
                            }
                            else
                            {
                                if ((flags & CompareFlags.WriteToDatabase) != 0)
                                {
                                    saved = SavePoint(source, point, match.__nb435a5f92d7ecf11a80885b9(), sink);
                                }
                                else
                                {
                                    // The match keeps its stored values except for selection,
                                    // andf, andv, the ancw code, ando and andg, which come from
                                    // the point. The match then replaces the point in the data
                                    // source and loses its ChangedAgainstDb attribute.
                                    match.andf(point.__nc9f0331c11fcfb41a326665b());
                                    match.andv(point.__n7c353a6802a5112ad9f31389());
                                    match.IsSelected = point.IsSelected;
                                    match.ancw(point.__n4f507f2f707e03a70f0df2b9());
                                    match.ando(point.andn());
                                    match.andg(point.__n1965bc4b0e216ebe2d8647b3());
                                    saved = cursor.aofu(match, changes, GDataSource.cgd.Default, GDataSource.cgh.None);
                                    cursor.aofp(DataObjectAttributes.ChangedAgainstDb, false);
                                }
                                if (saved)
                                {
                                    details += acz.lkc();
                                }
                                else
                                {
                                    details += acz.ljj();
                                }
                            }
                        }
                        else
                        {
                            unchangedCount++;
                        }
                        if (!string.IsNullOrWhiteSpace(details))
                        {
                            sink.wni(prefix + details, aep.Default);
                        }
                        // processedCount counts every point that reached the matching step,
                        // whatever the outcome.
                        processedCount++;
                    }
                }
                changes.__nb187840e8f5b5842fd75f7e5();
            }
            finally
            {
                if (changes != null)
                {
                    changes.Dispose();
                }
            }
        }
        finally
        {
            if (progress != null)
            {
                progress.Dispose();
            }
        }
        // The summary lists processed, unchanged, changed, missing and ambiguous counts. The
        // changed count includes points whose save failed.
        sink.wng(1);
        vx summary = new vx();
        string countFormat = StringLookup.lih(-1417683138);
        summary.iwa(acz.lkg());
        summary.iwi(acz.lkh(), string.Format(countFormat, processedCount), DataType.Unset, bmz.None);
        summary.iwi(acz.lkj(), string.Format(countFormat, unchangedCount), DataType.Unset, bmz.None);
        summary.iwi(acz.lki(), string.Format(countFormat, changedCount), DataType.Unset, bmz.None);
        summary.iwi(acz.lkl(), string.Format(countFormat, missingCount), DataType.Unset, bmz.None);
        summary.iwi(acz.lkk(), string.Format(countFormat, ambiguousCount), DataType.Unset, bmz.None);
        sink.wne(summary, beo.Default);
        bgf.xin(sink);
        return true;
    }
    /// <summary>
    /// One fixed entry of reportFields. Key names the request parameter, and Value is added under
    /// it either as written or, when Encoded is set, after zd.khx.
    /// </summary>
    internal sealed class ReportField
    {
        public ReportField()
        {
        }
        internal string Key;
        internal bool Encoded;
        internal string Value;
    }

    /// <summary>
    /// Relative location of the project XML, set once in the constructor.
    /// </summary>
    private FilePath catalogPath;
    /// <summary>
    /// Created in the constructor. RefreshGeometryService replaces it in server mode before
    /// imports, exports and comparisons.
    /// </summary>
    private bib.GeometryService geometry;
    /// <summary>
    /// Renders point ids, coordinates and precision as text for query conditions and compared
    /// values.
    /// </summary>
    private bso formatter;
    /// <summary>
    /// Built once by the static constructor and read by BuildRequestParams.
    /// </summary>
    internal static ReportField[] reportFields;
    internal static string defaultTag;
    /// <summary>
    /// CoordinatesOnly makes BuildPointValues leave out identity and attribute columns. SavePoint
    /// sets it when pim is false for the record.
    /// </summary>
    [Serializable]
    public enum PointFlags
    {
        None = 0,
        CoordinatesOnly = 1
    }
    /// <summary>
    /// Outcome of TryConnect. Only Connected and CatalogMissing lead to further steps in
    /// ShowConnectionDialog.
    /// </summary>
    [Serializable]
    public enum ConnectResult
    {
        Connected = 1,
        Failed = 2,
        Canceled = 3,
        CatalogMissing = 4
    }
    /// <summary>
    /// Bit flags for UpdatePoints and DescribeDifferences that may be combined. WriteToDatabase
    /// also decides which presence message DescribeDifferences chooses.
    /// </summary>
    [Flags]
    [Serializable]
    public enum CompareFlags
    {
        WriteToDatabase = 0x0001,
        MatchById = 0x0004,
        RequireGeometry = 0x0008,
        UseSecondary = 0x0010,
        ReportOnly = 0x0020
    }
    /// <summary>
    /// Result of the catalog checks. GetCatalogState returns Ready, Outdated or Missing, and Failed
    /// comes only from the upgrade call in CheckCatalogState.
    /// </summary>
    [Serializable]
    private enum CatalogState
    {
        Ready = 1,
        Failed = 2,
        Outdated = 3,
        Missing = 4
    }
}
