/*
 * Runs a process-wide publish/subscribe hub with one channel per NotificationKind. Each channel is
 * created on the first subscription and kept in a static array indexed by the kind's value.
 * Subscribers register a handler with a tag and an optional state object. Raise delivers to those
 * whose state is null or equals the sender, either at once or, when a delay was given, through a
 * timer that restarts on every new raise. Unsubscribe removes by tag or state, Clear empties all
 * channels and stops pending timers, and VerifyNoSubscriptions reports whether anything is still
 * registered.
 */
using System;
using System.Collections.Generic;


internal static class EventBus
{
    /// <summary>
    /// Indexed by (int)kind, so every kind value used must be below 34; a slot stays null until a
    /// subscription creates its channel.
    /// </summary>
    private static EventChannel[] s_channels = new EventChannel[34];

    /// <summary>
    /// Existing notifiers are compared with the new tag, state and handler, and a match is logged,
    /// but the new notifier is added in any case. The delay is stored as the retry count and used
    /// later as the timer interval in milliseconds.
    /// </summary>
    public static void Subscribe(NotificationKind kind, object tag, object state, EventHandler<ChangeArgs> handler, int delay)
    {
        EventChannel channel = s_channels[(int)kind];
        if (channel != null)
        {
            foreach (DataChangeNotifier existing in channel.GetSubscribers())
            {
                if (existing.GetTag() == tag && existing.GetState() == state && existing.GetDataChanged() == handler)
                {
                    Logger.Log(CacheDecoder.LookupString(1405713359), kind, null, Logger.LogOptions.None);
                }
            }
        }
        if (s_channels[(int)kind] == null)
        {
            s_channels[(int)kind] = new EventChannel(kind);
        }
        List<DataChangeNotifier> subscribers = s_channels[(int)kind].GetSubscribers();
        DataChangeNotifier notifier = new DataChangeNotifier();
        notifier.SetTag(tag);
        notifier.SetState(state);
        notifier.SetDataChanged(new EventHandler<ChangeArgs>(handler.Invoke));
        notifier.SetRetryCount(delay);
        subscribers.Add(notifier);
    }

    /// <summary>
    /// Registers with no state, so the handler receives raises from every sender.
    /// </summary>
    public static void Subscribe(NotificationKind kind, object tag, EventHandler<ChangeArgs> handler, int delay)
    {
        Subscribe(kind, tag, null, handler, delay);
    }

    /// <summary>
    /// Removes every notifier, in all channels, whose tag or whose state is the same reference as
    /// target; each Find is repeated until it returns null.
    /// </summary>
    public static void Unsubscribe(object target)
    {
        foreach (EventChannel channel in s_channels)
        {
            if (channel != null)
            {
                DataChangeNotifier found;
                while ((found = channel.GetSubscribers().Find(n => n.GetTag() == target)) != null)
                {
                    channel.GetSubscribers().Remove(found);
                }
                while ((found = channel.GetSubscribers().Find(n => n.GetState() == target)) != null)
                {
                    channel.GetSubscribers().Remove(found);
                }
            }
        }
    }

    /// <summary>
    /// Count is read on every pass, so subscribers added during delivery are reached too. A
    /// notifier matches when its state is null, its state equals the sender, or the sender is null.
    /// </summary>
    public static void Raise(NotificationKind kind, ChangeArgs args, object sender)
    {
        EventChannel channel = s_channels[(int)kind];
        if (channel != null)
        {
            for (int i = 0; i < channel.GetSubscribers().Count; i++)
            {
                DataChangeNotifier notifier = channel.GetSubscribers()[i];
                if (notifier.GetState() == null || notifier.GetState() == sender || sender == null)
                {
                    // Delayed delivery: a pending timer is stopped and replaced, so a burst of
                    // raises yields one call, with the last sender and args, one delay after the
                    // last raise. For example, with delay 200, raises at 0 and 150 ms deliver once
                    // at about 350 ms.
                    if (notifier.GetRetryCount() > 0)
                    {
                        lock (notifier)
                        {
                        if (notifier.GetTimer() != null)
                        {
                            notifier.GetTimer().Enabled = false;
                            notifier.GetTimer().Dispose();
                            notifier.SetTimer(null);
                        }
                        System.Timers.Timer timer = new System.Timers.Timer();
                        notifier.SetTimer(timer);
                        timer.Interval = notifier.GetRetryCount();
                        timer.Elapsed += (object timerSender, System.Timers.ElapsedEventArgs e) =>
                        {
                            lock (notifier)
                            {
                                // A timer that was replaced or cleared before its Elapsed handler
                                // ran finds another timer stored and returns without delivering.
                                if (notifier.GetTimer() != timer)
                                {
                                    return;
                                }
                                timer.Enabled = false;
                                timer.Dispose();
                                notifier.SetTimer(null);
                            }
                            // Delivery runs outside the lock, on the timer's thread rather than
                            // the raising thread.
                            notifier.RaiseDataChanged(sender, args);
                        };
                        timer.Enabled = true;
                        }
                    }
                    else
                    {
                        // A delay of zero or less delivers synchronously on the raising thread.
                        notifier.RaiseDataChanged(sender, args);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Builds args whose source is kind and whose value is the sender, then delivers them with the
    /// same sender.
    /// </summary>
    public static void Raise(NotificationKind kind, object sender)
    {
        ChangeArgs args = new ChangeArgs();
        args.SetSource(kind);
        args.SetValue(sender);
        Raise(kind, args, sender);
    }

    /// <summary>
    /// Drops every subscription of every channel at shutdown; pending debounce timers are stopped
    /// so that no delivery comes after it.
    /// </summary>
    public static void Clear()
    {
        foreach (EventChannel channel in s_channels)
        {
            if (channel != null)
            {
                foreach (DataChangeNotifier notifier in channel.GetSubscribers())
                {
                    if (notifier.GetTimer() != null)
                    {
                        notifier.GetTimer().Enabled = false;
                        notifier.GetTimer().Dispose();
                        notifier.SetTimer(null);
                    }
                }
                // The channel objects stay in the array, now with empty subscriber lists.
                channel.GetSubscribers().Clear();
            }
        }
    }

    /// <summary>
    /// Counts non-null state and non-null tag separately, so one notifier with both counts twice.
    /// Logs the kind and owner of the last one counted. Returns true only when nothing was counted,
    /// as after Clear.
    /// </summary>
    public static bool VerifyNoSubscriptions()
    {
        int count = 0;
        object lastOwner = null;
        NotificationKind lastKind = NotificationKind.Count;
        foreach (EventChannel channel in s_channels)
        {
            if (channel != null)
            {
                foreach (DataChangeNotifier notifier in channel.GetSubscribers())
                {
                    if (notifier.GetState() != null)
                    {
                        count++;
                        lastOwner = notifier.GetState();
                        lastKind = channel.GetKind();
                    }
                    if (notifier.GetTag() != null)
                    {
                        count++;
                        lastOwner = notifier.GetTag();
                        lastKind = channel.GetKind();
                    }
                }
            }
        }
        if (count > 0)
        {
            Logger.Log(string.Format(CacheDecoder.LookupString(1405713186), lastKind), string.Empty, lastOwner, null, Logger.LogOptions.Silent);
        }
        return count == 0;
    }
}
