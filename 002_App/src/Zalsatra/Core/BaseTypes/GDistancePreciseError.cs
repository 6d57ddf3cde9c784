namespace Zalsatra.Core.BaseTypes
{
    using System;

    /// <summary>
    /// Kapselt den Fehlerwert einer Distanz.
    /// </summary>
    [Serializable]
    public struct GDistancePreciseError : IScalarProvider
    {
        #region Private Fields

        /// <summary>
        /// der Wert.
        /// </summary>
        private readonly double _value;

        /// <summary>
        /// Gibt an ob dieser Wert gesetzt sind.
        /// </summary>
        private readonly bool _isSet;

        #endregion // Private Fields

        #region Constructor

        /// <summary>
        /// Initialisiert eine neue Instanz der <see cref="GDistancePreciseError"/> Klasse.
        /// </summary>
        /// <param name="d">der Wert.</param>
        public GDistancePreciseError(double d)
        {
            // Only this constructor sets the flag. default(GDistancePreciseError) is unset with
            // value 0.
            this._value = d;

            this._isSet = true;
        }
        #endregion // Constructor

        #region Public Properties
        #region IClassValueInterface

        /// <summary>
        /// Gibt die Aussage ob der Wert gesetzt ist.
        /// </summary>
        /// <returns>true wenn gesetzt.</returns>
        public bool IsReady()
        {
            return this._isSet;
        }

        /// <summary>
        /// Gibt die Aussage ob der Wert gesetzt und ungleich 0 ist.
        /// </summary>
        /// <returns>true wenn gesetzt und ungleich 0.</returns>
        public bool IsSignificant()
        {
            // Set errors within 1e-08 of zero count as not significant.
            return this._isSet == true && !MathUtil.IsNearZero(this._value, 1e-08);
        }

        /// <summary>
        /// Gibt den Wert wieder.
        /// </summary>
        /// <returns>der Wert in der Maßeinheit Meter.</returns>
        public double GetValue()
        {
            // Returns the raw field with no set check, unlike RequireValue.
            return this._value;
        }

        /// <summary>
        /// Erzeugt eine neue Distanz aus dem Numericwert.
        /// </summary>
        /// <param name="w">der Wert als nummerischer Eintrag.</param>
        /// <returns>einen Wert, oder einen ungesetzten Wert, wenn der nummerische Wert nicht gesetzt ist.</returns>
        public static GDistance ToDistance(GNumericItem w)
        {
            // Produces a GDistance, not an error value. An unset input gives default(GDistance).
            if (w.IsReady())
            {
                return new GDistance(w.RequireValue());
            }

            return default(GDistance);
        }

        /// <summary>
        /// Gibt den konvertierten Wert wieder.
        /// </summary>
        /// <returns>der Wert in der Maßeinheit Meter.</returns>
        public double RequireValue()
        {
            // When the value is unset, the assertion is reported and the stored value is still
            // returned.
            Logger.Assert(this.IsReady(), AppResources.Error_0001Val1NotSet, this);

            return this._value;
        }

        /// <summary>
        /// Gibt den nummerischen Wert wieder.
        /// </summary>
        /// <returns>der Wert in der Maßeinheit Meter.</returns>
        public GNumericItem ToNumeric()
        {
            // An unset error maps to an unset numeric item.
            if (this.IsReady())
            {
                return new GNumericItem(this._value);
            }

            return default(GNumericItem);
        }

        #region Implicit members
        /// <summary>
        /// Erzeugt einen GDistancePreciseError aus einem double.
        /// </summary>
        /// <param name="d">der Wert.</param>
        public static implicit operator GDistancePreciseError(double d)
        {
            return new GDistancePreciseError(d);
        }

        /// <summary>
        /// Erzeugt den Inhalt eines GDistancePreciseError als double.
        /// </summary>
        /// <param name="l">der Fehlerwert.</param>
        /// <returns>der Wert.</returns>
        public static implicit operator double(GDistancePreciseError l)
        {
            // An unset value still converts after the assertion is reported, and gives the stored
            // value.
            Logger.Assert(l.IsReady(), AppResources.Error_0001Val1NotSet, l);

            return l._value;
        }
        #endregion  // Implicit Members

        #endregion  // IClassValueInterface
        #endregion // Public Properties

        #region Operators

        /// <summary>
        /// Addiert zwei Fehlerwerte.
        /// </summary>
        /// <param name="l">Wert 1.</param>
        /// <param name="m">Wert 2.</param>
        /// <returns>die neue Instanz.</returns>
        public static GDistancePreciseError operator +(GDistancePreciseError l, GDistancePreciseError m)
        {
            // The sum is always set. For example, 0.002 + 0.003 gives 0.005.
            return new GDistancePreciseError(l._value + m._value);
        }

        /// <summary>
        /// Subtrahiert zwei Fehlerwerte.
        /// </summary>
        /// <param name="l">Wert 1.</param>
        /// <param name="m">Wert 2.</param>
        /// <returns>die neue Instanz.</returns>
        public static GDistancePreciseError operator -(GDistancePreciseError l, GDistancePreciseError m)
        {
            // Both operands must be set. 0.005 - 0.002 gives 0.003.
            Logger.Assert(l.IsReady() && m.IsReady(), AppResources.Error_0005Val1Val2NotSet, null);

            return new GDistancePreciseError(l._value - m._value);
        }
        #endregion Operators

        #region public methods

        /// <summary>
        /// Formatiert den Wert für Ausgaben.
        /// </summary>
        /// <returns>Ausgabe des Wertes als String.</returns>
        public override string ToString()
        {
            if (!this.IsReady())
            {
                // Unset errors display the shared placeholder string.
                return GlobalStrings.DataLine;
            }

            return this._value.ToString();
        }
        #endregion // public methods
    }
}
