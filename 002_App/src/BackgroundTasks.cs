/*
 * Runs cancellable tasks on the thread pool. Each task's Start is queued with that task's own
 * cancellation token as the work-item state, and the task is kept in a static list so that
 * CancelAll can call Cancel2 on every task started so far.
 */
using System.Collections.Generic;
using System.Threading;

#pragma warning disable CS1591
public static class BackgroundTasks
{
    private static List<CancellableTask> myTasks = new List<CancellableTask>();

    public static void Start(CancellableTask task)
    {
        ThreadPool.QueueUserWorkItem(new WaitCallback(task.Start), task.GetCancelSource().Token);
        myTasks.Add(task);
    }

    public static void CancelAll()
    {
        foreach (CancellableTask task in myTasks)
        {
            task.Cancel2();
        }
    }
} // of class 'BackgroundTasks'
