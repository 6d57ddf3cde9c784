public interface IFilterHost {
    /// <summary>
    /// Handlers are registered by refresh mode rather than by delegate.
    /// </summary>
    void AddFilterChangedHandler(Zalsatra.Core.Data.DataSource.GDataSource.RefreshMode mode);
    void RemoveFilterChangedHandler(Zalsatra.Core.Data.DataSource.GDataSource.RefreshMode mode);
    void SetFilter(string filter, bool enabled);
}
