/*
 * Holds an array of GPntExtendedInfo that is allocated only on the first indexed write, so an
 * unwritten instance has no array and Count reports 0. Copies clone each element.
 */
using System;

namespace Zalsatra.Core.BaseTypes
{
    [Serializable]
    internal sealed class ExtendedInfo
    {
        private GPntExtendedInfo[] extended;

        public ExtendedInfo()
        {
        }

        /// <summary>
        /// Deep copy into a new array of the source's length; an empty source leaves the copy
        /// unallocated, and a null source throws ArgumentNullException.
        /// </summary>
        public ExtendedInfo(ExtendedInfo source)
        {
            if (source == null)
            {
                throw new ArgumentNullException(CacheDecoder.LookupString(1405708103));
            }

            if (source.Count() > 0)
            {
                extended = new GPntExtendedInfo[source.Count()];
                for (int i = 0; i < Count(); i++)
                {
                    extended[i] = source.extended[i].Clone();
                }
            }
        }

        public GPntExtendedInfo this[int i]
        {
            get
            {
                // Before any write, every index reads as default with no range check; after
                // allocation, an index outside the array throws.
                if (extended == null)
                {
                    return default(GPntExtendedInfo);
                }

                return extended[i];
            }
            set
            {
                if (extended == null)
                {
                    // The first write sizes the array to GPoint.ExtendedInfoCount rather than to i
                    // + 1, so i must be below that count.
                    extended = new GPntExtendedInfo[GPoint.ExtendedInfoCount];
                }

                extended[i] = value;
            }
        }

        public int Count()
        {
            if (extended == null)
            {
                return 0;
            }

            return extended.Length;
        }

        public ExtendedInfo Clone()
        {
            return new ExtendedInfo(this);
        }
    }
}
