using Zalsatra.Core.BaseTypes;

/// <summary>
/// Keeps the point last stored into a coordinate source ready to be dragged, where the user's
/// coordinate settings ask for it (CoordinateSettings.AutoDragPoints): in Track mode the point
/// becomes the single-point payload of the next drag, as a list row dragged out of a data source
/// view carries it.
/// </summary>
public static class PointDragTracker
{
	private static GPoint trackedPoint;

	/// <summary>The point last registered in Track mode, or null.</summary>
	public static GPoint GetTrackedPoint()
	{
		return trackedPoint;
	}

	public static void Register(GPoint point, DragDropHelper.ModeFlags mode)
	{
		if (point == null || (mode & DragDropHelper.ModeFlags.Track) == 0)
		{
			return;
		}
		trackedPoint = point;
		DragDropHelper.SetData("Coords-SinglePoint", point);
	}
}
