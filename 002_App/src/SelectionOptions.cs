using System;

/// <summary>
/// How a selection request combines with the current selection and which items it matches.
/// </summary>
[Flags]
public enum SelectionOptions
{
    None = 0,
    NewSelection = 1,
    Replace = NewSelection,
    AddToSelection = 2,
    Add = AddToSelection,
    ClearSelection = 4,
    Invert = 8,
    MatchAll = 16,
    ExcludeNonMatching = MatchAll,
    MatchAny = 32,
    IncludeMatching = MatchAny
}
