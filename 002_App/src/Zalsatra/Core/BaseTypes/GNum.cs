using System;

namespace Zalsatra.Core.BaseTypes
{
    /// <summary>
    /// Number part of a point id: either a numeral (the last GetLength() digits of a numeric id) or a
    /// text (a counting id, kept as it was written). An unassigned GNum holds neither.
    /// </summary>
    [Serializable]
    public struct GNum
    {
        /// <summary>
        /// Default number of digits of the numeral, and the limits the settings may set it to.
        /// </summary>
        private const int DefaultLength = 4;
        private const int MinLength = 1;
        private const int MaxLength = 9;

        private static int s_length = DefaultLength;

        private readonly long? numeral;
        private readonly GAlphaId alpha;

        public GNum(int value)
        {
            numeral = value;
            alpha = null;
        }

        public GNum(uint value)
        {
            numeral = value;
            alpha = null;
        }

        public GNum(long value)
        {
            numeral = value;
            alpha = null;
        }

        /// <summary>
        /// A text number. A null or blank text leaves the number unassigned.
        /// </summary>
        public GNum(string value)
        {
            numeral = null;
            alpha = string.IsNullOrWhiteSpace(value) ? null : new GAlphaId(value);
        }

        /// <summary>
        /// Numeric value; 0 for a text or unassigned number.
        /// </summary>
        public long Value
        {
            get { return numeral ?? 0; }
        }

        /// <summary>
        /// Text of a counting number; an empty text for a numeric one.
        /// </summary>
        public GAlphaId GNumAlpha
        {
            get { return alpha ?? new GAlphaId(); }
        }

        /// <summary>
        /// The numeric part alone: a text number gives an unassigned number.
        /// </summary>
        public GNum Numeric
        {
            get { return numeral.HasValue ? new GNum(numeral.Value) : new GNum(); }
        }

        public long GetValue()
        {
            return Value;
        }

        /// <summary>
        /// Text of a counting number (empty for a numeric one); text numbers are ordered by it.
        /// </summary>
        public string GetSuffix()
        {
            return GNumAlpha.GetText();
        }

        public static int GetLength()
        {
            return s_length;
        }

        public static void SetLength(int length)
        {
            s_length = length;
        }

        public static int GetMinLength()
        {
            return MinLength;
        }

        public static int GetMaxLength()
        {
            return MaxLength;
        }

        public static int Validate()
        {
            return GetLength();
        }

        public static int RealPrecisionDigits()
        {
            return GetLength();
        }

        /// <summary>
        /// Number of characters a numeral is written with.
        /// </summary>
        public static int GetNumeralTextLimit()
        {
            return GetLength();
        }

        /// <summary>
        /// Count of numerals: 10 to the power of the numeral length.
        /// </summary>
        public static long IntegerRange()
        {
            long range = 1;
            for (int i = 0; i < GetLength(); i++)
            {
                range *= 10;
            }
            return range;
        }

        /// <summary>
        /// Highest numeral.
        /// </summary>
        public static long MaxRange()
        {
            return IntegerRange() - 1;
        }

        /// <summary>
        /// True for a text (counting) number.
        /// </summary>
        public bool IsCounting()
        {
            return alpha != null;
        }

        public bool isLetter()
        {
            return IsCounting();
        }

        public bool HasSuffix()
        {
            return IsCounting();
        }

        public bool isNum()
        {
            return numeral.HasValue;
        }

        public bool IsAssigned()
        {
            return numeral.HasValue || alpha != null;
        }

        public bool IsSet()
        {
            return IsAssigned();
        }

        public bool HasValue()
        {
            return IsAssigned();
        }

        /// <summary>
        /// A numeral must lie from 0 to MaxRange; a text number must not be longer than GAlphaId.MaxLength.
        /// </summary>
        public bool IsValid()
        {
            if (numeral.HasValue)
            {
                return numeral.Value >= 0 && numeral.Value <= MaxRange();
            }
            return alpha != null && alpha.GetText().Length <= GAlphaId.MaxLength;
        }

        public long GetNumeral()
        {
            return Value;
        }

        public GAlphaId GetIntegral()
        {
            return GNumAlpha;
        }

        public GPntId.IdType GetIdType()
        {
            if (IsCounting())
            {
                return GPntId.IdType.Text;
            }
            return numeral.HasValue ? GPntId.IdType.Numeric : GPntId.IdType.Empty;
        }

        public static bool AreEqual(object left, object right)
        {
            return object.Equals(left, right);
        }

        public override bool Equals(object obj)
        {
            if (!(obj is GNum))
            {
                return false;
            }
            GNum other = (GNum)obj;
            if (IsCounting() || other.IsCounting())
            {
                return IsCounting() && other.IsCounting() && GAlphaId.AreEqual(alpha, other.alpha);
            }
            return numeral == other.numeral;
        }

        public override int GetHashCode()
        {
            return IsCounting() ? alpha.GetHashCode() : numeral.GetHashCode();
        }

        /// <summary>
        /// Orders by Value as the comparison operators do: -1, 0 or 1.
        /// </summary>
        public int CompareTo(GNum other)
        {
            return Value.CompareTo(other.Value);
        }

        public static bool operator <(GNum left, GNum right)
        {
            return left.Value < right.Value;
        }

        public static bool operator >(GNum left, GNum right)
        {
            return left.Value > right.Value;
        }

        public static bool operator <=(GNum left, GNum right)
        {
            return left.Value <= right.Value;
        }

        public static bool operator >=(GNum left, GNum right)
        {
            return left.Value >= right.Value;
        }

        public override string ToString()
        {
            if (IsCounting())
            {
                return alpha.GetText();
            }
            return numeral.HasValue ? numeral.Value.ToString() : string.Empty;
        }
    }
}
