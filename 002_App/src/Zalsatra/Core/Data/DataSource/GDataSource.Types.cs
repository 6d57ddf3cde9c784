using System;

namespace Zalsatra.Core.Data.DataSource
{
    public abstract partial class GDataSource
    {
        /// <summary>
        /// Direction of a search through the records.
        /// </summary>
        public enum SearchDirection
        {
            Forward = 0,
            Backward,
            Back = Backward
        }

        /// <summary>
        /// What ApplyVisibility does with the records that are no stations: show all, hide the
        /// selected ones, or hide all of them.
        /// </summary>
        public enum VisibilityAction
        {
            HideAll = 0,
            ShowAll,
            HideSelected
        }

        /// <summary>
        /// How FormatName writes the name of the source: the file name alone (with or without its
        /// extension), in upper or lower case, followed by the kind of contents.
        /// </summary>
        [Flags]
        public enum IdentFlags
        {
            None = 0,
            FileNameOnly = 1 << 0,
            WithExtension = 1 << 1,
            UpperCase = 1 << 2,
            LowerCase = 1 << 3,
            Type = 1 << 4
        }

        /// <summary>
        /// How a record is stored in a data source and its engine: over a lock, without a journal
        /// entry, quietly, or leaving out steps of the store.
        /// </summary>
        [Flags]
        public enum StoreOptions
        {
            None = 0,
            IgnoreLock = 1 << 0,
            NoJournal = 1 << 1,
            Quiet = 1 << 2,
            SkipApplyTransformation = 1 << 3,
            SkipRecomputeBounds = 1 << 4,
            SkipStore = 1 << 5
        }

        /// <summary>
        /// How a new source is made: UpdateTimeStamp stamps it with the time it was made.
        /// </summary>
        [Flags]
        public enum CreationFlags
        {
            None = 0,
            UpdateTimeStamp = 1 << 0
        }
    }
}
