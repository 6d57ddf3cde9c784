/// <summary>
/// Three kinds of change with implicit values 0 to 2; None is the enum's default value.
/// </summary>
public enum ChangeKind {
    None,
    SelectionChanged,
    ContentsChanged
}
