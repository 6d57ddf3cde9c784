namespace Zalsatra.Core.BaseTypes
{
    #region Using Directives

    using System;
    using System.Diagnostics;
    #endregion // Using Directives

    /// <summary>
    /// Implementiert einen Koordinaten-Typ
    /// </summary>
    [Serializable]
    [DebuggerDisplay("{ToStringDebug()}")]
    public struct GCoordinate
    {
        /// <summary>
        /// Kapselt die Art der Koordinate.
        /// </summary>
        public enum CoordinateType
        {
            /// <summary>
            /// Der Typ ist nicht bekannt.
            /// </summary>
            TypeUnknown,

            /// <summary>
            /// Die X-Koordinate.
            /// </summary>
            TypeX,

            /// <summary>
            /// Die Y-Koordinate.
            /// </summary>
            TypeY,

            /// <summary>
            /// Die Z-Koordinate.
            /// </summary>
            TypeZ,

            /// <summary>
            /// Die Breite.
            /// </summary>
            TypeB,

            /// <summary>
            /// Die Länge.
            /// </summary>
            TypeL,

            /// <summary>
            /// Die Höhe.
            /// </summary>
            TypeH
        }

        /// <summary>
        /// Der Werte-Speicher.
        /// </summary>
        private readonly GNumericItem _numeric;

        /// <summary>
        /// Kodiert die Repräsentation des Wertes.
        /// </summary>
        private readonly CoordinateType _type;

        /// <summary>
        /// Initialisiert eine neue Instanz der <see cref="GCoordinate"/> Klasse.
        /// </summary>
        /// <param name="type">die Art der Koordinate.</param>
        public GCoordinate(CoordinateType type)
        {
            // The coordinate keeps its kind even without a value, so kind checks still work on
            // unset coordinates.
            this._numeric = default(GNumericItem);
            this._type = type;
        }

        /// <summary>
        /// Initialisiert eine neue Instanz der <see cref="GCoordinate"/> Klasse.
        /// </summary>
        /// <param name="type">die Art der Koordinate.</param>
        /// <param name="c">der Koordinatenwert.</param>
        public GCoordinate(CoordinateType type, double c)
        {
            // A value passed to this constructor is always stored as a set numeric item.
            this._numeric = new GNumericItem(c);
            this._type = type;
        }

        /// <summary>
        /// Gibt den Datenspeicher wieder.
        /// </summary>
        /// <returns>der Wert.</returns>
        public GNumericItem Numeric()
        {
            return this._numeric;
        }

        /// <summary>
        /// Liefert die Art der Koordinate.
        /// </summary>
        /// <returns>die Koordinaten-Art.</returns>
        public GNumericItem AsNumericItem()
        {
            return this._numeric;
        }

        public CoordinateType CoordinateKind()
        {
            return this._type;
        }

        /// <summary>
        /// Gibt an, ob der Datenspeicher dieser Werte gesetzt ist.
        /// </summary>
        /// <returns>true wenn gesetzt.</returns>
        public bool HasValue()
        {
            // A coordinate counts as set exactly when its numeric store is set. The kind plays no
            // part.
            return this.Numeric().IsReady();
        }

        /// <summary>
        /// Liefert den Double-Wert des Datenspeichers.
        /// </summary>
        /// <param name="c">der GCoordinate-Wert.</param>
        /// <returns>der Wert.</returns>
        public static implicit operator double(GCoordinate c)
        {
            return c.RequireValue();
        }

        /// <summary>
        /// Gibt den Werte-Anteil des Datenspeichers zurück. Wenn der Wert nicht gesetzt ist,
        /// wird eine entsprechende Fehlerbehandlung ausgelöst.
        /// </summary>
        /// <returns>der Wert.</returns>
        public double RequireValue()
        {
            if (!this.HasValue())
            {
                // An unset coordinate is logged with its kind name and yields 0, so callers get no
                // exception.
                Logger.Log(AppResources.Error_0002Val1NotSet, this._type.ToString("G"), this, null, Logger.LogOptions.None);
                return 0;
            }

            return this.Numeric().RequireValue();
        }

        /// <summary>
        /// Gibt - im Gegensatz zur RequireValue Methode, ohne Fehlerbehandlung - den Werte-Anteil
        /// des Datenspeichers zurück.
        /// </summary>
        /// <returns>der Wert. Falls der Wert nicht gesetzt ist, wird 0 zurückgegeben.</returns>
        public double ValueOrZero()
        {
            // The HasValue check comes first, so RequireValue never logs from this path.
            if (this.HasValue())
            {
                return this.RequireValue();
            }

            return 0;
        }

        /// <summary>
        /// Gibt den Hashcode des aktuellen Wertes zurück.
        /// </summary>
        /// <returns>der Hashcode.</returns>
        public override int GetHashCode()
        {
            // The hash uses only the numeric store. Coordinates of different kinds with equal
            // values share a hash, which is allowed because Equals separates them.
            return this.Numeric().GetHashCode();
        }

        /// <summary>
        /// Prüft die Typen der Koordinaten auf Übereinstimmung.
        /// </summary>
        /// <param name="l">das erste GCoordinate Objet.</param>
        /// <param name="m">das zweite GCoordinate Objet.</param>
        private static void CheckType(GCoordinate l, GCoordinate m)
        {
            // A kind mismatch is only logged here. Callers decide the result themselves.
            if (l.CoordinateKind() != m.CoordinateKind())
            {
                Logger.Log(AppResources.Error_0032CoordWrongUseage);
            }
        }

        /// <summary>
        /// Liefert true wenn die Koordinaten gleich sind.
        /// </summary>
        /// <param name="obj">das Vergleichsobjekt (GCoordinate).</param>
        /// <returns>true wenn der Wert gleich ist.</returns>
        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }

            // Wenn die exakte Typenidentität nicht gegeben ist, ist das Gleichheitskriterium nicht notwendig erfüllt.
            if (obj.GetType() != this.GetType())
            {
                return false;
            }

            GCoordinate p = (GCoordinate)obj;

            // Logs the kind mismatch before the kind test below returns false, so comparing X with
            // Y is both reported and unequal.
            GCoordinate.CheckType(this, p);

            if (p.CoordinateKind() != this.CoordinateKind())
            {
                return false;
            }

            // A set and an unset coordinate are never equal.
            if (this.HasValue() != p.HasValue())
            {
                return false;
            }

            // Two unset coordinates of the same kind are equal whatever their stored values are.
            if (!this.HasValue())
            {
                return true;
            }

            var v = this.Numeric();
            return v.Equals(((GCoordinate)obj).Numeric());
        }

        /// <summary>
        /// Liefert true wenn die Koordinaten gleich sind.
        /// </summary>
        /// <param name="l">Koordinate 1.</param>
        /// <param name="m">Koordinate 2.</param>
        /// <returns>true wenn gleich.</returns>
        public static bool operator ==(GCoordinate l, GCoordinate m)
        {
            return l.Equals(m);
        }

        /// <summary>
        /// Liefert true wenn die Koordinaten nicht gleich sind.
        /// </summary>
        /// <param name="l">Koordinate 1.</param>
        /// <param name="m">Koordinate 2.</param>
        /// <returns>true wenn ungleich.</returns>
        public static bool operator !=(GCoordinate l, GCoordinate m)
        {
            return !l.Equals(m);
        }

        /// <summary>
        /// Liefert das Ergebnis des Vergleiches der Argumente.
        /// </summary>
        /// <param name="obj">this kleiner als das Argument.</param>
        /// <param name="type">der Sortiertype.</param>
        /// <returns>-1 wenn this kleiner als das Argument. Wenn größer 1, wenn gleich 0.</returns>
        public int CompareTo(object obj, CompareOptions type)
        {
            GCoordinate p;
            // A non-coordinate argument is logged and compares as equal (0).
            if (obj is GCoordinate)
            {
                p = (GCoordinate)obj;
            }
            else
            {
                Logger.Log(AppResources.Error_0033CompWrongType, obj, null, Logger.LogOptions.None);
                return 0;
            }

            // A kind mismatch is logged, but the values are still compared.
            GCoordinate.CheckType(this, p);
            return this._numeric.CompareTo(p.Numeric(), type);
        }

        /// <summary>
        /// Liefert das Ergebnis des Vergleiches der Argumente.
        /// </summary>
        /// <param name="obj">this kleiner als das Argument.</param>
        /// <returns>-1 wenn this kleiner als das Argument. Wenn größer 1, wenn gleich 0.</returns>
        public int CompareTo(object obj)
        {
            // Delegates to the option-taking overload with CompareOptions.None.
            return this.CompareTo(obj, CompareOptions.None);
        }

        /// <summary>
        /// Liefert als Ergebnis true wenn der Typ und der Wert der Instanz auf die andere Instanz angewendet, zum gleichen Ergebnis führen.
        /// </summary>
        /// <param name="a">Argument 1.</param>
        /// <returns>true wenn der Bool-Wert übereinstimmt.</returns>
        public bool IsApproximatelyEqual(GCoordinate a)
        {
            // Coordinates of different kinds are never approximately equal, and the mismatch is
            // logged.
            if (this.CoordinateKind() != a.CoordinateKind())
            {
                Logger.Log(AppResources.Error_0034CoordTypeMismatch);

                return false;
            }

            if (this.HasValue())
            {
                // Set values match within 1e-06: 100.0000005 and 100.0000010 match, while
                // 100.000000 and 100.000002 do not.
                return a.HasValue() && MathUtil.IsWithinTolerance(this.RequireValue(), a.RequireValue(), 1e-06);
            }

            // An unset coordinate matches only another unset one.
            return !a.HasValue();
        }

        /// <summary>
        /// Liefert den Koordinatentyp als DateType.
        /// </summary>
        /// <param name="type">der Koordinatentype.</param>
        /// <returns>der DataType.</returns>
        public static DataType ToDataType(CoordinateType type)
        {
            // Maps each coordinate kind to the matching DataType value.
            switch (type)
            {
                case CoordinateType.TypeX:
                    return DataType.X;
                case CoordinateType.TypeY:
                    return DataType.Y;
                case CoordinateType.TypeZ:
                    return DataType.Z;
                case CoordinateType.TypeB:
                    return DataType.B;
                case CoordinateType.TypeL:
                    return DataType.L;
                case CoordinateType.TypeH:
                    return DataType.H;
            }

            // TypeUnknown and any value outside the enum end here, are logged and give
            // DataType.Unset.
            Logger.Log(AppResources.Error_0035CoordUnsupportedTypeRequested);

            return DataType.Unset;
        }

        /// <summary>
        /// Liefert den Wert der Koordinate. Bei nicht gesetztem Wert wird eine Zeichenkette zurückgegeben.
        /// </summary>
        /// <returns>der Wert.</returns>
        public override string ToString()
        {
            if (!this.HasValue())
            {
                // Unset coordinates display the shared placeholder string rather than 0.
                return GlobalStrings.DataLine;
            }

            return this.RequireValue().ToString();
        }

        /// <summary>
        /// Liefert den Wert der Koordinate. Bei nicht gesetztem Wert wird eine Zeichenkette zurückgegeben.
        /// </summary>
        /// <returns>der Wert.</returns>
        public string ToDisplayString()
        {
            if (!this.HasValue())
            {
                return GlobalStrings.DataLine;
            }

            return this.RequireValue().ToString();
        }
    }
}
