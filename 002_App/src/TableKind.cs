/// <summary>
/// Chooses the code table (0) or the type table (1) for ICodeResolver.ResolveCode.
/// </summary>
public enum TableKind {
    CodeTable,
    TypeTable
}
