/// <summary>
/// Whether the weights of a point's coordinates are used when it is stored or adjusted.
/// </summary>
public enum WeightMode
{
	Disabled,
	Enabled
}
