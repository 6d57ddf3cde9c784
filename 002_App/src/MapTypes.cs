using Zalsatra.Core.BaseTypes;

/// <summary>
/// Callback that handles one data object within a given context and returns a result.
/// </summary>
public delegate DataObjectResult DataObjectHandler(Zalsatra.Core.BaseTypes.GDataObject l, DataObjectContext m);

/// <summary>
/// Supplies three default formatters, one from each getter.
/// </summary>
public interface IDefaultsProvider
{
    ValueFormatter GetDefaultA();
    ValueFormatter GetDefaultB();
    ValueFormatter GetDefaultC();
}
