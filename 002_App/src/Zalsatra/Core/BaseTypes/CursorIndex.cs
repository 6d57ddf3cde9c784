/*
 * Wraps an int position that can also hold the named special values from Special, exposed as the
 * Invalid, Append, Current and All fields. It offers int conversion, range tests, clamping and
 * stepping. Equality, ordering, hashing and text all use the raw int, so a special value compares
 * with plain indices by its underlying number.
 */
using System;

namespace Zalsatra.Core.BaseTypes
{
    [Serializable]
    public partial struct CursorIndex
    {
        /// <summary>
        /// Raw position; default(CursorIndex) holds 0.
        /// </summary>
        private readonly int index;

        public CursorIndex(Special kind)
        {
            index = (int)kind;
        }

        public CursorIndex(int value)
        {
            index = value;
        }

        public static readonly CursorIndex Invalid = new CursorIndex(Special.Invalid);
        public static readonly CursorIndex Append = new CursorIndex(Special.Append);
        public static readonly CursorIndex Current = new CursorIndex(Special.Current);
        public static readonly CursorIndex All = new CursorIndex(Special.All);

        public static implicit operator CursorIndex(int value)
        {
            return new CursorIndex(value);
        }

        public override int GetHashCode()
        {
            return index.GetHashCode();
        }

        public int GetIndex()
        {
            return index;
        }

        /// <summary>
        /// IsValid and IsSet apply the same rule, index &gt;= 0, so 0 passes and -1 fails.
        /// </summary>
        public bool IsValid()
        {
            return index >= 0;
        }

        public bool IsSet()
        {
            return index >= 0;
        }

        /// <summary>
        /// True from 0 to count-1: with count 5, index 4 is in range and 5 is not; count 0 puts
        /// every index out of range.
        /// </summary>
        public bool IsInRange(int count)
        {
            return IsValid() && index < count;
        }

        /// <summary>
        /// Clamps into 0..max: -3 gives 0, and 12 with max 9 gives 9.
        /// </summary>
        public CursorIndex Clamp(int max)
        {
            if (GetIndex() < 0)
            {
                return new CursorIndex(0);
            }

            if (GetIndex() > max)
            {
                return new CursorIndex(max);
            }

            return this;
        }

        /// <summary>
        /// Offset, Previous and Next do no range checks; Previous on 0 gives -1, which IsValid
        /// rejects.
        /// </summary>
        public CursorIndex Offset(int delta)
        {
            return new CursorIndex(index + delta);
        }

        public CursorIndex Previous()
        {
            return new CursorIndex(index - 1);
        }

        public CursorIndex Next()
        {
            return new CursorIndex(index + 1);
        }

        /// <summary>
        /// A boxed value of any other type, including int, is never equal, even though == accepts
        /// ints through the implicit conversion.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj == null || obj.GetType() != GetType())
            {
                return false;
            }

            var other = (CursorIndex)obj;
            return this == other;
        }

        public static bool operator ==(CursorIndex left, CursorIndex right)
        {
            return left.index == right.index;
        }

        public static bool operator !=(CursorIndex left, CursorIndex right)
        {
            return !(left.index == right.index);
        }

        public static bool operator >(CursorIndex left, CursorIndex right)
        {
            return left.index > right.index;
        }

        public static bool operator <(CursorIndex left, CursorIndex right)
        {
            return left.index < right.index;
        }

        public static bool operator >=(CursorIndex left, CursorIndex right)
        {
            return left.index >= right.index;
        }

        public static bool operator <=(CursorIndex left, CursorIndex right)
        {
            return left.index <= right.index;
        }

        public override string ToString()
        {
            return index.ToString();
        }
    }
}
