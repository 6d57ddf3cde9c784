using System;
using System.Globalization;

namespace Zalsatra.Core.BaseTypes
{
    /// <summary>
    /// One extended (user) value of a point, which may be missing. default(GPntExtendedInfo) has no value.
    /// </summary>
    [Serializable]
    public struct GPntExtendedInfo
    {
        private readonly double? _value;

        public GPntExtendedInfo(double? value)
        {
            _value = value;
        }

        /// <summary>
        /// True when a value is present.
        /// </summary>
        public bool isWValuePresent()
        {
            return _value.HasValue;
        }

        public bool HasValue()
        {
            return _value.HasValue;
        }

        /// <summary>
        /// The value; 0 when missing.
        /// </summary>
        public double GetValue()
        {
            return _value ?? 0d;
        }

        public double? GetOptionalValue()
        {
            return _value;
        }

        public GPntExtendedInfo Clone()
        {
            return new GPntExtendedInfo(_value);
        }

        public override string ToString()
        {
            return _value.HasValue ? _value.Value.ToString(CultureInfo.InvariantCulture) : string.Empty;
        }
    }
}
