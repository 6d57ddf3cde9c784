using System;

public interface ILogSink
{
	string GetSource();

	DateTime GetStartTime();

	void Log(LogLevel2 l, string m, object n, Exception o);
}
