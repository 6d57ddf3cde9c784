public interface IRefreshable2
{
	void Refresh();
}
