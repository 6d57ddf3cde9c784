public interface IStatusSource
{
	DocumentHandle GetStatus();

	string GetStatusText();
}
