/// <summary>
/// Concrete task with no behaviour of its own beyond acf.
/// </summary>
public class SimpleTask : acf
{
	public SimpleTask()
	{}
}
