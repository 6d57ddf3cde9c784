/// <summary>
/// Single Restart call; typed value providers inherit it through IValueProvider.
/// </summary>
internal interface IRestartable {
    void Restart();
}
