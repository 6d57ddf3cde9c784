/*
 * Groups the point records of the primary source into CustomColumnProvider entries keyed by tile
 * labels, and can write each group's points into a data source of its own. RefreshFromSource
 * clears the collection, walks every record with a cursor and passes each one to ResolvePoint
 * along with the stored flags. ResolvePoint reuses the first entry whose label bounds contain the
 * point, or else creates one, and counts points through the entry's index. With flag bit 3 set,
 * each new group gets a folder under the path base and a Coords data source, and after loading,
 * bit 1 decides whether those sources are opened in the active document or closed.
 */
using System;

public sealed class PointLoadLayer : SourceSearchBase
{
    private LoadFlags fmmCoord;
    private ImportSettings fmmProjectRoot;
    /// <summary>
    /// Base folder for the per-group sources; when it is not valid, ResolvePoint fills it in from
    /// the primary source's directory the first time it is needed.
    /// </summary>
    private PathName fmmExportFolder;

    private EntryCollection fmmFlowModel = new EntryCollection();

    public LoadFlags GetFlags3() { return fmmCoord; }
    public void SetFlags(LoadFlags c) { fmmCoord = c; }
    public ImportSettings GetSettings() { return fmmProjectRoot; }
    public void SetSettings(ImportSettings r) { fmmProjectRoot = r; }
    public PathName GetPathBase() { return fmmExportFolder; }
    public void SetPathBase(PathName f) { fmmExportFolder = f; }
    public EntryCollection GetItems() { return fmmFlowModel; }
    public void SetItems(EntryCollection m) { fmmFlowModel = m; }

    /// <summary>
    /// Returns false only when there is no primary source, and the collection is then left empty; a
    /// point that ResolvePoint drops does not stop the loop.
    /// </summary>
    public bool RefreshFromSource()
    {
        LoadFlags coord = GetFlags3();
        GetItems().ClearEntries();

        if (GetPrimarySource() == null)
        {
            return false;
        }

        var cursor = new Zalsatra.Core.Data.DataSource.GDataSourceCursor(
            GetPrimarySource(),
            default(Zalsatra.Core.Data.DataSource.GDataSourceCursor.CursorTypes),
            null);

        bool ok = true;
        while (cursor.SkipForward())
        {
            var point = cursor.GetFullRecord().GetTypedItem();
            ResolvePoint(point, coord);
        }

        // Example: flags 10 (bits 3 and 1) open each group's source in the active document, while
        // flags 8 (bit 3 alone) close them through the message hub.
        if ((coord & (LoadFlags)(1 << 3)) != 0)
        {
            foreach (var item in GetItems().GetEntries())
            {
                var station = item as CustomColumnProvider;
                if (station.GetSource() != null)
                {
                    if ((coord & (LoadFlags)(1 << 1)) != 0)
                    {
                        AppHost.GetActiveDocument().OpenAccessor(station.GetSource(), null);
                    }
                    else
                    {
                        AppHost.GetMessageHub().CloseDataSource(station.GetSource());
                    }
                }
            }
        }

        return ok;
    }

    /// <summary>
    /// Returns the first entry, in collection order, whose label bounds contain the point, or null
    /// when none does.
    /// </summary>
    private CustomColumnProvider FindStationByPoint_(Zalsatra.Core.BaseTypes.GPoint pt)
    {
        foreach (var item in GetItems().GetEntries())
        {
            var st = item as CustomColumnProvider;
            if (st.GetTarget().IsWithinBounds(pt))
            {
                return st;
            }
        }
        return null;
    }

    public bool IsUnresolved(IFullPointRecord s)
    {
        // True when MapTiles finds no grid cell for the record in its current grid.
        return MapTiles.FindGridCell(s, MapTiles.GetGrid()) == null;
    }

    // 설명: 지점을 찾을 수 없으면 새로 생성한다.
    public CustomColumnProvider ResolvePoint(Zalsatra.Core.BaseTypes.GPoint pt, LoadFlags coord)
    {
        CustomColumnProvider station = FindStationByPoint_(pt);
        if (station == null)
        {
            station = new CustomColumnProvider();
            // The label is built from the stored flags, not from the coord argument.
            station.SetTarget(MapTiles.CreateTileLabel(pt, GetSettings(), GetFlags3()));

            if (station.GetTarget() == null)
            {
                return null;
            }

            // A new label that answers true to IsDisabled is not added as its own group: it is replaced
            // by the last existing group whose label also answers true, so all such points share
            // one group.
            bool isNew = true;
            if (station.GetTarget().IsDisabled())
            {
                foreach (var key in GetItems().GetEntries())
                {
                    var st = key as CustomColumnProvider;
                    if (st.GetTarget().IsDisabled())
                    {
                        station = st;
                        isNew = false;
                    }
                }
            }

            if (station.GetTarget() == null)
            {
                return null;
            }

            if (isNew)
            {
                // The entry is inserted before its source is prepared, so a later return of null
                // leaves it in the collection without a source; points that match it afterwards
                // are counted but not added to any source.
                GetItems().InsertEntry(station, -1);

                if ((coord & (LoadFlags)(1 << 3)) != 0)
                {
                    if (!Zalsatra.Core.Io.GPathCommonBase.IsValid(GetPathBase()))
                    {
                        SetPathBase(GetPrimarySource().GetPath().GetDirectory());
                    }

                    var subUrl = GetPathBase().Combine(station.GetTarget().GetPointRule());
                    // A source that is already open at this path counts as a conflict: an error is
                    // shown and the point is dropped.
                    if (AppHost.GetMessageHub().FindDataSource(subUrl) != null)
                    {
                        AppHost.ShowErrorMessage((LogLevel3)1, LocalizedStrings.ResourceString093(), subUrl.GetPath(), null, (MessageOptions)16);
                        return null;
                    }

                    using (var dirHelper = new FileHandle(subUrl))
                    {
                        // Flag bit 2 adds the Delete step before CreateIfMissing; either failing drops the point.
                        if ((coord & (LoadFlags)(1 << 2)) != 0)
                        {
                            if (!dirHelper.Delete())
                            {
                                return null;
                            }
                        }

                        if (!dirHelper.CreateIfMissing())
                        {
                            return null;
                        }

                        station.SetSource(AppHost.GetMessageHub().GetOrOpenDataSource(Zalsatra.Core.Data.DataSource.GDataSource.DataContentsTypes.Coords, subUrl, default(Zalsatra.Core.Data.DataSource.GDataSource.StorageFormat)));
                    }

                    if (station.GetSource() == null)
                    {
                        return null;
                    }
                }
            }
        }

        // Every point that gets this far raises the index by one, so three points that fall in the
        // same group raise it by three.
        station.SetIndex(station.GetIndex() + 1);

        if ((coord & (LoadFlags)(1 << 3)) != 0 && station.GetSource() != null)
        {
            // A failed add returns null after the index has already been raised.
            if (!station.GetSource().AddObject(pt, null, default(Zalsatra.Core.Data.DataSource.GDataSource.SourceKind), null))
            {
                return null;
            }
        }

        return station;
    }
}
