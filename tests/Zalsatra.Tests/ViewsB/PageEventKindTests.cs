using Xunit;

namespace Zalsatra.Tests.ViewsB
{
    // The messages PageBase hands to a page (HandOn, LoadPage, Dispatch) and the kinds the pages
    // test in their handlers: one event under the pages' names is one EventKind value, so the
    // message a page waits for is the one it gets. (HandOn and the pages themselves are WPF.)
    public class PageEventKindTests
    {
        [Fact]
        public void AClickOnAControlIsTheEventThePagesTestUnderTheirNames()
        {
            // A button, check box or tab page: HandOn sends a Click with the control's binding.
            BuildNode click = new BuildNode(EventKind.Click, Modifiers2.None);
            Assert.Equal(EventKind.ButtonClick, click.GetKey());      // SettingsDialog.2, ColumnFilterPage, TraverseTablePage
            Assert.Equal(EventKind.Clicked, click.GetKey());          // FilterPage, GridPage, PointDistanceWindow
            Assert.Equal(EventKind.ButtonClicked, click.GetKey());    // LineDistancePage
            Assert.Equal(EventKind.uiButtonClicked, click.GetKey());  // CoordinateDistanceWindow
            Assert.Equal(EventKind.File, click.GetKey());             // CoordinatesPage Key1-16
            Assert.Equal(EventKind.ControlChanged, click.GetKey());   // PointSettingsWindow
            Assert.Equal(EventKind.Changed, click.GetKey());          // PointIdDialog, PointAdjustmentView
            Assert.Equal(EventKind.ValueChanged, click.GetKey());     // ConnectedView (its tab pages), TriangleSolverPage
            Assert.Equal(EventKind.Pressed, click.GetKey());          // ObservationDataPage
            Assert.Equal(EventKind.uiElementPropChanged, click.GetKey()); // DataSourceViewer
            Assert.Equal(EventKind.MethodRibbon, click.GetKey());     // SelectionWindow
        }

        [Fact]
        public void AChosenListRowIsTheSelectionThePagesTestUnderTheirNames()
        {
            // A list (HandOn, PointListViewModel) sends SelectionChanged with the row's index, as
            // the program's RowSelectedArgs is.
            BuildNode row = new RowSelectedArgs();
            Assert.Equal(EventKind.RowSelected, row.GetKey());        // LineDistancePage, PointListWindow2, PhotoMergeDlg
            Assert.Equal(EventKind.RowChanged, row.GetKey());         // AngleLinkView
            Assert.Equal(EventKind.CellClicked, row.GetKey());        // OrthogonalOffsetPanel
            Assert.Equal(EventKind.Select, row.GetKey());             // Codec24
        }

        [Fact]
        public void TheLoadMessageIsTheOneThePrintAndSettingsPagesWaitFor()
        {
            BuildNode load = new BuildNode(EventKind.Load);
            Assert.Equal(EventKind.Commit, load.GetKey());            // ConnectedView fills its pages
            Assert.Equal(EventKind.SPropertiesChanged, load.GetKey()); // PrintSettingsDialog
            Assert.Equal(EventKind.Activate, load.GetKey());          // ElementEditorPage
            Assert.Equal(EventKind.Loaded, load.GetKey());            // PolarMeasurementDialog, PointEditor, InfoDialog
            Assert.Equal(EventKind.Init, load.GetKey());              // DataSourceEditor2, TransformEditorWindow
            Assert.Equal(EventKind.Initialized, load.GetKey());       // ObservationDataPage, PointEditDialog
            Assert.Equal(EventKind.Opened, load.GetKey());            // PointSearchDialog
        }

        [Fact]
        public void ANewSourceInAGroupIsTheMessageThePagesWaitForUnderTheirNames()
        {
            // PageBase.SetSource sends SourceChanged when a group's selector fills its slot.
            BuildNode changed = new BuildNode(EventKind.SourceChanged);
            Assert.Equal(EventKind.SourcesChanged, changed.GetKey());     // PointSettingsWindow
            Assert.Equal(EventKind.DataSourceChanged, changed.GetKey());  // ColumnFilterPage
        }

        [Fact]
        public void AnActivatedRowConfirmsTheRecordSelection()
        {
            // ActivatingListBox sends a double-clicked row; RecordSelectDialog (Expl1) tests it as
            // RowActivated and posts Ok, which Dispatch hands to ConfirmPage as a Confirm.
            BuildNode row = new BuildNode(EventKind.ChangedItemSelection);
            Assert.Equal(EventKind.RowActivated, row.GetKey());
            Assert.Equal(EventKind.DoubleClick, row.GetKey());
            BuildNode posted = EventKind.Ok;
            Assert.Equal(EventKind.Confirm, posted.GetKey());
        }

        [Fact]
        public void TheEventsAPageTellsApartStayApart()
        {
            // SetChecked sends CheckChanged, which the pages' click branches must not take for a
            // click (PointIdDialog unchecks the partner box inside its click branch); a list sends
            // SelectionChanged; ma_4120_0102_1.ElementSearch tests all three beside DoubleClick;
            // TransformEditorWindow tests SourceChanged beside SelectionChanged and Reload.
            EventKind[] kinds = { EventKind.Click, EventKind.CheckChanged, EventKind.SelectionChanged, EventKind.DoubleClick, EventKind.Refresh, EventKind.Load, EventKind.Confirm, EventKind.Cancel, EventKind.SourceChanged, EventKind.Reload };
            Assert.Equal(kinds.Length, new System.Collections.Generic.HashSet<EventKind>(kinds).Count);
        }
    }
}
