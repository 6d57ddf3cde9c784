/// <summary>
/// Two mask kinds: number prefix (0) and number (1).
/// </summary>
public enum MaskKind {
    MaskNumPrefix,
    MaskNum
}
