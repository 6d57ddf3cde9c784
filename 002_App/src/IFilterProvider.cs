/// <summary>
/// Hands out the filter whose IsMatch and Evaluate callers apply to text.
/// </summary>
public interface IFilterProvider {
    IFilterable GetFilter();
}
