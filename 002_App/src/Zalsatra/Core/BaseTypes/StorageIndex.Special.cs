namespace Zalsatra.Core.BaseTypes
{
    public partial struct StorageIndex
    {
        /// <summary>
        /// Storage positions that are no record: all negative, so IsValid is false for them.
        /// </summary>
        public enum Special
        {
            Invalid = -1,
            VirtualEnd = -2,
            Begin = -3,
            FromTop = -4,
            End = -5,
            Undefined = -6
        }

        /// <summary>
        /// Past the last record (a search that found nothing ends there).
        /// </summary>
        public static readonly StorageIndex End = new StorageIndex(Special.End);

        /// <summary>
        /// No position can be given (a source without key order).
        /// </summary>
        public static readonly StorageIndex Undefined = new StorageIndex(Special.Undefined);

        /// <summary>
        /// No record (a failed insert): the same position as Invalid, as GDataSource returns it.
        /// </summary>
        public static readonly StorageIndex Empty = new StorageIndex(Special.Invalid);
    }
}
