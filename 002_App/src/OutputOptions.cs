using System;

/// <summary>
/// Parts of the adjustment output the project asks for (AdjustmentSettings.outputOptions).
/// </summary>
[Flags]
public enum OutputOptions
{
    None = 0,
}
