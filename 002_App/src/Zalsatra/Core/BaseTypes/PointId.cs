using Zalsatra.Core.Data;
using Zalsatra.Core.Data.Index;
using System;
using System.Diagnostics;
using System.Globalization;

namespace Zalsatra.Core.BaseTypes
{
    [Serializable ()]
    [DebuggerDisplay("{GetDisplayText()}")]
    /// <summary>
    /// Point ID. A point identifier is a combination of a numeric prefix (GNumPrefix) and a number (GNum),
    /// or a text value.
    /// </summary>
    public sealed partial class GPntId : IKeyedItem, IComparable, IValueHolder<GPntId>
    {
        private readonly GNumPrefix m_prefix;
        private readonly GNum m_number;
        private static IDataComparer s_pIdComparerOrderNum;

        /// <summary>
        /// Creates an empty GPntId instance.
        /// </summary>
        public GPntId()
        {
            m_prefix = new GNumPrefix();
            m_number = new GNum();
        }

        /// <summary>
        /// Creates a GPntId instance from a long value.
        /// </summary>
        /// <param name="l">Long value</param>
        public GPntId(long l)
        {
            // The long is split into prefix and number. With R = GNum.IntegerRange(), l = 3R + 7
            // gives prefix 3 and number 7. A quotient of zero leaves the prefix unassigned.
            long prfx = l / GNum.IntegerRange();
            if (prfx != 0)
            {
                m_prefix = new GNumPrefix(prfx);
                m_number = new GNum((int)(l % GNum.IntegerRange()));
            }
            else
            {
                m_prefix = new GNumPrefix();
                m_number = new GNum((int)l);
            }
        }

        /// <summary>
        /// Creates a GPntId instance from an existing GPntId instance with a specific GNumPrefix.
        /// </summary>
        /// <param name="l">Point ID</param>
        /// <param name="m">Numeric prefix</param>
        public GPntId(GPntId l, GNumPrefix m)
        {
            // A text ID never carries a prefix, so the given prefix is used only for numeric IDs.
            if(l.HasSuffix())
            {
                m_prefix = new GNumPrefix();
            }
            else
            {
                m_prefix = m;
            }
            m_number = l.GetNumber2();
        }

        /// <summary>
        /// Creates a GPntId instance from an existing GPntId instance with a specific GNum.
        /// </summary>
        /// <param name="l">Point ID</param>
        /// <param name="m">Number</param>
        public GPntId(GPntId l, GNum m)
        {
            // A counting (text) number always gets an empty prefix. Every constructor keeps this
            // rule, and comparison and formatting depend on it.
            if(m.IsCounting())
            {
                m_prefix = new GNumPrefix();
            } 
            else
            {
                m_prefix = l.GetNumPrefix();
            }
            m_number = m;
        }

        /// <summary>
        /// For a text ID the cadastre number is discarded and the prefix stays empty. Otherwise it
        /// is combined with the existing prefix.
        /// </summary>
        public GPntId(GPntId l, GCadastreNo m)
        {
            if (l.HasSuffix())
            {
                m_prefix = new GNumPrefix();
            }
            else
            {
                m_prefix = new GNumPrefix(l.GetNumPrefix(), m);
            }
            m_number = l.GetNumber2().Numeric;
        }

        /// <summary>
        /// Same rule as the cadastre constructor: the zone number applies only to numeric IDs.
        /// </summary>
        public GPntId(GPntId l, GZoneNumber m)
        {
            if (l.HasSuffix())
            {
                m_prefix = new GNumPrefix();
            }
            else
            {
                m_prefix = new GNumPrefix(l.GetNumPrefix(), m);
            }
            m_number = l.GetNumber2().Numeric;
        }

        /// <summary>
        /// Create a GPntId instance from a GNumPrefix and a GNum instance.
        /// </summary>
        /// <param name="l">Numeric prefix</param>
        /// <param name="m">Number</param>
        public GPntId(GNumPrefix l, GNum m)
        {
            // Only the Numeric part of m is stored here, as in the other prefix-building
            // constructors.
            if (m.IsCounting())
            {
                m_prefix = new GNumPrefix();
            }
            else
            {
                m_prefix = l.ToPrefix();
            }
            m_number = m.Numeric;
        }

        /// <summary>
        /// Create a GPntId instance from a GNum instance. The numeric prefix is uninitialized.
        /// </summary>
        /// <param name="l">Number</param>
        public GPntId(GNum l)
        {
            m_prefix = new GNumPrefix();
            m_number = l.Numeric;
        }

        /// <summary>
        /// Create a GPntId instance from a string value. The numeric prefix is uninitialized.
        /// </summary>
        /// <param name="l">Point ID string value</param>
        public GPntId(string l)
        {
            m_prefix = new GNumPrefix();
            m_number = new GNum(l);
        }

        /// <summary>
        /// Goes through the long constructor, so large ints are split into prefix and number the
        /// same way.
        /// </summary>
        public GPntId(int l) : this((long) l)
        {
        }

        private static readonly string s_pIdSample = Zalsatra.Shared.Localization.CAPTION000185;

        /// <summary>
        /// Get the length of a numeric point identifier.
        /// </summary>
        /// <returns>Length of the prefix and the number.</returns>
        public static int MaxLength()
        {
            return GNumPrefix.GetLength() + GNum.GetLength();
        }

        public static int MaxDisplayLength()
        {
            // Uses whichever is longer, the numeric form or the text form.
            return Math.Max(MaxLength(), GAlphaId.MaxLength);
        }

        public static int MaxDigits()
        {
            return 18;
        }

        /// <summary>
        /// Get numeric prefix value from the point identifier.
        /// </summary>
        /// <returns>Numeric prefix</returns>
        public GNumPrefix GetPrefix()
        {
            return m_prefix;
        }

        public GNumPrefix GetNumPrefix()
        {
            return GetPrefix();
        }

        /// <summary>
        /// Get number part of the point identifier.
        /// </summary>
        /// <returns>GNum instance.</returns>
        public GNum GetNumber2()
        {
            return m_number;
        }

        public GNum GetNumber()
        {
            return GetNumber2();
        }

        public string GetText()
        {
            return m_number.GNumAlpha.GetText();
        }

        /// <summary>
        /// Get a sample of a point identifier.
        /// </summary>
        /// <returns>String value.</returns>
        public static string GetKindName()
        {
            return s_pIdSample;
        }

        /// <summary>
        /// Check if the GPntId instance is assigned.
        /// </summary>
        /// <returns>True if it is assigned otherwise false.</returns>
        public bool IsNumberAssigned()
        {
            // Returns true when the number is assigned, which matches the summary above.
            // GetDisplayText relies on this meaning.
            return IsValidPoint(this);
        }

        /// <summary>
        /// Calculate hash code value.
        /// </summary>
        /// <returns>Hash code value.</returns>
        public override int GetHashCode()
        {   
            // Sums the hashes of the prefix, the number and the text, so all three parts affect
            // the result.
            return GetPrefix().GetHashCode() + GetNumber2().GetHashCode() + GetText().GetHashCode();
        }

        /// <summary>
        /// Returns the actual value stored in the object.<br />
        /// This method is useful when multiple data provider types are used.
        /// </summary>
        /// <returns>GPntId instance</returns>
        public GPntId GetTypedItem()
        {
            return this;
        }

        public GPntId GetPointId()
        {
            return GetTypedItem();
        }

        /// <summary>
        /// Check if the value is assigned or not.
        /// </summary>
        /// <param name="l">Value to be checked.</param>
        /// <returns>True means that value is assigned otherwise false.</returns>
        public static bool IsValidPoint(IKeyedItem l)
        {
            if (l == null)
            {
                return false;
            }
            return l.GetNumber().IsAssigned();
        }

        /// <summary>
        /// Compare two point identifiers, the prefix first.
        /// </summary>
        /// <param name="l">Object to compare with.</param>
        /// <returns>0 means that the values are equal.<br />
        /// -1 means that the passed value is greater than this instance.<br />
        /// 1 means that the passed value is less than this instance.</returns>
        public int CompareTo2(IKeyedItem l)
        {
            if (l == null)
            {
                throw new ArgumentNullException(Zalsatra.Shared.Localization.CAPTION000007);
            }

            // Prefix-first order: text IDs sort after every numeric ID and are ordered among
            // themselves by their text. Numeric IDs compare by GPref, then by GNum.
            if (HasSuffix())
            {
                if (l.HasSuffix())
                {
                    return GetNumber2().GNumAlpha.CompareTo(l.GetNumber().GNumAlpha);
                }
                return 1;
            }

            if (l.HasSuffix())
            {
                return -1;
            }

            if (GetPrefix().GPref > l.GetNumPrefix().GPref)
            {
                return 1;
            }
            if (GetPrefix().GPref < l.GetNumPrefix().GPref)
            {
                return -1;
            }

            if (GetNumber2().Value > l.GetNumber().Value)
            {
                return 1;
            }
            if (GetNumber2().Value < l.GetNumber().Value)
            {
                return -1;
            }
 
            return 0;
        }

        /// <summary>
        /// Number-first order: the same text rule as CompareTo2, but GNum decides before GPref.
        /// Unlike CompareTo2, there is no null check on l.
        /// </summary>
        public int CompareTo(IKeyedItem l)
        {
            if (HasSuffix())
            {
                if (l.HasSuffix())
                {
                    return GetNumber2().GNumAlpha.CompareTo(l.GetNumber().GNumAlpha);
                }
                return 1;
            }

            if (l.HasSuffix())
            {
                return -1;
            }

            if (GetNumber2().Value > l.GetNumber().Value)
            {
                return 1;
            }
            if (GetNumber2().Value < l.GetNumber().Value)
            {
                return -1;
            }

            if (GetPrefix().GPref > l.GetNumPrefix().GPref)
            {
                return 1;
            }
            if (GetPrefix().GPref < l.GetNumPrefix().GPref)
            {
                return -1;
            }

            return 0;
        }

        /// <summary>
        /// The prefix is ignored, so numeric IDs that differ only in their prefix compare as 0.
        /// </summary>
        public int PrefixlessComparing(IKeyedItem l)
        {
            if (HasSuffix())
            {
                if (l.HasSuffix())
                {
                    return GetNumber2().GNumAlpha.CompareTo(l.GetNumber().GNumAlpha);
                }
                return 1;
            }

            if (l.HasSuffix())
            {
                return -1;
            }

            if (GetNumber2().Value > l.GetNumber().Value)
            {
                return 1;
            }
            if (GetNumber2().Value < l.GetNumber().Value)
            {
                return -1;
            }
            return 0;
        }

        /// <summary>
        /// Created on first use. Every Equals call goes through this comparer, so replacing it
        /// changes equality for all GPntId instances.
        /// </summary>
        public static IDataComparer DefaultComparer()
        {
            if (s_pIdComparerOrderNum == null)
            {
                s_pIdComparerOrderNum = new DataComparer(new OrderingKey(DataType.NumPrefix, ComparerSettings.None));
            }
            return s_pIdComparerOrderNum;
        }

        /// <summary>
        /// Passing null makes the next DefaultComparer() call create the default comparer again.
        /// </summary>
        public static void SetDefaultComparer(IDataComparer comp)
        {
            s_pIdComparerOrderNum = comp;
        }

        /// <summary>
        /// Check if the provided object is the same as the instance being evaluated.
        /// </summary>
        /// <param name="l">Object to checked.</param>
        /// <returns>True means that the object is the same otherwise false.</returns>
        public override bool Equals(object l)
        {
            // Any non-GPntId, including null, is logged and treated as unequal. Equality here is
            // decided by DefaultComparer, not by AreEqual, which is what the == operator uses.
            GPntId point = l as GPntId;
            if (point == null)
            {
                Logger.Log(Zalsatra.Shared.Localization.CAPTION000008, l, null, Logger.LogOptions.None);
                return false;
            }
            return DefaultComparer().Compare(this, point) == 0;
        }

        /// <summary>
        /// Compare two point identifiers.
        /// </summary>
        /// <param name="l">Value 1.</param>
        /// <param name="m">Value 2.</param>
        /// <returns>True means that both values are the same. Otherwise false.</returns>
        static public bool AreEqual(IKeyedItem l, IKeyedItem m)
        {
            // Two nulls are equal, and one null is unequal to anything. Text IDs compare only
            // their text, and numeric IDs compare both prefix and number.
            if (l == null)
            {
                return m == null;
            } 
            else if(m == null)
            {
                return l == null;
            }

            if (l.HasSuffix() && !m.HasSuffix())
            {
                return false;
            }
            if (!l.HasSuffix() && m.HasSuffix())
            {
                return false;
            }
            if (l.HasSuffix() && m.HasSuffix())
            {
                return object.Equals(l.GetNumber().GNumAlpha, m.GetNumber().GNumAlpha);
            }

            return GNumPrefix.Equals(l.GetNumPrefix(), m.GetNumPrefix()) && GNum.Equals(l.GetNumber(), m.GetNumber());
        }

        /// <summary>
        /// Equality operator overloading.
        /// </summary>
        /// <param name="l">Left operand value.</param>
        /// <param name="m">Right operand value.</param>
        /// <returns>True means that both values are the same otherwise false.</returns>
        static public bool operator ==(GPntId l, IKeyedItem m)
        {
            return AreEqual(l, m);
        }

        /// <summary>
        /// Inequality operator overloading.
        /// </summary>
        /// <param name="l">Left operand value.</param>
        /// <param name="m">Right operand value.</param>
        /// <returns>False means that both values are the same otherwise true.</returns>
        static public bool operator !=(GPntId l, IKeyedItem m)
        {
            return !(l == m);
        }

        /// <summary>
        /// The same as GetPrefix.
        /// </summary>
        /// <returns>GNumPrefix instance.</returns>
        public GNumPrefix GetPrefixValue()
        {
            return GetPrefix();
        }

        /// <summary>
        /// The same as GetNumber2.
        /// </summary>
        /// <returns>GNum instance.</returns>
        public GNum GetNumberValue()
        {
            return GetNumber2();
        }

        /// <summary>
        /// Get cadastre number of the point identifier.
        /// </summary>
        /// <returns>Cadastre number of the point identifier.</returns>
        public GCadastreNo GetCadastreNo()
        {
            // Text IDs have no prefix, so they report cadastre number 0.
            if (HasSuffix())
            {
                return 0;
            }
            return GetPrefix().SurveyingIndex;
        }

        public int GetRank()
        {
            return GetPrefix().GeodeticModel;
        }

        public GZoneNumber GetZpmzNo()
        {
            return GetPrefix().ZpmzNo;
        }

        /// <summary>
        /// Check if the specified string is the text value of the point identifier.
        /// </summary>
        /// <param name="l">Text to be checked.</param>
        /// <returns>True means that the point identifier has the same text value as passed in parameter otherwise false.</returns>
        public bool IsNamed(string l)
        {
            return HasSuffix() && GetNumber2().GNumAlpha.Equals(l);
        }
        
        public GPntId AbsoluteValue()
        {
            // Only assigned numeric values below zero are changed. Any other value returns this
            // same instance.
            if (GetNumber2().IsAssigned() && !GetNumber2().IsCounting() && GetNumber2().Value < 0)
            {
                return new GPntId(GetPrefix(), new GNum(Math.Abs(GetNumber2().Value)));
            }
            return this;
        }

        public GPntId WithPrefix(GNumPrefix l)
        {
            // Only SurveyingIndex is taken from l. The zone number is kept from this ID.
            return new GPntId(new GNumPrefix(l.SurveyingIndex, GetZpmzNo()), GetNumber2());
        }

        public GPntId Next()
        {
            return Offset(1, ShiftMode.Relative);
        }

        public GPntId Previous()
        {
            return Offset(-1, ShiftMode.Relative);
        }

        public GPntId Offset(long num, ShiftMode inter)
        {
            if (HasSuffix())
            {
                if (GetNumber2().GNumAlpha.IsEmpty())
                {
                    return new GPntId();
                }

                // A text ID is scanned from its end, so the last run of digits in the name is the
                // one that gets shifted. Example: "A12B" reversed is "B21A", which splits into
                // trailing text "B", digits "21" and leading text "A".
                TextElementEnumerator en = StringInfo.GetTextElementEnumerator(StringExtensions.Reverse(GetNumber2().GNumAlpha.GetText()));
                bool isNumber = false;
                string prefix = string.Empty;
                string numeric = string.Empty;
                string postfix = string.Empty;

                while (en.MoveNext())
                {
                    string c = en.GetTextElement();
                    if (c[0] >= '0' && c[0] <= '9')
                    {
                        isNumber = true;
                        break;
                    }
                    prefix += c;
                }

                bool homeland = false;
                if (isNumber)
                {
                    // The first element read here is the digit that ended the loop above, because
                    // that loop broke before calling MoveNext again.
                    do
                    {
                        string c = en.GetTextElement();
                        if (c[0] < '0' || c[0] > '9')
                        {
                            homeland = true;
                            break;
                        }
                        numeric += c;
                    } while (en.MoveNext());
                }

                if (homeland)
                {
                    // Reached only when a non-digit came before the digit run. The element that
                    // stopped the digit loop is the first one kept here, and everything before it
                    // in the name goes with it.
                    do
                    {
                        postfix += en.GetTextElement();
                    } while (en.MoveNext());
                }

                // The parts were collected reversed and in swapped roles. This puts them back as
                // leading text, digits and trailing text, so "A12B" becomes "A", "12" and "B".
                if (isNumber)
                {
                    string temp = prefix;
                    prefix = StringExtensions.Reverse(postfix);
                    numeric = StringExtensions.Reverse(numeric);
                    postfix = StringExtensions.Reverse(temp);
                }
                else
                {
                    // With no digits, the whole name is leading text and nothing follows the
                    // number. Next() on "AB" gives "AB1" because the width format below is D0.
                    prefix = StringExtensions.Reverse(prefix);
                }

                long numId = 0;
                if (numeric.Length > 0)
                {
                    numId = Convert.ToInt64(numeric);
                }

                // In Nothing mode the digit run is replaced by num itself instead of being shifted
                // by it.
                if (inter == ShiftMode.Nothing)
                {
                    numId = num;
                } 
                else
                {
                    if (num < 0)
                    {
                        // Stepping back from a missing or zero digit run wraps to the top of the
                        // range, so Previous() on "AB" gives "AB" followed by MaxRange().
                        if (numId == 0)
                        {
                            numId = GNum.MaxRange() + 1;
                        }
                    } 
                    numId += num;
                }

                int numLength = numeric.Length;
                // The width comes from the original digit count, so leading zeros are kept: "P009"
                // steps to "P010". A result with more digits simply widens, so "9" steps to "10".
                string resultId = string.Format("{0:D" + numLength + "}", numId);
                return new GPntId(prefix + resultId + postfix);
            }

            long numval;
            if (inter == ShiftMode.Nothing)
            {
                numval = num;
            }
            else if (GetNumber2().IsAssigned())
            {
                numval = GetNumber2().Value + num;
            } 
            else
            {
                numval = num;
            }

            // Any result at or below zero falls back to number 1 with no prefix, and the current
            // prefix is dropped.
            if (numval <= 0)
            {
                return new GPntId(1);
            }

            // A number above MaxRange() carries into the prefix: i whole IntegerRange() blocks are
            // added to GPref, and what is left becomes the number. A remainder of zero is raised
            // to 1.
            if (numval > GNum.MaxRange())
            {
                numval++;
                long i = numval / GNum.IntegerRange();
                numval -= i * GNum.IntegerRange();
                if (numval == 0)
                {
                    numval = 1;
                }
                return new GPntId(new GNumPrefix(GetPrefixValue().GPref + (ulong)i), new GNum((int)numval));
            }

            return new GPntId(GetPrefix(), new GNum((int)numval));
        }

        public bool HasSuffix()
        {
            return GetNumber2().IsCounting();
        }

        public IdStatus GetStatus()
        {
            if (HasSuffix())
            {
                return IdStatus.Counting;
            }
            return GetPrefix().PntIdType;
        }

        public bool IsReserved()
        {
            // Integer division: true for GPref from 90000 to 99999.
            return GetPrefix().GPref / 10000 == 9;
        }

        public bool HasNoZpmz()
        {
            return GetPrefix().ZpmzNo.SeqNo == 0;
        }

        public bool IsSpecial()
        {
            return IsReserved() && GetPrefix().SurveyingIndex == 0;
        }

        /// <summary>
        /// The checks run in order, so a text ID is classified as Random before any prefix test.
        /// IsSpecial implies IsReserved, so both branches return Pph.
        /// </summary>
        public GPoint.GFillIdMethod GetKind()
        {
            if (HasSuffix())
            {
                return GPoint.GFillIdMethod.Random;
            }
            if (IsSpecial())
            {
                return GPoint.GFillIdMethod.Pph;
            }
            if (IsReserved())
            {
                return GPoint.GFillIdMethod.Pph;
            }
            if (HasNoZpmz())
            {
                return GPoint.GFillIdMethod.Gis;
            }
            return GPoint.GFillIdMethod.Sci;
        }

        /// <summary>
        /// Get string value of the point identifier.
        /// </summary>
        /// <returns>String value of the point identifier.</returns>
        public override string ToString()
        {
            if (HasSuffix())
            {
                return GetNumber2().GNumAlpha.ToString();
            }

            // The separator and prefix are written only when the prefix is assigned. Otherwise the
            // number is printed alone.
            if (GetPrefix().IsAssigned())
            {
                return GetPrefix().ToString() + GeoTypes.GNumPrefixSeparator + GetNumber2().ToString();
            }
            return GetNumber2().ToString();
        }

        public string GetDisplayText()
        {
            // The unassigned caption is shown when IsNumberAssigned() is false, that is, when the number is
            // not assigned.
            if (!IsNumberAssigned())
            {
                return Zalsatra.Shared.Localization.UnassignedString;
            }
            if (HasSuffix())
            {
                return GetNumber2().GNumAlpha.ToString();
            }

            if (GetPrefix().IsAssigned())
            {
                return GetPrefix().ToString() + GeoTypes.GNumPrefixSeparator + GetNumber2().ToString();
            }
            return GetNumber2().ToString();
        }

        public static int CompareKeysPrefixFirst(IKeyedItem l, IKeyedItem m)
        {
            return l.CompareTo2(m);
        }

        public static int CompareKeysNumberFirst(IKeyedItem l, IKeyedItem m)
        {
            return l.CompareTo(m);
        }

        /// <summary>
        /// Compare an object with this instance using the given options.
        /// </summary>
        /// <param name="l">Object to compare with.</param>
        /// <param name="m">Comparison options.</param>
        /// <returns>0 means that the object is equal.<br />
        /// -1 means that the passed value is greater than this instance.<br />
        /// 1 means that the passed value is less than this instance.</returns>
        public int CompareWithOptions(object l, CompareOptions m)
        {
            GPntId other = l as GPntId;
            // A non-GPntId is logged and reported as equal (0) instead of throwing.
            if (other == null)
            {
                Logger.Log(Zalsatra.Shared.Localization.CAPTION000017, l, null, Logger.LogOptions.None);
                return 0;
            }

            int result;
            // Unassigned IDs sort before assigned ones, and two unassigned IDs are equal. Because
            // Descending flips the sign afterwards, unassigned IDs end up last in descending
            // order.
            if (!IsValidPoint(this) && !IsValidPoint(other))
            {
                result = 0;
            }
            else if (!IsValidPoint(this))
            {
                result = -1;
            }
            else if (!IsValidPoint(other))
            {
                result = 1;
            }
            else
            {
                result = CompareTo2(other);
            }

            if ((m & CompareOptions.Descending) != 0)
            {
                result *= -1;
            }
            return result;
        }

        /// <summary>
        /// Compare an object with this instance.
        /// </summary>
        /// <param name="l">Object to compare with.</param>
        /// <returns>0 means that the object is equal.<br />
        /// -1 means that the passed value is greater than this instance.<br />
        /// 1 means that the passed value is less than this instance.</returns>
        public int CompareTo(object l)
        {
            return this.CompareWithOptions(l, CompareOptions.None);
        }

        /// <summary>
        /// Uses prefix-first comparison, so both prefix and number must match.
        /// </summary>
        public static bool AreEqualByPrefix(IKeyedItem l, IKeyedItem m)
        {
            return l.CompareTo2(m) == 0;
        }

        /// <summary>
        /// The prefix is ignored, so IDs that differ only in their prefix count as equal.
        /// </summary>
        public static bool AreEqualByNumber(IKeyedItem l, IKeyedItem m)
        {
            return l.CompareNumbers(m) == 0;
        }

        bool IKeyedItem.Matches(IKeyedItem l, IdComparer order)
        {
            // A null partner is logged and never matches. Otherwise the delegate alone decides.
            if (l == null)
            {
                Logger.Log(Zalsatra.Shared.Localization.CAPTION000022, l, null, Logger.LogOptions.None);
                return false;
            }

            return order(this, l);
        }

        public bool Matches2(IKeyedItem l, IdComparer order)
        {
            // Same behaviour as the explicit IKeyedItem.Matches implementation.
            if (l == null)
            {
                Logger.Log(Zalsatra.Shared.Localization.CAPTION000022, l, null, Logger.LogOptions.None);
                return false;
            }

            return order(this, l);
        }

        public delegate bool IdComparer(IKeyedItem left, IKeyedItem right);
    }
}
