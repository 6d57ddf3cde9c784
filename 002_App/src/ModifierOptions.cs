using System;

/// <summary>
/// Options of a walk over a source (DataObjectContext.getOptions): SaveNewStatus writes back the
/// objects whose status a handler changed.
/// </summary>
[Flags]
public enum ModifierOptions
{
    None = 0,
    SaveNewStatus = 1,
}
