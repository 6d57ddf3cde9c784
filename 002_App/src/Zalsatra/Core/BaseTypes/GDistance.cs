namespace Zalsatra.Core.BaseTypes
{
    using System;

    /// <summary>
    /// class for distance
    /// </summary>
    [Serializable]
    public struct GDistance : IScalarProvider, IComparable
    {
        #region Attributes

        /// <summary>
        /// Enumeration liefert die im GDistance-Attribute
        /// verwalteten Informationen.
        /// </summary>
        [Flags]
        public enum DistAttributes
        {
            /// <summary>
            /// Kein besonderes Attribut.
            /// </summary>
            None = 0,

            /// <summary>
            /// Die Strecke ist eine Schrägstrecke.
            /// </summary>
            Slope = (1 << 0)
        }

        /// <summary>
        /// Das Attributefeld für diese distanz.
        /// </summary>
        private GDistance.DistAttributes _attributes;

        #endregion // Attributes

        #region Private Fields

        /// <summary>
        /// Ist der Wert gesetzt.
        /// </summary>
        private readonly bool _isSet;

        /// <summary>
        /// der Wert. (Distanz in Metereinheiten.)
        /// </summary>
        private readonly double _value;

        #endregion // Private Fields

        #region Constructor
        /// <summary>
        /// Copy-Konstruktor.
        /// </summary>
        /// <param name="d"> Instanz des Typs GDistance</param>
        public GDistance(GDistance d)
        {
            // Copies the attribute flags as well as the value, so a slope distance stays a slope
            // distance after copying.
            this._attributes = d._attributes;
            this._value      = d._value;
            this._isSet      = d._isSet;
        }

        /// <summary>
        /// Konvertierender Copy-Konstruktor.
        /// </summary>
        /// <param name="d"> distance</param>
        /// <param name="atr"> attributes</param>
        public GDistance(GDistance d, DistAttributes atr)
        {
            // Keeps the value and its set state from the argument but replaces its attribute flags
            // with the given ones.
            this._attributes = atr;
            this._value      = d._value;
            this._isSet      = d._isSet;
        }

        /// <summary>
        /// Konstruktor.
        /// </summary>
        /// <param name="dist"> distance as double</param>
        public GDistance(double dist)
        {
            this._attributes = DistAttributes.None;
            this._value      = dist;
            this._isSet      = true;
        }

        /// <summary>
        /// Konstruktor.
        /// </summary>
        /// <param name="d"> wert.</param>
        public GDistance(GNumericItem d)
        {
            this._attributes = DistAttributes.None;

            // An unset numeric item gives an unset distance holding 0, the same state as
            // default(GDistance).
            if (d.IsReady())
            {
                // The value is read only after IsReady is checked, so the explicit conversion
                // never sees an unset item.
                this._value = (double)d;
                this._isSet = true;
            }
            else
            {
                this._value = 0;
                this._isSet = false;
            }
        }

        /// <summary>
        /// Konvertierender Konstruktor.
        /// </summary>
        /// <param name="dist"> distance as double</param>
        /// <param name="atr"> attributes</param>
        public GDistance(double dist, DistAttributes atr)
        {
            this._attributes = atr;
            this._value      = dist;
            this._isSet      = true;
        }
        #endregion // Constructor

        #region Public Properties

        #region IClassValueInterface
        /// <summary>
        /// Gibt den boolschen Wert zurück, der die Eigenschaft Wert-gesetzt/lesen abbildet.
        /// </summary>
        /// <returns> true, wenn Wert gesetzt, andernfalls false.</returns>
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
            // Set values within 1e-08 of zero count as not significant: 5e-09 gives false, 2e-08
            // gives true.
            return this._isSet == true && !MathUtil.IsNearZero(this._value, 1e-08);
        }

        /// <summary>
        /// Gibt die Attribute der Distanz zurück.
        /// </summary>
        /// <returns> die Attribute.</returns>
        public GDistance.DistAttributes Attributes()
        {
            return this._attributes;
        }

        /// <summary>
        /// Gibt an, ob die Strecke eine Schrägstrecke ist.
        /// </summary>
        /// <returns> true wenn Schrägstrecke, andernfalls false.</returns>
        public bool HasSlope()
        {
            // Tests only the Slope bit, so any other flags stored in the attributes do not affect
            // the result.
            return (this._attributes & DistAttributes.Slope) != 0;
        }
            #region Implicit members
        /// <summary>
        /// Konvertiert double als Argument nach GDistance.
        /// </summary>
        /// <param name="db"> double</param>
        /// <returns>GDistance.</returns>
            public static implicit operator GDistance(double db)
        {
            return new GDistance(db);
        }

        /// <summary>
        /// Konvertiert GDistance als Argument nach double.
        /// </summary>
        /// <param name="l"> GDistance</param>
        /// <returns> double wert des Argumentes</returns>
        public static implicit operator double(GDistance l)
        {
            // An unset distance still converts and yields its stored value (0 for a default
            // instance) after the assertion is reported.
            Logger.Assert(l.IsReady(), AppResources.Error_0001Val1NotSet, l);

            return l._value;
        }
            #endregion // Implicit members

        #endregion // IClassValueInterface

        #endregion // Public Properties

        #region Operators
        /// <summary>
        /// Operator + um Ergebnis von Addition zweier GDistances zu bekommen.
        /// </summary>
        /// <param name="l">GDistance 1.</param>
        /// <param name="m">GDistance 2.</param>
        /// <returns>Ergebnis der Summe als GDistance.</returns>
        public static GDistance operator +(GDistance l, GDistance m)
        {
            // Adds the raw fields. The result is always a set distance with no attributes, so a
            // slope flag on either operand is not carried over.
            return new GDistance(l._value + m._value);
        }

        /// <summary>
        /// Operator - um Ergebnis von Subtraktion zweier GDistances zu bekommen.
        /// </summary>
        /// <param name="l">GDistance 1.</param>
        /// <param name="m">GDistance 2.</param>
        /// <returns>Ergebnis der Differenz als GDistance.</returns>
        public static GDistance operator -(GDistance l, GDistance m)
        {
            // Both operands must be set. The result is a set distance with no attributes.
            Logger.Assert(l.IsReady() && m.IsReady(), AppResources.Error_0005Val1Val2NotSet, null);

            return new GDistance(l._value - m._value);
        }
        #endregion // Operators


        #region public methods
        /// <summary>
        /// Create-Method einen Distanz-Objekt aus dem Numeric-Wert.
        /// </summary>
        /// <param name="w">Wert.</param>
        /// <returns>einen Wert, oder einen ungesetzten Wert, wenn der <see cref="GNumericItem"/> einen ungesetzten Wert repräsentiert.</returns>
        public static GDistance FromNumeric(GNumericItem w)
        {
            if (w.IsReady())
            {
                // GetValue is reached only after IsReady, so its not-set logging does not fire
                // here.
                return new GDistance(w.GetValue());
            }

            // An unset numeric item becomes an unset distance rather than a set distance of 0.
            return default(GDistance);
        }

        /// <summary>
        /// create Distanz-Objekt aus den Konstruktor-Argumenten in [m], [ft].
        /// </summary>
        /// <param name="len">distance as double.</param>
        /// <param name="unit">die Maßeinheit.</param>
        /// <returns>umgewandelter Wert.</returns>
        public static GDistance FromLength(double len, DistanceUnit unit)
        {
            // Only Feet is converted. Every other unit is taken as metres unchanged.
            if (unit == DistanceUnit.Feet)
            {
                // Feet to metres at 0.3048 m per foot, for example 10 ft gives 3.048 m.
                return (GDistance)(len * 0.3048);
            }

            return (GDistance)len;
        }

        /// <summary>
        /// Konvertieren in Benutzereinheiten [m] oder [ft].
        /// </summary>
        /// <param name="d">GDistance.</param>
        /// <param name="unit">: DistanceUnit.</param>
        /// <returns>konvertierte Wert-Information als double.</returns>
        public static double ConvertTo(GDistance d, DistanceUnit unit)
        {
            // Only Feet is converted. Every other unit returns the stored metre value.
            if (unit == DistanceUnit.Feet)
            {
                // Metres to feet, the inverse of FromLength: 3.048 m gives 10 ft. An unset
                // distance yields 0 here without logging.
                return d._value / 0.3048;
            }

            return d._value;
        }

        /// <summary>
        /// Konvertieren in Benutzereinheiten [m] oder [ft].
        /// </summary>
        /// <param name="unit">: DistanceUnit.</param>
        /// <returns>konvertierte Wert-Information als double.</returns>
        public double ConvertTo(DistanceUnit unit)
        {
            return ConvertTo(this, unit);
        }

        /// <summary>
        /// IComparer-Methode.
        /// </summary>
        /// <param name="obj"> object.</param>
        /// <param name="sortType"> die Vergleichsoptionen.</param>
        /// <returns> kompariertes Ergebnis -1, 0, 1</returns>
        public int CompareTo3(object obj, CompareOptions sortType)
        {
            GDistance h;
            // A non-distance argument is logged and compares as equal (0), so mixed collections do
            // not throw.
            if (obj is GDistance)
            {
                h = (GDistance)obj;
            }
            else
            {
                Logger.Log(AppResources.Error_0012ReturnedNull, obj, null, Logger.LogOptions.None);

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
                if ((sortType & CompareOptions.Distance) != 0)
                {
                    // With the Distance option only magnitudes count: -5 against 3 gives 1, and -3
                    // against 3 gives 0.
                    rtn = Math.Abs(this._value).CompareTo(Math.Abs(h.GetValue()));
                }
                else
                {
                    rtn = this._value.CompareTo(h.GetValue());
                }
            }

            // Upwards is applied last, so it also reverses where unset values fall.
            if ((sortType & CompareOptions.Upwards) != 0)
            {
                rtn *= -1;
            }

            return rtn;
        }

        /// <summary>
        /// IComparable-Methode.
        /// </summary>
        /// <param name="obj"> object.</param>
        /// <returns> kompariertes Ergebnis -1, 0, 1</returns>
        public int CompareTo(object obj)
        {
            return this.CompareTo3(obj, CompareOptions.None);
        }

        /// <summary>
        /// Hilfsmethode um einzig für Internen Gebrauch die Wertinformation der Datenstruktur auszulesen.
        /// </summary>
        /// <returns> die Wertinformation der Datenstruktur</returns>
        public double GetValue()
        {
            // An unset distance is logged and gives 0, so callers get no exception and must check
            // IsReady themselves.
            if (!this._isSet)
            {
                Logger.Log(AppResources.Error_0011Val1NotSetHelp);

                return 0; 
            }

            return this._value;
        }

        /// <summary>
        /// Erzeugt einen nummerische Eintrag in der Länge.
        /// </summary>
        /// <returns>der neue Eintrag.</returns>
        public GNumericItem ToNumeric()
        {
            // An unset distance maps to an unset numeric item, never to a numeric 0.
            if (this.IsReady())
            {
                return new GNumericItem(this._value);
            }

            return default(GNumericItem);
        }

        /// <summary>
        /// Formatiert den Wert für Ausgaben.
        /// </summary>
        /// <returns>Wert.</returns>
        public override string ToString()
        {
            if (!this.IsReady())
            {
                // Unset distances display the shared placeholder string instead of a number.
                return GlobalStrings.DataLine;
            }

            return this._value.ToString();
        }
        #endregion public methods
    }
}
