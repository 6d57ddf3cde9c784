/*
 * Orders point records and their keyed identifiers by one data type and a set of sort flags, both
 * fixed at construction. The constructor reads the descending and highlighted-first flags and
 * picks one comparison delegate for the data type. Record comparisons pass through CompareObjects,
 * which applies the highlighted-first rule and then calls that delegate. Keyed identifiers go
 * through chains of small helpers, each of which either settles the result or passes it on: nulls,
 * then suffixes, then prefix and number in an order set by the data type. Descending order is
 * applied by negating the result at the end of each comparison, and the highlighted-first result
 * is never negated.
 */
using Zalsatra.Core.BaseTypes;
using Zalsatra.Core.Data.DataSource.AllDevices.Gama;
using Zalsatra.Core.Data.Index;
using Zalsatra.Core.GCoordinates;
using Zalsatra.Core.GObjects;
using Zalsatra.Core.GpkgGeometry;
using Zalsatra.Core.ZalsatraDialogs;
using Zalsatra.Core.ZalsatraUI.Windows;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Zalsatra.Core.Data
{
    /// <summary>
    /// Can be used as a non-generic IComparer over objects or through the typed overloads for
    /// records and keyed items.
    /// </summary>
    [Serializable]
    public sealed class DataComparer : BaseComparer, IComparer, IDataComparer
    {
        #region Constructors

        /// <summary>
        /// dataType must be stored first because every later step reads it through
        /// GetComparedDataType; the settings are bit flags, so None leaves descending and
        /// highlighted-first off.
        /// </summary>
        public DataComparer(DataType dataType, ComparerSettings comparerSettings = ComparerSettings.None)
        {
            myDataType = dataType;
            mComparerSettings = comparerSettings;

            // Determines if the sorting is also given by NumPrefix and Num.
            mIsOrderedById = (GetComparedDataType() == DataType.NumPrefix || GetComparedDataType() == DataType.Num) && (mComparerSettings & ComparerSettings.SortHighlightedFirst) == 0;
            // Example for the id-order flag above: Num with SortDescending gives true, Num with
            // SortHighlightedFirst gives false, and X gives false whatever the flags.
            mDescending = (mComparerSettings & ComparerSettings.SortDescending) != 0;
            mHighlightedFirst = (mComparerSettings & ComparerSettings.SortHighlightedFirst) != 0;

            // The record comparison is chosen once here, so CompareObjects does no type dispatch
            // per call; every type in SortableDataTypes has a case, and anything else reaches
            // default and leaves mComparer null.
            switch (GetComparedDataType())
            {
                case DataType.CompleteNum:
                case DataType.NumPrefix:
                    mComparer = CompareByOrder;
                    break;

                case DataType.Num:
                    mComparer = mySortByNum_Num;
                    break;

                case DataType.FilePosition:
                    mComparer = mySortByFilePosition;
                    break;

                case DataType.X:
                    // X, X2, Code, DateCreated and CadastreNo use inline lambdas with the same
                    // shape as the named mySortBy methods: the highlighted-first rule, then a
                    // typed comparison of one field.
                    mComparer = ((left, right) =>
                    {
                        if (IsGObjectSortedAlreadyByPassedArguments(left, right, out var compared))
                            return compared;

                        return mySortCompareNumeric(left.GetCoordinateA().AsNumericItem(), right.GetCoordinateA().AsNumericItem());
                    });
                    break;

                case DataType.Y:
                    mComparer = mySortByY;
                    break;

                case DataType.Z:
                    mComparer = mySortByZ;
                    break;

                case DataType.X2:
                    mComparer = ((left, right) =>
                    {
                        if (IsGObjectSortedAlreadyByPassedArguments(left, right, out var compared))
                            return compared;

                        return mySortCompareNumeric(left.GetExtendedB().GetCoordinateA().AsNumericItem(), right.GetExtendedB().GetCoordinateA().AsNumericItem());
                    });
                    break;

                case DataType.Y2:
                    mComparer = mySortByY2;
                    break;

                case DataType.Z2:
                    mComparer = mySortByZ2;
                    break;

                case DataType.Type:
                    mComparer = mySortByType;
                    break;

                case DataType.Prec:
                    mComparer = mySortByPrec;
                    break;

                case DataType.Prec2:
                    mComparer = mySortByPrec2;
                    break;

                case DataType.Origin:
                    mComparer = mySortByOrigin;
                    break;

                case DataType.Code:
                    mComparer = ((left, right) =>
                    {
                        if (IsGObjectSortedAlreadyByPassedArguments(left, right, out var compared))
                            return compared;

                        return mySortCompareText(left.GetCode().GetText(), right.GetCode().GetText());
                    });
                    break;

                case DataType.DateCreated:
                    mComparer = ((left, right) =>
                    {
                        if (IsGObjectSortedAlreadyByPassedArguments(left, right, out var compared))
                            return compared;

                        return mySortCompareDateTime(left.GetModifiedAt(), right.GetModifiedAt());
                    });
                    break;

                case DataType.DateModified:
                    mComparer = mySortByDateModified;
                    break;

                case DataType.DateObserved:
                    mComparer = mySortByDateObserved;
                    break;

                case DataType.CadastreNo:
                    mComparer = ((left, right) =>
                    {
                        if (IsGObjectSortedAlreadyByPassedArguments(left, right, out var compared))
                            return compared;

                        // Reads the cadastre number through the record's identifier, whereas the
                        // CadastreMNo comparer reads it from the record itself.
                        return mySortCompareInt(left.GetId().GetCadastreNo().GetIntValue(), right.GetId().GetCadastreNo().GetIntValue());
                    });
                    break;

                case DataType.CadastreMNo:
                    mComparer = mySortByCadastreMNo;
                    break;

                case DataType.Zpmz:
                    mComparer = mySortByZpmz;
                    break;

                case DataType.ZpmzM:
                    mComparer = mySortByZpmzM;
                    break;

                // The settings are logged here rather than the data type; after this,
                // CompareObjects logs again and returns 0 for every pair of records.
                default:
                    Logger.Log(CommonConsts.UnexpectedFunctionality, mComparerSettings, null, Logger.LogOptions.None);
                    break;
            }
        }

        /// <summary>
        /// Both constructors take the type and flags from an ordering key, so MatchesOrderingKey on
        /// that same key compares exactly the values the comparer was built from.
        /// </summary>
        public DataComparer(Zalsatra.Core.Data.Index.OrderingKey orderingKey) : this(orderingKey.GetOrderedBy(), orderingKey.GetSortFlags()) { }
        public DataComparer(OrderingKeyBase index) : this(index.GetOrderedBy(), index.GetSortFlags()) { }
        #endregion

        #region Private Class Members

        /// <summary>
        /// Shared signature of the named record comparers, CompareByOrder and the inline lambdas;
        /// each returns a negative number, zero or a positive number, as IComparer does.
        /// </summary>
        private delegate int ComparisonFunc(IFullPointRecord leftOperand, IFullPointRecord rightOperand);

        /// <summary>
        /// The 22 types accepted by IsOrderable, each with a case in the constructor switch; the
        /// order of entries does not matter because the list is only searched with Contains.
        /// </summary>
        private static readonly List<DataType> SortableDataTypes = new List<DataType> {
            DataType.CompleteNum,
            DataType.NumPrefix,
            DataType.Num,
            DataType.X,
            DataType.Y,
            DataType.Z,
            DataType.Prec,
            DataType.X2,
            DataType.Y2,
            DataType.Z2,
            DataType.Prec2,
            DataType.Origin,
            DataType.Type,
            DataType.DateCreated,
            DataType.DateModified,
            DataType.DateObserved,
            DataType.CadastreNo,
            DataType.CadastreMNo,
            DataType.Code,
            DataType.FilePosition,
            DataType.Zpmz,
            DataType.ZpmzM,
        };

        #endregion

        #region Filds Members

        /// <summary>
        ///     The data type used to sort the values.
        /// </summary>
        private readonly DataType myDataType;
        /// <summary>
        /// Set only by the constructor from the flags; every comparison that negates its result
        /// reads it.
        /// </summary>
        private bool mDescending;
        private bool mHighlightedFirst;

        private ComparerSettings mComparerSettings;

        /// <summary>
        ///     A flag indicating that the sorting is also given by NumPrefix and Num.
        /// </summary>
        private bool mIsOrderedById;

        /// <summary>
        /// Null only when the constructor reached its default case; CompareObjects checks for that
        /// before calling it.
        /// </summary>
        private ComparisonFunc mComparer;
        #endregion
        #region Sealed Overridden Members

        /// <summary>
        ///     Returns the value of <see cref="myDataType" />.
        /// </summary>
        public DataType GetComparedDataType()
        {
            return myDataType;
        }

        // IDataComparer names the ordered type, the orders of ids and the direction as follows.
        public DataType GetDataType()
        {
            return GetComparedDataType();
        }

        /// <summary>
        /// Number-first ordering, the same as CompareByNumber, with descending applied.
        /// </summary>
        public int CompareNatural(IKeyedItem leftOperand, IKeyedItem rightOperand)
        {
            return CompareByNumber(leftOperand, rightOperand);
        }

        public int CompareText(IKeyedItem leftOperand, IKeyedItem rightOperand)
        {
            // Culture-aware and case-insensitive, like the Code comparer, and negated when
            // descending.
            return mySortCompareText(leftOperand.GetText(), rightOperand.GetText());
        }

        public bool IsAscending()
        {
            return !mDescending;
        }

        /// <summary>
        /// Texts are compared ignoring case (see mySortCompareText).
        /// </summary>
        public bool IsCaseSensitive()
        {
            return false;
        }

        private static List<DataType> AGetSortableTypesList()
        {
            return SortableDataTypes;
        }

        /// <returns>
        ///     The value of <see cref="mIsOrderedById" />.
        /// </returns>
        public override bool IsOrderedById()
        {
            return mIsOrderedById;
        }

        public override bool IsFilePosition()
        {
            return GetComparedDataType() == DataType.FilePosition;
        }

        /// <summary>
        /// Matches only when the data type and the whole flag set are equal, so a key that differs
        /// only in SortDescending does not match; a null key is logged and gives false.
        /// </summary>
        public bool MatchesOrderingKey(OrderingKeyBase orderingKey)
        {
            if (orderingKey == null)
            {
                Logger.Log("Failed to analyze the ComparerSettings of other Dimension.");
                return false;
            }

            return orderingKey.GetOrderedBy() == GetComparedDataType() && orderingKey.GetSortFlags() == mComparerSettings;
        }

        /// <summary>
        /// A static lookup in SortableDataTypes; it builds no comparer.
        /// </summary>
        public static bool IsOrderable(DataType dataType) { return AGetSortableTypesList().Contains(dataType); }

        #region Compare

        /// <summary>
        /// Both operands must be the same kind: two GPoints or two GPntIds go to CompareObjects,
        /// and any other mix, including nulls, is logged and gives 0, so such items tie.
        /// </summary>
        public int Compare(object leftOperand, object rightOperand)
        {
            GPoint pt1 = leftOperand as GPoint;

            if (pt1 != null)
            {
               GPoint pt2 = rightOperand as GPoint;

                if (pt2 == null)
                {
                    Logger.Log("Failed to analyze points.");
                    return 0;
                }

                return CompareObjects(pt1, pt2);
            }

            GPntId text1 = leftOperand as GPntId;

            if (text1 != null)
            {
                GPntId text2 = rightOperand as GPntId;
                if (text2 == null)
                {
                    Logger.Log("Failed to analyze a text from the text list.");
                    return 0;
                }

                return CompareObjects(text1, text2);
            }

            Logger.Log("Failed to analyze a text from the text list.");
            return 0;
        }

        /// <summary>
        /// Typed entry points for callers that hold records or keyed items; each forwards to the
        /// matching CompareObjects overload.
        /// </summary>
        public override int Compare(IKeyedItem leftOperand, IKeyedItem rightOperand)
        {
            return CompareObjects(leftOperand, rightOperand);
        }

        public override int Compare(IFullPointRecord leftOperand, IFullPointRecord rightOperand)
        {
            return CompareObjects(leftOperand, rightOperand);
        }
                #endregion

        #region Private Members

        /// <summary>
        /// Null ordering: a null left comes after non-null ascending, with 0 when both are null.
        /// The descending flag is applied here to that case, and the caller applies it again, so
        /// left-null ends up after in both directions. A null right gives -1, treated the same way,
        /// so it too ends up after in both directions.
        /// </summary>
        private bool IsComparingTextsAlreadyByPassedArguments(IKeyedItem leftOperand,
                                            IKeyedItem rightOperand,
                                            out int compared)
        {
            if (leftOperand == null)
            {
                compared = rightOperand == null ? 0 : 1;
                compared = mDescending ? -compared : compared;
                return true;
            }

            if (rightOperand == null)
            {
                compared = leftOperand == null ? 0 : -1;
                compared = mDescending ? -compared : compared;
                return true;
            }

            compared = 0;
            return false;
        }

        /// <summary>
        /// Compares only the NumPrefix values and leaves descending to the caller; equal prefixes
        /// return false so the chain goes on to the next key.
        /// </summary>
        private bool IsComparingTextsAlreadyByPassedPriority(IKeyedItem leftOperand,
                                           IKeyedItem rightOperand,
                                           out int compared)
        {
            if (leftOperand.GetNumPrefix().GetValue() > rightOperand.GetNumPrefix().GetValue())
            {
                compared = 1;
                return true;
            }

            if (leftOperand.GetNumPrefix().GetValue() < rightOperand.GetNumPrefix().GetValue())
            {
                compared = -1;
                return true;
            }

            compared = 0;
            return false;
        }

        /// <summary>
        /// Works like the prefix helper, but on the Number value.
        /// </summary>
        private bool IsComparingTextsAlreadyByPassedNumbers(IKeyedItem leftOperand,
                                           IKeyedItem rightOperand,
                                           out int compared)
        {
            if (leftOperand.GetNumber().GetValue() > rightOperand.GetNumber().GetValue())
            {
                compared = 1;
                return true;
            }

            if (leftOperand.GetNumber().GetValue() < rightOperand.GetNumber().GetValue())
            {
                compared = -1;
                return true;
            }

            compared = 0;
            return false;
        }

        /// <summary>
        /// Items with a suffix sort after items without one, before any prefix or number is looked
        /// at: a left item without a suffix and prefix 5 against a right item with a suffix and
        /// prefix 1 gives -1. Once the left item has a suffix this step decides, so equal suffixes
        /// give 0 and end the chain.
        /// </summary>
        private bool IsComparingTextsAlreadyByPassedGCodes(IKeyedItem leftOperand,
                                             IKeyedItem rightOperand,
                                             out int compared)
        {
            if (leftOperand.HasSuffix())
            {
                compared = rightOperand.HasSuffix() ? leftOperand.GetNumber().GetSuffix().CompareTo(rightOperand.GetNumber().GetSuffix()) : 1;
                return true;
            }

            if (rightOperand.HasSuffix())
            {
                compared = -1;
                return true;
            }

            compared = 0;
            return false;
        }

        /// <summary>
        /// With the highlighted-first flag, a highlighted object always precedes an unhighlighted
        /// one, whatever the descending flag, since this result is not inverted. It casts both
        /// operands to GDataObject, so other IFullPointRecord implementations throw here when the
        /// flag is set.
        /// </summary>
        private bool IsGObjectSortedAlreadyByPassedArguments(
            IFullPointRecord leftOperand,
            IFullPointRecord rightOperand,
            out int compared)
        {
            if (mHighlightedFirst)
            {
                if (((GDataObject)leftOperand).HasAttribute(DataObjectAttributes.Highlighted) && !((GDataObject)rightOperand).HasAttribute(DataObjectAttributes.Highlighted))
                {
                    compared = -1;
                    return true;
                }
                if (!((GDataObject)leftOperand).HasAttribute(DataObjectAttributes.Highlighted) && ((GDataObject)rightOperand).HasAttribute(DataObjectAttributes.Highlighted))
                {
                    compared = 1;
                    return true;
                }
            }
            compared = 0;
            return false;
        }

        /// <summary>
        /// Prefix-first order for CompleteNum, NumPrefix and FilePosition keys: nulls, suffix,
        /// NumPrefix, then Number. With left prefix 1 and number 9 against right prefix 2 and
        /// number 3, this gives -1, while CompareByNumber gives 1.
        /// </summary>
        private int mySortByNum_NumPrefix_Num(IKeyedItem leftOperand, IKeyedItem rightOperand)
        {
            int result;

            // The || chain stops at the first helper that returns true, and that helper's out
            // value is the result; if no helper decides, the items are equal.
            if (IsComparingTextsAlreadyByPassedArguments(leftOperand, rightOperand, out result)
                || IsComparingTextsAlreadyByPassedGCodes(leftOperand, rightOperand, out result)
                || IsComparingTextsAlreadyByPassedPriority(leftOperand, rightOperand, out result)
                || IsComparingTextsAlreadyByPassedNumbers(leftOperand, rightOperand, out result)
                )
            {
                ;
            }
            else
            {
                result = 0;
            }

            // Negating here also undoes the null helper's own flip, as its note explains, and
            // turns the suffix, prefix and number results, which the helpers leave in ascending
            // form, into descending order.
            if (!mDescending)
                return result;

            return -result;
        }

        /// <summary>
        /// Number-first counterpart of the prefix-first method: nulls, suffix, Number, then
        /// NumPrefix. It is public, and both CompareNatural and the Num record comparer use it.
        /// </summary>
        public int CompareByNumber(IKeyedItem leftOperand, IKeyedItem rightOperand)
        {
            int result;

            if (IsComparingTextsAlreadyByPassedArguments(leftOperand, rightOperand, out result)
                || IsComparingTextsAlreadyByPassedGCodes(leftOperand, rightOperand, out result)
                || IsComparingTextsAlreadyByPassedNumbers(leftOperand, rightOperand, out result)
                || IsComparingTextsAlreadyByPassedPriority(leftOperand, rightOperand, out result)
                )
            {
                ;
            }
            else
            {
                result = 0;
            }

            if (!mDescending)
                return result;
            return -result;
        }

        /// <summary>
        /// Record comparer for CompleteNum and NumPrefix: the highlighted rule, then the
        /// identifiers in prefix-first order.
        /// </summary>
        public int CompareByOrder(IFullPointRecord leftOperand, IFullPointRecord rightOperand)
        {
            int compared;
            if (IsGObjectSortedAlreadyByPassedArguments(leftOperand, rightOperand, out compared))
                return compared;

            return mySortByNum_NumPrefix_Num(leftOperand.GetId(), rightOperand.GetId());
        }

        /// <summary>
        /// Record comparer for Num: the identifiers in number-first order.
        /// </summary>
        private int mySortByNum_Num(IFullPointRecord leftOperand, IFullPointRecord rightOperand)
        {
            int compared;
            if (IsGObjectSortedAlreadyByPassedArguments(leftOperand, rightOperand, out compared))
                return compared;

            return CompareByNumber(leftOperand.GetId(), rightOperand.GetId());
        }

        private int mySortByFilePosition(IFullPointRecord leftOperand, IFullPointRecord rightOperand)
        {
            int compared;
            if (IsGObjectSortedAlreadyByPassedArguments(leftOperand, rightOperand, out compared))
                return compared;

            // Orders records by GetEngineId with explicit comparisons, so the result is -1, 0 or 1
            // before descending is applied.
            if (leftOperand.GetEngineId() > rightOperand.GetEngineId())
                compared = 1;
            else if (leftOperand.GetEngineId() < rightOperand.GetEngineId())
                compared = -1;
            else
                compared = 0;

            if (!mDescending)
                return compared;
            return -compared;
        }

        private int mySortCompareNumeric(GNumericItem leftOperand, GNumericItem rightOperand)
        {
            int result;

            // An item without a simple value sorts before one that has it, and two items without
            // one are equal. Values that MathUtil.IsWithinTolerance accepts at 1e-08 tie, so tiny
            // floating-point differences do not reorder rows. The result is negated when
            // descending, which moves valueless items to the end.
            if (!leftOperand.HasSimpleValue())
                result = rightOperand.HasSimpleValue() ? -1 : 0;
            else if (!rightOperand.HasSimpleValue())
                result = leftOperand.HasSimpleValue() ? 1 : 0;
            else if (MathUtil.IsWithinTolerance(leftOperand.GetValue(), rightOperand.GetValue(), 1e-08))
                result = 0;
            else
                result = leftOperand.GetValue() < rightOperand.GetValue() ? -1 : 1;

            if (!mDescending)
                return result;
            return -result;
        }

        /// <summary>
        /// Equal values return 0 before any negation; otherwise the result is -1 or 1, flipped when
        /// descending. Used for type, origin and precision values and for cadastre and Zpmz
        /// numbers.
        /// </summary>
        private int mySortCompareInt(int leftOperand, int rightOperand)
        {
            if (leftOperand == rightOperand)
                return 0;

            int result = leftOperand < rightOperand ? -1 : 1;

            if (!mDescending)
                return result;

            return -result;
        }

        /// <summary>
        /// Same pattern for DateTime, where == and &lt; compare ticks and ignore Kind.
        /// </summary>
        private int mySortCompareDateTime(DateTime leftOperand, DateTime rightOperand)
        {
            if (leftOperand == rightOperand)
                return 0;

            int result = leftOperand < rightOperand ? -1 : 1;

            if (!mDescending)
                return result;

            return -result;
        }

        private int mySortCompareText(string leftOperand, string rightOperand)
        {
            // string.Compare may return any magnitude, not just -1 or 1, and orders null before
            // any string; the sign is flipped when descending.
            int result = string.Compare(leftOperand, rightOperand, StringComparison.CurrentCultureIgnoreCase);

            if (!mDescending)
                return result;

            return -result;
        }

        private int mySortByY(IFullPointRecord leftOperand, IFullPointRecord rightOperand)
{
            int compared;
            if (IsGObjectSortedAlreadyByPassedArguments(leftOperand, rightOperand, out compared))
                return compared;

            return mySortCompareNumeric(leftOperand.GetCoordinateB().AsNumericItem(), rightOperand.GetCoordinateB().AsNumericItem());
        }

        private int mySortByZ(IFullPointRecord leftOperand, IFullPointRecord rightOperand)
        {
            int compared;
            if (IsGObjectSortedAlreadyByPassedArguments(leftOperand, rightOperand, out compared))
                return compared;

            return mySortCompareNumeric(leftOperand.GetCoordinateC().AsNumericItem(), rightOperand.GetCoordinateC().AsNumericItem());
        }

        private int mySortByY2(IFullPointRecord leftOperand, IFullPointRecord rightOperand)
        {
            int compared;
            if (IsGObjectSortedAlreadyByPassedArguments(leftOperand, rightOperand, out compared))
                return compared;

            return mySortCompareNumeric(leftOperand.GetExtendedB().GetCoordinateB().AsNumericItem(), rightOperand.GetExtendedB().GetCoordinateB().AsNumericItem());
        }

        private int mySortByZ2(IFullPointRecord leftOperand, IFullPointRecord rightOperand)
        {
            int compared;
            if (IsGObjectSortedAlreadyByPassedArguments(leftOperand, rightOperand, out compared))
                return compared;

            return mySortCompareNumeric(leftOperand.GetExtendedB().GetCoordinateC().AsNumericItem(), rightOperand.GetExtendedB().GetCoordinateC().AsNumericItem());
        }

        private int mySortByType(IFullPointRecord leftOperand, IFullPointRecord rightOperand)
        {
            int compared;
            if (IsGObjectSortedAlreadyByPassedArguments(leftOperand, rightOperand, out compared))
                return compared;

            // Type and Origin values are cast to char, so they sort by character code.
            return mySortCompareInt((char)leftOperand.GetType(), (char)rightOperand.GetType());
        }

        private int mySortByPrec(IFullPointRecord leftOperand, IFullPointRecord rightOperand)
{
            int compared;
            if (IsGObjectSortedAlreadyByPassedArguments(leftOperand, rightOperand, out compared))
                return compared;

            // Precision values sort by their integer value.
            return mySortCompareInt((int)leftOperand.GetPrecision(), (int)rightOperand.GetPrecision());
        }

        private int mySortByPrec2(IFullPointRecord leftOperand, IFullPointRecord rightOperand)
        {
            int compared;
            if (IsGObjectSortedAlreadyByPassedArguments(leftOperand, rightOperand, out compared))
                return compared;

            return mySortCompareInt((int)leftOperand.GetExtendedB().GetPrecision(), (int)rightOperand.GetExtendedB().GetPrecision());
        }

        private int mySortByOrigin(IFullPointRecord leftOperand, IFullPointRecord rightOperand)
        {
            int compared;
            if (IsGObjectSortedAlreadyByPassedArguments(leftOperand, rightOperand, out compared))
                return compared;

            return mySortCompareInt((char)leftOperand.GetOrigin(), (char)rightOperand.GetOrigin());
        }

        private int mySortByDateModified(IFullPointRecord leftOperand, IFullPointRecord rightOperand)
        {
            int compared;
            if (IsGObjectSortedAlreadyByPassedArguments(leftOperand, rightOperand, out compared))
                return compared;

            return mySortCompareDateTime(leftOperand.GetObserved(), rightOperand.GetObserved());
        }

        private int mySortByDateObserved(IFullPointRecord leftOperand, IFullPointRecord rightOperand)
        {
            int compared;
            if (IsGObjectSortedAlreadyByPassedArguments(leftOperand, rightOperand, out compared))
                return compared;

            return mySortCompareDateTime(leftOperand.GetCreatedAt(), rightOperand.GetCreatedAt());
        }

        private int mySortByCadastreMNo(IFullPointRecord leftOperand, IFullPointRecord rightOperand)
        {
            int compared;
            if (IsGObjectSortedAlreadyByPassedArguments(leftOperand, rightOperand, out compared))
                return compared;

            return mySortCompareInt(leftOperand.GetCadastreNo().GetIntValue(), rightOperand.GetCadastreNo().GetIntValue());
        }

        private int mySortByZpmz(IFullPointRecord leftOperand, IFullPointRecord rightOperand)
        {
            int compared;
            if (IsGObjectSortedAlreadyByPassedArguments(leftOperand, rightOperand, out compared))
                return compared;

            // Zpmz reads the number through the record's identifier, while ZpmzM reads it from the
            // record itself.
            return mySortCompareInt(leftOperand.GetId().GetZpmzNo().GetNumberValue(), rightOperand.GetId().GetZpmzNo().GetNumberValue());
        }

        private int mySortByZpmzM(IFullPointRecord leftOperand, IFullPointRecord rightOperand)
        {
            int compared;
            if (IsGObjectSortedAlreadyByPassedArguments(leftOperand, rightOperand, out compared))
                return compared;

            return mySortCompareInt(leftOperand.GetZpmzNo().GetNumberValue(), rightOperand.GetZpmzNo().GetNumberValue());
        }
        #endregion Private Members

        #endregion Sealed Overridden Members
        #region Methods and Properties


        /// <summary>
        ///     Places highlighted objects first if requested by the settings, elsewise uses the comparer selected by the data type.
        /// </summary>
        /// <param name="leftOperand">A point.</param>
        /// <param name="rightOperand">Another point.</param>
        public int CompareObjects(IFullPointRecord leftOperand, IFullPointRecord rightOperand)
        {
            // With highlighted-first off this check returns false and mComparer alone decides.
            int compared;
            if (IsGObjectSortedAlreadyByPassedArguments(leftOperand, rightOperand, out compared))
                return compared;

            if (mComparer == null)
            {
                Logger.Log("No comparer is available for the sort settings.", mComparerSettings, null, Logger.LogOptions.None);
                return 0;
            }

            return mComparer(leftOperand, rightOperand);
        }

        /// <summary>
        /// Only id-based types are handled here: prefix-first for CompleteNum, NumPrefix and
        /// FilePosition, and number-first for Num. Any other type is logged and returns 0, so every
        /// pair of keyed items ties.
        /// </summary>
        public int CompareObjects(IKeyedItem leftOperand, IKeyedItem rightOperand)
        {
            switch (GetComparedDataType())
            {
                case DataType.CompleteNum:
                case DataType.NumPrefix:
                    return mySortByNum_NumPrefix_Num(leftOperand, rightOperand);

                case DataType.Num:
                    return CompareByNumber(leftOperand, rightOperand);

                case DataType.FilePosition:
                    return mySortByNum_NumPrefix_Num(leftOperand, rightOperand);

                default:
                    Logger.Log(CommonConsts.UnexpectedFunctionality, mComparerSettings, null, Logger.LogOptions.None);
                    return 0;
        }
        }

        /// <summary>
        ///     Sorts by Num first if the data type is Num, elsewise by NumPrefix first.
        /// </summary>
        /// <param name="leftOperand">The point to be compared.</param>
        /// <param name="rightOperand">The point to be compared.</param>
        /// <returns>A negative integer if leftOperand is before rightOperand, 1 if vice versa and 0 if equal.</returns>
        public int CompareWithSettings(IKeyedItem leftOperand, IKeyedItem rightOperand)
        {
            // Unlike the keyed-item CompareObjects, any type other than Num, including X or Code,
            // falls through to prefix-first order instead of giving 0.
            if (GetComparedDataType() == DataType.Num)
                return CompareByNumber(leftOperand, rightOperand);

            return mySortByNum_NumPrefix_Num(leftOperand, rightOperand);
        }
        #endregion
    }
}
