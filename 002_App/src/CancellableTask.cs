/*
 * Runs a polling worker: Start takes a CancellationToken passed as an object, logs the task name,
 * then Run calls OnStart once and repeats RunCycle with a GetPollingInterval-millisecond sleep
 * until that token is cancelled. Cancel2 cancels the source from GetCancelSource, so it stops the
 * loop only if Start was given that source's token.
 */
using System;
using System.Threading;

///
public abstract class CancellableTask
{
	private CancellationTokenSource cancelSource;

	private CancellationToken cancelToken;

	public abstract string GetName();

	public abstract int GetPollingInterval();

	public bool IsCancelled()
	{
		return cancelToken.IsCancellationRequested;
	}

	public CancellationTokenSource GetCancelSource()
	{
		if (cancelSource == null)
			cancelSource = new CancellationTokenSource();
		return cancelSource;
	}

	public virtual void OnStart()
    {
	}

	[STAThread]
	public void Cancel2()
	{
		GetCancelSource().Cancel();
	}

	[STAThread]
	public void Run()
	{
		OnStart();
		/// Polling
		while (!IsCancelled())
		{
			RunCycle();
			Thread.Sleep(GetPollingInterval());
		}
	}

	///
	[STAThread]
	public abstract void RunCycle();

	[STAThread]
	public void Start(object pParameter)
	{
		// The parameter must be a boxed CancellationToken; anything else fails the unboxing cast
		// before the name is logged.
		cancelToken = (CancellationToken)pParameter;
		Logger.WriteLog(string.Format(CacheDecoder.LookupString(1405691403), GetName()), null);
		Run();
	}
}
