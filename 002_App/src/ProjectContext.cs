/// <summary>
/// Holds levelling settings and a point model built from one SyncService, synchronizes that service
/// with no document context when it is non-null, and keeps a ready flag changed through SetReady.
/// </summary>
public sealed class ProjectContext
{
	public LevellingSettings Catalog;
	public PointModel Options;
	private bool ready;

	internal ProjectContext(SyncService service) : base()
	{
		Catalog = new LevellingSettings(service);
		Options = new PointModel(service);
		if ((service != null))
		{
			ApplyOptions(service, null);
		}
	}

	public bool IsReady()
	{
		return ready;
	}

	public void SetReady(bool value)
	{
		ready = value;
	}

	public bool ApplyOptions(SyncService service, DocumentContext context)
	{
		service.Synchronize(context);
		return true;
	}
}
