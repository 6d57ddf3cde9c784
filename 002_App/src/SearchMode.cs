using System;

/// <summary>
/// How a licence processor applies looked-up values (IProcessor.Search): Silent reports no failure.
/// </summary>
[Flags]
public enum SearchMode
{
    None = 0,
    Silent = 1,
}
