/*
 * Wraps a long as the id of an object in the storage engine, with implicit conversions to and from
 * long; an id counts as valid only when it is greater than zero.
 */
using System;

namespace Zalsatra.Core.BaseTypes
{
    /// <summary>
    /// this type is used for object identification for storage engine
    /// </summary>
    [Serializable]
    public struct GStorageEngineId
    {
        //dataMembers
        private readonly long _id;

        /// <summary>
        /// Any long is stored as given, zero and negatives included, so callers should test IsValid
        /// before relying on the id.
        /// </summary>
        public GStorageEngineId(long value) // validity not tested
        {
            this._id = value;
        }

        /// <summary>
        /// IsValid rejects -1, as it does any value not above zero; a default struct holds 0 and is
        /// invalid too.
        /// </summary>
        public static readonly int InvalidStorageEngineId = -1;

        public long GetValue()
        {
            return this._id;
        }

        public bool IsValid()
        {
            return this.GetValue() > 0L;
        }

        public static implicit operator long(GStorageEngineId self)
        {
            // Both the implicit conversion and ToLong return the raw stored value, unchecked.
            return ToLong(self);
        }

        public static long ToLong(GStorageEngineId self)
        {
            return self.GetValue();
        }

        public static implicit operator GStorageEngineId(long id)
        {
            return new GStorageEngineId(id);
        }
        public override String ToString()
        {
            return GetValue().ToString();
        }
    }
}
