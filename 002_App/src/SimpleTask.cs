/// <summary>
/// Concrete task with no behaviour of its own beyond ListModel.
/// </summary>
public class SimpleTask : ListModel
{
	public SimpleTask()
	{}
}
