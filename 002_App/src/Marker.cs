/// <summary>
/// Has no members or state of its own; any use comes from its type identity alone.
/// </summary>
public class Marker
{
	public Marker()
	{
	}
}
