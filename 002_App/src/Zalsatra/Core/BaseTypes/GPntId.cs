// The point id stands in the files under two names: PointId (the class in PointId.cs, as some callers
// write it) and GPntId (as most callers, IKeyedItem and GDataObject write it). It is built once, as GPntId;
// this alias points the callers of PointId at it.
global using PointId = Zalsatra.Core.BaseTypes.GPntId;

namespace Zalsatra.Core.BaseTypes
{
    /// <summary>
    /// Point id (PointId.cs holds its main part): the kinds and modes its callers name, and the
    /// members they call under other names.
    /// </summary>
    public sealed partial class GPntId
    {
        private static long lastNewId;

        /// <summary>
        /// A new id number for a point that has none (ViewerCommands gives one to every point it
        /// queues): 1, 2, 3, ... for the run of the program, never the same twice.
        /// </summary>
        public static long NewId()
        {
            return System.Threading.Interlocked.Increment(ref lastNewId);
        }

        /// <summary>
        /// Kind of an id.
        /// </summary>
        public enum IdType
        {
            Empty = 0,
            Numeric,
            Text,
            Cadastre
        }

        /// <summary>
        /// How complete an id is: a text (counting) id, or a numeric id with no prefix, with a zone
        /// number only (short) or with cadastre and zone number (full).
        /// </summary>
        public enum IdStatus
        {
            None = 0,
            Counting,
            Short,
            Full
        }

        /// <summary>
        /// How an id is stepped by Advance, Increment and Add; each steps the numeral, carrying into the prefix.
        /// </summary>
        public enum IncrementMode
        {
            Numeric = 0,
            NumIncrement,
            AddLimited
        }

        /// <summary>
        /// How an id is shifted by Offset: its numeral is shifted.
        /// </summary>
        public enum OffsetMode
        {
            Number = 0,
            Numeric
        }

        public GPntId Advance(long num, IncrementMode mode)
        {
            return Offset(num, ShiftMode.Relative);
        }

        public GPntId Increment(long num, IncrementMode mode)
        {
            return Offset(num, ShiftMode.Relative);
        }

        public GPntId Add(long num, IncrementMode mode)
        {
            return Offset(num, ShiftMode.Relative);
        }

        public GPntId Offset(long num, OffsetMode mode)
        {
            return Offset(num, ShiftMode.Relative);
        }

        public GPntId GetNext()
        {
            return Next();
        }

        public GPntId GetNextId()
        {
            return Next();
        }

        public GPntId GetPreviousId()
        {
            return Previous();
        }

        /// <summary>
        /// A new instance equal to this one.
        /// </summary>
        public GPntId Copy()
        {
            return new GPntId(this, GetPrefix());
        }

        public GNum GetNum()
        {
            return GetNumber2();
        }

        public GNum GetNumberPart()
        {
            return GetNumber2();
        }

        public GNum GetPointNumber()
        {
            return GetNumber2();
        }

        public GNumPrefix GetPrefixPart()
        {
            return GetPrefix();
        }

        public string GetName()
        {
            return ToString();
        }

        public string getInfoText()
        {
            return GetDisplayText();
        }

        public DataKind GetDataKind()
        {
            if (HasSuffix())
            {
                return DataKind.Text;
            }
            return IsValidPoint(this) ? DataKind.Numeric : DataKind.None;
        }

        /// <summary>
        /// True when the number is assigned.
        /// </summary>
        public bool IsReady()
        {
            return IsValidPoint(this);
        }

        public int CompareNumbers(IKeyedItem l)
        {
            return PrefixlessComparing(l);
        }

        public static bool IsValid(IKeyedItem l)
        {
            return IsValidPoint(l);
        }

        public static bool IsSet(IKeyedItem l)
        {
            return IsValidPoint(l);
        }

        public static bool IsDefined(IKeyedItem l)
        {
            return IsValidPoint(l);
        }

        public static bool IsAssigned(IKeyedItem l)
        {
            return IsValidPoint(l);
        }

        public static bool IsEqual(IKeyedItem l, IKeyedItem m)
        {
            return AreEqual(l, m);
        }

        public static bool Same(IKeyedItem l, IKeyedItem m)
        {
            return AreEqual(l, m);
        }

        public static bool EqualsComplete(IKeyedItem l, IKeyedItem m)
        {
            return AreEqual(l, m);
        }

        public static bool MatchesComplete(IKeyedItem l, IKeyedItem m)
        {
            return AreEqual(l, m);
        }

        public static bool EqualsNumber(IKeyedItem l, IKeyedItem m)
        {
            return AreEqualByNumber(l, m);
        }

        public static bool MatchesNumber(IKeyedItem l, IKeyedItem m)
        {
            return AreEqualByNumber(l, m);
        }

        public static int Compare(IKeyedItem l, IKeyedItem m)
        {
            return CompareKeysPrefixFirst(l, m);
        }

        public static void SetComparer(IDataComparer comp)
        {
            SetDefaultComparer(comp);
        }

        public static int Validate()
        {
            return MaxLength();
        }

        public static int GetMaxLength()
        {
            return MaxDigits();
        }
    }
}
