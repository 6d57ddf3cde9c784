using System;
using System.Collections.Generic;
using System.IO;
using Xunit;
using Zalsatra.Core.Io;

namespace Zalsatra.Tests.Data
{
    /// <summary>
    /// The text sources that the report and text views show (TextEditorDataSource): the report
    /// source (CursorSource, what Open report stores into) keeps the reports one after the other,
    /// the text engine (TextContentHandler) reads a file into a text source, and each time the
    /// source tells its views (DataSourceContentsChanged with the source as sender, as
    /// DataSourceView subscribes), on which a view's editor shows the source's text again; Reset
    /// (Ctrl+F on a report view) drops the text. The editor itself is the AvalonEdit stand-in, a WPF
    /// control, which cannot load here: its editing is not reached.
    /// </summary>
    [Collection("Reports")]
    public class TextSourceTests
    {
        public TextSourceTests()
        {
            Zalsatra.Tests.Calc.ProgramStart.Register();
        }

        /// <summary>The texts a view of the source is told to show, in turn.</summary>
        private static List<string> Watch(TextEditorDataSource source, object view)
        {
            var shown = new List<string>();
            EventBus.Subscribe(NotificationKind.DataSourceContentsChanged, view, source, (sender, e) => shown.Add(source.GetCachedText()), 0);
            return shown;
        }

        private static PointRecorder Report(string title)
        {
            var recorder = new PointRecorder();
            recorder.BeginRecord(title);
            return recorder;
        }

        [Fact]
        public void TheReportSourceShowsTheReportsInTurnAndResetDropsThem()
        {
            string nl = Environment.NewLine;
            var source = new CursorSource();
            object view = new object();
            List<string> shown = Watch(source, view);
            try
            {
                source.Store(Report("Traverse"), ChangeArgs2.Default);
                // Nothing is stored, and no view told, without a report.
                source.Store(null, ChangeArgs2.Default);
                source.Store(Report("Levelling"), ChangeArgs2.Default);
                Assert.Equal(new List<string> { "Traverse" + nl, "Traverse" + nl + nl + "Levelling" + nl }, shown);

                source.Reset();
                Assert.Null(source.GetCachedText());
                source.Store(Report("Area"), ChangeArgs2.Default);
                Assert.Equal("Area" + nl, shown[2]);
            }
            finally
            {
                EventBus.Unsubscribe(view);
                ItemRegistry.GetItems().Clear();
            }
        }

        [Fact]
        public void AFileIsReadIntoTheTextSourceAndAVerifyReadsNothing()
        {
            string file = Path.Combine(Path.GetTempPath(), "zal-text-" + Path.GetRandomFileName());
            File.WriteAllText(file, "P1 100.000\nP2 200.000\n");
            var source = new TextDataSource();
            object view = new object();
            List<string> shown = Watch(source, view);
            var engine = new TextContentHandler();
            try
            {
                FileHandle handle = new FileHandle(new GPathName(file));
                Assert.True(engine.TryImport(source, null, null, handle, Conversion.ImportMode.Verify));
                Assert.Empty(shown);
                Assert.True(engine.TryImport(source, new DocumentState(), null, handle, Conversion.ImportMode.Default));
                Assert.Equal(new List<string> { "P1 100.000\nP2 200.000\n" }, shown);
            }
            finally
            {
                EventBus.Unsubscribe(view);
                File.Delete(file);
            }
        }
    }
}
