/// <summary>
/// Group a point object of a drawing belongs to; Any matches every group when objects are
/// counted or picked.
/// </summary>
public enum PointGroup
{
	Any
}
