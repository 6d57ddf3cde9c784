using System;

namespace Zalsatra.Core.Data.DataSource
{
    public abstract partial class GDataSource
    {
        /// <summary>
        /// Where records added to a source come from and how they are added (insert or replace,
        /// keep attributes or dates, check duplicates, propagate coordinates, ...). Default adds
        /// plainly.
        /// </summary>
        [Flags]
        public enum SourceKind : long
        {
            None = 0,
            Default = None,
            Interactive = 1L << 0,
            Manual = 1L << 1,
            Imported = 1L << 2,
            Database = 1L << 3,
            Computed = 1L << 4,
            Levelling = 1L << 5,
            Bulk = 1L << 6,
            Single = 1L << 7,
            List = 1L << 8,
            Text = 1L << 9,
            PointId = 1L << 10,
            PointsOnly = 1L << 11,
            FromFilter = 1L << 12,
            FromMeasurement = 1L << 13,
            FromPoint = 1L << 14,
            AddNew = 1L << 15,
            AddAsPending = 1L << 16,
            AddAsProposal = 1L << 17,
            Adjustable = 1L << 18,
            Check = 1L << 19,
            CheckDuplicates = 1L << 20,
            CreatedMovedObjectSelected = 1L << 21,
            DontSetDateTime = 1L << 22,
            ForceInsert = 1L << 23,
            IgnoreActiveness = 1L << 24,
            KeepAttributes = 1L << 25,
            KeepDate = 1L << 26,
            NoHistory = 1L << 27,
            PropagateCoords = 1L << 28,
            PropagateGeometry = 1L << 29,
            Replace = 1L << 30,
            ReplaceExisting = 1L << 31,
            SkipTableOrderingResort = 1L << 32,
            UpdateExisting = 1L << 33,
            UseWeights = 1L << 34
        }
    }
}
