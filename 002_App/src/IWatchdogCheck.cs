using static Zalsatra.Core.Daemons.Watchdog;

public interface IWatchdogCheck
{
	CheckStatus GetStatus();

	void SetStatus(CheckStatus l);

	bool IsEnabled();
}
