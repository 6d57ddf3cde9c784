/*
 * Stores an angle in radians plus a flag saying whether it was set; default(GAngle) is unset.
 * Operations on unset angles log and return an unset angle or 0 instead of throwing. Conversions
 * go through radians: gon at 200 per π, decimal degrees at 180 per π, and a packed D.MMSS form in
 * which 30°30'15" is held as 30.3015.
 */
using System;

namespace Zalsatra.Core.BaseTypes
{
    [Serializable]
    public struct GAngle
    {
        private readonly double _value;
        private readonly bool _isSet;

        public GAngle(double value)
        {
            _value = value;
            _isSet = true;
        }

        /// <summary>
        /// An item that is not ready gives an unset angle.
        /// </summary>
        public GAngle(GNumericItem item)
        {
            if (item.IsReady())
            {
                _value = (double)item;
                _isSet = true;
                return;
            }

            _value = 0d;
            _isSet = false;
        }

        public bool IsSet()
        {
            return _isSet;
        }

        public static implicit operator GAngle(double value)
        {
            return new GAngle(value);
        }

        /// <summary>
        /// Asserts first, then reads through GetValue, which returns 0 for an unset angle.
        /// </summary>
        public static implicit operator double(GAngle angle)
        {
            Logger.Assert(angle.IsSet(), CacheDecoder.LookupString(1405707922), angle);
            return angle.GetValue();
        }

        /// <summary>
        /// Either operand unset logs and gives an unset result, so a missing angle never becomes a
        /// number.
        /// </summary>
        public static GAngle operator +(GAngle left, GAngle right)
        {
            if (!left.IsSet())
            {
                Logger.Log(CacheDecoder.LookupString(1405707970));
                return default(GAngle);
            }

            if (!right.IsSet())
            {
                Logger.Log(CacheDecoder.LookupString(1405707791));
                return default(GAngle);
            }

            return new GAngle(left._value + right._value);
        }

        public static GAngle operator -(GAngle left, GAngle right)
        {
            if (!left.IsSet())
            {
                Logger.Log(CacheDecoder.LookupString(1405707892));
                return default(GAngle);
            }

            if (!right.IsSet())
            {
                Logger.Log(CacheDecoder.LookupString(1405707681));
                return default(GAngle);
            }

            return new GAngle(left.GetValue() - right.GetValue());
        }

        public double GetValue()
        {
            if (!_isSet)
            {
                Logger.Log(CacheDecoder.LookupString(1405707758));
                return 0d;
            }

            return _value;
        }

        /// <summary>
        /// Brings the angle into [0, 2π) by adding or subtracting 2π one step at a time, so -π/2
        /// becomes 3π/2 and 5π becomes π. Magnitudes above 1e8 give an unset result, which bounds
        /// the loops to under about 1.6e7 steps.
        /// </summary>
        public static GAngle Normalize(GAngle angle)
        {
            if (!angle.IsSet())
            {
                Logger.Log(CacheDecoder.LookupString(1405707767));
                return default(GAngle);
            }

            if (Math.Abs((double)angle) > 1e+08)
            {
                Logger.Log(CacheDecoder.LookupString(1405707561), angle, null, Logger.LogOptions.None);
                return default(GAngle);
            }

            double value = angle.GetValue();
            while (value < 0d)
            {
                value += 2 * Math.PI;
            }

            while (value >= 2 * Math.PI)
            {
                value -= 2 * Math.PI;
            }

            return new GAngle(value);
        }

        public GAngle Normalize()
        {
            return Normalize(this);
        }

        /// <summary>
        /// Results above π are shifted down by 2π, giving (-π, π]: 3π/2 becomes -π/2, while π stays
        /// π.
        /// </summary>
        public GAngle NormalizeSigned()
        {
            GAngle angle = Normalize(this);
            if ((double)angle > Math.PI)
            {
                angle -= (GAngle)(2 * Math.PI);
            }

            return angle;
        }

        /// <summary>
        /// Splits the D.MMSS number from ToUnit: 30.3015 gives 30 degrees, 30 minutes and about 15
        /// seconds. The seconds keep any fraction, and the method always returns true.
        /// </summary>
        public bool ToDms(out double degrees, out double minutes, out double seconds)
        {
            double dms = ToUnit(AngleUnit.Dms);
            degrees = (int)dms;
            minutes = (int)((dms - degrees) * 100d);
            seconds = (dms - degrees - 0.01 * minutes) * 10000d;
            return true;
        }

        public override string ToString()
        {
            if (!IsSet())
            {
                return CacheDecoder.LookupString(1405707525);
            }

            return ToUnit(AngleUnit.Gon).ToString() + CacheDecoder.LookupString(1405707547) + _value.ToString() + CacheDecoder.LookupString(1405707629);
        }

        /// <summary>
        /// 200 gon is π radians, so 100 gon gives π/2.
        /// </summary>
        public static GAngle FromGon(double gon)
        {
            return gon / 200d * Math.PI;
        }

        /// <summary>An angle from a value in decimal degrees (geographic latitude, longitude).</summary>
        public static GAngle FromDegrees(double degrees)
        {
            return degrees / 180d * Math.PI;
        }

        public GNumericItem ToNumeric()
        {
            if (IsSet())
            {
                return new GNumericItem(_value);
            }

            return default(GNumericItem);
        }

        public static GAngle FromNumeric(GNumericItem item)
        {
            if (item.IsReady())
            {
                return new GAngle((double)item.GetNumber());
            }

            return default(GAngle);
        }

        public static GAngle FromUnit(double value, AngleUnit unit)
        {
            // Undefined is read as gon.
            if (unit == AngleUnit.Undefined)
            {
                unit = AngleUnit.Gon;
            }

            switch (unit)
            {
                case AngleUnit.Rad:
                    return value;
                case AngleUnit.Gon:
                    return value * Math.PI / 200d;
                case AngleUnit.DegDecimal:
                    return value * Math.PI / 180d;
                case AngleUnit.Dms:
                case AngleUnit.DmsSpaced:
                    // Decoding D.MMSS, 30.3015 gives degrees 30 and value 30.15. The integer 30
                    // adds 30/60, and the remaining .15 adds .15/36, which is 15/3600, for
                    // 30.504167 degrees before conversion to radians. The 1e-8 nudge keeps a
                    // product such as 29.999999999 from truncating to 29.
                    double degrees = (int)value;
                    value -= degrees;
                    value *= 100d;
                    degrees += (int)(value + 1e-08) / 60d;
                    value -= (int)(value + 1e-08);
                    degrees += value / 36d;
                    return degrees / 180d * Math.PI;
                default:
                    Logger.Log(CacheDecoder.LookupString(1405707617));
                    return 0d;
            }
        }

        public static double ToUnit(GAngle angle, AngleUnit unit)
        {
            // Undefined is treated as gon, matching FromUnit.
            if (unit == AngleUnit.Undefined)
            {
                unit = AngleUnit.Gon;
            }

            switch (unit)
            {
                case AngleUnit.Rad:
                    return angle.GetValue();
                case AngleUnit.Gon:
                    return angle.GetValue() / Math.PI * 200d;
                case AngleUnit.DegDecimal:
                    return angle.GetValue() / Math.PI * 180d;
                case AngleUnit.Dms:
                case AngleUnit.DmsSpaced:
                    // Building D.MMSS, 30.504167 degrees gives 30 whole degrees, then 0.504167 ×
                    // 60 = 30.25 gives 30 minutes, and 0.25 × 60 gives 15 seconds. These are
                    // packed as 30 + 0.30 + 0.0015 = 30.3015.
                    double value = angle.GetValue() / Math.PI * 180d;
                    double degrees = (int)value;
                    value -= degrees;
                    value *= 60d;
                    double minutes = (int)value;
                    value = (value - (int)value) * 60d;
                    // Seconds that reach 60 within 1e-8 carry into minutes, and 60 minutes carry
                    // into degrees. So 29°59'59.99999999" packs as 30.0000 instead of showing a
                    // seconds field of 60.
                    if (value + 1e-08 >= 60d)
                    {
                        value = 0d;
                        minutes++;
                        if (minutes == 60d)
                        {
                            degrees++;
                            minutes = 0d;
                        }
                    }

                    degrees += minutes / 100d;
                    degrees += value / 10000d;
                    return degrees;
                default:
                    Logger.Log(CacheDecoder.LookupString(1405707585));
                    return 0d;
            }
        }

        public double ToUnit(AngleUnit unit)
        {
            return ToUnit(this, unit);
        }

        /// <summary>
        /// An unset angle sorts before any set one, and two unset angles are equal; a non-GAngle
        /// argument is logged and reported as equal. Absolute compares magnitudes, so -2 and 1
        /// order as 2 and 1. Descending then reverses whatever result was reached, including for
        /// unset angles.
        /// </summary>
        public int CompareTo(object obj, CompareOptions options)
        {
            GAngle other;
            if (obj is GAngle)
            {
                other = (GAngle)obj;
            }
            else
            {
                Logger.Log(CacheDecoder.LookupString(1405707425), obj, null, Logger.LogOptions.None);
                return 0;
            }

            int result;
            if (!IsSet() && !other.IsSet())
            {
                result = 0;
            }
            else if (!IsSet())
            {
                result = -1;
            }
            else if (!other.IsSet())
            {
                result = 1;
            }
            else if ((options & CompareOptions.Absolute) != 0)
            {
                result = Math.Abs(_value).CompareTo(Math.Abs(other.GetValue()));
            }
            else
            {
                result = _value.CompareTo(other.GetValue());
            }

            if ((options & CompareOptions.Descending) != 0)
            {
                result *= -1;
            }

            return result;
        }

        public int CompareTo(object obj)
        {
            return CompareTo(obj, CompareOptions.None);
        }

        // Other names the callers use for the same members.
        public bool IsDefined() { return IsSet(); }
        public bool HasValue() { return IsSet(); }
        public bool IsValid() { return IsSet(); }
        public bool IsReady() { return IsSet(); }

        /// <summary>The angle brought to [0, 2π).</summary>
        public GAngle Normalized() { return Normalize(this); }

        /// <summary>The angle brought to (-π, π].</summary>
        public GAngle SignedValue() { return NormalizeSigned(); }

        /// <summary>An angle from a value packed as D.MMSS.</summary>
        public static GAngle FromDms(double dms) { return FromUnit(dms, AngleUnit.Dms); }
    }
}
