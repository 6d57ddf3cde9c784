/*
 * A point record that also holds an owner transform, an origin point and two slots each of start
 * and end point lists, and it exposes the origin's ID as a column.
 */
using System.Collections.Generic;
using Zalsatra.Core.BaseTypes;

public sealed class PointCollection2 : PointRecord5
{
    internal CalibrationTransform Owner;
    internal GPoint Origin = new GPoint(default(GDataObject.CreationOptions));
    internal List<GPoint>[] StartPoints = new List<GPoint>[2];
    internal List<GPoint>[] EndPoints = new List<GPoint>[2];

    public PointCollection2()
    {
        // Fills both slots of each array so no list is null after construction.
        for (int i = 0; i < 2; i++)
        {
            StartPoints[i] = new List<GPoint>();
            EndPoints[i] = new List<GPoint>();
        }
    }

    public override object ReadValue(ColumnKind acSymbol) {
        switch (acSymbol) {
            case ColumnKind.PntId:
                return Point().PntId();
            case ColumnKind.PntId2:
                // PntId2 reads the Origin's ID; all other columns fall through to the base record.
                return Origin.PntId();
        }
        return base.ReadValue(acSymbol);
    }
}
