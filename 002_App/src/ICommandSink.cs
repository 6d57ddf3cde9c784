public interface ICommandSink {
    /// <summary>
    /// Receives one command at a time.
    /// </summary>
    void HandleCommand(CommandSet.Command command);
}
