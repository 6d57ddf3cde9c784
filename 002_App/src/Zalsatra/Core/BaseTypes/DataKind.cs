namespace Zalsatra.Core.BaseTypes
{
    /// <summary>
    /// Kind of a point id: none, numeric (prefix and numeral) or text.
    /// </summary>
    public enum DataKind
    {
        None = 0,
        Numeric,
        Text
    }
}
