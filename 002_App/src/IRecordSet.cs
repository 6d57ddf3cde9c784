/*
 * Record set built around a MapView: it can get or clear the record, set a border drawer, and ask
 * whether an edit or a deletion is allowed.
 */
using Zalsatra.Core.BaseTypes;

public interface IRecordSet
{
    MapView GetRecord();
    void SetDrawer(BorderDrawer drawer);
    void ClearRecord();
    bool CanEdit(MapView view, PointPair2 pair);
    bool CanDelete(MapView view, ItemInfo item);
}
