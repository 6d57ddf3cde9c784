using Zalsatra.Core.BaseTypes;

/// <summary>
/// Compares two records of data sources, as the check that a source still matches its file
/// (DataSourceUtils.AreSourcesEqual) needs: points are the same when their ids and active
/// geometries are (GPoint.AreEqual); other records when they are of one type and have one id.
/// </summary>
public static class ObjectComparer
{
    public static bool IsSameObject(IPointData first, IPointData second)
    {
        if (first == null || second == null)
        {
            return first == second;
        }

        GDataObject left = first.GetTypedItem();
        GDataObject right = second.GetTypedItem();
        if (left == null || right == null)
        {
            return left == right;
        }
        if (((object)left).GetType() != ((object)right).GetType())
        {
            return false;
        }
        if (left is GPoint leftPoint)
        {
            return GPoint.AreEqual(leftPoint, (GPoint)right);
        }

        return GPntId.AreEqual(left.PntId(), right.PntId());
    }
}
