/// <summary>
/// Kind of a message shown by the session's message display: it picks the caption and the icon
/// (MessageDialogs.ShowMessage) and is written with the message to the log.
/// </summary>
public enum LogLevel3
{
    Default = 0,
    Normal,
    Info,
    Information,
    Notice,
    Question,
    WarningQuestion,
    Warning,
    InputMistake,
    Error,
    Exception,
    Critical,
    ApplyToDataSource,
    ToleranceCheck,
    not_saved_data,
}
