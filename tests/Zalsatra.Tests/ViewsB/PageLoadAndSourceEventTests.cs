using Xunit;

namespace Zalsatra.Tests.ViewsB
{
    // The load message (PageBase.LoadPage) and the message of a source group's new source
    // (PageBase.SetSource) under the names the pages test. (PageBase itself is WPF.)
    public class PageLoadAndSourceEventTests
    {
        [Fact]
        public void TheLoadMessageIsTheOneThePagesWaitForUnderTheirNames()
        {
            BuildNode load = new BuildNode(EventKind.Load);
            Assert.Equal(EventKind.Loaded, load.GetKey());       // PolarMeasurementDialog.RefreshFields, PointEditor, InfoDialog
            Assert.Equal(EventKind.Init, load.GetKey());         // DataSourceEditor2, TransformEditorWindow
            Assert.Equal(EventKind.Initialized, load.GetKey());  // ObservationDataPage, PointEditDialog
        }

        [Fact]
        public void ANewSourceInAGroupIsTheMessageThePagesWaitForUnderTheirNames()
        {
            BuildNode changed = new BuildNode(EventKind.SourceChanged);
            Assert.Equal(EventKind.SourcesChanged, changed.GetKey());     // PointSettingsWindow
            Assert.Equal(EventKind.DataSourceChanged, changed.GetKey());  // ColumnFilterPage
        }

        [Fact]
        public void ASourceChangeStaysApartFromTheOtherMessages()
        {
            // TransformEditorWindow tests SourceChanged beside SelectionChanged and Reload; the
            // load message is not a source change.
            EventKind[] kinds = { EventKind.SourceChanged, EventKind.SelectionChanged, EventKind.Load, EventKind.Click, EventKind.Reload, EventKind.Refresh };
            Assert.Equal(kinds.Length, new System.Collections.Generic.HashSet<EventKind>(kinds).Count);
        }
    }
}
