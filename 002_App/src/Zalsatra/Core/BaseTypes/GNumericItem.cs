using System;
using System.Globalization;

namespace Zalsatra.Core.BaseTypes
{
    /// <summary>
    /// A number that may be unset: the common store of angles, distances, heights, coordinates and
    /// weights. default(GNumericItem) is unset.
    /// </summary>
    [Serializable]
    public struct GNumericItem : IScalarProvider
    {
        private readonly double _value;
        private readonly bool _isSet;

        public GNumericItem(double value)
        {
            _value = value;
            _isSet = true;
        }

        /// <summary>
        /// True when a value is set.
        /// </summary>
        public bool IsReady()
        {
            return _isSet;
        }

        public bool HasSimpleValue()
        {
            return _isSet;
        }

        public bool IsEmpty()
        {
            return !_isSet;
        }

        /// <summary>
        /// True when a finite value is set.
        /// </summary>
        public bool IsValid()
        {
            return _isSet && !double.IsNaN(_value) && !double.IsInfinity(_value);
        }

        /// <summary>
        /// The value; reading an unset item is logged and gives 0.
        /// </summary>
        public double GetValue()
        {
            if (!_isSet)
            {
                Logger.Log(CacheDecoder.LookupString(1405707922), this, null, Logger.LogOptions.None);
            }
            return _value;
        }

        public double GetNumber()
        {
            return GetValue();
        }

        public double RequireValue()
        {
            return GetValue();
        }

        public double _getNumericValue()
        {
            return GetValue();
        }

        /// <summary>
        /// Smallest step a double can take at this value: the precision the value is held with.
        /// </summary>
        public double _getAccuracy()
        {
            return Math.BitIncrement(Math.Abs(_value)) - Math.Abs(_value);
        }

        /// <summary>
        /// Orders two items: unset before set, two unset equal; Absolute compares the magnitudes and
        /// Descending reverses the result.
        /// </summary>
        public int CompareTo(GNumericItem other, CompareOptions options)
        {
            int result;
            if (!_isSet && !other._isSet)
            {
                result = 0;
            }
            else if (!_isSet)
            {
                result = -1;
            }
            else if (!other._isSet)
            {
                result = 1;
            }
            else if ((options & CompareOptions.Absolute) != 0)
            {
                result = Math.Abs(_value).CompareTo(Math.Abs(other._value));
            }
            else
            {
                result = _value.CompareTo(other._value);
            }

            if ((options & CompareOptions.Descending) != 0)
            {
                result *= -1;
            }
            return result;
        }

        public static implicit operator GNumericItem(double value)
        {
            return new GNumericItem(value);
        }

        public static explicit operator double(GNumericItem item)
        {
            return item.GetValue();
        }

        public override bool Equals(object obj)
        {
            if (!(obj is GNumericItem))
            {
                return false;
            }
            GNumericItem other = (GNumericItem)obj;
            return _isSet == other._isSet && (!_isSet || _value.Equals(other._value));
        }

        public override int GetHashCode()
        {
            return _isSet ? _value.GetHashCode() : 0;
        }

        public override string ToString()
        {
            return _isSet ? _value.ToString(CultureInfo.InvariantCulture) : string.Empty;
        }
    }
}
