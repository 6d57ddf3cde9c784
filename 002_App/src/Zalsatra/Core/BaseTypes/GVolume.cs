/*
 * Holds a volume as a double plus a flag that says whether it was set. The constructor and the
 * implicit conversion from double set the flag, while a default struct stays unset with value 0.
 * Converting to double and the + and - operators assert that their operands are set.
 */
using System;

namespace Zalsatra.Core.BaseTypes
{
    /// <summary>
    /// contains information about the volume
    /// </summary>
    [Serializable]
    public struct GVolume
    {
        private readonly double _value;
        /// <summary>
        /// This field is not readonly, so SetHasValue can switch the flag without touching the
        /// stored value.
        /// </summary>
        private bool _isSet;

        /// <summary>
        /// constructor
        /// </summary>
        public GVolume(double value)
        {
            _value = value;
            _isSet = true;
        }

        public bool HasValue()
        {
            return _isSet;
        }

        public void SetHasValue(bool value)
        {
            _isSet = value;
        }

        #region implicit
        public static implicit operator GVolume(double value)
        {
            return new GVolume(value);
        }

        public static implicit operator double(GVolume value)
        {
            Logger.Assert(value.HasValue(), "invalid volume", value);
            return value._value;
        }
        #endregion

        public static GVolume operator +(GVolume left, GVolume right)
        {
            Logger.Assert(left.HasValue() && right.HasValue(), "invalid volume", null);
            // The result is always a newly set volume, for example 2.5 + 1.5 gives a set volume of
            // 4.
            return new GVolume(left._value + right._value);
        }

        public static GVolume operator -(GVolume left, GVolume right)
        {
            Logger.Assert(left.HasValue() && right.HasValue(), "invalid volume", null);
            return new GVolume(left._value - right._value);
        }

        /// <summary>
        /// tostring override
        /// </summary>
        public override string ToString()
        {
            if (!HasValue())
            {
                // An unset volume prints as UNSET instead of its stored number.
                return "UNSET";
            }
            return _value.ToString();
        }
    }
}
