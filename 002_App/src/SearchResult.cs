/// <summary>
/// Outcome of a lookup on the licence key (DeviceController, ElementHandler): a cell or module was
/// found (Success, written Ok by some callers) or not.
/// </summary>
public enum SearchResult
{
    Success = 0,
    Ok = Success,
    Failed,
}
