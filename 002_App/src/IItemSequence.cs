/// <summary>
/// Exposes its items through IValueProvider rather than IEnumerator.
/// </summary>
internal interface IItemSequence<T0> : IBoxedProvider
{
	IValueProvider<T0> GetEnumerator();
}
