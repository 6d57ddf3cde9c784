using Zalsatra.Core.BaseTypes;

namespace Zalsatra.Core.Data
{
    /// <summary>
    /// Orders the records of a data source (DataComparer is the one kind): by point id, by file
    /// position, or by a value of the records.
    /// </summary>
    public abstract class BaseComparer
    {
        public abstract bool IsOrderedById();

        public abstract bool IsFilePosition();

        public abstract int Compare(IKeyedItem leftOperand, IKeyedItem rightOperand);

        public abstract int Compare(IFullPointRecord leftOperand, IFullPointRecord rightOperand);
    }
}
