/// <summary>
/// Data object holding a formula evaluator
/// </summary>
internal class RecordHolder : DataObjectContext
{
    private FormulaEvaluator _payload;

    internal FormulaEvaluator GetPayload()
    {
        return _payload;
    }

    internal void SetPayload( FormulaEvaluator payload )
    {
        _payload = payload;
    }
}
