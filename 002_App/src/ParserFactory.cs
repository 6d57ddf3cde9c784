/// <summary>
/// Gives ValueFormatter its expression parser (AppHost.RegisterServices sets it): each formatter
/// gets its own FormulaEvaluator, which reads a typed expression as a number.
/// </summary>
public sealed class ParserFactory : IFilterProvider
{
    public IFilterable GetFilter()
    {
        return new FormulaEvaluator();
    }
}
