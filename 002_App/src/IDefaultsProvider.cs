/// <summary>
/// Supplies three default formatters, one from each getter.
/// </summary>
public interface IDefaultsProvider
{
    ValueFormatter GetDefaultA();
    ValueFormatter GetDefaultB();
    ValueFormatter GetDefaultC();
}
