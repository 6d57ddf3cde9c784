using System;

/// <summary>
/// How ProcessLauncher starts a process.
/// </summary>
[Flags]
public enum LaunchFlags
{
    None = 0,
    Hidden = 1,
    Elevated = 2,
    WaitForExit = 4,
    KeepOpen = 8
}
