namespace Zalsatra.Core.BaseTypes
{
    using System;


    /// <summary>
    /// Αλφαριθμητικό ID
    /// </summary>
    [Serializable]
    public sealed class GAlphaId
    {
        private readonly string alpha_value;

        public GAlphaId()
        { }

        public GAlphaId(string l)
        {
            alpha_value = l;
        }

        public GAlphaId(GAlphaId l)
        {
            // A null source leaves the copy empty.
            if (l != null) alpha_value = l.alpha_value;
        }

        public static readonly int MaxLength = 20;

        /// <summary>
        /// Επιστρέφει true αν η τιμή δεν είναι κενή
        /// </summary>
        public bool HasValue() => !IsEmpty();

        /// <summary>
        /// Επιστρέφει true αν η τιμή είναι null ή κενή
        /// </summary>
        public bool IsEmpty() => string.IsNullOrWhiteSpace(alpha_value);

        /// <summary>
        /// Επιστρέφει true αν η τιμή είναι καθαρά αριθμητική
        /// </summary>
        public bool IsNumeric()
        {
            // Whitespace-only counts as empty, so such a value is never numeric.
            if (!HasValue()) return false;
            string alpha_value_dummy = alpha_value;
            
            for (int char_pos = 0; char_pos < alpha_value_dummy.Length; char_pos++)
            {
                char check_char = alpha_value_dummy[char_pos];
                // char.IsDigit accepts any Unicode decimal digit, not only 0-9, while a sign or
                // decimal point makes the value non-numeric.
                if (!char.IsDigit(check_char)) return false;
            }
            return true;
        }

        /// <summary>
        /// A null string yields an empty id, not a null reference.
        /// </summary>
        public static implicit operator GAlphaId(string id) => new GAlphaId(id);

        public override int GetHashCode() => (alpha_value ?? string.Empty).GetHashCode(); 


        public int CompareTo(object obj)
        {
            // A null or non-GAlphaId argument is logged and ranks as equal (0).
            if (!(obj is GAlphaId objid))
            {
                Logger.Log(CacheDecoder.LookupString(1405708122), obj, null, Logger.LogOptions.None);
                return 0;
            }

            // Culture-sensitive, and a null value sorts before any string.
            return string.Compare(alpha_value, objid.alpha_value, StringComparison.CurrentCulture);
        }

        public static bool AreEqual(GAlphaId a, GAlphaId b)
        {
            if (a is null)
                return b is null;

            if (b is null)
                return false;

            return a.CompareTo(b) == 0;
        }

        public override bool Equals(object obj)
        {

            // A plain string can equal an id; any other type, null included, is logged and
            // unequal.
            if (obj is string objstr)
            {
                return string.Equals(alpha_value, objstr, StringComparison.CurrentCulture);
            }
            else if (obj is GAlphaId objgaplhaid)
            {
                return string.Equals(alpha_value, objgaplhaid.alpha_value, StringComparison.CurrentCulture);
            }
            else
            {
                Logger.Log(CacheDecoder.LookupString(1405707952), this, null, Logger.LogOptions.None);
                return false;
            }
        }

        public override string ToString() => CacheDecoder.LookupString(1405706470) + alpha_value + CacheDecoder.LookupString(1405706470);

        /// <summary>
        /// The text of the id.
        /// </summary>
        public string ToText() => GetText();

        /// <summary>
        /// The text of the id, cut to MaxLength characters.
        /// </summary>
        public string ToShortText() => GetText().Length > MaxLength ? GetText().Substring(0, MaxLength) : GetText();

        /// <summary>
        /// True for a text id made only of digits, which reads like a numeric id and is marked
        /// when shown.
        /// </summary>
        public bool IsExtended() => IsNumeric();

        public string GetText() => alpha_value ?? string.Empty;
    
        public string GetString() => alpha_value ?? string.Empty;
    }
}
