using System.Threading;
using Xunit;

namespace Zalsatra.Tests.Shell
{
    /// <summary>
    /// The background jobs that AppHost.ShutdownApplication cancels first: a started task runs its
    /// cycle on the thread pool until BackgroundTasks.CancelAll stops it.
    /// </summary>
    public class BackgroundTasksTests
    {
        private sealed class CountingTask : CancellableTask
        {
            public int cycles;
            public readonly ManualResetEventSlim ran = new ManualResetEventSlim();

            public override string GetName() => "counting";

            public override int GetPollingInterval() => 10;

            public override void RunCycle()
            {
                Interlocked.Increment(ref cycles);
                ran.Set();
            }
        }

        [Fact]
        public void CancelAllStopsAStartedTask()
        {
            var task = new CountingTask();
            BackgroundTasks.Start(task);
            Assert.True(task.ran.Wait(5000));

            BackgroundTasks.CancelAll();
            Thread.Sleep(200);
            int stopped = Volatile.Read(ref task.cycles);
            Thread.Sleep(200);

            Assert.True(task.IsCancelled());
            Assert.Equal(stopped, Volatile.Read(ref task.cycles));
        }
    }
}
