using System;

namespace Zalsatra.Core.BaseTypes
{
    /// <summary>
    /// Тип данных в поле.
    /// </summary>
    /// <remarks>
    /// Область допустимых значений [0..9].
    /// Специально отведенные символы:
    /// 0 или пусто - не задан "как-есть"
    /// 1 - числовой
    /// 2 - алфавитно-цифровой
    /// 3..9 - не определены (зарезервированы)
    /// </remarks>
    [Serializable]
    public struct GPntType : IComparable
    {
        /// <summary>
        /// Значение типа точки.
        /// В binary файле строки храняться в utf8 формате, 1 символ строки = 1 байт
        /// </summary>
        private readonly char _value;

        #region Constructors

        /// <summary>
        /// Тип данных в поле.
        /// </summary>
        /// <param name="typeNumber">Тип данных в поле.</param>
        /// <remarks>Logger</remarks>
        public GPntType(int typeNumber)
        {
            // 0..9 become digits '0'..'9', so 0 gives '0' (NotDefined), which is set and differs
            // from the default '\0'.
            if (typeNumber >= 0 && typeNumber <= 9)
            {
                this._value = (char)(typeNumber + 48);
            }
            else
            {
                // Out-of-range values outside printable ASCII are logged and still stored as a
                // truncated char.
                if (typeNumber < 32 || typeNumber > 127)
                {
                    Logger.Log(CacheDecoder.LookupString(1405711266), typeNumber.ToString(), null, null, Logger.LogOptions.None);
                }
                this._value = (char)typeNumber;
            }
        }

        /// <summary>
        /// Тип данных в поле.
        /// </summary>
        /// <param name="typeChar">Тип данных в поле.</param>
        public GPntType(char typeChar)
        {
            this._value = typeChar;
        }

        /// <summary>
        /// These static fields are not readonly, so an assignment elsewhere changes them for every
        /// caller.
        /// </summary>
        public static GPntType NotDefined = (GPntType)'0';

        public static GPntType Numeric = (GPntType)'1';

        public static GPntType AlphaNumeric = (GPntType)'2';

        /// <summary>
        /// Тип данных в поле - не задан "как-есть".
        /// </summary>
        public static readonly int s_notDefined = 0;

        /// <summary>
        /// Тип данных в поле - числовой.
        /// </summary>
        public static readonly int s_numeric = 1;

        /// <summary>
        /// Тип данных в поле - алфавитно-цифровой.
        /// </summary>
        public static readonly int s_alphaNumeric = 2;

        #endregion

        /// <summary>
        /// Проверка на null.
        /// </summary>
        public bool HasValue()
        {
            //0-не определен
            return (_value != 0);
        }

        public int CompareTo(object value)
        {
            GPntType other;
            if (value is GPntType)
            {
                other = (GPntType)value;
            }
            else
            {
                return 1;
            }

            // Ordering is by stored char: unset '\0' first, then '0', '1', '2' and so on.
            return Math.Sign(ToCharOrZero().CompareTo(other.ToCharOrZero()));
        }

        #region Работа с данными

        /// <summary>
        /// Значение.
        /// </summary>
        public string ToStringOrEmpty()
        {
            if (!HasValue())
            {
                return string.Empty;
            }
            return _value.ToString();
        }

        /// <summary>
        /// Значение.
        /// </summary>
        public int GetNumericValue()
        {
            // Digits give their number, e.g. '2' gives 2, and unset gives 0 like NotDefined; any
            // other char gives its code.
            if (_value >= '0' && _value <= '9')
            {
                return _value - 48;
            }
            return _value;
        }

        /// <summary>
        /// Значение.
        /// </summary>
        public char ToCharOrZero()
        {
            if (HasValue())
            {
                return _value;
            }
            else
            {
                return '\0';
            }
        }

        public override int GetHashCode()
        {
            return _value.GetHashCode();
        }


        #endregion

        #region Преобразование типов
        public static implicit operator GPntType(string value)
        {
            if (string.IsNullOrEmpty(value))
            {
                return default;
            }
            // Only the first character is kept; null or empty gives the unset default, not
            // NotDefined.
            return new GPntType(value[0]);
        }

        public static implicit operator GPntType(char value)
        {
            return new GPntType(value);
        }

        public static implicit operator char(GPntType value)
        {
            return value._value;
        }

        public override string ToString()
        {
            if (!HasValue())
            {
                return string.Empty;
            }
            return _value.ToString();
        }

        public override bool Equals(object obj)
        {
            if (obj == null) return false;
            // An exact type match is required, so a char never equals a GPntType with the same
            // code.
            if (obj.GetType() != this.GetType()) return false;
            if (((GPntType)obj)._value != _value) return false;
            return true;
        }

        public static bool operator ==(GPntType left, GPntType right)
        {
            return left.Equals(right);
        }

        public static bool operator !=(GPntType left, GPntType right)
        {
            return (left.Equals(right) == false);
        }

        #endregion

    }
}
