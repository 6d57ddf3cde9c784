namespace Zalsatra.Core.BaseTypes
{
    public partial struct CursorIndex
    {
        /// <summary>
        /// Positions that are no record: all negative, so IsValid is false for them.
        /// </summary>
        public enum Special
        {
            Invalid = -1,
            Append = -2,
            Current = -3,
            All = -4,
            NotFound = -5
        }

        /// <summary>
        /// Result of a look-up that found no record.
        /// </summary>
        public static readonly CursorIndex NotFound = new CursorIndex(Special.NotFound);

        // The callers of the data sources name these under other names.
        public int GetValue()
        {
            return GetIndex();
        }

        public CursorIndex Limit(int max)
        {
            return Clamp(max);
        }

        public bool IsWithin(int count)
        {
            return IsInRange(count);
        }
    }
}
