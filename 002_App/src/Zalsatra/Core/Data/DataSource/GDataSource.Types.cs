using System;

namespace Zalsatra.Core.Data.DataSource
{
    public abstract partial class GDataSource
    {
        /// <summary>
        ///Type of contents of a DataSource.
        /// </summary>
        [Flags]
        public enum DataContentsTypes
        {
            /// <summary>
            /// Unknown contents type.
            /// </summary>
            Unknown = 0,
            /// <summary>
            /// The source contains cartesian coordinates.
            /// </summary>
            Coords = 1,
            /// <summary>
            /// The source contains polar measurements.
            /// </summary>
            Polar = 2,
            /// <summary>
            /// The source contains orthogonal measurements.
            /// </summary>
            Orthogonal = 4,
            /// <summary>
            /// The source contains levelling measurements.
            /// </summary>
            Levelling = 8,
            /// <summary>
            /// The source is a report.
            /// </summary>
            Report=16,
            /// <summary>
            /// The source contains arbitrary text.
            /// </summary>
            Text=32,
            /// <summary>
            /// The source contains a map in Mapa2 format.
            /// </summary>
            Mapa2=64,
            /// <summary>
            /// The source contains a project.
            /// </summary>
            Project=256,
            /// <summary>
            /// The source is a graphics database.
            /// </summary>
            GraphicsDatabase=512,
            /// <summary>
            /// The source is a dummy one.
            /// </summary>
            Dummy=0x1000,
            /// <summary>
            /// The source contains only measurements.
            /// </summary>
            MeasClass = Polar | Orthogonal | Levelling,
            XY = Coords,
            /// <summary>
            /// The source manipulates data in a list.
            /// </summary>
            ListClass = Coords | Polar | Orthogonal | Levelling,
            /// <summary>
            /// The source manipulates text.
            /// </summary>
            TextClass = Report | Text,
        }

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
        /// Which records a hidden-record filter lets the view show: all, only the visible ones, or only
        /// the hidden ones (the show-hidden command steps through them in this order).
        /// </summary>
        public enum VisibilityMode
        {
            ShowAll = 0,
            ShowVisible,
            ShowHidden
        }

        /// <summary>
        /// Which view of a measurement source is current: the polar measurements, or the coordinates
        /// or the heights computed from them (CalcWorkflow switches it while it sets up the column
        /// configurations of each view).
        /// </summary>
        public enum ViewMode
        {
            Polar = 0,
            Coords,
            Heights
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
            SkipStore = 1 << 5,
            DontSetDateTime = 1 << 6,
            DontPropagateChange = 1 << 7
        }

        /// <summary>
        /// How much a reload or refresh renews: nothing, everything (Full, All), the items, the
        /// focus, the key input.
        /// </summary>
        public enum RefreshMode
        {
            None = 0,
            Full,
            All = Full,
            Items,
            Focus,
            KeyInput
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
