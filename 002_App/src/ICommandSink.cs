/// <summary>
/// Receives one display-state flag at a time as a command to handle.
/// </summary>
public interface ICommandSink {
    void HandleCommand(DisplayState.DisplayStateFlag command);
}
