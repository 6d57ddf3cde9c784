namespace Zalsatra.Core.BaseTypes
{
    using System;
    using System.Diagnostics;
    using System.Xml.Serialization;

    /// <summary>
    /// class for chainage
    /// </summary>
    [Serializable]
    [DebuggerDisplay("{ToStringDebug()}")]
    public struct GChainage : IScalarProvider
    {
        #region Private Fields

        /// <summary>
        /// The value member
        /// </summary>
        private readonly double _value;

        /// <summary>
        /// The value is set member
        /// </summary>
        private readonly bool _isSet;

        #endregion // Private Fields

        #region Constructor

        /// <summary>
        /// Initialisiert eine neue Instanz der <see cref="GChainage"/> Klasse.
        /// </summary>
        /// <param name="len">double</param>
        public GChainage(double len)
        {
            // Only this constructor marks the value as set. default(GChainage) keeps _isSet false
            // and _value 0.
            this._value = len;

            this._isSet = true;
        }
        #endregion // Constructor

        #region Public Properties

        #region IClassValueInterface

        /// <summary>
        /// Gibt an ob ein Wert vorhanden ist.
        /// </summary>
        /// <returns>true wenn ein Wert vorhanden ist.</returns>
        public bool IsReady()
        {
            return this._isSet;
        }

        /// <summary>
        /// Gibt an ob der Wert ungleich 0 ist.
        /// </summary>
        /// <returns>true wenn der Wert gesetzt und ungleich 0 ist.</returns>
        public bool IsSignificant()
        {
            // Set values within 1e-08 of zero count as not significant: 5e-09 gives false, 2e-08
            // gives true.
            return this._isSet == true && !MathUtil.IsNearZero(this._value, 1e-08);
        }

        /// <summary>
        /// Gibt den Wert zurück.
        /// </summary>
        /// <returns>den Wert.</returns>
        public double GetValue()
        {
            // Returns the raw field with no set check. A default instance yields 0.
            return this._value;
        }

        /// <summary>
        /// Erzeugt einen setzten Wert oder einen ungesetzten Wert.
        /// </summary>
        /// <param name="w">der Wert.</param>
        /// <returns>neuer Wert.</returns>
        public static GChainage FromNumeric(GNumericItem w)
        {
            if (w.IsReady())
            {
                // RequireValue is reached only after IsReady, so its assertion cannot fire here.
                return new GChainage(w.RequireValue());
            }

            // An unset numeric item becomes an unset chainage rather than a chainage of 0.
            return default(GChainage);
        }

        /// <summary>
        /// Kovertiert den Wert für Ausgaben.
        /// </summary>
        /// <returns>Umgewandelter Wert.</returns>
        public double RequireValue()
        {
            // When the value is unset, the assertion is reported and the stored value is still
            // returned.
            Logger.Assert(this.IsReady(), AppResources.Error_0001Val1NotSet, this);

            return this._value;
        }

        /// <summary>
        /// Convertiert in einen nummerischen Eintrag.
        /// </summary>
        /// <returns>der nummerische Eintrag.</returns>
        public GNumericItem ToNumeric()
        {
            if (this.IsReady())
            {
                // An unset chainage maps to an unset numeric item, never to a numeric 0.
                return new GNumericItem(this._value);
            }

            return default(GNumericItem);
        }

        #region Implicit members

        /// <summary>
        /// Convertiert von einem double in <see cref="GChainage"/>
        /// </summary>
        /// <param name="len">der double Wert.</param>
        /// <returns>der <see cref="GChainage"/> Wert.</returns>
        public static implicit operator GChainage(double len)
        {
            return new GChainage(len);
        }

        /// <summary>
        /// Convertiert die Info in einen double. Nur wenn der Wert gesetzt ist.
        /// </summary>
        /// <param name="l">der Wert.</param>
        /// <returns>Wert als double.</returns>
        public static implicit operator double(GChainage l)
        {
            // The implicit conversion keeps the set check, so an unset chainage used as a double
            // is reported.
            Logger.Assert(l.IsReady(), AppResources.Error_0001Val1NotSet, l);

            return l._value;
        }
        #endregion // Implicit members

        #endregion // IClassValueInterface

        #endregion Public Properties

        #region Operators

        /// <summary>
        /// Der + Operator.
        /// </summary>
        /// <param name="l">Wert 1.</param>
        /// <param name="m">Wert 2.</param>
        /// <returns>das Ergebnis.</returns>
        public static GChainage operator +(GChainage l, GDistance m)
        {
            // Chainage plus distance gives a new chainage: 100 + 20.5 gives 120.5. Both operands
            // must be set.
            Logger.Assert(l.IsReady() && m.IsReady(), AppResources.Error_0005Val1Val2NotSet, null);

            return new GChainage(l._value + m.GetValue());
        }

        /// <summary>
        /// Der -. Operator
        /// </summary>
        /// <param name="l">Wert 1.</param>
        /// <param name="m">der Wert 2.</param>
        /// <returns>das Ergebnis.</returns>
        public static GDistance operator -(GChainage l, GChainage m)
        {
            Logger.Assert(l.IsReady() && m.IsReady(), AppResources.Error_0005Val1Val2NotSet, null);

            // The difference of two chainages is a distance, not a chainage: 120.5 - 100 gives
            // 20.5.
            return new GDistance(l._value - m._value);
        }
        #endregion Operators

        #region public methods

        /// <summary>
        /// Liefert den Wert.
        /// </summary>
        /// <returns>der Wert.</returns>
        public override string ToString()
        {
            if (!this.IsReady())
            {
                // ToString gives an empty string for an unset value, while ToDisplayString gives
                // "-".
                return string.Empty;
            }

            return this._value.ToString();
        }

        /// <summary>
        /// Formatiert den Wert für den Datentransfer.
        /// </summary>
        /// <returns>der String für den Datanantransfer.</returns>
        public string ToDisplayString()
        {
            if (!this.IsReady())
            {
                // The display form marks an unset chainage with "-" so the output column is not
                // left blank.
                return "-";
            }

            return this._value.ToString();
        }
        #endregion // public methods
    }
}
