/*
 * Stores a point's origin code as one character, where the zero character means unset and digits
 * are kept as the characters '0'..'9'. Values come in through the constructors or the implicit
 * conversions from int, char and string, and go out through the char conversion, ToCharOrZero or
 * the two string methods. Equality and hashing use only the stored character.
 */
using System;

namespace Zalsatra.Core.BaseTypes
{
    /// <summary>
    /// Происхождение точечных данных.
    /// </summary>
    [Serializable]
    public struct GPntOrigin
    {
        /// <summary>
        /// Значение типа точки.
        /// В binary файле строки храняться в utf8 формате, 1 символ строки = 1 байт
        /// </summary>
        private readonly char _value;

        #region Constructors

        /// <summary>
        /// Происхождение точечных данных.
        /// </summary>
        /// <param name="typeNumber">Код происхождения</param>
        /// <remarks>Logger</remarks>
        public GPntOrigin(int typeNumber)
        {
            // A small number becomes its digit character, e.g. 7 + 48 gives '7'; 0 gives '0',
            // which counts as set.
            if (typeNumber >= 0 && typeNumber <= 9)
            {
                this._value = (char)(typeNumber + 48);
            }
            else
            {
                // Codes outside the printable ASCII range are logged but still stored, so
                // construction does not stop on them.
                if (typeNumber < 32 || typeNumber > 127)
                {
                    Logger.Log(CacheDecoder.LookupString(1405709508), typeNumber.ToString(), null, null, Logger.LogOptions.None);
                }
                this._value = (char)typeNumber;
            }
        }

        /// <summary>
        /// Происхождение точечных данных.
        /// </summary>
        /// <param name="typeChar">Символ происхождения</param>
        public GPntOrigin(char typeChar)
        {
            // The character is kept as given, with no mapping or logging; passing (char)5 stores
            // the control code that RejectControlChar reports.
            this._value = typeChar;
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

        public override int GetHashCode()
        {
            return _value.GetHashCode();
        }

        #region Преобразование типов

        public static implicit operator GPntOrigin(int value)
        {
            // Unlike the int constructor, 0 here yields the unset value, so HasValue returns
            // false.
            if (value == 0)
            {
                return default;
            }
            else
                if (value > 0 && value <= 9)
            {
                return new GPntOrigin((char)(48 + value));
            }
            else
            {
                // Any other value, including ones above 9, is cast straight to a character without
                // the constructor's range logging.
                return new GPntOrigin((char)value);
            }
        }

        public static implicit operator GPntOrigin(string value)
        {
            if (string.IsNullOrEmpty(value))
            {
                return default;
            }
            // Only the first character counts, so "A7" gives 'A'; null and empty give the unset
            // value.
            return new GPntOrigin(value[0]);
        }

        public static implicit operator GPntOrigin(char value)
        {
            return new GPntOrigin(value);
        }

        public static implicit operator char(GPntOrigin value)
        {
            return value._value;
        }

        public static bool operator ==(GPntOrigin left, GPntOrigin right)
        {
            return left.Equals(right);
        }

        public static bool operator !=(GPntOrigin left, GPntOrigin right)
        {
            return (left.Equals(right) == false);
        }

        public override bool Equals(object obj)
        {
            if (obj == null) return false;
            // The type test keeps a boxed value of another type from matching and from reaching
            // the cast below.
            if (obj.GetType() != this.GetType()) return false;
            if (((GPntOrigin)obj)._value != _value) return false;
            return true;
        }

        #endregion

        #region Проверка правильности

        /// <summary>
        /// Проверить корректность значения типа точку.
        /// Если некорректное - сообщить об ошибке.
        /// </summary>
        /// <remarks>Logger</remarks>
        public void RejectControlChar()
        {
            // Raw codes 1..9 mean a digit was stored as its number rather than its character, e.g.
            // from the char constructor.
            if (_value >= 1 && _value <= 9)
            {
                Logger.Log(CacheDecoder.LookupString(1405709355));
            }
        }
        #endregion

        #region Работа с данными

        /// <summary>
        /// Значение.
        /// </summary>
        public char ToCharOrZero()
        {
            // Unset storage is already '\0', so both branches return the stored character.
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
        public string ToStringOrEmpty()
        {
            if (!HasValue())
            {
                return string.Empty;
            }
            return _value.ToString();
        }
        #endregion

        /// <summary>
        /// Gives the same result as ToStringOrEmpty: empty when unset, otherwise a one-character
        /// string.
        /// </summary>
        public override string ToString()
        {
            if (!HasValue())
            {
                return string.Empty;
            }
            return _value.ToString();
        }
    }
}
