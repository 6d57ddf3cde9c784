namespace Zalsatra.Core.BaseTypes
{
    using System;

    /// <summary>
    /// class for Height
    /// </summary>
    
    [Serializable]
    public struct GHeight : IScalarProvider
    {
        #region Private Fields
        /// <summary>
        /// Both fields default to false and 0, so default(GHeight) is an unset height.
        /// </summary>
        private readonly bool _isSet;
        private readonly double _value;
        #endregion // Private Fields

        #region Constructor

        /// <summary>
        /// Konstruktor.
        /// </summary>
        /// <param name="h">Höhe in Meter.</param>
        public GHeight(double h)
        {
            this._value = h;

            this._isSet = true;
        }
        #endregion // Constructor

        #region Public Properties

        #region IClassValueInterface
        /// <summary>
        /// Gibt den boolschen Wert zurück, der die Eigenschaft Wert-gesetzt abbildet.
        /// </summary>
        /// <returns> true wenn Wert gesetzt, andernfalls false.</returns>
        public bool IsReady()
        {
            return this._isSet;
        }

        /// <summary>
        /// Gibt den boolschen Wert zurück, der die Eigenschaft Wert-gesetzt/epsilon Vegleich zu Null anzeigt.
        /// </summary>
        /// <returns> true wenn Wert gesetzt, und nicht epsilon-gleich 0, andernfalls false.</returns>
        public bool IsSignificant()
        {
            // Set heights within 1e-08 of zero count as not significant, so a height of exactly 0
            // gives false.
            return this._isSet == true && !MathUtil.IsNearZero(this._value, 1e-08);
        }

        #region Implicit members
        /// <summary>
        /// Erzeugt GHeight aus einem double.
        /// </summary>
        /// <param name="d">der Wert.</param>
        public static implicit operator GHeight(double d)
        {
            return new GHeight(d);
        }

        /// <summary>
        /// Erzeugt den Inhalt eines GHeight als double.
        /// </summary>
        /// <param name="l"> GHeight.</param>
        /// <returns> Wert des GHeight-Argumentes.</returns>
        public static implicit operator double(GHeight l)
        {
            // An unset height still converts after the assertion is reported, and gives the stored
            // value.
            Logger.Assert(l.IsReady(), AppResources.Error_0001Val1NotSet, l);
            
            return l._value;
        }
        #endregion  // Implicit Members
        #endregion  // IClassValueInterface
        #endregion // Public Properties

        #region Operators
        /// <summary>
        /// Addiert zwei Höhen.
        /// </summary>
        /// <param name="l">Höhe 1.</param>
        /// <param name="m">Höhe 2.</param>
        /// <returns>das Ergebnis.</returns>
        public static GHeight operator +(GHeight l, GHeight m)
        {
            // Both heights must be set. For example, 12.5 + 0.75 gives 13.25.
            Logger.Assert(l.IsReady() && m.IsReady(), AppResources.Error_0005Val1Val2NotSet, null);
            
            return new GHeight(l._value + m._value);
        }

        /// <summary>
        /// Subtrahiert zwei Höhen.
        /// </summary>
        /// <param name="l"> Höhe 1.</param>
        /// <param name="m"> Höhe 2.</param>
        /// <returns>Ergebnis.</returns>
        public static GHeight operator -(GHeight l, GHeight m)
        {
            // The difference of two heights is again a GHeight: 13.25 - 12.5 gives 0.75.
            Logger.Assert(l.IsReady() && m.IsReady(), AppResources.Error_0005Val1Val2NotSet, null);
            
            return new GHeight(l._value - m._value);
        }
        #endregion // Operators

        #region public methods

        /// <summary>
        /// Erzeugt eine neue Höhe aus dem Numericwert.
        /// </summary>
        /// <param name="w">der Wert als nummerischer Eintrag.</param>
        /// <returns>einen Wert, oder einen ungesetzten Wert, wenn der nummerische Wert nicht gesetzt ist.</returns>
        public static GHeight FromNumeric(GNumericItem w)
        {
            // An unset numeric item gives an unset height rather than 0.
            if (w.IsReady())
            {
                return new GHeight(w.GetValue());
            }

            return default(GHeight);
        }

        /// <summary>
        /// Gibt den umgewandelten Wert wieder.
        /// </summary>
        /// <param name="unit">die Maßeinheit.</param>
        /// <returns>die Höhe in der Maßeinheit.</returns>
        public GHeight ToLengthUnit(DistanceUnit unit)
        {
            // Only Feet is converted. Any other unit returns the metre value unchanged.
            if (unit == DistanceUnit.Feet)
            {
                // Metres to feet: 3.048 m gives 10. The result is still a GHeight, now in feet,
                // and an unset height comes back set.
                return (GHeight)(this._value / 0.3048);
            }

            return (GHeight)this._value;
        }

        /// <summary>
        /// Compare-Methode für Sortierzwecke.
        /// </summary>
        /// <param name="obj">das Vergleichsobjekt.</param>
        /// <param name="type">der Sortiertyp.</param>
        /// <returns>Vergleichsergebnis.</returns>
        public int CompareTo4(object obj, CompareOptions type)
        {
            GHeight h;
            // A non-height argument is logged and compares as equal (0).
            if (obj is GHeight)
            {
                h = (GHeight)obj;
            }
            else
            {
                Logger.Log(AppResources.Error_0010Val1NotNumeric, obj, null, Logger.LogOptions.None);
                return 0;
            }

            int rtn;

            // Non-Value Objekte sind immer umgekehrt abgelegt.
            if (this.IsReady() == false && h.IsReady() == false)
            {
                rtn = 0; 
            }
            else if (this.IsReady() == false)
            {
                rtn = -1; 
            }
            else if (h.IsReady() == false)
            {
                rtn = 1;
            }
            else
            {
                if ((type & CompareOptions.Distance) != 0)
                {
                    // With the Distance option only magnitudes count: -4 and 4 compare as equal.
                    rtn = Math.Abs(this._value).CompareTo(Math.Abs(h.GetValue()));
                }
                else
                {
                    rtn = this._value.CompareTo(h.GetValue());
                }
            }

            // Upwards is applied last and reverses the whole result.
            if ((type & CompareOptions.Upwards) != 0)
            {
                rtn *= -1;
            }

            return rtn;
        }

        /// <summary>
        /// Compare-Methode für Sortierzwecke.
        /// </summary>
        /// <param name="obj">das Vergleichsobjekt.</param>
        /// <returns>Vergleichsergebnis.</returns>
        public int CompareTo5(object obj)
        {
            // Delegates to CompareTo4 with CompareOptions.None.
            return this.CompareTo4(obj, CompareOptions.None);
        }

        /// <summary>
        /// Gibt den internen Wert wieder.
        /// </summary>
        /// <returns>der Wert der Höhe.</returns>
        public double GetValue()
        {
            if (!this._isSet)
            {
                // An unset height is logged and gives 0 rather than throwing.
                Logger.Log(AppResources.Error_0009Val1NotSet);

                return 0; 
            }

            return this._value;
        }

        /// <summary>
        /// Gibt den Wert als nummerischen Eintrag wieder.
        /// </summary>
        /// <returns>der Wert der Höhe.</returns>
        public GNumericItem ToNumeric()
        {
            if (this.IsReady())
            {
                // An unset height maps to an unset numeric item, never to a numeric 0.
                return new GNumericItem(this._value);
            }

            return default(GNumericItem);
        }

        /// <summary>
        /// Formatiert den Wert für das Anzeigen.
        /// </summary>
        /// <returns>Formatierung.</returns>
        public override string ToString()
        {
            if (!this.IsReady())
            {
                // Unset heights display the shared placeholder string.
                return GlobalStrings.DataLine;
            }

            return this._value.ToString();
        }
        #endregion // public methods
    }
}
