public interface IFilterHost {
    /// <summary>
    /// Renews what the mode names (Items: the path items).
    /// </summary>
    void UpdateView(Zalsatra.Core.Data.DataSource.GDataSource.RefreshMode mode);
    void RemoveFilterChangedHandler(Zalsatra.Core.Data.DataSource.GDataSource.RefreshMode mode);
    void SetFilter(string filter, bool enabled);
    /// <summary>
    /// Takes up the settings again (Full: after the settings file changed).
    /// </summary>
    void Reload(Zalsatra.Core.Data.DataSource.GDataSource.RefreshMode mode);
}
