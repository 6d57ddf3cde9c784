using System;
using Xunit;

namespace Zalsatra.Tests.Support
{
    /// <summary>
    /// The report list is one static list for the whole program: these run alone.
    /// </summary>
    [CollectionDefinition("Reports", DisableParallelization = true)]
    public class ReportCollection
    {
    }

    /// <summary>
    /// A report as the commands write it (PointRecorder: a title, lines, blank lines) and the
    /// report list the report manager shows (ItemRegistry: one report per owner, the newest
    /// written one first, removed by owner). The recorder's output is what the start registers.
    /// </summary>
    [Collection("Reports")]
    public class ReportTests
    {
        public ReportTests()
        {
            Zalsatra.Tests.Calc.ProgramStart.Register();
            ItemRegistry.GetItems().Clear();
        }

        private static PointRecorder Report(string title, int minute)
        {
            var recorder = new PointRecorder();
            recorder.SetCreatedAt(new DateTime(2026, 1, 1, 12, minute, 0));
            recorder.BeginRecord(title);
            return recorder;
        }

        [Fact]
        public void AReportKeepsItsLinesAndTheListShowsTheNewestReport()
        {
            string nl = Environment.NewLine;
            PointRecorder first = Report("Traverse", 1);
            first.WriteRaw("P1 100.000", ActionMode.None);
            first.FlushLastLine();
            first.FlushLastLine();
            first.WriteRaw("P2 200.000", ActionMode.NewParagraph);
            Assert.Equal("Traverse" + nl + "P1 100.000" + nl + nl + nl + "P2 200.000" + nl, first.GetText());

            PointRecorder second = Report("Levelling", 2);
            Assert.Equal(2, ItemRegistry.GetCount());
            Assert.Same(second, ItemRegistry.FindLatestValid());

            // A new title on the same recorder starts its text again and keeps one entry for it.
            first.BeginRecord("Traverse 2");
            Assert.Equal("Traverse 2" + nl, first.GetText());
            Assert.Equal(2, ItemRegistry.GetCount());

            ItemRegistry.RemoveByOwner(second);
            Assert.Same(first, ItemRegistry.FindLatestValid());
            Assert.Null(ItemRegistry.FindByOwner(second.GetStatus()));
        }

        [Fact]
        public void AReportWithNothingWrittenIsNotListedAsLatest()
        {
            var empty = new PointRecorder();
            empty.BeginRecord(null);
            Assert.Equal(1, ItemRegistry.GetCount());
            Assert.Null(ItemRegistry.FindLatestValid());
        }
    }
}
