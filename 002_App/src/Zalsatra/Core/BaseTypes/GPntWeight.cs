/*
 * Holds a pair of GWeight values fixed at construction; the parameterless constructor gives each
 * side a new GWeight.
 */
using System;

namespace Zalsatra.Core.BaseTypes
{
    [Serializable]
    internal sealed class GPntWeight
    {
        private readonly GWeight m_weightR;
        private readonly GWeight m_weightG;

        public GPntWeight()
        {
            m_weightR = new GWeight();
            m_weightG = new GWeight();
        }

        public GPntWeight(GWeight GWeightR, GWeight GWeightG)
        {
            m_weightR = GWeightR;
            m_weightG = GWeightG;
        }

        /// <summary>
        /// Returns the value set through the first constructor parameter, GWeightR.
        /// </summary>
        public GWeight GetLeftWeight()
        {
            return m_weightR;
        }

        public GWeight GetRightWeight()
        {
            return m_weightG;
        }
    }
}
