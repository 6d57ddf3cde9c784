using System;

/// <summary>
/// Data attributes that a dialog element carries (DialogHelper.DialogDataAttribute); None when
/// the element has none.
/// </summary>
[Flags]
public enum ResultFlags
{
    None = 0
}
