/*
 * Edits an element's section, item, sub-item, code and note values, each with a toggle that
 * enables its field. OnInitialized puts a source in slot 0, checks the code toggle, fills in a
 * default code and raises Refresh. HandleMessage handles three events: Refresh enables fields from
 * their toggles, Activate focuses the field whose toggle raised the event, and Validate flags a
 * missing note. SaveToModel copies the checked values into a MeasurementCorrector, and OnApply
 * commits that corrector, so a save must come before apply. Every step reads the same slot-0
 * source from GetSources().
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Media.Effects;
using Zalsatra.Core.Data.DataSource;
using Zalsatra.Core;
using Zalsatra.Core.BaseTypes;
namespace App.Views
{
    public sealed partial class ElementEditorPage
    {
        /// <summary>
        /// Inclusive upper bound for the Refresh loop, which casts each ControlKind to int and
        /// steps from Control2 up to this value while setting the enabled state of item and
        /// sub-item controls.
        /// </summary>
        private const int LastControlKind = 91;
        /// <summary>
        /// Title text, returned unchanged by GetTitle; PNT2_TEXT below is the default help text.
        /// </summary>
        private readonly string PNT1_TEXT = CacheDecoder.LookupString(1405754049);
        private readonly string PNT2_TEXT = CacheDecoder.LookupString(1405753891);
        /// <summary>
        /// Pairs each edit field with its toggle. Refresh enables each field from its toggle's
        /// checked state. Activate takes the first entry whose toggle key matches the event source,
        /// so when keys repeat, order decides which field gets focus.
        /// </summary>
        private ControlBinding2[] Mainpoints = new ControlBinding2[]
        {
            new ControlBinding2(ControlKind.Control1, ElementIds.SectionEditField),
            new ControlBinding2(ControlKind.Control1, ElementIds.ItemEditField),
            new ControlBinding2(ControlKind.Control1, ElementIds.SubItemEditField),
            new ControlBinding2(ControlKind.Control1, ElementIds.CodeField),
            new ControlBinding2(ControlKind.Control1, ElementIds.NoteField)
        };
        public ElementEditorPage()
        {
            this.InitializeComponent();
            // Binds the page to RootNode, the same group GetCommandTable uses as the root of its
            // binding set.
            this.BindSource(ElementIds.RootNode, GDataSource.DataContentsTypes.Orthogonal, ExportSourceInfo.BindingMode.None);
        }
        public override string GetTitle()
        {
            return (PNT1_TEXT);
        }
        public override string DefaultFormHelpText()
        {
            return (PNT2_TEXT);
        }
        public override bool OnInitialized(int mode)
        {
            AppHelpers.SetLayerPriorityForViews(this, AppHelpers.LayerPriority.High);
            // Source slot 0 is the only one used. Validate, save, UpdateVisibility and RefreshView
            // all read GetSources()[0].
            SetSource(0, AppHelpers.CreateSourceFromKey(CacheDecoder.LookupString(1405733675)));
            // Checks the code toggle without raising a change; CodeField is only enabled when the
            // Refresh raised two lines below runs.
            SetCheckedNoNotify(new ControlBinding(ElementIds.CodeNode, ControlKind.Control1), true);
            // Default code text, which SaveToModel reads from CodeField while the code toggle
            // stays checked.
            SetFieldValue(ElementIds.CodeField, CacheDecoder.LookupString(1405752319));
            RaiseEvent((BuildNode)EventKind.Refresh);
            return true;
        }

        public override void RefreshView()
        {
            // Removes the slot-0 source. OnElementChanged attaches it again, and until then
            // UpdateVisibility keeps OK and the toolbar button disabled.
            AppHelpers.RemoveSource(GetSources()[0]);
        }
        static BindingSet ThreeDHanxCompRunTimes = null;
        /// <summary>
        /// Builds the binding set on the first call and stores it in a static field, so later calls
        /// from any instance of this page return that same set.
        /// </summary>
        public override BindingSet GetCommandTable()
        {
            if (ThreeDHanxCompRunTimes == null)
            {
                List<CommandDescriptor> NCVs = new List<CommandDescriptor>();
                // Adds four category options, Control2 to Control5, for the item group and then
                // for the sub-item group, eight descriptors in total; GetToggleMode reads these
                // same four kinds.
                foreach (var type in new ControlGroup[] { ElementIds.ItemNode, ElementIds.SubItemNode })
                {
                    NCVs.Add(new CommandDescriptor(new ControlBinding(type, ControlKind.Control2), ResourceStrings6.Category1Label(), ToolTipHelper.BindingMode.None));
                    NCVs.Add(new CommandDescriptor(new ControlBinding(type, ControlKind.Control3), ResourceStrings6.Category2Label(), ToolTipHelper.BindingMode.None));
                    NCVs.Add(new CommandDescriptor(new ControlBinding(type, ControlKind.Control4), ResourceStrings6.Category3Label(), ToolTipHelper.BindingMode.None));
                    NCVs.Add(new CommandDescriptor(new ControlBinding(type, ControlKind.Control5), ResourceStrings6.Category4Label(), ToolTipHelper.BindingMode.None));
                }
                // One descriptor per node toggle and per edit field, plus the three button-group
                // options that SaveToModel reads as the session filter.
                CommandDescriptor[] fixedItems = new CommandDescriptor[]
                {
                    new CommandDescriptor(new ControlBinding(ElementIds.SectionNode, ControlKind.Control1), ResourceStrings6.SectionLabel(), ToolTipHelper.BindingMode.None),
                    new CommandDescriptor(ElementIds.SectionEditField, ResourceStrings6.SectionEditLabel(), ToolTipHelper.BindingMode.None),
                    new CommandDescriptor(new ControlBinding(ElementIds.ItemNode, ControlKind.Control1), ResourceStrings6.ItemLabel(), ToolTipHelper.BindingMode.None),
                    new CommandDescriptor(ElementIds.ItemEditField, ResourceStrings6.ItemEditLabel(), ToolTipHelper.BindingMode.None),
                    new CommandDescriptor(new ControlBinding(ElementIds.SubItemNode, ControlKind.Control1), ResourceStrings6.SubItemLabel(), ToolTipHelper.BindingMode.None),
                    new CommandDescriptor(ElementIds.SubItemEditField, ResourceStrings6.SubItemEditLabel(), ToolTipHelper.BindingMode.None),
                    new CommandDescriptor(new ControlBinding(ElementIds.CodeNode, ControlKind.Control1), ResourceStrings6.CodeLabel(), ToolTipHelper.BindingMode.None),
                    new CommandDescriptor(ElementIds.CodeField, ResourceStrings6.CodeFieldLabel(), ToolTipHelper.BindingMode.None),
                    new CommandDescriptor(new ControlBinding(ElementIds.NoteNode, ControlKind.Control1), ResourceStrings6.NoteLabel(), ToolTipHelper.BindingMode.None),
                    new CommandDescriptor(ElementIds.NoteField, ResourceStrings6.NoteFieldLabel(), ToolTipHelper.BindingMode.None),
                    new CommandDescriptor(ElementIds.ButtonGroupFirst, ResourceStrings6.ButtonGroupFirstLabel(), ToolTipHelper.BindingMode.None),
                    new CommandDescriptor(ElementIds.ButtonGroupSecond, ResourceStrings6.ButtonGroupSecondLabel(), ToolTipHelper.BindingMode.None),
                    new CommandDescriptor(ElementIds.ButtonGroupThird, ResourceStrings6.ButtonGroupThirdLabel(), ToolTipHelper.BindingMode.None)
                };
                // Combines the category options and the fixed items under RootNode with the title
                // label.
                BindingSet ret = new BindingSet(NCVs, fixedItems).WithRoot(ElementIds.RootNode, ResourceStrings6.TitleLabel());
                ThreeDHanxCompRunTimes = ret;
                return ret;
            }
            return ThreeDHanxCompRunTimes;
        }
        /// <summary>
        /// Attaches the slot-0 source again after RefreshView removed it, selects the first
        /// button-group option, then raises Refresh so the field states match the toggles.
        /// </summary>
        internal override void OnElementChanged(BuildNode node)
        {
            SetDataSource(GetSources()[0]);
            SetChecked(ElementIds.ButtonGroupFirst, true);
            RaiseEvent((BuildNode)EventKind.Refresh);
        }
        public override void UpdateVisibility()
        {
            // OK and the toolbar button follow whether slot 0 has a source, and both show the same
            // reason when they are disabled.
            bool hasSource = GetSources().IsDefined(0);
            SetEnabled(ElementIds.OkButton, hasSource, Strings.SourceRequired());
            SetEnabled(ElementIds.ToolbarButton, hasSource, Strings.SourceRequired());
        }
        internal override void HandleMessage(BuildNode node)
        {
            // The filter holds the event node so that MatchesTarget can be passed straight to
            // Where as a predicate.
            TargetFilter condition = new TargetFilter();
            condition.Node = node;
            // Clears the note error, then sets it again only when a source exists and lacks a Note
            // definition; with no source the error stays cleared.
            if (condition.Node.GetKey() == EventKind.Validate)
            {
                ClearError(ElementIds.NoteField);
                if (GetSources()[0] != null && !GetSources()[0].HasDefinition(ItemKind.Note))
                {
                    SetError(ElementIds.NoteField, Strings.NoteMissing());
                }
            }
            ControlKind kind;
            bool isSelected;
            // Refreshes first, then focuses the field whose toggle key equals the event source's
            // key; if no entry matches, focus is left as it was.
            if (condition.Node.GetKey() == EventKind.Activate)
            {
                RaiseEvent((BuildNode)EventKind.Refresh);
                ControlBinding2 target = Mainpoints.Where(condition.MatchesTarget).FirstOrDefault();
                if (target != null)
                {
                    FocusElement(target.Target, false);
                }
            }
            if (condition.Node.GetKey() == EventKind.Refresh)
            {
                foreach (ControlBinding2 item in Mainpoints)
                {
                    // Entries whose target scope is Any are skipped and keep their current enabled
                    // state.
                    if (item.Target.Scope() != ControlKind.Any)
                    {
                        isSelected = false;
                        // Example: when the item toggle is unchecked, isSelected stays false and
                        // ItemEditField is disabled.
                        if (IsChecked(item.Toggle))
                        {
                            isSelected = true;
                        }
                        SetEnabled(item.Target, isSelected);
                        // Item and sub-item rows also carry category controls; every kind from
                        // Control2 to the bound above follows the row's toggle, so an unchecked
                        // item toggle disables its category options as well.
                        if (ElementIds.ItemNodes.Contains(item.Target.Key()))
                        {
                            for (kind = ControlKind.Control2; (int)kind <= LastControlKind; kind++)
                            {
                                SetEnabled(new ControlBinding(item.Target.Key(), kind), isSelected);
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Tests Control2 through Control5 in that order and returns the first one checked, or None
        /// when none is checked. Example: if Control3 and Control4 were both checked, Secondary is
        /// returned.
        /// </summary>
        internal CategoryCode GetToggleMode(ControlGroup uiControl)
        {
            if (IsChecked(uiControl, ControlKind.Control2))
            {
                return (CategoryCode.Primary);
            }
            else if (IsChecked(uiControl, ControlKind.Control3))
            {
                return (CategoryCode.Secondary);
            }
            else if (IsChecked(uiControl, ControlKind.Control4))
            {
                return (CategoryCode.Tertiary);
            }
            else if (IsChecked(uiControl, ControlKind.Control5))
            {
                return (CategoryCode.Other);
            }
            return (CategoryCode.None);
        }
        /// <summary>
        /// Holds the corrector between SaveToModel, which replaces it, and OnApply, which runs it.
        /// </summary>
        MeasurementCorrector parentQuestioner = new MeasurementCorrector();
        /// <summary>
        /// Only fills in the job. Nothing is applied until OnApply runs it, so this method must
        /// run first.
        /// </summary>
        internal override bool SaveToModel(BuildNode node)
        {
            // A new corrector on each save, so options and settings from an earlier save do not
            // carry over.
            parentQuestioner = new MeasurementCorrector();
            parentQuestioner.SetSource(GetSources()[0]);
            parentQuestioner.SetOptions(BuilderOptions.BuilderOption.None);
            AdjustmentState primaryBundle = parentQuestioner.GetSettings();
            // With a selection, Replace is added to the options that were just set to None.
            if (HasSelection())
            {
                MeasurementCorrector r = parentQuestioner;
                r.SetOptions(r.GetOptions() | BuilderOptions.BuilderOption.Replace);
            }
            // Each checked node copies its field into the settings. An unchecked node leaves that
            // part as GetSettings returned it.
            if (IsChecked(ElementIds.ItemNode, ControlKind.Control1))
            {
                primaryBundle.StationSet().SetLabel(GetText(ElementIds.ItemEditField));
                // The category comes from the four options under the same node.
                primaryBundle.StationSet().SetState(GetToggleMode(ElementIds.ItemNode));
            }
            if (IsChecked(ElementIds.SubItemNode, ControlKind.Control1))
            {
                primaryBundle.TargetSet().SetLabel(GetText(ElementIds.SubItemEditField));
                primaryBundle.TargetSet().SetState(GetToggleMode(ElementIds.SubItemNode));
            }
            if (IsChecked(ElementIds.CodeNode, ControlKind.Control1))
            {
                // Flags are combined with OR, so code and note can both be marked in one save.
                primaryBundle.SetCurrentProject(primaryBundle.CurrentProject() | AttributeFlags.Code);
                primaryBundle.SetPoint((Zalsatra.Core.BaseTypes.GPntCode)GetText(ElementIds.CodeField));
            }
            if (IsChecked(ElementIds.NoteNode, ControlKind.Control1))
            {
                primaryBundle.SetCurrentProject(primaryBundle.CurrentProject() | AttributeFlags.Note);
                primaryBundle.SetNotes(GetText(ElementIds.NoteField));
            }
            // Second option gives Before and third gives After; the first option, or none checked,
            // gives None.
            if (IsChecked(ElementIds.ButtonGroupSecond))
            {
                primaryBundle.SetSession(AttributeFilter.Before);
            }
            else if (IsChecked(ElementIds.ButtonGroupThird))
            {
                primaryBundle.SetSession(AttributeFilter.After);
            }
            else
            {
                primaryBundle.SetSession(AttributeFilter.None);
            }
            return (true);
        }
        internal override ResultCode OnApply(BuildNode node)
        {
            // Uses the corrector prepared by SaveToModel. Without a prior save, this is the
            // field-initialized instance with no source set.
            parentQuestioner.SetMode(BuilderOptions.BuilderMode.Commit);
            // Runs in Commit mode and reports Done whatever Run does.
            parentQuestioner.Run();
            return (ResultCode.Done);
        }
        /// <summary>
        /// Keys for the page's controls: groups 0 to 5 are the root and the editable rows, 20 and
        /// 21 are the toolbar and the button group, and each field binds a row group to a control
        /// kind.
        /// </summary>
        private sealed class ElementIds : KeyHolderBase
        {
            public ElementIds()
            {
            }
            internal static ControlGroup RootNode = new ControlGroup(0);
            internal static ControlGroup SectionNode = new ControlGroup(1);
            internal static ControlGroup ItemNode = new ControlGroup(2);
            internal static ControlGroup SubItemNode = new ControlGroup(3);
            internal static ControlGroup CodeNode = new ControlGroup(4);
            internal static ControlGroup NoteNode = new ControlGroup(5);
            /// <summary>
            /// The rows whose category controls Refresh switches together with their edit field.
            /// </summary>
            internal static ControlGroup[] ItemNodes = new ControlGroup[] { ItemNode, SubItemNode };
            internal static ControlBinding SectionEditField = new ControlBinding(SectionNode, ControlKind.Edit);
            internal static ControlBinding ItemEditField = new ControlBinding(ItemNode, ControlKind.Edit);
            internal static ControlBinding SubItemEditField = new ControlBinding(SubItemNode, ControlKind.Edit);
            internal static ControlBinding CodeField = new ControlBinding(CodeNode, ControlKind.Code);
            internal static ControlBinding NoteField = new ControlBinding(NoteNode, ControlKind.Note);
            internal static ControlGroup ToolbarKind = new ControlGroup(20);
            internal static ControlGroup ButtonGroup = new ControlGroup(21);
            internal static ControlBinding ButtonGroupFirst = new ControlBinding(ButtonGroup, ControlKind.Control1);
            internal static ControlBinding ButtonGroupSecond = new ControlBinding(ButtonGroup, ControlKind.Control2);
            internal static ControlBinding ButtonGroupThird = new ControlBinding(ButtonGroup, ControlKind.Control3);
            internal static ControlBinding ToolbarButton = new ControlBinding(ToolbarKind, ControlKind.Button1);
            /// <summary>
            /// The OK button binds to the empty group returned by GetNone instead of a numbered
            /// one.
            /// </summary>
            internal static ControlBinding OkButton = new ControlBinding(ControlGroup.GetNone(), ControlKind.BtnOk);
        }
        /// <summary>
        /// Matches a Mainpoints entry to the event node that raised Activate.
        /// </summary>
        private sealed class TargetFilter
        {
            public BuildNode Node;
            public TargetFilter()
            {
            }
            internal bool MatchesTarget(ControlBinding2 binding)
            {
                // True when the entry's toggle key equals the key of the node's source.
                return binding.Toggle.Key() == Node.GetSource().Key();
            }
        }
    }
}
