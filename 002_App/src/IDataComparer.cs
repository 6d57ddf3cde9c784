/*
 * Comparer for keyed items and full point records that also reports its data type, its sort
 * direction and whether it is case sensitive. It extends the non-generic IComparer, so it can also
 * be passed wherever an object comparer is expected.
 */
using System.Collections;
using System.Collections.Generic;
using Zalsatra.Core.BaseTypes;

public interface IDataComparer : IComparer {
    DataType GetDataType();
    int Compare(IKeyedItem first, IKeyedItem second);
    int Compare(IFullPointRecord first, IFullPointRecord second);
    int CompareNatural(IKeyedItem first, IKeyedItem second);
    int CompareText(IKeyedItem first, IKeyedItem second);
    bool IsAscending();
    bool IsCaseSensitive();
}
