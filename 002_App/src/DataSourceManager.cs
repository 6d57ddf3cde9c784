/*
 * Keeps the list of open data sources and the current one, and runs the opening, creating,
 * importing, searching, storing, saving and closing of those sources. Opening starts at
 * GetOrCreateDataSource, which reuses a listed source with the same path or falls through to
 * CreateDataSourceFromRequest. That method picks a format from the request, the defaults, the
 * extension or a prompt. It then either imports the file or builds and loads a source through
 * OpenAndLoad, OpenDataSource and CreateDataSource, which registers it in the list. Point searches
 * use the current source unless the settings ask for every coordinate source; stores go to a given
 * source or the current one, prompting for a source when none is set. The format last chosen in
 * the prompt lives in a static ArchiveState that all instances share.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using App.Views;
using Zalsatra.Core.BaseTypes;
using Zalsatra.Core.Data.DataSource;
using Zalsatra.Core.Io;

public sealed partial class DataSourceManager
{
    /// <summary>
    /// 開いている全データソース
    /// </summary>
    private readonly List<GDataSource> m_GDataSource_List = new List<GDataSource>();

    /// <summary>
    /// 現在のデータソース
    /// </summary>
    private GDataSource m_GActiveCoordDtatSource;

    /// <summary>
    /// 形式選択ダイアログで最後に選ばれた形式
    /// </summary>
    private static ArchiveState s_archiveState = new ArchiveState();

    /// <summary>
    /// 開いている全データソースを取得する
    /// </summary>
    public List<GDataSource> GetDataSources()
    {
        // Returns the list object itself, not a copy, so any caller that adds or removes entries
        // changes what every other method here sees, including the search order and the close
        // order.
        return m_GDataSource_List;
    }

    /// <summary>
    /// 現在のデータソースを取得する
    /// </summary>
    public GDataSource GetCurrentDataSource()
    {
        // May be null before any source is chosen or after the current one is closed;
        // FeedMeasurement, StoreCoordinate and CreateDataSourceFromRequest check for that.
        return m_GActiveCoordDtatSource;
    }

    /// <summary>
    /// 現在のデータソースを設定し、変更を通知する
    /// </summary>
    public void SetCurrentDataSource(GDataSource l)
    {
        // The field is set before the status text and the notification, so handlers of
        // ActiveDataSourceChanged that call GetCurrentDataSource already see the new source.
        m_GActiveCoordDtatSource = l;
        // With null the status text uses a fixed looked-up text instead of a display name, which
        // is the case when CloseDataSource clears the current source.
        string m = string.Format(LocalizedStrings3.GetText37(), (m_GActiveCoordDtatSource == null) ? CacheDecoder.LookupString(1405709008) : m_GActiveCoordDtatSource.GetDisplayName());
        AppHost.GetReportWriter().ReportText(StatusTypes.StatusKind.Generic, m);
        // There is no check against the previous value, so the notification is raised even when
        // the same source is set again; subscribers receive the new source, or null, as the
        // argument.
        EventBus.Raise(NotificationKind.ActiveDataSourceChanged, l);
    }

    /// <summary>
    /// 指定したパスのデータソースを取得する
    /// </summary>
    /// <returns>見つからなければ null</returns>
    public GDataSource FindDataSource(GPathName pname)
    {
        // Compares paths with the path type's == operator and returns the first listed match in
        // list order, or null when none matches.
        return GetDataSources().Find(d => d.GetPath() == pname);
    }

    /// <summary>
    /// 指定したパスのデータソースを現在のデータソースにする
    /// </summary>
    public void ActivateDataSource(GPathName pname)
    {
        // Does nothing when no listed source has that path, so neither the current source nor the
        // notification changes.
        GDataSource target = FindDataSource(pname);
        if (target != null)
        {
            SetCurrentDataSource(target);
        }
    }

    /// <summary>
    /// データソースから要求に合う点を探す
    /// </summary>
    public bool FeedMeasurement(DataRequest request)
    {
        // With the search-all setting every listed source is visited in list order; otherwise only
        // the current source is asked, and nothing is asked when there is none.
        if (AppHost.GetUserSettings().GetDataSettings().SearchAllSources)
        {
            foreach (GDataSource l in GetDataSources())
            {
                // Only coordinate sources are searched, but the result checks below still run
                // after each source of another type.
                if (l.GetContentsType() == GDataSource.DataContentsTypes.Coords)
                {
                    l.FindMatches(request);
                }
                // With FirstMatch the loop ends after the first source that leaves one or more
                // results, so later sources are never asked.
                if (request.GetResultCount() > 0 && (request.GetFlags() & DrawFlags.FirstMatch) != 0)
                {
                    break;
                }
                // With RequireUnique, two or more results gathered so far end the search with
                // false at once, even though the request still holds those results.
                if (request.GetResultCount() > 1 && (request.GetFlags() & DrawFlags.RequireUnique) != 0)
                {
                    return false;
                }
            }
        }
        else if (GetCurrentDataSource() != null)
        {
            GetCurrentDataSource().FindMatches(request);
        }
        // The result is the request's own found state, so the caller can read the same answer back
        // from the request.
        return request.IsFound();
    }

    /// <summary>
    /// 指定した点を探し、候補が複数あって一致しなければ選択ダイアログを表示する
    /// </summary>
    /// <returns>見つからないかキャンセルされたら null</returns>
    public IFullPointRecord FindPoint(IKeyedItem item, KeyBinding2 cancel, DrawFlags flags)
    {
        // The request is keyed by the item and carries the caller's flags, which steer both
        // FeedMeasurement and the choices below.
        DataRequest request = new DataRequest();
        request.SetKey(item);
        request.SetFlags(flags);
        FeedMeasurement(request);
        if (!request.IsFound())
        {
            // Only with ReportNotFound is the user warned, with the item formatted in short form;
            // the result is null either way.
            if ((flags & DrawFlags.ReportNotFound) != 0)
            {
                string text = GeometryFactory.GetFormatter().Format(item, ValueFormatter.FormatOptions.Short);
                AppHost.ShowErrorMessage(LogLevel3.Warning, LocalizedStrings.ResourceString166(), text, null, MessageOptions.None);
            }
            return null;
        }
        // Several results with RequireUnique give null without a dialog; FeedMeasurement may
        // already have stopped the search at the second hit.
        if (request.GetResultCount() > 1 && (flags & DrawFlags.RequireUnique) != 0)
        {
            return null;
        }
        // A single result is returned directly, with no comparison and no dialog.
        if (request.GetResultCount() == 1)
        {
            return request.GetResults()[0].GetFullRecord().GetTypedItem();
        }
        // Results count as one point when every candidate's A and B are approximately equal to the
        // first result's, and C is absent in both or approximately equal. Example: three results
        // with equal A and B and no C return the first one; one differing B opens the picker.
        bool allEqual = true;
        IFullPointRecord first = request.GetResults()[0].GetFullRecord();
        for (int i = 1; i < request.GetResultCount(); i++)
        {
            IFullPointRecord candidate = request.GetResults()[i].GetFullRecord();
            if (!candidate.GetCoordinateA().IsApproximatelyEqual(first.GetCoordinateA()))
            {
                allEqual = false;
                break;
            }
            if (!candidate.GetCoordinateB().IsApproximatelyEqual(first.GetCoordinateB()))
            {
                allEqual = false;
                break;
            }
            // One record having C and the other not counts as different even when A and B agree.
            if (first.HasCoordinateC() != candidate.HasCoordinateC())
            {
                allEqual = false;
                break;
            }
            if (first.HasCoordinateC() && candidate.HasCoordinateC())
            {
                if (!first.GetCoordinateC().IsApproximatelyEqual(candidate.GetCoordinateC()))
                {
                    allEqual = false;
                    break;
                }
            }
        }
        GPoint point;
        if (allEqual)
        {
            point = first.GetTypedItem();
        }
        else
        {
            // Differing candidates go to the picker, which is given the whole request so the user
            // chooses among all results.
            PointPickerDialog dialog = new PointPickerDialog();
            dialog.SetDataSource(request);
            if (dialog.ShowDialog() == true)
            {
                point = dialog.GetSelectedPoint();
            }
            else
            {
                // On cancel the given binding is enabled so the caller can see the cancel through
                // IsEnabled; a null binding is skipped and only null reports the cancel.
                if (cancel != null)
                {
                    cancel.SetEnabled(true);
                }
                return null;
            }
        }
        return point;
    }

    /// <summary>
    /// 指定した点の座標を取得する
    /// </summary>
    /// <returns>見つからなければ null</returns>
    public GPoint ResolvePoint(IKeyedItem item, KeyBinding2 cancel, DrawFlags flags)
    {
        // Passes every argument straight on, so the same warning, uniqueness rule and picker
        // dialog apply, then takes the typed item of the record.
        IFullPointRecord record = FindPoint(item, cancel, flags);
        if (record != null)
        {
            return record.GetTypedItem();
        }
        return null;
    }

    /// <summary>
    /// データソースを選択するダイアログを表示し、選択されたものを現在のデータソースにする
    /// </summary>
    /// <returns>現在のデータソース</returns>
    public GDataSource SelectDataSource()
    {
        // The current source changes only when the dialog returns true; otherwise the previous
        // current source, which may be null, is returned.
        App.Views.DataSourceSelectionDialog dialog = new App.Views.DataSourceSelectionDialog();
        if (dialog.ShowDialog() == true)
        {
            // Going through SetCurrentDataSource means the status text and the change notification
            // follow the selection.
            SetCurrentDataSource(dialog.GetSelectedSource());
        }
        return GetCurrentDataSource();
    }

    /// <summary>
    /// 座標をデータソースに登録する
    /// </summary>
    public bool StoreCoordinateInSource(GPoint point, GDataSource source, GDataSource.SourceKind kind, CoordinateContext context, ElementHost host, KeyBinding2 cancel, IScope scope)
    {
        // A null point is logged and refused before any defaults, binding or context are touched.
        if (point == null)
        {
            Logger.Log(CacheDecoder.LookupString(1405694766));
            return false;
        }
        // A binding is always passed down, so MergePoint and the context never receive null.
        if (cancel == null)
        {
            cancel = new KeyBinding2();
        }
        // Defaults are filled on the caller's point even when the source turns out not to be
        // cacheable and nothing is stored.
        GeometryValidator.EnsurePointDefaults(point);
        bool stored = false;
        // Only a CacheableSource can take a point; any other source leaves stored false and the
        // method returns false.
        if (source is CacheableSource)
        {
            // The context is chosen in order: the given one, then the host's, then a new one built
            // from the host and the binding; host may be null at this point.
            if (context == null)
            {
                context = host?.GetContext();
            }
            if (context == null)
            {
                context = new CoordinateContext(host, cancel);
            }
            // An interactive context adds the Interactive bit to kind, so the Manual kind passed
            // by StoreCoordinate becomes Manual plus Interactive.
            if (context.IsInteractive())
            {
                kind |= GDataSource.SourceKind.Interactive;
            }
            stored = ((CacheableSource)source).MergePoint(point, scope, kind, context);
            // A cancel raised during MergePoint turns the result into false, even when the point
            // was written. A binding created locally above starts fresh and is never seen by the
            // caller.
            if (cancel.IsEnabled())
            {
                return false;
            }
        }
        return stored;
    }

    /// <summary>
    /// 座標を現在のデータソースに登録する。無ければ選択させる
    /// </summary>
    public bool StoreCoordinate(GPoint point, CoordinateContext context, ElementHost host, KeyBinding2 cancel, IScope scope)
    {
        // With no current source the user is asked to choose one; if the choice is cancelled the
        // source stays null and the store returns false.
        if (GetCurrentDataSource() == null)
        {
            SelectDataSource();
        }
        if (GetCurrentDataSource() == null)
        {
            return false;
        }
        // Points stored through this overload are tagged Manual.
        return StoreCoordinateInSource(point, GetCurrentDataSource(), GDataSource.SourceKind.Manual, context, host, cancel, scope);
    }

    /// <summary>
    /// 座標を指定したデータソースに登録する。null なら現在のデータソースに登録する
    /// </summary>
    public bool StoreCoordinate(GDataSource source, GPoint point, CoordinateContext context, ElementHost host, KeyBinding2 cancel, IScope scope)
    {
        // A null source falls back to the current-source overload, which may show the selection
        // dialog.
        if (source == null)
        {
            return StoreCoordinate(point, context, host, cancel, scope);
        }
        return StoreCoordinateInSource(point, source, GDataSource.SourceKind.Manual, context, host, cancel, scope);
    }

    /// <summary>
    /// 新しいデータファイルの既定のパス
    /// </summary>
    public static GPathName GetDefaultPath(GDataSource.DataContentsTypes contentsType)
    {
        // The contents type is not used; every call asks PathUtil for a temporary file path again,
        // which GetNewFilePath relies on when it retries a name that already exists.
        return PathUtil.GetTempFilePath();
    }

    /// <summary>
    /// 開いている帳票データソースを取得する
    /// </summary>
    public CursorSource GetReportDataSource()
    {
        // Takes the first listed source with report contents; if that one is not a CursorSource
        // the cast gives null, even when a later source would qualify.
        return GetDataSources().FirstOrDefault(d => d.HasContents(GDataSource.DataContentsTypes.Report)) as CursorSource;
    }

    /// <summary>
    /// 開いているプロジェクトデータソースを取得する
    /// </summary>
    public DataSourceAdapter GetProjectDataSource()
    {
        // Takes the first listed source with project contents; a first match that is not a
        // DataSourceAdapter gives null.
        return GetDataSources().FirstOrDefault(d => d.HasContents(GDataSource.DataContentsTypes.Project)) as DataSourceAdapter;
    }

    /// <summary>
    /// データの種類に対応したデータソースを作成する
    /// </summary>
    /// <returns>作成したデータソース、作れなかったら null</returns>
    public static GDataSource CreateDataSource(DataSourceContext context)
    {
        // Maps the contents type to a source class: coordinates to CacheableSource; polar,
        // orthogonal and levelling to one measurement class; report, text and project each to a
        // class of their own.
        GDataSource gdatasource = null;
        switch (context.GetContentsType())
        {
            case GDataSource.DataContentsTypes.Coords:
                gdatasource = new CacheableSource();
                break;
            case GDataSource.DataContentsTypes.Polar:
            case GDataSource.DataContentsTypes.Orthogonal:
            case GDataSource.DataContentsTypes.Levelling:
                gdatasource = new GDataSource_MeasData();
                break;
            case GDataSource.DataContentsTypes.Report:
                gdatasource = new CursorSource();
                break;
            case GDataSource.DataContentsTypes.Text:
                gdatasource = new TextDataSource();
                break;
            case GDataSource.DataContentsTypes.Project:
                gdatasource = new DataSourceAdapter();
                break;
            // Graphics databases are refused with a message shown to the user, and unknown types
            // are only logged with their numeric value; both return null before any engine is set.
            case GDataSource.DataContentsTypes.GraphicsDatabase:
                AppHost.ShowErrorMessage(LogLevel3.Error, LocalizedStrings.ResourceString170(), null, null, MessageOptions.None);
                return null;
            default:
                Logger.Log(CacheDecoder.LookupString(1405694726), ((int)context.GetContentsType()).ToString(), null, null, Logger.LogOptions.None);
                return null;
        }
        // A processor supplied in the context is used as is; without one, an engine is created
        // from the contents type and the format.
        if (context.Processor == null)
        {
            gdatasource.SetEngine(ContentFactory.CreateForContents(context.GetContentsType(), context.GetFormat()));
        }
        else
        {
            gdatasource.SetEngine(context.Processor);
        }
        if (gdatasource != null)
        {
            gdatasource.SetContentsType(context.GetContentsType());
        }
        return gdatasource;
    }

    /// <summary>
    /// データソース一覧に登録する
    /// </summary>
    public void RegisterDataSource(GDataSource new_src)
    {
        // A new source for which IsSameOrder holds with a listed one is not added, and no message
        // is given; the list stays as it was.
        if (GetDataSources().Find(match => match.IsSameOrder(new_src)) == null)
        {
            // A source without a specified path is marked unnamed, which later routes saving
            // through the save dialog in TrySaveDataSource.
            if (!GPathCommonBase.IsSpecified(new_src.GetPath()))
            {
                new_src.SetUnnamed(true);
            }
            // Appends at the end, the order in which FeedMeasurement searches and
            // CloseAllDataSources closes.
            GetDataSources().Add(new_src);
        }
    }

    /// <summary>
    /// 確認のうえ帳票データソースを閉じる
    /// </summary>
    /// <returns>帳票データソースがまだ開いていれば true</returns>
    public bool CloseReportDataSource()
    {
        CursorSource report = GetReportDataSource();
        // Closing needs an open report, a Yes answer and CanClose all to agree; a No or a refusal
        // leaves the report open.
        if (report != null && AppHost.ShowErrorMessage(LogLevel3.Warning, MessageResources2.ConfirmCloseReport(), null, null, MessageOptions.YesNo) == DialogResult.Yes && report.CanClose())
        {
            AppHost.GetActiveDocument().CloseSource(report);
        }
        // Read back from the list after the attempt, so true means a report is still open;
        // OpenAndLoad and GetNewFilePath stop on true.
        return GetReportDataSource() != null;
    }

    /// <summary>
    /// 確認のうえプロジェクトデータソースを閉じる
    /// </summary>
    /// <returns>プロジェクトデータソースがまだ開いていれば true</returns>
    public bool CloseProjectDataSource()
    {
        DataSourceAdapter project = GetProjectDataSource();
        // Unlike the report case there is no CanClose check after the Yes answer.
        if (project != null && AppHost.ShowErrorMessage(LogLevel3.Warning, MessageResources2.ConfirmCloseProject(), null, null, MessageOptions.YesNo) == DialogResult.Yes)
        {
            AppHost.GetActiveDocument().CloseSource(project);
        }
        return GetProjectDataSource() != null;
    }

    /// <summary>
    /// データソースを作成して一覧に登録する
    /// </summary>
    public GDataSource OpenDataSource(DataKey key, DataSourceContext context)
    {
        // The file handle is read before context is checked, so key must not be null here.
        FileHandle file = key.GetSourceInfo();
        if (context == null)
        {
            return null;
        }
        // A zero contents type and the three class-level types cannot be opened as sources and are
        // refused with an error that names the file.
        if (context.GetContentsType() == 0 || context.GetContentsType() == GDataSource.DataContentsTypes.MeasClass || context.GetContentsType() == GDataSource.DataContentsTypes.ListClass || context.GetContentsType() == GDataSource.DataContentsTypes.TextClass)
        {
            AppHost.ShowErrorForDocument(LogLevel3.Error, MessageResources2.UnsupportedContents(), file, null, MessageOptions.None);
            return null;
        }
        GDataSource gdatasource = CreateDataSource(context);
        if (gdatasource == null)
        {
            return null;
        }
        // The unnamed flag follows the key at first; OpenAndLoad sets it from the key again after
        // loading.
        gdatasource.SetUnnamed(key.IsUnnamed());
        if (context.GetContentsType() == GDataSource.DataContentsTypes.Project)
        {
            // For a project the file handle is closed here, before other sources may be closed or
            // the new source disposed.
            file.Close();
            // An unnamed project takes the place of any open project by closing that one first.
            if (gdatasource.IsUnnamed())
            {
                DataSourceAdapter project = GetProjectDataSource();
                if (project != null)
                {
                    AppHost.GetActiveDocument().CloseSource(project);
                }
            }
            else if (AppHost.GetRunState() != AppHost.ApplicationMode.Batch && AppHost.GetSelection() != null)
            {
                // A named project outside batch mode, with a selection present, first synchronises
                // the project settings and then needs the selection's approval and the closing of
                // every open source; a failure at either step disposes the new source and returns
                // null.
                DocumentContext documentContext = new DocumentContext();
                documentContext.SetOptions(SettingAttribute.AttributeKind.Project);
                SettingsManager.GetChangeTracker().Synchronize(documentContext);
                if (!AppHost.GetSelection().IsAllowed(null))
                {
                    gdatasource.Dispose();
                    return null;
                }
                if (!AppHost.GetActiveDocument().CloseAllSources())
                {
                    gdatasource.Dispose();
                    return null;
                }
            }
        }
        // The path comes from the file handle, not from the key's path; RegisterDataSource may
        // leave the list as it was, and this new source is returned either way.
        gdatasource.SetPathName(file.GetPathName());
        RegisterDataSource(gdatasource);
        return gdatasource;
    }

    /// <summary>
    /// データソースを作成してファイルを読み込む
    /// </summary>
    private GDataSource OpenAndLoad(DataKey key, DataSourceContext context, AccessorOptions options)
    {
        // Opening a report first offers to close the open report; if a report remains open, the
        // load ends with null.
        if (key?.GetContentsType() == GDataSource.DataContentsTypes.Report && CloseReportDataSource())
        {
            return null;
        }
        FileHandle file = key.GetSourceInfo();
        GDataSource gdatasource = OpenDataSource(key, context);
        if (gdatasource != null)
        {
            // A file opened for reading only gives a frozen source before loading starts.
            if (file.GetAccess() == FileAccess.Read)
            {
                gdatasource.SetFrozen(true);
            }
            // When Execute fails the source is frozen and closed, which removes it from the list
            // and disposes it unless pending items keep it open, and null is returned.
            if (!gdatasource.Execute(file, options))
            {
                gdatasource.SetFrozen(true);
                CloseDataSource(gdatasource);
                return null;
            }
            // The unnamed flag is applied from the key again after loading, so the key's flag is
            // the one that remains.
            gdatasource.SetUnnamed(key.IsUnnamed());
        }
        return gdatasource;
    }

    /// <summary>
    /// 新しいデータファイルを作成し、そのパスを返す
    /// </summary>
    /// <returns>作成できなければ null</returns>
    public GPathName GetNewFilePath(GDataSource.DataContentsTypes contentsType, GDataSource.StorageFormat format, GPathName path)
    {
        // A new report file is refused while an open report cannot be closed.
        if (contentsType == GDataSource.DataContentsTypes.Report && CloseReportDataSource())
        {
            return null;
        }
        // isGenerated records that the path came from GetDefaultPath; only such paths are retried
        // below, and a path from the caller is never replaced.
        bool isGenerated = false;
        if (!GPathCommonBase.IsSpecified(path))
        {
            path = GetDefaultPath(contentsType);
            isGenerated = true;
        }
        // When a template is set for this contents type, the new file is a copy of the template
        // and takes the template's extension.
        GPathName templatePath = AppHost.GetUserSettings().GetDataSettings().GetTemplatePath(contentsType);
        if (GPathCommonBase.IsSpecified(templatePath))
        {
            FileExtension extension = templatePath.GetExtension();
            GPathName target = path.WithExtension(extension);
            if (isGenerated)
            {
                // Up to ten fresh default paths are tried while the target exists; after ten tries
                // the last one is kept even if it exists, and the checks below decide.
                for (int i = 0; i < 10; i++)
                {
                    if (!File.Exists(target.GetFullPath()))
                    {
                        break;
                    }
                    path = GetDefaultPath(contentsType);
                    target = path.WithExtension(extension);
                }
            }
            // A target that is already open as a source is refused with an error that names it.
            if (FindDataSource(target) != null)
            {
                AppHost.ShowErrorForPath(LogLevel3.Error, LocalizedStrings.ResourceString093(), target, null, MessageOptions.Exclamation);
                return null;
            }
            if (!PathUtil.CanCreateFile(target, FileHandle.AccessKind.Write))
            {
                return null;
            }
            // A failed copy does not return; it falls through to creating an empty file through
            // the engine below.
            if (PathUtil.CopyFile(templatePath, target))
            {
                return target;
            }
        }
        GPathName result = null;
        // The engine is created for the contents type and format and is disposed when the block
        // ends, including on each early return inside it.
        using (IDataSourceAccess engine = ContentFactory.CreateForContents(contentsType, format))
        {
            // The engine supplies the name that becomes the file's extension.
            string extension = engine.GetContentsName(contentsType);
            result = path.WithExtension(extension);
            if (isGenerated)
            {
                for (int i = 0; i < 10; i++)
                {
                    if (!File.Exists(result.GetFullPath()))
                    {
                        break;
                    }
                    path = GetDefaultPath(contentsType);
                    result = path.WithExtension(extension);
                }
            }
            if (FindDataSource(result) != null)
            {
                // This message names the file name of path, not the full result path.
                AppHost.ShowErrorMessage(LogLevel3.Error, LocalizedStrings.ResourceString093(), path.GetFileName(), null, MessageOptions.Exclamation);
                return null;
            }
            if (!PathUtil.CanCreateFile(result, FileHandle.AccessKind.Write))
            {
                return null;
            }
            // An empty file is written through the engine's export, and the path is returned only
            // when that succeeds.
            if (!engine.TryExport(result, contentsType, null))
            {
                return null;
            }
        }
        return result;
    }

    /// <summary>
    /// ファイル形式を選択するダイアログを表示する。同じ拡張子なら前回の選択を使う
    /// </summary>
    private static ArchiveEntry PromptForFormat(GPathName path)
    {
        // A file whose extension equals the one last prompted for reuses the remembered entry
        // without showing a dialog.
        if (path.GetExtension() == s_archiveState.GetArchiveFile())
        {
            return s_archiveState.GetArchiveEntry();
        }
        FileOpenTool dialog = new FileOpenTool(DialogBase.DialogKind.Unknown);
        dialog.SetTitle(ResourceStrings.ResourceText062());
        dialog.SetMultiselect(false);
        dialog.SetInitialDirectory(path.GetDirectory());
        dialog.SetFileName(path);
        // The provider lists every entry of the wildcard format and preselects the last chosen
        // name.
        RuleSetProvider provider = new RuleSetProvider(GDataSource.GetWildcardFormat().GetEntries());
        provider.SetCodeGroup(GDataSource.GetWildcardFormat());
        provider.SetPath(path);
        provider.SetSelectedName(s_archiveState.GetArchiveName());
        // Only an accepted dialog with a chosen view updates the remembered entry, extension and
        // name; cancelling leaves the state unchanged and returns null.
        if (dialog.ShowOpenDialog(provider) && provider.GetView() != null)
        {
            // The view is stored through an as cast, so a view that is not an ArchiveEntry stores
            // null, and the caller then finds no format.
            s_archiveState.SetArchiveEntry(provider.GetView() as ArchiveEntry);
            s_archiveState.SetArchiveFile(path.GetExtension());
            s_archiveState.SetArchiveName(provider.GetView().GetContent());
            return s_archiveState.GetArchiveEntry();
        }
        return null;
    }

    /// <summary>
    /// データソースへのアクセスを作成する
    /// </summary>
    public IDataSourceAccessor ResolveSourceRecord(GDataSource source, DataKey key, AccessorOptions options)
    {
        // With a null source nothing is opened and null is returned.
        IDataSourceAccessor accessor = null;
        if (source != null)
        {
            accessor = AppHost.GetActiveDocument().OpenAccessor(source, options);
            // When options are given, the accessor is also stored on them, so callers that passed
            // options can read it from there.
            if (options != null)
            {
                options.SetAccessor(accessor);
            }
        }
        return accessor;
    }

    /// <summary>
    /// 変更されたデータソースを確認のうえ保存する
    /// </summary>
    private void ConfirmSaveModified(GPathName path)
    {
        // Only a listed, modified source prompts; a Yes saves it in place before the import reads
        // the file.
        GDataSource gdatasource = FindDataSource(path);
        if (gdatasource != null && gdatasource.IsDirty() && AppHost.ShowErrorForPath(LogLevel3.Question, MessageResources2.ConfirmSaveChanges(), path, null, MessageOptions.YesNo) == DialogResult.Yes)
        {
            gdatasource.Save();
        }
    }

    /// <summary>
    /// ファイルを取り込む
    /// </summary>
    public void ImportFiles(ArchiveEntry entry, IEnumerable<string> files, GDataSource target)
    {
        // One importer built for the entry serves all files, with its state reset and its target
        // set again before each file.
        using (MeasurementImporter2 importer = new MeasurementImporter2(entry))
        {
            SourceFlags flags = 0;
            SourceOptions options = 0;
            // With a target, files are merged into it and registered; without one, the flags and
            // options stay zero.
            if (target != null)
            {
                flags |= SourceFlags.Merge;
                options |= SourceOptions.Register;
            }
            foreach (string file in files)
            {
                importer.ResetState();
                importer.SetDataSource(target);
                DataKey key = new DataKey();
                GPathName path = new GPathName(file);
                // Unsaved changes to a listed source of the same file are offered for saving
                // before the file is read.
                ConfirmSaveModified(path);
                // The last import directory is updated for each file, so the directory of the last
                // file is the one kept.
                AppHost.GetUserSettings().GetPaths().LastImportDirectory = path.GetDirectory();
                importer.Import(path, key, flags, options);
            }
        }
    }

    /// <summary>
    /// 座標ファイルを選択して取り込む
    /// </summary>
    public void SaveLocalDataSources(GDataSource target)
    {
        // Lets the user pick several coordinate files, starting in the last import directory with
        // the last coordinate format preselected, and imports them into target when one is given.
        FileOpenTool dialog = new FileOpenTool(DialogBase.DialogKind.DataFile);
        dialog.SetInitialDirectory(AppHost.GetUserSettings().GetPaths().LastImportDirectory);
        dialog.SetTitle(ResourceStrings.ResourceText063());
        dialog.SetMultiselect(true);
        CodeGroup group = GDataSource.GetCoordinatesShortFormat();
        GDataSource.GetCoordinatesShortFormat().SetGroupName(AppHost.GetUserSettings().GetPaths().LastCoordinatesFormat);
        if (dialog.ShowOpenDialog(group, null))
        {
            FieldDescriptor descriptor = null;
            // A negative filter index leaves the descriptor null, and the importer is then built
            // without a format; the remembered format is then kept.
            if (dialog.GetFilterIndex() >= 0)
            {
                // The filter index selects the entry at the same position in the group the dialog
                // showed.
                descriptor = group.GetEntries()[dialog.GetFilterIndex()];
            }
            ImportFiles(descriptor as ArchiveEntry, dialog.GetFileNames(), target);
            if (descriptor != null)
            {
                // Only a chosen format is remembered; the change is then announced for the paths
                // settings, which also carry the import directory set for each file.
                AppHost.GetUserSettings().GetPaths().LastCoordinatesFormat = descriptor.GetContent();
            }
            // Announced once after all files, even when no format was remembered.
            SettingsManager.GetChangeTracker().NotifyChanged(AppHost.GetUserSettings().GetPaths(), null);
        }
    }

    /// <summary>
    /// 極座標測定ファイルを選択して取り込む
    /// </summary>
    public void SaveProjectDataSources(GDataSource target)
    {
        // Same flow as the coordinate import above, with the polar format group and its own
        // remembered format.
        FileOpenTool dialog = new FileOpenTool(DialogBase.DialogKind.DataFile);
        dialog.SetInitialDirectory(AppHost.GetUserSettings().GetPaths().LastImportDirectory);
        dialog.SetTitle(ResourceStrings.ResourceText065());
        dialog.SetMultiselect(true);
        GDataSource.GetPolarFormat().SetGroupName(AppHost.GetUserSettings().GetPaths().LastPolarFormat);
        if (dialog.ShowOpenDialog(GDataSource.GetPolarFormat(), null))
        {
            FieldDescriptor descriptor = null;
            if (dialog.GetFilterIndex() >= 0)
            {
                descriptor = GDataSource.GetPolarFormat().GetEntries()[dialog.GetFilterIndex()];
            }
            ImportFiles(descriptor as ArchiveEntry, dialog.GetFileNames(), target);
            if (descriptor != null)
            {
                AppHost.GetUserSettings().GetPaths().LastPolarFormat = descriptor.GetContent();
            }
            SettingsManager.GetChangeTracker().NotifyChanged(AppHost.GetUserSettings().GetPaths(), null);
        }
    }

    /// <summary>
    /// 水準測量ファイルを選択して取り込む
    /// </summary>
    public void SaveSharedDataSources(GDataSource target)
    {
        // Same flow as the coordinate import, with the levelling format group and its own
        // remembered format.
        FileOpenTool dialog = new FileOpenTool(DialogBase.DialogKind.DataFile);
        dialog.SetInitialDirectory(AppHost.GetUserSettings().GetPaths().LastImportDirectory);
        dialog.SetTitle(ResourceStrings.ResourceText064());
        dialog.SetMultiselect(true);
        GDataSource.GetLevellingFormat().SetGroupName(AppHost.GetUserSettings().GetPaths().LastLevellingFormat);
        if (dialog.ShowOpenDialog(GDataSource.GetLevellingFormat(), null))
        {
            FieldDescriptor descriptor = null;
            if (dialog.GetFilterIndex() >= 0)
            {
                descriptor = GDataSource.GetLevellingFormat().GetEntries()[dialog.GetFilterIndex()];
            }
            ImportFiles(descriptor as ArchiveEntry, dialog.GetFileNames(), target);
            if (descriptor != null)
            {
                AppHost.GetUserSettings().GetPaths().LastLevellingFormat = descriptor.GetContent();
            }
            SettingsManager.GetChangeTracker().NotifyChanged(AppHost.GetUserSettings().GetPaths(), null);
        }
    }

    /// <summary>
    /// 前回選択した形式を忘れる
    /// </summary>
    public static void ResetArchiveState()
    {
        // Clears the remembered extension and entry but not the name, so a later prompt still
        // preselects the last chosen name.
        s_archiveState.ResetState();
    }

    /// <summary>
    /// 要求に従ってファイルの形式を決め、データソースを開く
    /// </summary>
    /// <returns>開けなければ null</returns>
    public GDataSource CreateDataSourceFromRequest(DataKey key, AccessorOptions options, ArchiveEntry entry)
    {
        GDataSource gdatasource = null;
        // A given entry sets the key's contents type before anything else reads it.
        if (entry != null)
        {
            key.SetContentsType(entry.GetContentsType());
        }
        // A missing file handle is built from the key's path.
        if (key.GetSourceInfo() == null)
        {
            key.SetSourceInfo(new FileHandle(key.GetFilePath()));
        }
        // The transaction scope on the file is completed only when a source results; every early
        // return disposes it uncompleted.
        using (TransactionScope scope = new TransactionScope(key.GetSourceInfo()))
        {
            // A file that cannot be opened for reading ends the request with null, with no message
            // from this method.
            if (!FileAccessHelper.TryOpenForReading(key))
            {
                return null;
            }
            // Format lookup order is the given entry, then the defaults by contents type, then by
            // file, then by extension, and last the prompt; each step runs only while no entry has
            // been found.
            DataSourceContext context = new DataSourceContext();
            context.SetContentsType(key.GetContentsType());
            context.SetDescriptor(entry);
            if (entry == null)
            {
                // Each lookup replaces context, so a null result leaves context null until a later
                // step sets it.
                context = FindSettingsByType(key.GetContentsType());
                if (context != null)
                {
                    entry = context.GetDescriptor();
                }
            }
            if (entry == null)
            {
                context = FindDefaultSettings(key.GetSourceInfo());
                if (context != null)
                {
                    entry = context.GetDescriptor();
                }
            }
            if (entry == null)
            {
                context = FindSettingsByPath(key.GetSourceInfo());
                if (context != null)
                {
                    entry = context.GetDescriptor();
                }
            }
            if (entry == null)
            {
                // The prompt path builds a fresh context that holds only the contents type,
                // without the entry.
                entry = PromptForFormat(key.GetFilePath());
                if (entry != null)
                {
                    context = new DataSourceContext();
                    context.SetContentsType(entry.GetContentsType());
                }
            }
            if (entry == null)
            {
                // When every step finds no format, an error naming the full path is shown and null
                // returned.
                AppHost.ShowErrorMessage(LogLevel3.Error, string.Format(LocalizedStrings.ResourceString193(), key.GetSourceInfo().GetPathName().GetFullPath()), null, null, MessageOptions.None);
                return null;
            }
            // Formats flagged for import, and every non-native format, are read through the
            // importer. A format is native unless it names another kind than the one every
            // format has (All; the viewer formats say Viewer). The file handle is released first
            // so the importer can open the file itself.
            bool needsImport = entry != null && (entry.GetFlags() & FieldDescriptor.ColumnFlags.Import) != 0;
            if (entry != null && entry.GetKind() != FieldDescriptor.ColumnType.All)
            {
                needsImport = true;
            }
            if (needsImport)
            {
                key.GetSourceInfo().Close();
                using (MeasurementImporter2 importer = new MeasurementImporter2(entry))
                {
                    // The importer reads the file from its path and registers the result, with no
                    // merge flags, and is disposed afterwards.
                    gdatasource = importer.Import(key.GetSourceInfo().GetPathName(), key, 0, SourceOptions.Register);
                }
            }
            else
            {
                // Without a processor, the file-based defaults replace context when they exist, so
                // their settings reach CreateDataSource.
                if (context.Processor == null)
                {
                    DataSourceContext defaults = FindDefaultSettings(key.GetSourceInfo());
                    if (defaults != null)
                    {
                        context = defaults;
                    }
                }
                gdatasource = OpenAndLoad(key, context, options);
            }
            if (gdatasource == null)
            {
                return null;
            }
            scope.Complete();
        }
        // A newly opened coordinate source becomes current only when no source is current yet;
        // this runs after the scope has been disposed.
        if (gdatasource != null && gdatasource.IsCoordinates() && GetCurrentDataSource() == null)
        {
            SetCurrentDataSource(gdatasource);
        }
        return gdatasource;
    }

    /// <summary>
    /// 開いていればそのデータソースを、無ければ開いて返す
    /// </summary>
    public GDataSource GetOrCreateDataSource(FileHandle file, ArchiveEntry entry, DataKey key, AccessorOptions options)
    {
        // A missing key is created; the key then takes the handle and its path, and that path is
        // what the lookup by path uses.
        if (key == null)
        {
            key = new DataKey();
        }
        key.SetSourceInfo(file);
        key.SetFilePath(file.GetPathName());
        // No extra source options are passed on this path.
        return GetOrCreateDataSource(key, options, entry, 0);
    }

    /// <summary>
    /// 開いていればそのデータソースを、無ければ開いて返す
    /// </summary>
    public GDataSource GetOrCreateDataSource(GPathName path, ArchiveEntry entry, DataKey key, AccessorOptions options)
    {
        // Legacy extensions are mapped to current ones before the lookup, the data extension and
        // the backup extension separately; both checks test the extension taken before any change.
        FileExtension extension = path.GetExtension();
        if (extension.GetPath().Equals(DataSourceFileWriter.GetLegacyExtension(), StringComparison.InvariantCultureIgnoreCase))
        {
            path = path.WithExtension(DataSourceFileWriter.GetExtension());
        }
        if (extension.GetPath().Equals(DataSourceFileWriter.GetLegacyBackupExtension(), StringComparison.InvariantCultureIgnoreCase))
        {
            path = path.WithExtension(DataSourceFileWriter.GetBackupExtension());
        }
        // Options are always supplied from here on, so ResolveSourceRecord can store the accessor
        // in them.
        if (options == null)
        {
            options = new AccessorOptions();
        }
        return GetOrCreateDataSource(new FileHandle(path), entry, key, options);
    }

    /// <summary>
    /// 開いていればそのデータソースを、無ければ開いて返す
    /// </summary>
    public GDataSource GetOrCreateDataSource(DataKey key, AccessorOptions options, ArchiveEntry entry, SourceOptions sourceOptions)
    {
        // An open source with that path is reused only when it has list contents; otherwise an
        // error is shown and null returned, without opening the file again.
        GDataSource gdatasource = FindDataSource(key.GetFilePath());
        if (gdatasource != null)
        {
            if (gdatasource.HasListContents())
            {
                ResolveSourceRecord(gdatasource, key, options);
                return gdatasource;
            }
            AppHost.ShowErrorMessage(LogLevel3.Error, LocalizedStrings.ResourceString136(), null, null, MessageOptions.None);
            return null;
        }
        // Otherwise the file is opened and, when that succeeds, an accessor is opened on the new
        // source.
        gdatasource = CreateDataSourceFromRequest(key, options, entry);
        if (gdatasource != null)
        {
            ResolveSourceRecord(gdatasource, key, options);
        }
        return gdatasource;
    }

    /// <summary>
    /// 指定のデータソースを閉じる
    /// </summary>
    /// <param name="l">閉じるデータソース</param>
    /// <returns>処理中で閉じられなければ false</returns>
    public bool CloseDataSource(GDataSource l)
    {
        // stillOpen decides the return value and, in finally, whether the close is announced and
        // the source disposed.
        bool stillOpen = false;
        try
        {
            // Waits for pending items up to five times with doubling sleeps of 100, 200, 400, 800
            // and 1600 ms, at most 3.1 seconds, blocking the calling thread.
            int delay = 100;
            for (int i = 0; i < 5; i++)
            {
                if (!l.HasItems())
                {
                    break;
                }
                Thread.Sleep(delay);
                delay *= 2;
            }
            // If items are still pending after the last wait, the source is left open and in the
            // list. The finally block then neither publishes the close notification nor disposes it.
            if (l.HasItems())
            {
                stillOpen = true;
                AppHost.ShowErrorMessage(LogLevel3.Error, LocalizedStrings.ResourceString106(), null, null, MessageOptions.None);
                return false;
            }
            // The current source is cleared first, so its change notification is raised while the
            // source is still listed.
            if (GetCurrentDataSource() == l)
            {
                SetCurrentDataSource(null);
            }
            // A modifiable source has its engine initialised before removal and refreshed after
            // it.
            if (l.CanModify())
            {
                l.GetEngine().TryInitialize(l);
            }
            GetDataSources().Remove(l);
            l.GetEngine().IsOpen();
            if (l.CanModify())
            {
                l.GetEngine().TryRefresh(l);
            }
        }
        catch (Exception exception)
        {
            // A failure while closing is shown to the user, not thrown to the caller.
            AppHost.ShowErrorMessage(LogLevel3.Error, LocalizedStrings.ResourceString130(), null, exception, MessageOptions.None);
            // A source that the failure left in the list stays open, as on the early false return.
            stillOpen = GetDataSources().Contains(l);
        }
        finally
        {
            // Runs on success and after a caught exception once the source is out of the list:
            // subscribers then receive the closed source, and it is disposed here. On the early
            // false return, or a failure before removal, the source stays open.
            if (!stillOpen)
            {
                EventBus.Raise(NotificationKind.DataSourceClosed, l);
                l.Dispose();
            }
        }
        return !stillOpen;
    }

    /// <summary>
    /// 指定したファイルのデータソースを取得する。無ければ新しいファイルを作成して開く
    /// </summary>
    public GDataSource GetOrOpenDataSource(GDataSource.DataContentsTypes contentsType, GPathName fName, GDataSource.StorageFormat format)
    {
        // An open source with that name is reused only when it has list contents, as in
        // GetOrCreateDataSource but with no key or options.
        GDataSource gdatasource = FindDataSource(fName);
        if (gdatasource != null)
        {
            if (gdatasource.HasListContents())
            {
                ResolveSourceRecord(gdatasource, null, null);
                return gdatasource;
            }
            AppHost.ShowErrorMessage(LogLevel3.Error, LocalizedStrings.ResourceString136(), null, null, MessageOptions.None);
            return null;
        }
        // An unspecified name means a temporary file; the flag is taken before GetNewFilePath
        // replaces fName.
        bool is_temporary_file = !GPathCommonBase.IsSpecified(fName);
        // A new file is created here, from a template or through the engine, before it is opened.
        fName = GetNewFilePath(contentsType, format, fName);
        if (!GPathCommonBase.IsSpecified(fName))
        {
            return null;
        }
        DataKey key = new DataKey();
        key.SetSourceInfo(new FileHandle(fName));
        key.SetFilePath(fName);
        key.SetContentsType(contentsType);
        // The key carries the unnamed flag, and the flag is set on the source again after opening.
        key.SetUnnamed(is_temporary_file);
        gdatasource = CreateDataSourceFromRequest(key, null, null);
        if (gdatasource == null)
        {
            return null;
        }
        if (is_temporary_file)
        {
            gdatasource.SetUnnamed(true);
        }
        return gdatasource;
    }

    /// <summary>
    /// Creates a new data source of the given contents (DocumentManager.CreateDataSource): with no
    /// path a temporary, unnamed file is made, as GetOrOpenDataSource does for an unspecified path.
    /// The sources keep no time stamp, so the creation flags change nothing here.
    /// </summary>
    public GDataSource CreateSource(GDataSource.DataContentsTypes contentsType, GPathName path, GDataSource.CreationFlags flags)
    {
        // The default storage format is used.
        return GetOrOpenDataSource(contentsType, path, default(GDataSource.StorageFormat));
    }

    /// <summary>
    /// 全データソースが閉じられる状態か
    /// </summary>
    public bool AllSourcesSaved()
    {
        // Stops at the first source that cannot close; an empty list gives true.
        foreach (GDataSource l in GetDataSources())
        {
            if (!l.CanClose())
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// Applies the saved window layout of the user settings (the main window, when loaded): a
    /// layout that names an arrangement (tile horizontally, tile vertically, cascade) arranges the
    /// open data source windows so; an empty layout (the default, after Reset layout) leaves them
    /// as they were opened.
    /// </summary>
    public void ApplyLayout(string layout)
    {
        WindowManagerBase.ArrangeMode mode;
        // The text is matched case-insensitively against the arrange modes; Enum.IsDefined also
        // rejects numeric text that TryParse accepts but that names no mode.
        if (!string.IsNullOrEmpty(layout) && Enum.TryParse(layout, true, out mode) && Enum.IsDefined(typeof(WindowManagerBase.ArrangeMode), mode))
        {
            DocumentManager.GetHost().Arrange(mode);
        }
    }

    /// <summary>
    /// The list commands (CommandBindings: Coordinate, Polar and Levelling list): with no source a
    /// new, unnamed list of the contents type opens in a window of its own (as the New command makes
    /// one); with a source (the current view's, of that contents type) another window opens on the
    /// same list.
    /// </summary>
    public void OpenCoordinateList(GDataSource source)
    {
        OpenList(GDataSource.DataContentsTypes.Coords, source);
    }

    public void OpenPolarList(GDataSource source)
    {
        OpenList(GDataSource.DataContentsTypes.Polar, source);
    }

    public void OpenLevellingList(GDataSource source)
    {
        OpenList(GDataSource.DataContentsTypes.Levelling, source);
    }

    private void OpenList(GDataSource.DataContentsTypes contentsType, GDataSource source)
    {
        // With no source a new one is created through the active document with UpdateTimeStamp;
        // otherwise the given source is opened again through DocumentManager.
        if (source == null)
        {
            AppHost.GetActiveDocument().CreateDataSource(contentsType, GDataSource.CreationFlags.UpdateTimeStamp);
            return;
        }
        DocumentManager.Open(source, null);
    }

    /// <summary>
    /// Shows the properties of the source of the current view (the Properties command); nothing
    /// while no view is open.
    /// </summary>
    public void ShowProperties()
    {
        GDataSource source = AppHost.CurrentDataSource;
        if (source != null)
        {
            SourcePropertiesWindow window = new SourcePropertiesWindow(source);
            // The dialog is modal and owned by the main window.
            window.Owner = AppHost.GetMainWindow();
            window.ShowDialog();
        }
    }

    /// <summary>
    /// 全データソースを閉じる
    /// </summary>
    public bool CloseAllDataSources()
    {
        // Always closes the first listed source, relying on a successful close removing it; the
        // first source that stays open stops the loop with false, leaving it and the sources after
        // it open.
        while (GetDataSources().Count > 0)
        {
            if (!CloseDataSource(GetDataSources()[0]))
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// 既定の設定からファイルに合う形式を探す
    /// </summary>
    public static DataSourceContext FindDefaultSettings(FileHandle file)
    {
        // Returns whatever the default settings provider anchors for the file, or null.
        DataSourceContext context = new DefaultSettingsProvider().CreateAnchor(file);
        if (context != null)
        {
            return context;
        }
        return null;
    }

    /// <summary>
    /// 既定の設定からデータの種類に合う形式を探す
    /// </summary>
    public static DataSourceContext FindSettingsByType(GDataSource.DataContentsTypes contentsType)
    {
        // A zero type never matches; otherwise the first default entry of that contents type is
        // used.
        if (contentsType == 0)
        {
            return null;
        }
        foreach (ArchiveEntry entry in new DefaultSettingsProvider().GetItems())
        {
            if (entry.GetContentsType() == contentsType)
            {
                DataSourceContext context = new DataSourceContext();
                context.SetDescriptor(entry);
                context.SetContentsType(contentsType);
                return context;
            }
        }
        return null;
    }

    /// <summary>
    /// 拡張子に合う形式を探す。対象の拡張子が最も少ない形式を選ぶ
    /// </summary>
    public static DataSourceContext FindSettingsByPath(FileHandle file)
    {
        FileExtension extension = file.GetPathName().GetExtension();
        // Among wildcard entries that list this extension, the one listing the fewest extensions
        // wins, and ties go to the earlier entry. Example: an entry with two extensions beats one
        // with five when both include this one; entries with 1000 or more are never chosen.
        int bestCount = 1000;
        FieldDescriptor best = null;
        foreach (FieldDescriptor descriptor in GDataSource.GetWildcardFormat().GetEntries())
        {
            foreach (FileExtension segment in descriptor.GetSegments())
            {
                if (extension == segment && descriptor.GetSegments().Length < bestCount)
                {
                    best = descriptor;
                    bestCount = descriptor.GetSegments().Length;
                }
            }
        }
        if (best != null)
        {
            DataSourceContext context = new DataSourceContext();
            // The as cast gives a null descriptor when the best entry is not an ArchiveEntry.
            context.SetDescriptor(best as ArchiveEntry);
            context.SetContentsType(best.GetContentsType());
            return context;
        }
        return null;
    }

    /// <summary>
    /// データの種類に合う形式を探す
    /// </summary>
    public static ArchiveEntry FindArchiveByType(GDataSource.DataContentsTypes contentsType)
    {
        if (contentsType == 0)
        {
            return null;
        }
        // Searches the unknown format's entries, not the wildcard ones, and returns the first of
        // the type, which the cast may turn into null.
        foreach (FieldDescriptor descriptor in GDataSource.GetUnknownFormat().GetEntries())
        {
            if (descriptor.GetContentsType() == contentsType)
            {
                return descriptor as ArchiveEntry;
            }
        }
        return null;
    }

    /// <summary>
    /// データソースを保存する
    /// </summary>
    public bool TrySaveDataSource(GDataSource l, IDataSourceAccessor accessor)
    {
        try
        {
            bool saved = false;
            if (l != null)
            {
                // Unnamed sources go through the save-as dialog. All others are saved in place. Any
                // exception is logged and reported as false.
                if (l.IsUnnamed())
                {
                    saved = WriteDataSource(l, accessor);
                }
                else
                {
                    saved = l.Save();
                }
            }
            return saved;
        }
        catch (Exception exception)
        {
            // The failure is logged, not shown, and reported as false.
            Logger.Log(CacheDecoder.LookupString(1405694845), exception, Logger.LogOptions.None);
            return false;
        }
    }

    /// <summary>
    /// 保存先を選択してデータソースを書き出す
    /// </summary>
    public bool WriteDataSource(GDataSource l, IDataSourceAccessor accessor)
    {
        try
        {
            bool saved = false;
            if (l != null)
            {
                SaveDialogHandler dialog = new SaveDialogHandler(DialogBase.DialogKind.DataFile);
                // Unnamed sources are offered a file-name-only name in the last import directory;
                // named ones keep their current file name.
                if (l.IsUnnamed())
                {
                    dialog.SetFileName(AppHost.GetUserSettings().GetPaths().LastImportDirectory.Combine(new PathSegment(l.FormatName(GDataSource.IdentFlags.FileNameOnly))));
                }
                else
                {
                    dialog.SetFileName(l.GetPath().GetFileNameOnly());
                }
                // The save context becomes the layout of a view, and LoadFrom later reloads the
                // source from that view.
                ContentDocument document = l.CreateContext(PluginLoader.LoadMode.Save);
                document.SetAccessor(accessor);
                ViewContext view = new ViewContext();
                view.SetLayout(document);
                dialog.SetTitle(document.GetTitle());
                if (dialog.SaveFile(document))
                {
                    // A chosen path that another listed source already has is refused with an
                    // error.
                    if (FindDataSource(document.GetPathName()) != null)
                    {
                        AppHost.ShowErrorForPath(LogLevel3.Error, LocalizedStrings.ResourceString093(), document.GetPathName(), null, MessageOptions.Exclamation);
                        return false;
                    }
                    // When the load succeeds, the file at the old path is deleted for unnamed
                    // sources. The configuration is applied even when the dialog was cancelled.
                    bool wasTemporary = l.IsUnnamed();
                    GPathName oldPath = l.GetPath();
                    // The source reloads from the view, and only on success is the old temporary
                    // file deleted.
                    saved = l.LoadFrom(view, accessor);
                    if (saved)
                    {
                        if (wasTemporary)
                        {
                            PathUtil.DeleteFile(oldPath);
                        }
                    }
                }
                l.SetConfig(document);
            }
            return saved;
        }
        catch (Exception exception) when (!AppState.DisabledFeatures.Enabled)
        {
            // Exceptions are logged and turned into false only while the feature switch is off;
            // otherwise they pass to the caller, where TrySaveDataSource logs them.
            Logger.Log(CacheDecoder.LookupString(1405694810), exception, Logger.LogOptions.None);
            return false;
        }
    }

    /// <summary>
    /// 形式選択ダイアログで最後に選ばれた形式
    /// </summary>
    private sealed class ArchiveState
    {
        /// <summary>
        /// Holds the last chosen format's name, the extension it was chosen for, and the entry;
        /// PromptForFormat compares that extension to decide whether to skip the dialog.
        /// </summary>
        private string m_archiveName;
        private FileExtension m_archiveFile;
        private ArchiveEntry m_archiveEntry;

        public string GetArchiveName()
        {
            return m_archiveName;
        }

        public void SetArchiveName(string name)
        {
            m_archiveName = name;
        }

        public FileExtension GetArchiveFile()
        {
            return m_archiveFile;
        }

        public void SetArchiveFile(FileExtension extension)
        {
            m_archiveFile = extension;
        }

        public ArchiveEntry GetArchiveEntry()
        {
            return m_archiveEntry;
        }

        public void SetArchiveEntry(ArchiveEntry entry)
        {
            m_archiveEntry = entry;
        }

        public void ResetState()
        {
            // The name is kept, so it still preselects an entry in the next dialog.
            SetArchiveFile(null);
            SetArchiveEntry(null);
        }
    }
}
