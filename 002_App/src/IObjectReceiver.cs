public interface IObjectReceiver
{
	void Receive(ClearMode l);
}
