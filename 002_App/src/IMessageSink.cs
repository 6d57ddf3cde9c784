public interface IMessageSink
{
	void Write(string l);
}
