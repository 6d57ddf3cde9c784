using System;

namespace Zalsatra.Core.BaseTypes
{
    /// <summary>
    /// Количество знаков округления в точечных данных.
    /// </summary>
    /// <remarks>
    /// Область допустимых значений [0..8].
    /// Специально отведенные символы:
    /// 0 или пусто - не задано
    /// 1-8 - задано количество знаков
    /// </remarks>
    [Serializable]
    public struct GPntPrec : IValue, IComparable
    {
        /// <summary>
        /// Значение типа точки.
        /// В binary файле строки храняться в utf8 формате, 1 символ строки = 1 байт
        /// </summary>
        private readonly char _value;

        /// <summary>
        /// Precision class 3, the default class (ValidationRules.DefaultPrecision); CompareSettings names it
        /// Tacheometry, PointInputPage PntPrec3.
        /// </summary>
        public static readonly GPntPrec PntPrec3 = new GPntPrec(3);
        public static readonly GPntPrec Tacheometry = PntPrec3;

        /// <summary>
        /// A precision by its digit (PointDistanceWindow's choice of digits); Digit0 is the unset value.
        /// </summary>
        public static readonly GPntPrec Digit0 = new GPntPrec(0);
        public static readonly GPntPrec Digit1 = new GPntPrec(1);
        public static readonly GPntPrec Digit2 = new GPntPrec(2);
        public static readonly GPntPrec Digit3 = new GPntPrec(3);
        public static readonly GPntPrec Digit4 = new GPntPrec(4);
        public static readonly GPntPrec Digit5 = new GPntPrec(5);

        #region Constructors

        /// <summary>
        /// Количество знаков округления в точечных данных.
        /// </summary>
        /// <param name="typeNumber">Количество знаков округления</param>
        /// <remarks>Logger</remarks>
        public GPntPrec(int typeNumber)
        {
            // 0 means precision is not set and is stored as '\0', not '0'.
            if (typeNumber == 0)
            {
                this._value = '\0';
            }
            else
            if (typeNumber >= 1 && typeNumber <= 8)
            {
                // 1..8 are stored as digits '1'..'8'; 3 becomes '3'.
                this._value = (char)(48 + typeNumber);
            }
            else
            {
                // Values 9..31 are not rejected: they are stored as raw chars, and only outside
                // 32..127 is a log written.
                if (typeNumber < 32 || typeNumber > 127)
                {
                    Logger.Log(CacheDecoder.LookupString(1405709329), typeNumber.ToString(), null, null, Logger.LogOptions.None);
                }
                this._value = (char)typeNumber;
            }
        }

        /// <summary>
        /// Количество знаков округления в точечных данных.
        /// </summary>
        /// <param name="typeChar">Количество знаков округления</param>
        public GPntPrec(char typeChar)
        {
            // Raw chars 1..8 are turned into digits here, so (char)3 and '3' give the same
            // precision.
            if (typeChar >= 1 && typeChar <= 8)
            {
                this._value = (char)(48 + typeChar);
            }
            else
            {
                this._value = typeChar;
            }
        }

        public GPntPrec(string text)
        {
            if (string.IsNullOrEmpty(text))
            {
                this._value = '\0';
            }
            else
            {
                // Only the first character is taken; "25" gives '2', null or empty gives unset.
                this._value = text[0];
            }
        }
        #endregion

        /// <summary>
        /// Проверка на null.
        /// </summary>
        public bool HasValue()
        {
            //0-не определен
            return (_value != 0);
        }

        /// <summary>
        /// Точность задана.
        /// </summary>
        /// <returns>true-число округления</returns>
        public bool IsPrecisionDigit()
        {
            // '0' and '9' are not precision digits even though the int conversion treats them as
            // numbers.
            return (_value >= '1' && _value <= '8');
        }

        public override int GetHashCode()
        {
            return _value.GetHashCode();
        }

        #region Преобразование типов

        public static implicit operator GPntPrec(int value)
        {
            return new GPntPrec(value);
        }

        public static implicit operator GPntPrec(string value)
        {
            return new GPntPrec(value);
        }

        public static implicit operator GPntPrec(char value)
        {
            return new GPntPrec(value);
        }

        public static implicit operator char(GPntPrec value)
        {
            return value._value;
        }

        public static implicit operator int(GPntPrec value)
        {
            // Digits map back to numbers, e.g. '4' gives 4; an unset value gives 0 and any other
            // char gives its code.
            if (value._value >= '0' && value._value <= '9')
            {
                return value._value - 48;
            }
            return value._value;
        }

        public int CompareTo(object value)
        {
            GPntPrec other;
            if (value is GPntPrec)
            {
                other = (GPntPrec)value;
            }
            else
            {
                // Any non-GPntPrec, including null, sorts before this value.
                return 1;
            }

            // Compares stored chars, so digits order as numbers, and unset ('\0') sorts before
            // every set precision.
            return Math.Sign(ToCharOrZero().CompareTo(other.ToCharOrZero()));
        }

        public override string ToString()
        {
            if (HasValue())
            {
                return _value.ToString();
            }
            return string.Empty;
        }

        public override bool Equals(object obj)
        {
            if (obj == null) return false;
            if (obj.GetType() != this.GetType()) return false;
            if (((GPntPrec)obj)._value != _value) return false;
            return true;
        }
        public static bool operator ==(GPntPrec left, GPntPrec right)
        {
            return left.Equals(right);
        }

        public static bool operator !=(GPntPrec left, GPntPrec right)
        {
            return (left.Equals(right) == false);
        }
        #endregion

        #region Проверка правильности

        /// <summary>
        /// Проверить корректность значения типа точку.
        /// Если некорректное - сообщить об ошибке.
        /// </summary>
        /// <remarks>Logger</remarks>
        public void RejectPrecisionControl()
        {
            // Control chars 1..8 are never stored by the constructors, but default or deserialized
            // data can hold them; this only logs.
            if (_value >= 1 && _value <= 8)
            {
                Logger.Log(CacheDecoder.LookupString(1405709430));
            }
        }
        #endregion

        #region Работа с данными

        public int GetDigitValue()
        {
            // Returns 0 both for unset and for any value outside '1'..'8'.
            if (_value >= '1' && _value <= '8')
            {
                return _value - 48;
            }
            return 0;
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

        /// <summary>
        /// Значение.
        /// </summary>
        public string ToText()
        {
            return ToString();
        }
        #endregion
    }

}
