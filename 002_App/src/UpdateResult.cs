/// <summary>
/// Outcome of AppBootstrap's update check at start: None lets the start go on; Started (the updater
/// took over) and Failed end this instance.
/// </summary>
internal enum UpdateResult
{
    None,
    Started,
    Failed,
}
