/// <summary>
/// Hands out an untyped value provider, whose value callers read as object without knowing its
/// type.
/// </summary>
internal interface IBoxedProvider {
    IUntypedValueProvider GetProvider();
}
