using System.Collections.Generic;
using Xunit;

namespace Zalsatra.Tests.ViewsB
{
    // The messages PageBase hands to a page (HandOn, LoadPage, Dispatch, SetSource) and the kinds
    // the pages test in their handlers: one event under the pages' names is one EventKind value, so
    // the message a page waits for is the one it gets. (HandOn and the pages themselves are WPF.)
    public class PageEventKindTests
    {
        [Fact]
        public void APageGetsTheMessageItWaitsForUnderItsOwnNameAndTellsTheOthersApart()
        {
            var names = new Dictionary<EventKind, EventKind[]>
            {
                // A button, check box or tab page: HandOn sends a Click with the control's binding.
                [EventKind.Click] = new[] { EventKind.ButtonClick, EventKind.Clicked, EventKind.ButtonClicked, EventKind.uiButtonClicked, EventKind.File, EventKind.ControlChanged, EventKind.Changed, EventKind.ValueChanged, EventKind.Pressed, EventKind.uiElementPropChanged, EventKind.MethodRibbon, EventKind.All, EventKind.Apply },
                // A list (HandOn, PointListViewModel, RowSelectedArgs) sends SelectionChanged.
                [EventKind.SelectionChanged] = new[] { EventKind.RowSelected, EventKind.RowChanged, EventKind.CellClicked, EventKind.Select, EventKind.Input },
                // The load message is also the default value that ParcelDataPage tests for.
                [EventKind.Load] = new[] { EventKind.Commit, EventKind.SPropertiesChanged, EventKind.Activate, EventKind.Loaded, EventKind.Init, EventKind.Initialized, EventKind.Opened, EventKind.DataChanged, EventKind.ContentChanged, EventKind.Initialize, default(EventKind) },
                [EventKind.SourceChanged] = new[] { EventKind.SourcesChanged, EventKind.DataSourceChanged },
                // ActivatingListBox sends a double-clicked row; RecordSelectDialog posts Ok, which Dispatch hands to ConfirmPage.
                [EventKind.DoubleClick] = new[] { EventKind.RowActivated, EventKind.ChangedItemSelection },
                [EventKind.Confirm] = new[] { EventKind.Ok },
            };
            foreach (KeyValuePair<EventKind, EventKind[]> sent in names)
                foreach (EventKind name in sent.Value)
                    Assert.Equal(sent.Key, new BuildNode(name).GetKey());
            // OK and Process confirm with the modifier Confirm, which Codec28 tests as Alt and the
            // orthogonal measuring task as Enter.
            Assert.Equal(new[] { Modifiers2.Confirm, Modifiers2.Confirm }, new[] { Modifiers2.Alt, Modifiers2.Enter });

            // PointIdDialog's click branch must not take SetChecked's CheckChanged; ElementSearch and
            // TransformEditorWindow test these beside each other.
            EventKind[] apart = { EventKind.Click, EventKind.CheckChanged, EventKind.SelectionChanged, EventKind.DoubleClick, EventKind.Refresh, EventKind.Load, EventKind.Confirm, EventKind.Cancel, EventKind.SourceChanged, EventKind.Reload };
            Assert.Equal(apart.Length, new HashSet<EventKind>(apart).Count);
        }
    }
}
