/// <summary>
/// Base of the export formats that convert the whole data source at once (in CanValidate, as
/// DataSourceRegistry does into a data store) instead of writing it point by point: there is
/// nothing to prepare and no line to write for a single point.
/// </summary>
internal abstract class PointValidatorBase : TextFormatBase
{
	public override bool IsValid(ViewContext context)
	{
		return true;
	}

	public override bool TryValidate(ViewContext context, IPointData data, out string line)
	{
		line = null;
		return true;
	}
}
