// The point code stands in some files under the name IPointRecord2: its callers cast a point's or a
// measurement's GetCode() (a GPntCode) to it, hand it to ValueFormatter.Format and to the table's
// SetValue for the code column (ColumnKind.Code). It is one thing under two names, so this alias
// points the callers of IPointRecord2 at GPntCode.
global using IPointRecord2 = Zalsatra.Core.BaseTypes.GPntCode;
