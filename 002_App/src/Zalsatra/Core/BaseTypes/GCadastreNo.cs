/*
 * Wraps a six-digit int number in which 0 stands for not set. The nullable constructor, the int
 * and uint conversions and all the accessors work on the one stored value, and comparison orders
 * by it.
 */
using System;

namespace Zalsatra.Core.BaseTypes
{
    [Serializable]
    public struct GCadastreNo : IComparable
    {
        private readonly int value;

        public GCadastreNo(int? number)
        {
            // Zeroes the struct first, so a null number leaves value at 0, the unset state.
            this = default(GCadastreNo);
            if (number.HasValue)
            {
                value = number.Value;
            }
        }

        public static readonly int Digits = 6;

        public bool IsSet()
        {
            return value != 0;
        }

        public bool IsInRange()
        {
            // Accepts 600000 through 999999 inclusive: 600000 and 999999 pass, while 599999,
            // 1000000 and the unset 0 fail.
            return value >= 600000 && !(value > 999999);
        }

        public static implicit operator GCadastreNo(uint number)
        {
            return new GCadastreNo((int)number);
        }

        public static implicit operator GCadastreNo(int number)
        {
            // A negative number is logged and becomes 0, so it reads as unset instead of being
            // stored.
            if (number < 0)
            {
                Logger.Log(CacheDecoder.LookupString(1405707388), number, null, Logger.LogOptions.None);
                return new GCadastreNo(0);
            }

            return new GCadastreNo(number);
        }

        /// <summary>
        /// A non-GCadastreNo argument is logged and this value ranks after it (returns 1);
        /// otherwise values are ordered as plain ints.
        /// </summary>
        public int CompareTo(object obj)
        {
            GCadastreNo other;
            if (obj is GCadastreNo)
            {
                other = (GCadastreNo)obj;
            }
            else
            {
                Logger.Log(CacheDecoder.LookupString(1405707348));
                return 1;
            }

            return GetValue().CompareTo(other.GetValue());
        }

        public static implicit operator int(GCadastreNo number)
        {
            return number.GetValue();
        }

        public string ToText()
        {
            return value.ToString();
        }

        public int ToInt()
        {
            return value;
        }

        public int Value()
        {
            return ToInt();
        }

        public bool HasValue()
        {
            return IsSet();
        }

        public int GetIntValue()
        {
            return value;
        }

        public int GetValue()
        {
            return value;
        }

        public override string ToString()
        {
            return value.ToString();
        }
    }
}
