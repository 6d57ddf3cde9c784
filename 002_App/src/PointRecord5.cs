using Zalsatra.Core.BaseTypes;

public class PointRecord5 : NodeViewModel
{
    private GPoint point = new GPoint(GDataObject.CreationOptions.None);

    public PointRecord5()
    {
    }

    public GPoint Point()
    {
        return this.point;
    }

    public void SetPoint(GPoint value)
    {
        this.point = value;
    }

    /// <summary>
    /// Both id columns return the same short point id. Unhandled columns fall through to the base
    /// class.
    /// </summary>
    public override object ReadValue(ColumnKind column)
    {
        switch (column)
        {
            case ColumnKind.PntId:
                return this.Point().PntId();
            case ColumnKind.CompletePntId:
                return this.Point().PntId();
            case ColumnKind.Coord_X:
                return this.Point().GetCoordinateA();
            case ColumnKind.Coord_Y:
                return this.Point().GetCoordinateB();
            case ColumnKind.Coord_Z:
                return this.Point().GetCoordinateC();
            default:
                return base.ReadValue(column);
        }
    }
}
