using System;

/// <summary>
/// Buttons and handling of a message. The button bits combine: Ok with Cancel gives OK/Cancel,
/// Yes with No gives Yes/No, and with Cancel Yes/No/Cancel (MessageDialogs.ShowMessage).
/// </summary>
[Flags]
public enum MessageOptions
{
    None = 0,
    Ok = 1,
    Cancel = 2,
    Yes = 4,
    No = 8,
    YesNo = Yes | No,
    YesNoCancel = Yes | No | Cancel,
    Information = 16,
    Exclamation = 32,
    Error = 64,
    Confirm = 128,
    Logged = 256,
    Persistent = 512,
    Prefixed = 1024,
    ShowDialog = 2048,
    YesNoWarning = YesNo | Exclamation,
    YesNoDefaultNo = YesNo | 4096,
}
