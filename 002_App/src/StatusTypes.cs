/// <summary>
/// Static holder for StatusKind, the slots that IStatusReporter calls post to.
/// </summary>
public static class StatusTypes {

    public enum StatusKind {
        SystemMessages,
        Generic,
        BackgroundProgress,
        ItemsCount,
        SelectedItemsCount
    };
}
