using System;

namespace Zalsatra.Core.BaseTypes
{
    /// <summary>
    /// Code of a point or measurement: a text that tells what the point is (its coding key).
    /// </summary>
    [Serializable]
    public sealed class GPntCode : IComparable
    {
        private readonly string _code;

        public GPntCode()
        {
        }

        public GPntCode(string code)
        {
            _code = code;
        }

        /// <summary>
        /// A code without text. Each call gives a new instance, so changes to one do not reach another.
        /// </summary>
        public static GPntCode Empty
        {
            get { return new GPntCode(); }
        }

        public static explicit operator GPntCode(string code)
        {
            return new GPntCode(code);
        }

        /// <summary>
        /// True when the code is there and has text.
        /// </summary>
        public static bool IsDefined(GPntCode code)
        {
            return code != null && code.HasValue();
        }

        /// <summary>
        /// True when the point carries a (auxiliary) coding, that is, a code with text.
        /// </summary>
        public static bool IsPvtReference(GPntCode code)
        {
            return IsDefined(code);
        }

        public bool IsDefined()
        {
            return HasValue();
        }

        public bool HasValue()
        {
            return !string.IsNullOrWhiteSpace(_code);
        }

        public bool IsReady()
        {
            return HasValue();
        }

        /// <summary>
        /// True when the code is made only of the digits 0-9.
        /// </summary>
        public bool IsNumeric()
        {
            if (!HasValue())
            {
                return false;
            }
            foreach (char c in _code)
            {
                if (c < '0' || c > '9')
                {
                    return false;
                }
            }
            return true;
        }

        public string GetCode()
        {
            return _code ?? string.Empty;
        }

        public string GetCodeString()
        {
            return GetCode();
        }

        public string GetCodeText()
        {
            return GetCode();
        }

        public string GetText()
        {
            return GetCode();
        }

        public string GetKey()
        {
            return GetCode();
        }

        public string GetDisplayText()
        {
            return GetCode();
        }

        public GPntCode GetTypedItem()
        {
            return new GPntCode(_code);
        }

        public GPntCode Clone()
        {
            return new GPntCode(_code);
        }

        /// <summary>
        /// Orders codes by their texts (ordinal); a missing or other object sorts before.
        /// </summary>
        public int CompareTo(object obj)
        {
            GPntCode other = obj as GPntCode;
            if (other == null)
            {
                return 1;
            }
            return string.CompareOrdinal(GetCode(), other.GetCode());
        }

        public override bool Equals(object obj)
        {
            GPntCode other = obj as GPntCode;
            if (other == null)
            {
                return false;
            }
            return string.Equals(GetCode(), other.GetCode(), StringComparison.Ordinal);
        }

        public override int GetHashCode()
        {
            return GetCode().GetHashCode();
        }

        public override string ToString()
        {
            return GetCode();
        }
    }
}
