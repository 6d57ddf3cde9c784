/*
 * Pastes clipboard content into a data source, with Paste choosing the route from the formats
 * present on the clipboard. For sources holding coordinates it tries a selection reference first,
 * then a point list, then plain text. For sources holding measurement classes it inserts an object
 * list at the given index. PasteSelection and PastePoints copy inside one transaction and share a
 * batch-mode coordinate context whose binding can stop the copy early, and every route that adds
 * data raises DataSourceContentsChanged for the target. Errors in Paste and PasteFromText are
 * shown to the user instead of propagating.
 */
using Zalsatra.Core.BaseTypes;
using Zalsatra.Core.Clipboard;
using Zalsatra.Core.Data.DataSource;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;

/// <summary>
/// 클립보드에서 점을 불러오는 함수들을 제공합니다.
/// </summary>
public static class PasteService
{
    /// <summary>
    /// 텍스트를 클립보드에서 읽어들입니다.
    /// </summary>
    public static bool PasteFromText(GDataSource ds, string s)
    {
        // Text goes through a temporary file because the importer reads from a path; the finally
        // block deletes it on every exit, including the early return when opening fails.
        FileHandle r = new FileHandle(PathUtil.GetTempFilePath());
        try
        {
            if (!r.Open(FileAccess.Write, FileMode.Open, default(FileHandle.LogWriterMode))) return false;
            r.Write(s);
            r.Close();

            // The importer gets the short coordinate format's entry whose content name matches the
            // point text formatter's; if no entry matches, or the match is not an ArchiveEntry,
            // null is passed.
            MeasurementImporter2 importer = new MeasurementImporter2(GDataSource.GetCoordinatesShortFormat().GetEntries().Find((FieldDescriptor f) => f.GetContent() == PointTextFormatter.GetTextContentName()) as ArchiveEntry);

            DataKey t = new DataKey();
            importer.SetDataSource(ds);
            importer.Import(r.GetPathName(), t, (DataSourceManager.SourceFlags)1, (DataSourceManager.SourceOptions)3);

            EventBus.Raise(NotificationKind.DataSourceContentsChanged, ds);

            return true;
        }
        catch (Exception e)
        {
            AppHost.ShowErrorMessage((LogLevel3)1, LocalizedStrings.ResourceString095(), null, e, default(MessageOptions));
            return false;
        }
        finally
        {
            PathUtil.DeleteFile(r.GetPathName());
        }
    }

    /// <summary>
    /// 데이터 원본 선택 상자를 클립보드에서 읽어옵니다.
    /// </summary>
    public static bool PasteSelection(GDataSource ds, DataSourceSelection t)
    {
        if (t == null) return false;
        if (t.GetSelectedIndex() == null) return false;
        // Only a selection whose stored value equals this process's id is accepted, so a selection
        // placed on the clipboard by another process is rejected.
        if (!(t.GetSelectedIndex().Value == Process.GetCurrentProcess()?.Id)) return false;

        GDataSource s = AppHost.GetMessageHub().FindDataSource(t.GetSourcePath());
        if (s == null) return false;
        // A source is never pasted into itself.
        if (s == ds) return false;

        if (s.GetKind() > 5000)
        {
            // When the source's kind is above 5000, the target's index list is cleared before
            // copying.
            ds.GetIndexes().Clear();
        }

        CoordinateContext u = new CoordinateContext();
        u.SetBatchMode(true);

        GDataSourceCursor c = new GDataSourceCursor(s, default(GDataSourceCursor.CursorTypes), null);

        c.AddSearchFlag(GDataSourceCursor.SearchFlags.SkipUnselected);
        using (IScope m = ds.BeginTransaction(null))
        {
            while (c.SkipForward())
            {
                ds.AddObject(c.GetFullRecord().GetTypedItem(), m, (GDataSource.SourceKind)4 | (GDataSource.SourceKind)32768 | (GDataSource.SourceKind)524288, u);
                {
                    // Copying stops as soon as the context's binding becomes enabled; records
                    // added up to then are still committed.
                    if (u.GetBinding().IsEnabled()) break;
                }
            }

            m.Commit();
            EventBus.Raise(NotificationKind.DataSourceContentsChanged, ds);
        }

        return true;
    }

    /// <summary>
    /// 좌표 목록을 클립보드에서 읽어들입니다.
    /// </summary>
    public static bool PastePoints(GDataSource ds, List<GPoint> ps)
    {
        GDataSource.SourceKind op = default(GDataSource.SourceKind);
        // The extra kind bit is set only when more than one point is pasted.
        if (ps.Count > 1) op = (GDataSource.SourceKind)4;

        using IScope m = ds.BeginTransaction(null);
        CoordinateContext t = new CoordinateContext();
        t.SetBatchMode(true);

        foreach (GPoint e in ps)
        {
            // The loop stops at the first point the source refuses or once the binding is enabled,
            // and earlier points are still committed. An empty list commits nothing yet still
            // raises the notification and returns true.
            if (!ds.AddObject(e, m, op | (GDataSource.SourceKind)32768 | (GDataSource.SourceKind)524288, t)) break;

            if (t.GetBinding().IsEnabled()) break;
        }

        m.Commit();
        EventBus.Raise(NotificationKind.DataSourceContentsChanged, ds);

        return true;
    }

    /// <summary>
    /// 붙여넣기를 합니다.
    /// </summary>
    public static void Paste(GDataSource ds, StorageIndex t)
    {
        try
        {
            ExecutionScope r = new ExecutionScope();
            try
            {
                AppState.Reset();
                System.Windows.IDataObject s = System.Windows.Clipboard.GetDataObject();

                if (s.GetDataPresent(CacheDecoder.LookupString(1405699761)))
                {
                    DataObjectInformation info = (DataObjectInformation)s.GetData(CacheDecoder.LookupString(1405699761));
                    if (info != null) AppHost.GetMessageHub().FindDataSource(info.GetPathName());
                }

                // A selection reference is tried first; the point list and then plain text are
                // used only when that paste did not succeed.
                if (ds.HasContents(GDataSource.DataContentsTypes.Coords))
                {
                    bool done = false;
                    if (s.GetDataPresent(CacheDecoder.LookupString(1405699791)))
                    {
                        DataSourceSelection ds_select = (DataSourceSelection)s.GetData(CacheDecoder.LookupString(1405699791));

                        done = PasteSelection(ds, ds_select);
                    }

                    if (!done)
                    {
                        if (s.GetDataPresent(CacheDecoder.LookupString(1405699838)))
                        {
                            List<GPoint> ps = (List<GPoint>)s.GetData(CacheDecoder.LookupString(1405699838));
                            PastePoints(ds, ps);
                        }
                        else if (System.Windows.Clipboard.ContainsText())
                        {
                            string s1 = System.Windows.Clipboard.GetText();
                            PasteFromText(ds, s1);
                        }
                    }
                }

                // Checked separately from the coordinate branch, so a source with both content
                // kinds can receive both pastes.
                if (ds.HasContents(GDataSource.DataContentsTypes.MeasClass))
                {
                    if (s.GetDataPresent(CacheDecoder.LookupString(1405699796)))
                    {
                        List<GDataObject> es = (List<GDataObject>)s.GetData(CacheDecoder.LookupString(1405699796));
                        ds.InsertObjects(es, t, (GDataSource.SourceKind)4 | (GDataSource.SourceKind)32768);

                        EventBus.Raise(NotificationKind.DataSourceContentsChanged, ds);
                    }
                }
            }
            finally
            {
                // The execution scope is disposed even when a paste throws, before the outer
                // handler shows the error.
                r.Dispose();
            }
        }
        catch (Exception u)
        {
            AppHost.ShowErrorMessage((LogLevel3)1, LocalizedStrings.ResourceString095(), null, u, default(MessageOptions));
        }
    }
}
