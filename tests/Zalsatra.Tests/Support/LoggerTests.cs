using System;
using System.Collections.Generic;
using Xunit;

namespace Zalsatra.Tests.Support
{
    /// <summary>
    /// The log that every command writes and the failure report it submits: the text handed to
    /// the log sink, and the recent errors and user messages attached to a report.
    /// </summary>
    [CollectionDefinition("Logger", DisableParallelization = true)]
    public class LoggerCollection
    {
    }

    /// <summary>
    /// Logger is static: these run alone so that no other test writes to it meanwhile.
    /// </summary>
    [Collection("Logger")]
    public class LoggerTests
    {
        private sealed class Sink : ILogSink
        {
            public readonly List<string> Lines = new List<string>();
            public readonly List<LogLevel2> Levels = new List<LogLevel2>();
            public string GetSource() => "test";
            public DateTime GetStartTime() => DateTime.MinValue;
            public void Log(LogLevel2 l, string m, object n, Exception o)
            {
                Levels.Add(l);
                Lines.Add(m);
            }
        }

        private sealed class Reports : IRecordHandler
        {
            public ErrorReport Last;
            public void HandleRecord(ErrorReport report, DeviceSettings settings) => Last = report;
        }

        [Fact]
        public void WriteLogFormatsOnlyWhenAnArgumentIsGiven()
        {
            var sink = new Sink();
            Logger.SetLogWriter(sink);
            Logger.WriteLog(LogLevel2.Common, "point {0} saved", "12", null, null);
            Logger.WriteLog(LogLevel2.Common, "{kept}", null, null, null);
            Assert.Equal(new[] { "point 12 saved", "{kept}" }, sink.Lines);
            Logger.SetLogWriter(null);
            Logger.WriteLog(LogLevel2.Common, "no sink", null, null, null);
        }

        [Fact]
        public void ASilentLogSubmitsAReportWithTheRecentErrorsNewestFirst()
        {
            var sink = new Sink();
            var reports = new Reports();
            Logger.SetLogWriter(sink);
            ServiceLocator2.Provider = reports;
            for (int i = 0; i < 12; i++)
                Logger.AddError("e" + i, null);
            for (int i = 0; i < 55; i++)
                Logger.AddMessage("m" + i);

            Logger.Log("title", "detail", null, null, Logger.LogOptions.Silent);

            Assert.Equal("title", reports.Last.GetMessage());
            Assert.Equal("detail", reports.Last.GetDetail());
            Assert.Equal(LogLevel2.VeryHigh, reports.Last.GetCategory());
            Assert.Equal(10, reports.Last.GetWarnings().Count);
            Assert.Equal("e11", reports.Last.GetWarnings()[0].GetCategory());
            Assert.Equal("e2", reports.Last.GetWarnings()[9].GetCategory());
            Assert.Equal(50, reports.Last.GetNotes().Count);
            Assert.Equal("m54", reports.Last.GetNotes()[0].GetMessage());
            Assert.Equal(LogLevel2.VeryHigh, sink.Levels[^1]);
            Assert.StartsWith("title", sink.Lines[^1]);
            Assert.Contains("detail", sink.Lines[^1]);
        }

        [Fact]
        public void ALogLineReachesTheLogFileThroughTheReportLogger()
        {
            string file = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "zalsatra-log-" + Guid.NewGuid().ToString("N"), "app.log");
            try
            {
                Logger.SetLogWriter(new ReportLogger(new LogFileTarget(file)));
                Logger.WriteLog(LogLevel2.Common, "point {0} saved", "P1", null, null);
                Logger.WriteLog(LogLevel2.Common, "second", null, null, null);
                string[] lines = System.IO.File.ReadAllLines(file);
                Assert.Equal(2, lines.Length);
                Assert.EndsWith("point P1 saved", lines[0]);
                Assert.EndsWith("second", lines[1]);
            }
            finally
            {
                Logger.SetLogWriter(null);
                System.IO.Directory.Delete(System.IO.Path.GetDirectoryName(file), true);
            }
        }
    }
}
