/*
 * Holds an area value plus a set flag; default(GArea) is unset, with a stored value of 0. The
 * conversion to double and the arithmetic operators assert that their operands are set before
 * computing from the stored numbers. Both text methods return a lookup string for an unset area.
 */
using System;
using System.Diagnostics;

namespace Zalsatra.Core.BaseTypes
{
    [Serializable]
    [DebuggerDisplay("{ToStringDebug()}")]
    public struct GArea
    {
        private readonly double _value;
        private readonly bool _isSet;

        public GArea(double value)
        {
            _value = value;
            _isSet = true;
        }

        public bool IsSet()
        {
            return _isSet;
        }

        public static implicit operator GArea(double value)
        {
            return new GArea(value);
        }

        public static implicit operator double(GArea area)
        {
            Logger.Assert(area.IsSet(), CacheDecoder.LookupString(1405707414), area);
            return area._value;
        }

        public static GArea operator +(GArea left, GArea right)
        {
            Logger.Assert(left.IsSet() && right.IsSet(), CacheDecoder.LookupString(1405707461), null);
            return new GArea(left._value + right._value);
        }

        public static GArea operator -(GArea left, GArea right)
        {
            Logger.Assert(left.IsSet() && right.IsSet(), CacheDecoder.LookupString(1405707316), null);
            return new GArea(left._value - right._value);
        }

        public override string ToString()
        {
            if (!IsSet())
            {
                return CacheDecoder.LookupString(1405707525);
            }

            return _value.ToString();
        }

        /// <summary>
        /// Two decimal places in the current culture: 1234.5 gives 1234.50, with the culture's
        /// separator.
        /// </summary>
        public string Format()
        {
            if (IsSet())
            {
                return _value.ToString("0.00");
            }

            return CacheDecoder.LookupString(1405707525);
        }
    }
}
