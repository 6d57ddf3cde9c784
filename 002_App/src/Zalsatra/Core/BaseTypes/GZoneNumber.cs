/*
 * Holds a zone reference number as an int in which 0 means no number; isValid and HasValue are
 * true only for a nonzero value. The implicit conversion from int logs a negative input and turns
 * it into 0, but the int? constructor stores whatever value it gets. The remaining accessors
 * return the same raw value as an int or a string.
 */
using System;

namespace Zalsatra.Core.BaseTypes
{
    /// <summary>
    /// Zpmz referential number
    /// </summary>
    [Serializable]
    public struct GZoneNumber
    {
        private readonly int _value;

        public GZoneNumber(int? value)
        {
            // Assigning a fresh struct first gives _value its default of 0, so a null argument
            // leaves the empty number 0.
            this = new GZoneNumber();
            if(value.HasValue)
                _value = (int)value;
        }

        public static readonly int ZpmzNoCount = 5;

        public bool isValid()
        {
            return _value != 0;
        }

        /// <summary>
        /// Implicit conversion to GZoneNumber from integer
        /// </summary>
        public static implicit operator GZoneNumber(int value)
        {
            if(value < 0)
            {
                // For example, -3 is logged and becomes 0, the empty zone; 0 itself passes
                // unchanged and is empty as well.
                Logger.Log("Value can't be negative: ", value, null, Logger.LogOptions.None); 
                return new GZoneNumber(0); 
            }

           return new GZoneNumber(value);
        }

        /// <summary>
        /// Implicit conversion between GZoneNumber and integer
        /// </summary>
        public static implicit operator int(GZoneNumber value)
        {
            return value._value;
        }

        /// <summary>
        /// ToString override
        /// </summary>
        public override string ToString()
        {
            return _value.ToString();
        }

        /// <summary>
        /// Sequence number of the zone; 0 when there is none.
        /// </summary>
        public int SeqNo
        {
            get { return _value; }
        }

        public bool HasValue()
        {
            // Same test as isValid: nonzero means a number is present.
            return isValid();
        }

        public string ToText()
        {
            return _value.ToString();
        }

        public int GetNumberValue()
        {
            return _value;
        }

        public int ToInt()
        {
            return _value;
        }

        public int Value()
        {
            return ToInt();
        }

        public string _getValueAsString()
        {
            return _value.ToString();
        }

        public int _getValueAsInt()
        {
            return _value;
        }
    }
}
