/// <summary>
/// Looks up a code in the code table or the type table, chosen by TableKind, and checks a point
/// code for validity.
/// </summary>
public interface ICodeResolver {
    string ResolveCode(TableKind table, string code);
    bool IsValidCode(Zalsatra.Core.BaseTypes.GPntCode code);
}
