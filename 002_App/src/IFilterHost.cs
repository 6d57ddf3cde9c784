public interface IFilterHost {
    /// <summary>
    /// Handlers are registered by refresh mode rather than by delegate.
    /// </summary>
    void AddFilterChangedHandler(Refresh.RefreshMode mode);
    void RemoveFilterChangedHandler(Refresh.RefreshMode mode);
    void SetFilter(string filter, bool enabled);
}
