/// <summary>
/// One query asking whether the implementing object holds changes.
/// </summary>
public interface IChangeTracker {
    bool HasChanges();
}
