/*
 * Provides a data-entry page where the user picks a point from a polar data source and chooses
 * which of its values and attributes to write: point number, horizontal, vertical, distance,
 * height and coordinate values, code and note. Each group has a checkbox that enables its edit
 * field, and measure groups also have kind options. Toggle clicks trigger a Refresh event, which
 * re-syncs the enabled state of every bound control. The store, append and replace buttons call
 * PopulatePointRecord to load a fresh MeasurementCorrector from the checked controls. Only if that
 * succeeds is the corrector run in the matching mode; CancelEdit runs the current corrector in
 * Cancel mode.
 */
using System.Collections.Generic;
using System.Linq;
using Zalsatra.Core.BaseTypes;
using Zalsatra.Core.Data.DataSource;

namespace App.Views
{
    /// <summary>
    /// Interaction logic for NPMan_D_P.xaml
    /// </summary>
    public sealed partial class PointEntryPage : PageBase
    {
        #region Private/protected fields
            /// <summary>
            /// This is static, so the layout built by the first GetColumnLayout call is reused by
            /// every PointEntryPage instance for the rest of the process.
            /// </summary>
            private static BindingSet _controlSchema;
            /// <summary>
            /// The title and presenter id are resolved once per instance through CacheDecoder and
            /// returned unchanged by GetTitle and _GetPresenterId.
            /// </summary>
            private readonly string _presenterTitle = CacheDecoder.LookupString(1405753800);
            private readonly string _presenterId = CacheDecoder.LookupString(1405753891);
            /// <summary>
            /// Each entry pairs a toggle with an edit target. The Refresh branch of
            /// HandleItemChanged enables the target only while its toggle is checked. The Click
            /// branch uses the toggle key to find which edit to focus.
            /// </summary>
            private ControlBinding2[] _bindings = new ControlBinding2[]
            {
                new ControlBinding2(ControlTypes.Control1, Keys.PntIdEdit),
                new ControlBinding2(ControlTypes.Control1, Keys.FirstCodeEdit),
                new ControlBinding2(ControlTypes.Control1, Keys.SecondCodeEdit),
                new ControlBinding2(ControlTypes.Control1, Keys.ThirdCodeEdit),
                new ControlBinding2(ControlTypes.Control1, Keys.FourthCodeEdit),
                new ControlBinding2(ControlTypes.Control1, Keys.FifthCodeEdit),
                new ControlBinding2(ControlTypes.Control1, Keys.CodeEdit),
                new ControlBinding2(ControlTypes.Control1, Keys.NoteEdit)
            };
            /// <summary>
            /// PopulatePointRecord replaces this instance on every store, append or replace. The
            /// one created here is used only if CancelEdit runs before any record was populated.
            /// </summary>
            private MeasurementCorrector _corrector = new MeasurementCorrector();
        #endregion


        #region Constructor
        public PointEntryPage()
        {
            // InitializeComponent loads the XAML-defined controls before the page binds its main
            // group to polar data contents.
            InitializeComponent();
            BindSource(Keys.MainGroup, GDataSource.DataContentsTypes.Polar, ExportSourceInfo.BindingMode.Default);
        }
        #endregion

        #region Override
        public override string _GetPresenterId() => _presenterId;
        public override string GetTitle() => _presenterTitle;
        /// <summary>
        /// The coordinate group starts checked with Control2 selected, which getMeasureKind maps to
        /// Measured. Its edit is seeded with a looked-up string. The final Refresh makes the
        /// enabled states match these checks before the user interacts. Always reports success.
        /// </summary>
        public override bool TryInitialize(int param)
        {
            AppHelpers.SetLayerPriorityForViews(this, AppHelpers.LayerPriority.Top);
            // Slot 0 of the sources is the point every action works on. UpdateButtons and
            // PopulatePointRecord both read it.
            GetSources().SetSource(0, AppHelpers.FindDefaultSource(GDataSource.DataContentsTypes.Polar));
            SetChecked(new ControlBinding(Keys.CoordGroup, ControlTypes.Control1), true);
            SetChecked(new ControlBinding(Keys.CoordGroup, ControlTypes.Control2), true);
            SetFieldValue(Keys.FifthCodeEdit, CacheDecoder.LookupString(1405753815));
            RaiseEvent(EventKind.Refresh);
            return true;
        }
        /// <summary>
        /// Builds the layout lazily and only once, because the result is kept in the static field.
        /// The measure-group loop adds four kind options (Control2 through Control5) for each of
        /// five groups, giving 20 descriptors. The fixed array holds 29 entries: a checkbox and an
        /// edit for each of the eight value groups, then the session toggles, mode and attribute
        /// flags, three action buttons and OK.
        /// </summary>
        public override BindingSet GetColumnLayout()
        {
            if (_controlSchema == null)
            {
                var addGroups = new List<CommandDescriptor>();
                foreach (var addGroup in new[] { Keys.HorizontalGroup, Keys.VerticalGroup, Keys.DistanceGroup, Keys.HeightGroup, Keys.CoordGroup })
                {
                    addGroups.Add(new CommandDescriptor(new ControlBinding(addGroup, ControlTypes.Control2), ResourceStrings6.HzDir(), ToolTipHelper.BindingMode.Default));
                    addGroups.Add(new CommandDescriptor(new ControlBinding(addGroup, ControlTypes.Control3), ResourceStrings6.Distance(), ToolTipHelper.BindingMode.Default));
                    addGroups.Add(new CommandDescriptor(new ControlBinding(addGroup, ControlTypes.Control4), ResourceStrings6.VerDir(), ToolTipHelper.BindingMode.Default));
                    addGroups.Add(new CommandDescriptor(new ControlBinding(addGroup, ControlTypes.Control5), ResourceStrings6.ZenithAngle(), ToolTipHelper.BindingMode.Default));
                }

                CommandDescriptor[] schemaItems =
                {
                    new CommandDescriptor(new ControlBinding(Keys.PntId, ControlTypes.Control1), ResourceStrings6.PntNameNumber(), ToolTipHelper.BindingMode.Default),
                    new CommandDescriptor(Keys.PntIdEdit, ResourceStrings6.PntNumber(), ToolTipHelper.BindingMode.Default),
                    new CommandDescriptor(new ControlBinding(Keys.HorizontalGroup, ControlTypes.Control1), ResourceStrings6.HzGroup(), ToolTipHelper.BindingMode.Default),
                    new CommandDescriptor(Keys.FirstCodeEdit, ResourceStrings6.HzValue(), ToolTipHelper.BindingMode.Default),
                    new CommandDescriptor(new ControlBinding(Keys.VerticalGroup, ControlTypes.Control1), ResourceStrings6.VerGroup(), ToolTipHelper.BindingMode.Default),
                    new CommandDescriptor(Keys.SecondCodeEdit, ResourceStrings6.VerValue(), ToolTipHelper.BindingMode.Default),
                    new CommandDescriptor(new ControlBinding(Keys.DistanceGroup, ControlTypes.Control1), ResourceStrings6.DistanceGroup(), ToolTipHelper.BindingMode.Default),
                    new CommandDescriptor(Keys.ThirdCodeEdit, ResourceStrings6.DistanceValue(), ToolTipHelper.BindingMode.Default),
                    new CommandDescriptor(new ControlBinding(Keys.HeightGroup, ControlTypes.Control1), ResourceStrings6.HeightGroup(), ToolTipHelper.BindingMode.Default),
                    new CommandDescriptor(Keys.FourthCodeEdit, ResourceStrings6.HeightValue(), ToolTipHelper.BindingMode.Default),
                    new CommandDescriptor(new ControlBinding(Keys.CoordGroup, ControlTypes.Control1), ResourceStrings6.CoordGroup(), ToolTipHelper.BindingMode.Default),
                    new CommandDescriptor(Keys.FifthCodeEdit, ResourceStrings6.CoordValue(), ToolTipHelper.BindingMode.Default),
                    new CommandDescriptor(new ControlBinding(Keys.CodeGroup, ControlTypes.Control1), ResourceStrings6.PntCode(), ToolTipHelper.BindingMode.Default),
                    new CommandDescriptor(Keys.CodeEdit, ResourceStrings6.PntCodeValue(), ToolTipHelper.BindingMode.Default),
                    new CommandDescriptor(new ControlBinding(Keys.NoteGroup, ControlTypes.Control1), ResourceStrings6.PntNote(), ToolTipHelper.BindingMode.Default),
                    new CommandDescriptor(Keys.NoteEdit, ResourceStrings6.PntNoteValue(), ToolTipHelper.BindingMode.Default),
                    new CommandDescriptor(Keys.ToggleOne, ResourceStrings6.SessionDefault(), ToolTipHelper.BindingMode.Default),
                    new CommandDescriptor(Keys.ToggleTwo, ResourceStrings6.SessionFull(), ToolTipHelper.BindingMode.Default),
                    new CommandDescriptor(Keys.ToggleThree, ResourceStrings6.SessionLimited(), ToolTipHelper.BindingMode.Default),
                    new CommandDescriptor(Keys.ModeFlag, ResourceStrings6.ModeFlag(), ToolTipHelper.BindingMode.Default),
                    new CommandDescriptor(Keys.ExtraOne, ResourceStrings6.ExtraOne(), ToolTipHelper.BindingMode.Default),
                    new CommandDescriptor(Keys.ExtraTwo, ResourceStrings6.ExtraTwo(), ToolTipHelper.BindingMode.Default),
                    new CommandDescriptor(Keys.FlagOne, ResourceStrings6.FlagOne(), ToolTipHelper.BindingMode.Default),
                    new CommandDescriptor(Keys.FlagTwo, ResourceStrings6.FlagTwo(), ToolTipHelper.BindingMode.Default),
                    new CommandDescriptor(Keys.FlagThree, ResourceStrings6.FlagThree(), ToolTipHelper.BindingMode.Default),
                    new CommandDescriptor(Keys.ButtonOne, ResourceStrings6.StoreButton(), ToolTipHelper.BindingMode.Default),
                    new CommandDescriptor(Keys.ButtonTwo, ResourceStrings6.AppendButton(), ToolTipHelper.BindingMode.Default),
                    new CommandDescriptor(Keys.ButtonThree, ResourceStrings6.ReplaceButton(), ToolTipHelper.BindingMode.Default),
                    new CommandDescriptor(Keys.OkButton, ResourceStrings6.StatusOk(), ToolTipHelper.BindingMode.Default)
                };

                // Task-event message texts are attached to the main group, the same group the
                // constructor binds to the polar source.
                _controlSchema = new BindingSet(addGroups, schemaItems).SetTaskEventTexts(Keys.MainGroup, ResourceStrings6.PointMessages());
            }

            return _controlSchema;
        }

        /// <summary>
        /// The attribute flags and ModeFlag are reset to null, the indeterminate state. applyFlag
        /// ignores null, so these flags add nothing to the record until the user sets them.
        /// ToggleOne is checked, which makes PopulatePointRecord choose AttributeFilter.None for
        /// the session.
        /// </summary>
        internal override void ApplyDefaults(BuildNode args)
        {
            SetCurrentSource(GetSources()[0]);
            SetChecked(Keys.FlagOne, null);
            SetChecked(Keys.FlagTwo, null);
            SetChecked(Keys.FlagThree, null);
            SetChecked(Keys.ToggleOne, true);
            SetChecked(Keys.ExtraOne, null);
            SetChecked(Keys.ExtraTwo, null);
            SetChecked(Keys.ModeFlag, null);
            RaiseEvent(EventKind.Refresh);
        }

        /// <summary>
        /// The OK button and all three action buttons are enabled exactly when source slot 0 holds
        /// a point. Otherwise they are disabled with the same no-point reason text.
        /// </summary>
        public override void UpdateButtons()
        {
            bool enabled = GetSources().IsDefined(0);
            SetEnabled(Keys.OkButton, enabled, Strings.NoPointSelected());
            SetEnabled(Keys.ButtonOne, enabled, Strings.NoPointSelected());
            SetEnabled(Keys.ButtonTwo, enabled, Strings.NoPointSelected());
            SetEnabled(Keys.ButtonThree, enabled, Strings.NoPointSelected());
        }

        /// <summary>
        /// The three event checks are separate ifs rather than else-ifs, so each key is tested on
        /// every call.
        /// </summary>
        internal override void HandleItemChanged(BuildNode args)
        {
            if (args.GetKey() == EventKind.Activated)
            {
                // The note is cleared on every activation. It becomes read-only only when a source
                // is present and lacks a note definition. With a null source the field stays
                // editable.
                ClearField(Keys.NoteEdit);
                if (GetSources()[0] != null && !GetSources()[0].HasDefinition(ItemKind.Note))
                {
                    SetReadOnly(Keys.NoteEdit, Strings.NoteMissing());
                }
            }

            if (args.GetKey() == EventKind.Click)
            {
                // Only the store path shows an info message. Append and replace run silently. All
                // three stop without running the corrector when PopulatePointRecord returns false.
                if (args.GetSource() == Keys.ButtonOne)
                {
                    if (!PopulatePointRecord(args))
                        return;
                    _corrector.SetMode(BuilderOptions.BuilderMode.Store);
                    _corrector.Run();
                    AppHost.ShowErrorMessage(LogLevel3.Info, MessageResources2.PointStored(), null, null, MessageOptions.None);
                }
                else if (args.GetSource() == Keys.ButtonTwo)
                {
                    appendPoint(args);
                }
                else if (args.GetSource() == Keys.ButtonThree)
                {
                    replacePoint(args);
                }
                else
                {
                    // Any other click, typically a group checkbox, first re-syncs enabling through
                    // the Refresh branch. It then focuses the edit whose toggle key matches the
                    // clicked control, if one exists.
                    RaiseEvent(EventKind.Refresh);
                    var binding = _bindings.Where(b => b.Toggle.Key() == args.GetSource().Key()).FirstOrDefault();
                    if (binding != null)
                        FocusElement(binding.Target, false);
                }
            }

            if (args.GetKey() == EventKind.Refresh)
            {
                foreach (var binding in _bindings)
                {
                    // Targets whose scope is ControlTypes.Any are skipped and keep their current
                    // enabled state.
                    if (binding.Target.Scope() != ControlTypes.Any)
                    {
                        bool enabled = IsChecked(binding.Toggle);
                        SetEnabled(binding.Target, enabled, null);
                        if (Keys.MeasureGroups.Contains(binding.Target.Key()))
                        {
                            // Together with the edit field, all kind options from Control2 through
                            // Control5 in a measure group are enabled or disabled. This keeps
                            // the kind choice usable exactly when the group's value is taken.
                            for (var type = ControlTypes.Control2; type <= ControlTypes.Control5; type++)
                                SetEnabled(new ControlBinding(binding.Target.Key(), type), enabled, null);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The corrector is always run in Cancel mode, and the page is always closed regardless of
        /// the outcome.
        /// </summary>
        internal override ResultCode CancelEdit(BuildNode args)
        {
            _corrector.SetMode(BuilderOptions.BuilderMode.Cancel);
            _corrector.Run();
            return ResultCode.Close;
        }
        #endregion

        #region Create point
        /// <summary>
        /// A new corrector is created for the point in source slot 0 and its options are reset to
        /// None, so settings from an earlier action never carry over. Overwrite is added only when
        /// the page has a selection. The attribute flags on the state are built by OR-ing bits, so
        /// each checked group adds its own bit without clearing others. Returns false only when the
        /// point-number prefix fails to parse.
        /// </summary>
        internal override bool PopulatePointRecord(BuildNode args)
        {
            _corrector = new MeasurementCorrector();
            _corrector.SetRecord(GetSources()[0]);
            _corrector.SetOptions(BuilderOptions.BuilderOption.None);
            var state = _corrector.GetSettings();
            if (HasSelection())
                _corrector.SetOptions(_corrector.GetOptions() | BuilderOptions.BuilderOption.Overwrite);

            applyFlag(state, Keys.ModeFlag, AttributeFlags.ModeOn, AttributeFlags.ModeOff);
            applyFlag(state, Keys.FlagOne, AttributeFlags.FlagOneOn, AttributeFlags.FlagOneOff);
            applyFlag(state, Keys.FlagTwo, AttributeFlags.FlagTwoOn, AttributeFlags.FlagTwoOff);
            applyFlag(state, Keys.FlagThree, AttributeFlags.FlagThreeOn, AttributeFlags.FlagThreeOff);
            applyFlag(state, Keys.ExtraOne, AttributeFlags.ExtraOneOn, AttributeFlags.ExtraOneOff);
            applyFlag(state, Keys.ExtraTwo, AttributeFlags.ExtraTwoOn, AttributeFlags.ExtraTwoOff);

            // ToggleTwo takes precedence over ToggleThree. If neither is checked, including the
            // default where ToggleOne is checked, the session filter is None.
            if (IsChecked(Keys.ToggleTwo))
                state.SetSession(AttributeFilter.Full);
            else if (IsChecked(Keys.ToggleThree))
                state.SetSession(AttributeFilter.Limited);
            else
                state.SetSession(AttributeFilter.None);

            // Each measure group is written only when its Control1 checkbox is checked. The label
            // comes from the group's edit text and the kind from its option buttons. For example,
            // if only HorizontalGroup is checked with Control3 selected, just the horizontal set
            // gets a label and Calculated.
            if (IsChecked(Keys.HorizontalGroup, ControlTypes.Control1))
            {
                state.HorizontalSet().SetLabel(GetText(new ControlBinding(Keys.HorizontalGroup, ControlTypes.Edit), ValueFormatter.ParseOptions.Default, null));
                state.HorizontalSet().SetState(getMeasureKind(Keys.HorizontalGroup));
            }
            if (IsChecked(Keys.VerticalGroup, ControlTypes.Control1))
            {
                state.VerticalSet().SetLabel(GetText(new ControlBinding(Keys.VerticalGroup, ControlTypes.Edit), ValueFormatter.ParseOptions.Default, null));
                state.VerticalSet().SetState(getMeasureKind(Keys.VerticalGroup));
            }
            if (IsChecked(Keys.DistanceGroup, ControlTypes.Control1))
            {
                state.DistanceSet().SetLabel(GetText(new ControlBinding(Keys.DistanceGroup, ControlTypes.Edit), ValueFormatter.ParseOptions.Default, null));
                state.DistanceSet().SetState(getMeasureKind(Keys.DistanceGroup));
            }
            if (IsChecked(Keys.HeightGroup, ControlTypes.Control1))
            {
                state.HeightSet().SetLabel(GetText(new ControlBinding(Keys.HeightGroup, ControlTypes.Edit), ValueFormatter.ParseOptions.Default, null));
                state.HeightSet().SetState(getMeasureKind(Keys.HeightGroup));
            }
            if (IsChecked(Keys.CoordGroup, ControlTypes.Control1))
            {
                state.CoordSet().SetLabel(GetText(new ControlBinding(Keys.CoordGroup, ControlTypes.Edit), ValueFormatter.ParseOptions.Default, null));
                state.CoordSet().SetState(getMeasureKind(Keys.CoordGroup));
            }

            // The PointIdSet bit is added before parsing. On a parse failure the method returns
            // false, and callers skip running the corrector.
            if (IsChecked(Keys.PntId, ControlTypes.Control1))
            {
                state.SetCurrentProject(state.CurrentProject() | AttributeFlags.PointIdSet);
                string prefixText = GetText(new ControlBinding(Keys.PntId, ControlTypes.Edit), ValueFormatter.ParseOptions.Default, null);
                GNumPrefix finalPrefix;
                if (!GetSecondarySettings().TryParsePrefix2(prefixText, out finalPrefix, ValueFormatter.ParseOptions.AllPrefixes))
                    return false;
                // The new id is built from the state's existing point id combined with the parsed
                // prefix, rather than from the edit text alone.
                state.SetPointId(new GPntId(state.PointId(), finalPrefix));
            }

            if (IsChecked(Keys.CodeGroup, ControlTypes.Control1))
            {
                state.SetCurrentProject(state.CurrentProject() | AttributeFlags.CodeSet);
                // The code text is converted to GPntCode by a cast, with no parse step that could
                // fail.
                state.SetPoint((GPntCode)GetText(Keys.CodeEdit, ValueFormatter.ParseOptions.Default, null));
            }

            if (IsChecked(Keys.NoteGroup, ControlTypes.Control1))
            {
                state.SetCurrentProject(state.CurrentProject() | AttributeFlags.NoteSet);
                state.SetNotes(GetText(Keys.NoteEdit, ValueFormatter.ParseOptions.Default, null));
            }
            return true;
        }

        /// <summary>
        /// The flag maps a tri-state checkbox to attribute bits. True ORs in whenSet and false ORs
        /// in whenCleared. Null, the value ApplyDefaults sets, leaves the state untouched.
        /// </summary>
        private void applyFlag(AdjustmentState state, ControlBinding key, AttributeFlags whenSet, AttributeFlags whenCleared)
        {
            bool? value = GetChecked(key);
            if (value == true)
                state.SetCurrentProject(state.CurrentProject() | whenSet);
            else if (value == false)
                state.SetCurrentProject(state.CurrentProject() | whenCleared);
        }

        /// <summary>
        /// The options are tested in order from Control2 to Control5, and the first checked one
        /// wins. For example, if Control3 and Control4 are both checked, the result is Calculated.
        /// With none checked the result is CategoryCode.None.
        /// </summary>
        private CategoryCode getMeasureKind(ControlGroup group)
        {
            if (IsChecked(group, ControlTypes.Control2))
                return CategoryCode.Measured;
            if (IsChecked(group, ControlTypes.Control3))
                return CategoryCode.Calculated;
            if (IsChecked(group, ControlTypes.Control4))
                return CategoryCode.Imported;
            if (IsChecked(group, ControlTypes.Control5))
                return CategoryCode.Fixed;
            return CategoryCode.None;
        }
        #endregion
        
        #region Actions
        /// <summary>
        /// Append and replace differ only in the corrector mode. Both rebuild the record first and
        /// run nothing if it fails.
        /// </summary>
        private void appendPoint(BuildNode args)
        {
            if (PopulatePointRecord(args))
            {
                _corrector.SetMode(BuilderOptions.BuilderMode.Append);
                _corrector.Run();
            }
        }

        private void replacePoint(BuildNode args)
        {
            if (PopulatePointRecord(args))
            {
                _corrector.SetMode(BuilderOptions.BuilderMode.Replace);
                _corrector.Run();
            }
        }
        #endregion

        #region Keys
        /// <summary>
        /// The group numbers identify control groups shared by the bindings, layout and event
        /// handling above. The edit bindings combine a group with its field type. Code and note use
        /// their own control types rather than Edit.
        /// </summary>
        private sealed class Keys : KeyHolderBase
        {
            internal static ControlGroup MainGroup = new ControlGroup(0);
            internal static ControlGroup PntId = new ControlGroup(1);
            internal static ControlGroup HorizontalGroup = new ControlGroup(2);
            internal static ControlGroup VerticalGroup = new ControlGroup(3);
            internal static ControlGroup DistanceGroup = new ControlGroup(4);
            internal static ControlGroup HeightGroup = new ControlGroup(5);
            internal static ControlGroup CoordGroup = new ControlGroup(6);
            internal static ControlGroup CodeGroup = new ControlGroup(7);
            internal static ControlGroup NoteGroup = new ControlGroup(8);
            internal static ControlGroup ButtonGroupKey = new ControlGroup(20);
            /// <summary>
            /// The Refresh branch uses this list to decide which targets also get their four kind
            /// options enabled or disabled along with the edit.
            /// </summary>
            internal static ControlGroup[] MeasureGroups = new ControlGroup[] { HorizontalGroup, VerticalGroup, DistanceGroup, HeightGroup, CoordGroup };
            internal static ControlGroup ToggleGroupKey = new ControlGroup(20);
            internal static ControlGroup ModeKey = new ControlGroup(21);
            internal static ControlGroup FlagGroupKey = new ControlGroup(22);
            internal static ControlGroup ExtraGroupKey = new ControlGroup(23);
            /// <summary>
            /// These are the same bindings that _bindings pairs with toggles and that
            /// GetColumnLayout lists as value fields.
            /// </summary>
            internal static ControlBinding PntIdEdit = new ControlBinding(PntId, ControlTypes.Edit);
            internal static ControlBinding FirstCodeEdit = new ControlBinding(HorizontalGroup, ControlTypes.Edit);
            internal static ControlBinding SecondCodeEdit = new ControlBinding(VerticalGroup, ControlTypes.Edit);
            internal static ControlBinding ThirdCodeEdit = new ControlBinding(DistanceGroup, ControlTypes.Edit);
            internal static ControlBinding FourthCodeEdit = new ControlBinding(HeightGroup, ControlTypes.Edit);
            internal static ControlBinding FifthCodeEdit = new ControlBinding(CoordGroup, ControlTypes.Edit);
            internal static ControlBinding CodeEdit = new ControlBinding(CodeGroup, ControlTypes.Code);
            internal static ControlBinding NoteEdit = new ControlBinding(NoteGroup, ControlTypes.Note);
            internal static ControlBinding ToggleOne = new ControlBinding(ToggleGroupKey, ControlTypes.Control1);
            internal static ControlBinding ToggleTwo = new ControlBinding(ToggleGroupKey, ControlTypes.Control2);
            internal static ControlBinding ToggleThree = new ControlBinding(ToggleGroupKey, ControlTypes.Control3);
            internal static ControlBinding ModeFlag = new ControlBinding(ModeKey, ControlTypes.Control4);
            internal static ControlBinding FlagOne = new ControlBinding(ExtraGroupKey, ControlTypes.Control1);
            internal static ControlBinding FlagTwo = new ControlBinding(ExtraGroupKey, ControlTypes.Control2);
            internal static ControlBinding FlagThree = new ControlBinding(ExtraGroupKey, ControlTypes.Control3);
            internal static ControlBinding ExtraOne = new ControlBinding(FlagGroupKey, ControlTypes.Control1);
            internal static ControlBinding ExtraTwo = new ControlBinding(FlagGroupKey, ControlTypes.Control2);
            internal static ControlBinding ButtonOne = new ControlBinding(ButtonGroupKey, ControlTypes.Button1);
            internal static ControlBinding ButtonTwo = new ControlBinding(ButtonGroupKey, ControlTypes.Button2);
            internal static ControlBinding ButtonThree = new ControlBinding(ButtonGroupKey, ControlTypes.Button3);
            /// <summary>
            /// OK belongs to no group, unlike the three action buttons, yet UpdateButtons enables
            /// it under the same condition.
            /// </summary>
            internal static ControlBinding OkButton = new ControlBinding(ControlGroup.GetNone(), ControlTypes.BtnOk);
        }
        #endregion
    }
} // end of namespace
