/// <summary>
/// Exposes a PointRecorder as state and a drag-drop mode that can be read and set.
/// </summary>
public interface IStateHost {
    PointRecorder GetState();
    DragDropHelper.ModeFlags GetMode();
    void SetMode(DragDropHelper.ModeFlags mode);
}
