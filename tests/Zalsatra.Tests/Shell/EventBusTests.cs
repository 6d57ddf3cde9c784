using System;
using System.Collections.Generic;
using System.Threading;
using Xunit;

namespace Zalsatra.Tests.Shell
{
    /// <summary>
    /// The process-wide notification bus: who receives a raise, what it carries, how a
    /// subscription ends, and the debounced delivery. Each test removes its own subscriptions.
    /// </summary>
    [Collection("EventBus")]
    public class EventBusTests
    {
        [Fact]
        public void RaiseCarriesTheKindAndTheSender()
        {
            object tag = new object();
            object sender = new object();
            var received = new List<ChangeArgs>();
            EventBus.Subscribe(NotificationKind.ReportListChanged, tag, (s, e) => received.Add(e), 0);
            try
            {
                EventBus.Raise(NotificationKind.ReportListChanged, sender);
                EventBus.Raise(NotificationKind.ReportChanged, sender);

                ChangeArgs args = Assert.Single(received);
                Assert.Equal(NotificationKind.ReportListChanged, args.GetSource());
                Assert.Same(sender, args.GetValue());
            }
            finally
            {
                EventBus.Unsubscribe(tag);
            }
        }

        [Fact]
        public void AStateSubscriptionHearsItsSenderAndNullOnly()
        {
            object tag = new object();
            object mine = new object();
            object other = new object();
            var senders = new List<object>();
            EventBus.Subscribe(NotificationKind.ReportSettingsChanged, tag, mine, (s, e) => senders.Add(s), 0);
            try
            {
                EventBus.Raise(NotificationKind.ReportSettingsChanged, other);
                EventBus.Raise(NotificationKind.ReportSettingsChanged, mine);
                EventBus.Raise(NotificationKind.ReportSettingsChanged, null);

                Assert.Equal(new object[] { mine, null }, senders);
            }
            finally
            {
                EventBus.Unsubscribe(tag);
            }
        }

        [Fact]
        public void UnsubscribeEndsSubscriptionsByTagAndByState()
        {
            object tag = new object();
            object state = new object();
            int calls = 0;
            EventBus.Subscribe(NotificationKind.RuntimeInfoListChanged, tag, (s, e) => calls++, 0);
            EventBus.Subscribe(NotificationKind.RuntimeInfoListChanged, new object(), state, (s, e) => calls++, 0);

            EventBus.Unsubscribe(tag);
            EventBus.Raise(NotificationKind.RuntimeInfoListChanged, state);
            Assert.Equal(1, calls);

            EventBus.Unsubscribe(state);
            EventBus.Raise(NotificationKind.RuntimeInfoListChanged, state);
            Assert.Equal(1, calls);
        }

        [Fact]
        public void ADelayedSubscriptionGetsOneDeliveryWithTheLastArgs()
        {
            object tag = new object();
            var values = new List<object>();
            using var delivered = new ManualResetEventSlim();
            EventBus.Subscribe(NotificationKind.ExtensionModuleOpened, tag, (s, e) =>
            {
                lock (values) { values.Add(e.GetValue()); }
                delivered.Set();
            }, 200);
            try
            {
                EventBus.Raise(NotificationKind.ExtensionModuleOpened, "first");
                EventBus.Raise(NotificationKind.ExtensionModuleOpened, "second");
                EventBus.Raise(NotificationKind.ExtensionModuleOpened, "last");

                Assert.True(delivered.Wait(TimeSpan.FromSeconds(5)));
                Thread.Sleep(400);
                lock (values) { Assert.Equal(new object[] { "last" }, values); }
            }
            finally
            {
                EventBus.Unsubscribe(tag);
            }
        }
    }
}
