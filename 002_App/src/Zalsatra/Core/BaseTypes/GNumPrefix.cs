using System;

namespace Zalsatra.Core.BaseTypes
{
    /// <summary>
    /// Numeric prefix of a point id: the cadastre number (its high-order digits, the "suffix" or
    /// "postfix" part of GCadastreNo.Digits digits) followed by the zone number (ZPMZ, its last
    /// GZoneNumber.ZpmzNoCount digits). For example 61047002585 is cadastre 610470, zone 2585.
    /// An unassigned prefix holds no value.
    /// </summary>
    [Serializable]
    public struct GNumPrefix
    {
        private static int s_length = GCadastreNo.Digits + GZoneNumber.ZpmzNoCount;

        private readonly ulong? value;

        public GNumPrefix(long prefix)
        {
            value = prefix < 0 ? null : (ulong)prefix;
        }

        public GNumPrefix(ulong prefix)
        {
            value = prefix;
        }

        public GNumPrefix(GCadastreNo cadastre, GZoneNumber zone)
        {
            value = (ulong)cadastre.GetValue() * ZoneRange() + (ulong)(int)zone;
        }

        /// <summary>
        /// The prefix with its cadastre number replaced.
        /// </summary>
        public GNumPrefix(GNumPrefix prefix, GCadastreNo cadastre) : this(cadastre, prefix.ZpmzNo)
        {
        }

        /// <summary>
        /// The prefix with its zone number replaced.
        /// </summary>
        public GNumPrefix(GNumPrefix prefix, GZoneNumber zone) : this(prefix.SurveyingIndex, zone)
        {
        }

        private static ulong ZoneRange()
        {
            ulong range = 1;
            for (int i = 0; i < GZoneNumber.ZpmzNoCount; i++)
            {
                range *= 10;
            }
            return range;
        }

        /// <summary>
        /// Whole prefix value; 0 when unassigned.
        /// </summary>
        public ulong GPref
        {
            get { return value ?? 0; }
        }

        /// <summary>
        /// Cadastre number: the digits above the zone number.
        /// </summary>
        public GCadastreNo SurveyingIndex
        {
            get { return (int)(GPref / ZoneRange()); }
        }

        /// <summary>
        /// Zone number (ZPMZ): the last digits.
        /// </summary>
        public GZoneNumber ZpmzNo
        {
            get { return (int)(GPref % ZoneRange()); }
        }

        /// <summary>
        /// How complete the prefix is: with a cadastre number, with a zone number only, or none.
        /// </summary>
        public GPntId.IdStatus PntIdType
        {
            get
            {
                if (!IsAssigned())
                {
                    return GPntId.IdStatus.None;
                }
                return SurveyingIndex.IsSet() ? GPntId.IdStatus.Full : GPntId.IdStatus.Short;
            }
        }

        public int GeodeticModel
        {
            get { return (int)PntIdType; }
        }

        public static int GetLength()
        {
            return s_length;
        }

        public static void SetLength(int length)
        {
            s_length = length;
        }

        public static int Validate()
        {
            return GetLength();
        }

        public static int PrecisionDigits()
        {
            return GetLength();
        }

        public static int GetMinLength()
        {
            return GZoneNumber.ZpmzNoCount;
        }

        public static int GetMaxLength()
        {
            return GCadastreNo.Digits + GZoneNumber.ZpmzNoCount;
        }

        /// <summary>
        /// Printed length of a prefix with a cadastre number.
        /// </summary>
        public static int GetFullLength()
        {
            return GetLength();
        }

        /// <summary>
        /// Printed length of a prefix without its cadastre number.
        /// </summary>
        public static int GetShortLength()
        {
            return GZoneNumber.ZpmzNoCount;
        }

        /// <summary>
        /// Number of characters a prefix is written with.
        /// </summary>
        public static int GetNumeralTextLimit()
        {
            return GetLength();
        }

        /// <summary>
        /// Number of characters of the cadastre part.
        /// </summary>
        public static int GetPostfixCharsCount()
        {
            return GCadastreNo.Digits;
        }

        public static int GetPrefixLength()
        {
            return GetPostfixCharsCount();
        }

        public bool IsAssigned()
        {
            return value.HasValue;
        }

        public bool HasValue()
        {
            return IsAssigned();
        }

        public bool HasData()
        {
            return IsAssigned();
        }

        /// <summary>
        /// A prefix is valid when it has no more digits than the prefix length allows.
        /// </summary>
        public bool IsValid()
        {
            return IsAssigned() && GPref.ToString().Length <= GetMaxLength();
        }

        public ulong GetValue()
        {
            return GPref;
        }

        public long GetNumber()
        {
            return (long)GPref;
        }

        public long GetIntegralPart()
        {
            return (long)GPref;
        }

        public GCadastreNo GetCadastreNo()
        {
            return SurveyingIndex;
        }

        public GCadastreNo GetSuffix()
        {
            return SurveyingIndex;
        }

        public GZoneNumber GetZoneNumber()
        {
            return ZpmzNo;
        }

        /// <summary>
        /// The prefix with the cadastre part replaced.
        /// </summary>
        public GNumPrefix WithSuffix(int cadastre)
        {
            return new GNumPrefix((GCadastreNo)cadastre, ZpmzNo);
        }

        /// <summary>
        /// The prefix rebuilt from its cadastre and zone parts.
        /// </summary>
        public GNumPrefix GetNormalized()
        {
            if (!IsAssigned())
            {
                return this;
            }
            return new GNumPrefix(SurveyingIndex, ZpmzNo);
        }

        public GNumPrefix ToPrefix()
        {
            return this;
        }

        public static bool Matches(GNumPrefix left, GNumPrefix right)
        {
            return left.Equals(right);
        }

        public static bool AreEqual(object left, object right)
        {
            return object.Equals(left, right);
        }

        public override bool Equals(object obj)
        {
            if (!(obj is GNumPrefix))
            {
                return false;
            }
            return value == ((GNumPrefix)obj).value;
        }

        public override int GetHashCode()
        {
            return value.GetHashCode();
        }

        public override string ToString()
        {
            return value.HasValue ? value.Value.ToString() : string.Empty;
        }
    }
}
