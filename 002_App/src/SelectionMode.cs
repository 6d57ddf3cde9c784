/// <summary>
/// What an object browser selection request selects by: a match state, a selection state or an attribute.
/// </summary>
public enum SelectionMode
{
    Custom = 0,
    MatchFound,
    MatchMissing,
    MatchSelected,
    SelectionSelected,
    SelectionNotSelected,
    SelectionToggled,
    AttrDeactivated,
    AttrHighlighted,
    AttrLocked,
    AttrOrientation,
    AttrStation,
    AttrSuffix,
    AttrAux
}
