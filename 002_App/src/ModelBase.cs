using System.Collections.Generic;
using Zalsatra.Core.BaseTypes;

/// <summary>
/// Base of the fitting tools (circle, line, plane): a calculation element that works on a list of
/// entered points. Each entry keeps its entered point, the point computed for it (projection on the
/// fitted figure) and its distance from the figure.
/// </summary>
public abstract class ModelBase : DrawingElement
{
    /// <summary>
    /// The entered points, in the order the page lists them.
    /// </summary>
    internal readonly EntryList entries = new EntryList();

    /// <summary>
    /// When set, the results list and draw disabled entries too.
    /// </summary>
    private bool includeDisabled;

    protected ModelBase()
    {
    }

    public bool IsEnabled2()
    {
        return includeDisabled;
    }

    public void SetEnabled2(bool value)
    {
        includeDisabled = value;
    }

    /// <summary>
    /// The entry list of a fitting tool; every entry is a PointDistanceItem.
    /// </summary>
    public sealed class EntryList : EntryCollection
    {
        public int Count()
        {
            return GetCount();
        }

        public PointDistanceItem GetEntry(int index)
        {
            return (PointDistanceItem)GetEntries()[index];
        }

        public PointDistanceItem GetAt(int index)
        {
            return GetEntry(index);
        }

        public PointDistanceItem GetItem(int index)
        {
            return GetEntry(index);
        }

        public IEnumerable<PointDistanceItem> GetItems()
        {
            foreach (PointRecord5 entry in GetEntries())
            {
                yield return (PointDistanceItem)entry;
            }
        }
    }

    /// <summary>
    /// One entered point with the point computed for it and its distance from the fitted figure.
    /// </summary>
    public sealed class PointDistanceItem : PointRecord5
    {
        private GPoint point2;

        private GDistance distance;

        public PointDistanceItem()
        {
        }

        /// <summary>
        /// The point computed for the entry: its projection on the fitted figure (Point() is the
        /// entered one).
        /// </summary>
        public GPoint GetPoint()
        {
            return point2;
        }

        public GPoint GetProjectedPoint()
        {
            return GetPoint();
        }

        public void SetProjectedPoint(GPoint value)
        {
            point2 = value;
        }

        public void SetPoint2(GPoint value)
        {
            SetProjectedPoint(value);
        }

        /// <summary>
        /// Distance of the entered point from the fitted figure.
        /// </summary>
        public GDistance GetDistance()
        {
            return distance;
        }

        public void SetDistance(GDistance value)
        {
            distance = value;
        }

        public GDistance GetDeviation()
        {
            return GetDistance();
        }

        public void SetDeviation(GDistance value)
        {
            SetDistance(value);
        }

        public override object ReadValue(ColumnKind column)
        {
            if (column == ColumnKind.Distance)
            {
                return GetDistance();
            }
            return base.ReadValue(column);
        }
    }
}
