/*
 * Holds one process-wide concurrent queue of FilterDelegates that any thread may add to;
 * StartProcessing runs ProcessQueue as a separate task.
 */
using System.Collections.Concurrent;
using System.Threading.Tasks;

public static class MessageBus
{
	private static ConcurrentQueue<FilterDelegates> queue = new ConcurrentQueue<FilterDelegates>();

	public static void Enqueue(FilterDelegates l)
	{
		queue.Enqueue(l);
	}

	public static void StartProcessing()
	{
		Task.Factory.StartNew(ProcessQueue);
	}

	private static void ProcessQueue()
	{
	}
}
