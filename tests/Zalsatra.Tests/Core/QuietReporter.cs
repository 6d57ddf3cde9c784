using System;
using System.Collections.Generic;

namespace Zalsatra.Tests.Core
{
    /// <summary>
    /// The program's start gives Logger a reporter that shows the messages (AppHost: the session).
    /// In the tests no window can be shown: this one keeps the messages and answers OK.
    /// </summary>
    internal sealed class QuietReporter : IResolverFactory
    {
        public static readonly QuietReporter Instance = new QuietReporter();

        public readonly List<string> Messages = new List<string>();

        public static void Install()
        {
            Logger.SetErrorReporter(Instance);
        }

        public DialogResult CreateResolver(LogLevel3 level, string name, LabeledValue value)
        {
            lock (Messages) { Messages.Add(name); }
            return DialogResult.OK;
        }

        public DialogResult ShowMessage(LogLevel3 level, string message, string argument, Exception exception, MessageOptions options)
        {
            lock (Messages) { Messages.Add(message); }
            return DialogResult.OK;
        }
    }
}
