/*
 * Wraps a numeric item as a weight whose value falls back to DefaultWeight (1) unless the item is
 * ready and positive. IsUnit and EqualsWeight both compare that resolved value with a tolerance of
 * 1e-08, so a zero, negative or unset weight behaves as a weight of 1.
 */
using System;

namespace Zalsatra.Core.BaseTypes
{
    /// <summary>
    /// this structure is used just for type casting purposes
    /// </summary>
    [Serializable]
    public struct GWeight
    {
        readonly GNumericItem _weight;

        /// <summary>
        /// constructor
        /// </summary>
        public GWeight(double value)
        {
            _weight = new GNumericItem(value);
        }

        public static readonly int DefaultWeight = 1;

        private GNumericItem _getNumericItem()
        {
            return _weight;
        }

        public bool IsPositive()
        {
            // IsPositive and HasPositiveWeight apply the same test: the item is ready and its
            // value is above zero.
            return _getNumericItem().IsReady() && (double)_getNumericItem() > 0d;
        }

        public bool HasPositiveWeight()
        {
            return _getNumericItem().IsReady() && (double)_getNumericItem() > 0d;
        }

        public double GetWeightValue()
        {
            // For example, a weight built from -2 or 0 yields 1, while one built from 3.5 yields
            // 3.5.
            if (IsPositive())
                return _getNumericItem()._getNumericValue();
            else
                return DefaultWeight;
        }

        public bool IsUnit()
        {
            // A weight that was never set or is not positive also counts as unit, because it
            // resolves to 1.
            return MathUtil.IsWithinTolerance(this.GetWeightValue(), 1d, 1e-08);
        }

        #region implicit
        public static implicit operator GWeight(double value)
        {
            return new GWeight(value);
        }

        public bool EqualsWeight(GWeight right)
        {
            // Weights built from 0 and from 1 are equal here, since both resolve to the value 1.
            return MathUtil.IsWithinTolerance(this.GetWeightValue(), right.GetWeightValue(), 1e-08);
        }
        #endregion

        public double GetNumericPrecision()
        {
            return _getNumericItem()._getAccuracy();
        }

        /// <summary>
        /// returns hash code
        /// </summary>
        public override int GetHashCode()
        {
            return _getNumericItem().GetHashCode();
        }

        /// <summary>
        /// ToString override
        /// </summary>
        public override String ToString()
        {
            return _getNumericItem().ToString();
        }
    }
}
