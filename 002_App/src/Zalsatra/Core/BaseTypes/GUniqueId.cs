using System;

namespace Zalsatra.Core.BaseTypes
{
    /// <summary>
    /// this type is used for unique object id
    /// </summary>
    [Serializable]
    public struct GUniqueId
    {
        private readonly long _id;

        /// <summary>
        /// Any long is accepted; IsValid requires a value above 0.
        /// </summary>
        public GUniqueId(long value) // validity not tested
        {
            _id = value;
        }

        public bool IsValid()
        {
            return this.GetValue() > 0L;
        }

        public long GetValue()
        {
            return _id;
        }

        /// <summary>
        /// Returns the next identifier (step of 10)
        /// </summary>
        /// <returns></returns>
        public GUniqueId Next()
        {
            // Steps by 10: Next of 20 is 30. No overflow check, so near long.MaxValue the result
            // wraps to a negative value.
            return new GUniqueId(GetValue() + 10L);
        }

        #region implicit conversions
        public static implicit operator long(GUniqueId self)
        {
            return self.GetValue();
        }

        public static implicit operator GUniqueId(long id)
        {
            return new GUniqueId(id);
        }

        public static GUniqueId FromLong(long id)
        {
            return new GUniqueId(id);
        }

        public long ToLong()
        {
            return GetValue();
        }

        /// <summary>
        /// tostring override - string of value is returned
        /// </summary>
        public override string ToString()
        {
            return GetValue().ToString();
        }
        #endregion
    }
}
