/// <summary>
/// Returns the held item, typed as T.
/// </summary>
internal interface IValueHolder<T> {
    T GetTypedItem();
}
