/*
 * Collects point numbering, elevation, note and option settings from linked checkboxes and edit
 * fields, loads them into one shared PointDataEditor, and runs an edit, copy, renumber or apply
 * action with it. The constructor registers two coordinate source groups, which the rest of the
 * page reads as source 0 (primary) and source 1 (secondary). HandleEvent dispatches control
 * changes to actions or keeps paired checkboxes exclusive, then raises StateUpdate, whose branch
 * enables or disables dependent controls. SaveValues rebuilds the editor's flags and values from
 * the controls and writes option choices back to user settings; each button action executes only
 * when SaveValues returns true.
 */
using Zalsatra.Core.BaseTypes;
using Zalsatra.Core.Data.DataSource;

namespace App.Views
{
    /// <summary>
    /// Страница настроек нумерации и высот точек
    /// </summary>
    public sealed partial class PointSettingsWindow : PageBase
    {
        #region Поля

        /// <summary>
        /// Looked up once when the page is constructed and returned unchanged by ContentId, so
        /// every call yields the same instance.
        /// </summary>
        private readonly string contentId = CacheDecoder.LookupString(1405751802);
        /// <summary>
        /// Resolved at construction like contentId and returned as-is by Caption.
        /// </summary>
        private readonly string caption = CacheDecoder.LookupString(1405751751);
        /// <summary>
        /// A single editor instance serves every action on this page. SaveValues resets its fields
        /// before each fill, and ShowValueDialog edits its attribute collection directly.
        /// </summary>
        private readonly PointDataEditor editor = new PointDataEditor();

        /// <summary>
        /// Static, so all page instances share one set that maps each control binding to its
        /// tooltip text. Both WithGroup calls also attach tooltips to the primary and secondary
        /// source groups. GetFieldBindings returns this set.
        /// </summary>
        private static readonly BindingSet bindings = new BindingSet(new CommandDescriptor[]
        {
            new CommandDescriptor(PropertyBindings.UsePrefixCheck, ResourceStrings6.UsePrefixTip(), ToolTipHelper.BindingMode.Default),
            new CommandDescriptor(PropertyBindings.PrefixField, ResourceStrings6.PrefixFieldTip(), ToolTipHelper.BindingMode.Default),
            new CommandDescriptor(PropertyBindings.PrefixEdit, ResourceStrings6.PrefixEditTip(), ToolTipHelper.BindingMode.Default),
            new CommandDescriptor(PropertyBindings.UseNumberCheck, ResourceStrings6.UseNumberTip(), ToolTipHelper.BindingMode.Default),
            new CommandDescriptor(PropertyBindings.NumberEdit, ResourceStrings6.NumberEditTip(), ToolTipHelper.BindingMode.Default),
            new CommandDescriptor(PropertyBindings.UseElevationCheck, ResourceStrings6.UseElevationTip(), ToolTipHelper.BindingMode.Default),
            new CommandDescriptor(PropertyBindings.ElevationNum, ResourceStrings6.ElevationNumTip(), ToolTipHelper.BindingMode.Default),
            new CommandDescriptor(PropertyBindings.ElevationEdit, ResourceStrings6.ElevationEditTip(), ToolTipHelper.BindingMode.Default),
            new CommandDescriptor(PropertyBindings.ElevationSourceEdit, ResourceStrings6.ElevationSourceTip(), ToolTipHelper.BindingMode.Default),
            new CommandDescriptor(PropertyBindings.UseElevationValueCheck, ResourceStrings6.UseElevationValueTip(), ToolTipHelper.BindingMode.Default),
            new CommandDescriptor(PropertyBindings.ElevationValueEdit, ResourceStrings6.ElevationValueTip(), ToolTipHelper.BindingMode.Default),
            new CommandDescriptor(PropertyBindings.FirstFlagCheck, ResourceStrings6.FirstFlagTip(), ToolTipHelper.BindingMode.Default),
            new CommandDescriptor(PropertyBindings.SecondFlagCheck, ResourceStrings6.SecondFlagTip(), ToolTipHelper.BindingMode.Default),
            new CommandDescriptor(PropertyBindings.EditButton, ResourceStrings6.EditButtonTip(), ToolTipHelper.BindingMode.Default),
            new CommandDescriptor(PropertyBindings.CopyButton, ResourceStrings6.CopyButtonTip(), ToolTipHelper.BindingMode.Default),
            new CommandDescriptor(PropertyBindings.RenumberButton, ResourceStrings6.RenumberButtonTip(), ToolTipHelper.BindingMode.Default),
            new CommandDescriptor(PropertyBindings.UseOptionsCheck, ResourceStrings6.UseOptionsTip(), ToolTipHelper.BindingMode.Default),
            new CommandDescriptor(PropertyBindings.OptionZeroCheck, ResourceStrings6.OptionZeroTip(), ToolTipHelper.BindingMode.Default),
            new CommandDescriptor(PropertyBindings.OptionOneCheck, ResourceStrings6.OptionOneTip(), ToolTipHelper.BindingMode.Default),
            new CommandDescriptor(PropertyBindings.OptionTwoCheck, ResourceStrings6.OptionTwoTip(), ToolTipHelper.BindingMode.Default),
            new CommandDescriptor(PropertyBindings.DisableFlagCheck, ResourceStrings6.DisableFlagTip(), ToolTipHelper.BindingMode.Default),
            new CommandDescriptor(PropertyBindings.EnableFlagCheck, ResourceStrings6.EnableFlagTip(), ToolTipHelper.BindingMode.Default),
            new CommandDescriptor(PropertyBindings.OptionValueEdit, ResourceStrings6.OptionValueTip(), ToolTipHelper.BindingMode.Default),
            new CommandDescriptor(PropertyBindings.EnableNoteCheck, ResourceStrings6.EnableNoteTip(), ToolTipHelper.BindingMode.Default),
            new CommandDescriptor(PropertyBindings.NoteButton, ResourceStrings6.NoteButtonTip(), ToolTipHelper.BindingMode.Default),
            new CommandDescriptor(PropertyBindings.OkButton, ResourceStrings6.OkButtonTip(), ToolTipHelper.BindingMode.Default)
        }).WithGroup(PropertyBindings.PrimaryGroup, ResourceStrings6.PrimaryGroupTip()).WithGroup(PropertyBindings.SecondaryGroup, ResourceStrings6.SecondaryGroupTip());

        #endregion Поля

        #region Конструкторы

        /// <summary>
        /// Конструктор по умолчанию
        /// </summary>
        public PointSettingsWindow()
        {
            // Builds the visual tree before any binding is used; the registrations below refer to
            // controls that must already exist.
            InitializeComponent();
            // Registered first; InitializeData, UpdateVisibility and SaveValues address this group
            // as source index 0.
            RegisterSource(PropertyBindings.PrimaryGroup, GDataSource.DataContentsTypes.Coords, ExportSourceInfo.BindingMode.Default);
            // Registered second and addressed as index 1. ClearSecondaryField removes only this
            // source.
            RegisterSource(PropertyBindings.SecondaryGroup, GDataSource.DataContentsTypes.Coords, ExportSourceInfo.BindingMode.Default);
        }

        #endregion Конструкторы

        #region Базовые реализации

        /// <summary>
        /// Returns the identifier cached in the contentId field.
        /// </summary>
        public override string ContentId()
        {
            return contentId;
        }

        /// <summary>
        /// Returns the title cached in the caption field.
        /// </summary>
        public override string Caption()
        {
            return caption;
        }

        /// <summary>
        /// Prepares a fresh page. The primary slot gets an existing default coordinate source and
        /// the secondary slot gets a newly created one. Elevation mode starts checked with a preset
        /// text in ElevationNum. Raising StateUpdate then applies the enable/disable rules to these
        /// starting values. The level argument is not read, and the method always returns true.
        /// </summary>
        public override bool InitializeData(int level)
        {
            GetSources().SetSource(0, AppHelpers.FindDefaultSource(GDataSource.DataContentsTypes.Coords));
            GetSources().SetSource(1, AppHelpers.CreateSourceOfType(GDataSource.DataContentsTypes.Coords));
            SetChecked(PropertyBindings.UseElevationCheck, true);
            SetText(PropertyBindings.ElevationNum, CacheDecoder.LookupString(1405751763));
            RaiseEvent((BuildNode)EventKind.StateUpdate);
            return true;
        }

        /// <summary>
        /// Removes whatever source currently sits in the secondary slot. If nothing has been
        /// assigned there, a null is passed on.
        /// </summary>
        public override void ClearSecondaryField()
        {
            AppHelpers.RemoveSource(GetSources()[1]);
        }

        /// <summary>
        /// Exposes the shared static tooltip set; no per-instance copy is made.
        /// </summary>
        public override BindingSet GetFieldBindings()
        {
            return bindings;
        }

        /// <summary>
        /// Restores the options section from stored user settings. The primary source becomes
        /// current first, then each check mirrors a stored value, and a final StateUpdate
        /// recomputes which controls are enabled.
        /// </summary>
        internal override void LoadControlStates(BuildNode node)
        {
            SetCurrentSource(GetSources()[0]);
            SetChecked(PropertyBindings.UseOptionsCheck, AppHost.GetUserSettings().PointSettings.UseOptions);
            // The flag pair reflects the stored FlagEnabled value only while EnableFlagCheck is
            // enabled. When it is disabled (for example because UpdateFlagState found no Note
            // definition), the pair is forced to "disabled" whatever the setting says.
            if (IsControlEnabled(PropertyBindings.EnableFlagCheck))
            {
                SetChecked(PropertyBindings.DisableFlagCheck, !AppHost.GetUserSettings().PointSettings.FlagEnabled);
                SetChecked(PropertyBindings.EnableFlagCheck, AppHost.GetUserSettings().PointSettings.FlagEnabled);
            }
            else
            {
                SetChecked(PropertyBindings.DisableFlagCheck, true);
                SetChecked(PropertyBindings.EnableFlagCheck, false);
            }
            // Exactly one of these three comparisons can be true for a given Mode, so the stored
            // mode selects a single option check. Example: Mode == Second checks OptionOneCheck
            // and clears the other two.
            SetChecked(PropertyBindings.OptionZeroCheck, AppHost.GetUserSettings().PointSettings.Mode == ProxyTypes.OptionMode.First);
            SetChecked(PropertyBindings.OptionOneCheck, AppHost.GetUserSettings().PointSettings.Mode == ProxyTypes.OptionMode.Second);
            SetChecked(PropertyBindings.OptionTwoCheck, AppHost.GetUserSettings().PointSettings.Mode == ProxyTypes.OptionMode.Third);
            SetFieldValue(PropertyBindings.OptionValueEdit, AppHost.GetUserSettings().PointSettings.OptionValue);
            RaiseEvent((BuildNode)EventKind.StateUpdate);
        }

        /// <summary>
        /// Runs when sources change. EnableFlagCheck is re-enabled first so a flag blocked by an
        /// earlier source is cleared. If the secondary source exists but has no Note definition,
        /// DisableFlagCheck is checked and EnableFlagCheck is disabled with an explanatory reason.
        /// A null secondary source leaves the flag enabled.
        /// </summary>
        private void UpdateFlagState()
        {
            EnableControl(PropertyBindings.EnableFlagCheck);
            if (GetSources()[1] != null && !GetSources()[1].HasDefinition(ItemKind.Note))
            {
                SetChecked(PropertyBindings.DisableFlagCheck, true);
                DisableControl(PropertyBindings.EnableFlagCheck, Strings.FlagNotAvailable());
            }
        }

        /// <summary>
        /// Recomputes the four action buttons: all are enabled, then each missing source disables
        /// them with its own reason. The OK button additionally needs at least one of the five mode
        /// checks. FirstFlagCheck, SecondFlagCheck and UseOptionsCheck do not count toward that, so
        /// with only FirstFlagCheck checked OK stays disabled with the NothingSelected reason.
        /// </summary>
        public override void UpdateVisibility()
        {
            EnableControl(PropertyBindings.OkButton);
            EnableControl(PropertyBindings.EditButton);
            EnableControl(PropertyBindings.CopyButton);
            EnableControl(PropertyBindings.RenumberButton);
            if (GetSources()[0] == null)
            {
                DisableControl(PropertyBindings.OkButton, Strings.PrimarySourceMissing());
                DisableControl(PropertyBindings.EditButton, Strings.PrimarySourceMissing());
                DisableControl(PropertyBindings.CopyButton, Strings.PrimarySourceMissing());
                DisableControl(PropertyBindings.RenumberButton, Strings.PrimarySourceMissing());
            }
            if (GetSources()[1] == null)
            {
                DisableControl(PropertyBindings.OkButton, Strings.SecondarySourceMissing());
                DisableControl(PropertyBindings.EditButton, Strings.SecondarySourceMissing());
                DisableControl(PropertyBindings.CopyButton, Strings.SecondarySourceMissing());
                DisableControl(PropertyBindings.RenumberButton, Strings.SecondarySourceMissing());
            }
            // Requires at least one of prefix, elevation, number, elevation value or note to be
            // checked; the OK button is disabled when all five are clear.
            if (!(IsChecked(PropertyBindings.UsePrefixCheck) || IsChecked(PropertyBindings.UseElevationCheck) || IsChecked(PropertyBindings.UseNumberCheck) || IsChecked(PropertyBindings.UseElevationValueCheck) || IsChecked(PropertyBindings.EnableNoteCheck)))
            {
                DisableControl(PropertyBindings.OkButton, Strings.NothingSelected());
            }
        }

        /// <summary>
        /// Central event router. SourcesChanged only refreshes the flag state. ControlChanged
        /// triggers the matching action or exclusivity rule. StateUpdate applies all enable/disable
        /// dependencies between controls.
        /// </summary>
        internal override void HandleEvent(BuildNode node)
        {
            if (node.GetKey() == EventKind.SourcesChanged)
            {
                UpdateFlagState();
                return;
            }
            if (node.GetKey() == EventKind.ControlChanged)
            {
                // StateUpdate is raised here before dispatch and again at the end of this branch,
                // after the handlers below may have changed check states. The enablement therefore
                // ends up matching the final checks.
                RaiseEvent((BuildNode)EventKind.StateUpdate);
                if (node.GetSource() == PropertyBindings.NoteButton)
                {
                    // Only an accepted dialog (true) updates the note check; the check then
                    // follows whether the editor's attribute collection has any items. A cancelled
                    // or null result leaves the check untouched.
                    if (ShowValueDialog() == true)
                    {
                        SetChecked(PropertyBindings.EnableNoteCheck, editor.GetAttributes().HasItems());
                    }
                }
                else if (node.GetSource() == PropertyBindings.EditButton)
                {
                    RunEditAction();
                }
                else if (node.GetSource() == PropertyBindings.CopyButton)
                {
                    RunCopyAction();
                }
                else if (node.GetSource() == PropertyBindings.RenumberButton)
                {
                    RunRenumberAction();
                }
                else if (node.GetSource() == PropertyBindings.UsePrefixCheck)
                {
                    // Prefix and number are mutually exclusive. Checking prefix makes its field
                    // editable and silently clears the number check. Unchecking changes neither
                    // field; StateUpdate later handles their enablement.
                    if (IsChecked(PropertyBindings.UsePrefixCheck))
                    {
                        SetReadOnly(PropertyBindings.PrefixField, false);
                        SetCheckedNoNotify(PropertyBindings.UseNumberCheck, false);
                    }
                    UpdateVisibility();
                }
                else if (node.GetSource() == PropertyBindings.UseNumberCheck)
                {
                    // Mirror of the prefix rule: checking number makes its edit writable and
                    // clears the prefix check.
                    if (IsChecked(PropertyBindings.UseNumberCheck))
                    {
                        SetReadOnly(PropertyBindings.NumberEdit, false);
                        SetCheckedNoNotify(PropertyBindings.UsePrefixCheck, false);
                    }
                    UpdateVisibility();
                }
                else if (node.GetSource() == PropertyBindings.UseElevationCheck)
                {
                    // Elevation and elevation value form a second exclusive pair. Checking
                    // elevation unlocks ElevationNum and clears UseElevationValueCheck.
                    if (IsChecked(PropertyBindings.UseElevationCheck))
                    {
                        SetReadOnly(PropertyBindings.ElevationNum, false);
                        SetCheckedNoNotify(PropertyBindings.UseElevationValueCheck, false);
                    }
                    UpdateVisibility();
                }
                else if (node.GetSource() == PropertyBindings.UseElevationValueCheck)
                {
                    // Mirror of the elevation rule: checking elevation value unlocks its edit and
                    // clears UseElevationCheck.
                    if (IsChecked(PropertyBindings.UseElevationValueCheck))
                    {
                        SetReadOnly(PropertyBindings.ElevationValueEdit, false);
                        SetCheckedNoNotify(PropertyBindings.UseElevationCheck, false);
                    }
                    UpdateVisibility();
                }
                else if (node.GetSource() == PropertyBindings.EnableNoteCheck)
                {
                    // Turning the note on while the editor has no attributes opens the value
                    // dialog at once. The dialog result is not checked here, so the note check
                    // stays on even if the dialog is cancelled.
                    if (IsChecked(node.GetSource()) && !editor.GetAttributes().HasItems())
                    {
                        ShowValueDialog();
                    }
                    UpdateVisibility();
                }
                RaiseEvent((BuildNode)EventKind.StateUpdate);
                return;
            }
            // Applies dependency rules in a fixed order. Later Enable/Disable calls can override
            // earlier ones for the same control, so reordering these lines changes the final
            // state.
            if (node.GetKey() == EventKind.StateUpdate)
            {
                // A checked note clears all four numbering and elevation checks, so note mode
                // never combines with them. The DisableWhenChecked on the next line then greys
                // them out.
                if (IsChecked(PropertyBindings.EnableNoteCheck))
                {
                    SetCheckedNoNotify(PropertyBindings.UsePrefixCheck, false);
                    SetCheckedNoNotify(PropertyBindings.UseElevationCheck, false);
                    SetCheckedNoNotify(PropertyBindings.UseNumberCheck, false);
                    SetCheckedNoNotify(PropertyBindings.UseElevationValueCheck, false);
                }
                DisableWhenChecked(PropertyBindings.EnableNoteCheck, new ControlBinding[] { PropertyBindings.UsePrefixCheck, PropertyBindings.UseElevationCheck, PropertyBindings.UseNumberCheck, PropertyBindings.UseElevationValueCheck });
                // Each Disable/Enable pair covers the two exclusive partners. Example: with prefix
                // checked and number clear, NumberLabel and NumberEdit are disabled here and the
                // prefix controls are enabled two lines later.
                DisableWhenChecked(PropertyBindings.UsePrefixCheck, new ControlBinding[] { PropertyBindings.NumberLabel, PropertyBindings.NumberEdit });
                DisableWhenChecked(PropertyBindings.UseNumberCheck, new ControlBinding[] { PropertyBindings.PrefixLabel, PropertyBindings.PrefixField, PropertyBindings.PrefixHintLabel, PropertyBindings.PrefixEdit });
                DisableWhenChecked(PropertyBindings.UseElevationCheck, new ControlBinding[] { PropertyBindings.ElevationValueLabel, PropertyBindings.ElevationValueEdit });
                EnableWhenChecked(PropertyBindings.UsePrefixCheck, new ControlBinding[] { PropertyBindings.PrefixLabel, PropertyBindings.PrefixField, PropertyBindings.PrefixHintLabel, PropertyBindings.PrefixEdit });
                EnableWhenChecked(PropertyBindings.UseNumberCheck, new ControlBinding[] { PropertyBindings.NumberLabel, PropertyBindings.NumberEdit });
                EnableWhenChecked(PropertyBindings.UseElevationCheck, new ControlBinding[] { PropertyBindings.ElevationHintLabel, PropertyBindings.ElevationEdit, PropertyBindings.ElevationLabel, PropertyBindings.ElevationNum, PropertyBindings.ElevationUnitLabel, PropertyBindings.ElevationSourceEdit });
                EnableWhenChecked(PropertyBindings.UseElevationValueCheck, new ControlBinding[] { PropertyBindings.ElevationValueLabel, PropertyBindings.ElevationValueEdit });
                EnableWhenChecked(PropertyBindings.FirstFlagCheck, new ControlBinding[] { PropertyBindings.SecondFlagCheck });
                EnableWhenChecked(PropertyBindings.UseOptionsCheck, new ControlBinding[] { PropertyBindings.DisableFlagCheck });
                EnableWhenChecked(PropertyBindings.UseOptionsCheck, new ControlBinding[] { PropertyBindings.EnableFlagCheck });
                // Must follow the EnableWhenChecked on the line above, which may have enabled
                // EnableFlagCheck. This re-disables it whenever the secondary source lacks a Note
                // definition, using the same test as UpdateFlagState.
                if (GetSources()[1] != null && !GetSources()[1].HasDefinition(ItemKind.Note))
                {
                    DisableControl(PropertyBindings.EnableFlagCheck, Strings.FlagNotAvailable());
                }
                // The three option checks are enabled only while UseOptionsCheck is checked, like
                // the flag pair above.
                EnableWhenChecked(PropertyBindings.UseOptionsCheck, new ControlBinding[] { PropertyBindings.OptionZeroCheck });
                EnableWhenChecked(PropertyBindings.UseOptionsCheck, new ControlBinding[] { PropertyBindings.OptionOneCheck });
                EnableWhenChecked(PropertyBindings.UseOptionsCheck, new ControlBinding[] { PropertyBindings.OptionTwoCheck });
            }
        }

        /// <summary>
        /// Returns a category for the first checked slot among Control2, Control3 and Control4 of
        /// the given group, tested in that order. Example: with Control2 and Control4 both checked,
        /// the result is SecondSlot. If none is checked, the result is None.
        /// </summary>
        internal CategoryCode GetControlKind(ControlGroup group)
        {
            if (IsChecked(group, ControlSlots.Control2))
            {
                return CategoryCode.SecondSlot;
            }
            if (IsChecked(group, ControlSlots.Control3))
            {
                return CategoryCode.ThirdSlot;
            }
            if (IsChecked(group, ControlSlots.Control4))
            {
                return CategoryCode.FourthSlot;
            }
            return CategoryCode.None;
        }

        /// <summary>
        /// Refills the shared editor from the controls. Every field is reset first so values from a
        /// previous call do not carry over, then each checked mode ORs its flag and sets its value.
        /// Strict parsing failures return false at once, leaving the editor partly filled and user
        /// settings unwritten. On success it also writes the option choices to user settings and
        /// notifies the change tracker.
        /// </summary>
        internal override bool SaveValues(BuildNode node)
        {
            editor.SetPrimarySource(GetSources()[0]);
            editor.SetSecondarySource(GetSources()[1]);
            editor.SetFlags(PointDataFlags.BaseFlags.None);
            editor.SetPrefixText(null);
            editor.SetElevationSource(null);
            editor.SetElevationValue(0);
            editor.SetNumber(0L);
            editor.SetPointId(new GPntId());
            // Marks the edit as changed when the page reports pending changes; the flag starts
            // from None, so this is the first bit that can be set.
            if (HasChanges())
            {
                editor.SetFlags(editor.GetFlags() | PointDataFlags.BaseFlags.Changed);
            }
            if (IsChecked(PropertyBindings.FirstFlagCheck))
            {
                editor.SetFlags(editor.GetFlags() | PointDataFlags.BaseFlags.FirstFlag);
            }
            if (IsChecked(PropertyBindings.SecondFlagCheck))
            {
                editor.SetFlags(editor.GetFlags() | PointDataFlags.BaseFlags.SecondFlag);
            }
            if (IsChecked(PropertyBindings.EnableNoteCheck))
            {
                editor.SetFlags(editor.GetFlags() | PointDataFlags.BaseFlags.Note);
            }
            if (IsChecked(PropertyBindings.UsePrefixCheck))
            {
                editor.SetFlags(editor.GetFlags() | PointDataFlags.BaseFlags.Prefix);
                // Literal prefix text takes priority. Only when PrefixEdit is empty is a
                // structured prefix parsed from the point-id group, and a strict parse failure
                // aborts the whole save.
                if (!IsFieldEmpty(PropertyBindings.PrefixEdit))
                {
                    editor.SetPrefixText(GetText(PropertyBindings.PrefixEdit, ValueFormatter.ParseOptions.Default, null));
                }
                else
                {
                    GNumPrefix prefix;
                    if (!TryGetNumPrefix(PropertyBindings.PointIdGroup, out prefix, ValueFormatter.ParseOptions.Strict))
                    {
                        return false;
                    }
                    editor.SetPrefixText(null);
                    // Combines the prefix with the current point id, which was reset to a default
                    // id earlier in this call.
                    editor.SetPointId(new GPntId(editor.GetPointId(), prefix));
                }
            }
            if (IsChecked(PropertyBindings.UseNumberCheck))
            {
                long number;
                // The number must parse strictly as a long; otherwise the save is rejected before
                // the Number flag is set.
                if (!GetValue(PropertyBindings.NumberEdit, out number, ValueFormatter.ParseOptions.Strict))
                {
                    return false;
                }
                editor.SetNumber(number);
                editor.SetFlags(editor.GetFlags() | PointDataFlags.BaseFlags.Number);
            }
            if (IsChecked(PropertyBindings.UseElevationCheck))
            {
                editor.SetFlags(editor.GetFlags() | PointDataFlags.BaseFlags.Elevation);
                // As with the prefix, a non-empty source text wins. Otherwise a point id is parsed
                // from the elevation group, and the elevation value is read from ElevationEdit.
                if (!IsFieldEmpty(PropertyBindings.ElevationSourceEdit))
                {
                    editor.SetElevationSource(GetText(PropertyBindings.ElevationSourceEdit, ValueFormatter.ParseOptions.Default, null));
                }
                else
                {
                    GPntId pointId;
                    if (!TryGetPointId(PropertyBindings.ElevationGroup, out pointId, node, ValueFormatter.ParseOptions.Strict))
                    {
                        return false;
                    }
                    editor.SetElevationSource(null);
                    // Keeps the prefix already stored in the editor (possibly set from the prefix
                    // branch above) and takes only the number from the parsed id. The prefix
                    // branch must therefore run before this one.
                    editor.SetPointId(new GPntId(editor.GetPointId().GetPrefix(), pointId.GetNumber()));
                    editor.SetElevation(ReadInt(PropertyBindings.ElevationEdit, ValueFormatter.ParseOptions.Strict));
                }
            }
            if (IsChecked(PropertyBindings.UseElevationValueCheck))
            {
                int value;
                // Parsed strictly as an int; on failure the save stops and the ElevationValue flag
                // is not added.
                if (!GetValue(PropertyBindings.ElevationValueEdit, out value, ValueFormatter.ParseOptions.Strict))
                {
                    return false;
                }
                editor.SetElevationValue(value);
                editor.SetFlags(editor.GetFlags() | PointDataFlags.BaseFlags.ElevationValue);
            }
            // UseOptions is reset to false and only set true below when its check is on.
            // OptionValue is saved and passed to the editor whether or not options are in use.
            AppHost.GetUserSettings().PointSettings.UseOptions = false;
            AppHost.GetUserSettings().PointSettings.OptionValue = GetText(PropertyBindings.OptionValueEdit, ValueFormatter.ParseOptions.Strict, null);
            editor.SetOptionValue(AppHost.GetUserSettings().PointSettings.OptionValue);
            if (IsChecked(PropertyBindings.UseOptionsCheck))
            {
                AppHost.GetUserSettings().PointSettings.UseOptions = true;
                // FlagEnabled changes only while options are used. It is cleared first and set
                // again only when EnableFlagCheck is checked, which also adds the FlagEnabled bit.
                AppHost.GetUserSettings().PointSettings.FlagEnabled = false;
                if (IsChecked(PropertyBindings.EnableFlagCheck))
                {
                    AppHost.GetUserSettings().PointSettings.FlagEnabled = true;
                    editor.SetFlags(editor.GetFlags() | PointDataFlags.BaseFlags.FlagEnabled);
                }
                // Tested in order; the first checked option sets Mode and its flag. If none is
                // checked, Mode keeps its previous stored value and no option flag is added.
                if (IsChecked(PropertyBindings.OptionZeroCheck))
                {
                    AppHost.GetUserSettings().PointSettings.Mode = ProxyTypes.OptionMode.First;
                    editor.SetFlags(editor.GetFlags() | PointDataFlags.BaseFlags.OptionZero);
                }
                else if (IsChecked(PropertyBindings.OptionOneCheck))
                {
                    AppHost.GetUserSettings().PointSettings.Mode = ProxyTypes.OptionMode.Second;
                    editor.SetFlags(editor.GetFlags() | PointDataFlags.BaseFlags.OptionOne);
                }
                else if (IsChecked(PropertyBindings.OptionTwoCheck))
                {
                    AppHost.GetUserSettings().PointSettings.Mode = ProxyTypes.OptionMode.Third;
                    editor.SetFlags(editor.GetFlags() | PointDataFlags.BaseFlags.OptionTwo);
                }
            }
            // Publishes the updated point settings to the change tracker after every successful
            // save, including when options are off.
            SettingsManager.GetChangeTracker().NotifyChanged(AppHost.GetUserSettings().PointSettings, null);
            return true;
        }

        /// <summary>
        /// Runs the Apply action with the editor exactly as it stands and reports the event as
        /// handled. SaveValues is not called here; the editor holds whatever the last fill put into
        /// it.
        /// </summary>
        internal override ResultCode ConfirmAndClose(BuildNode node)
        {
            editor.SetKind(PointDataFlags.PointAction.Apply);
            editor.Execute();
            return ResultCode.Handled;
        }

        #endregion Базовые реализации

        #region Действия

        /// <summary>
        /// Opens the text editor on the shared editor's attribute collection and returns the
        /// nullable dialog result. Callers treat only true as acceptance.
        /// </summary>
        protected bool? ShowValueDialog()
        {
            ItemTextEditor dialog = new ItemTextEditor(editor.GetAttributes());
            return dialog.ShowDialog();
        }

        /// <summary>
        /// Validates and refills the editor through SaveValues; the Edit action runs only if that
        /// succeeds.
        /// </summary>
        protected void RunEditAction()
        {
            if (SaveValues((BuildNode)EventKind.ActionRequested))
            {
                editor.SetKind(PointDataFlags.PointAction.Edit);
                editor.Execute();
            }
        }

        /// <summary>
        /// Same gating as RunEditAction: an invalid field prevents the Copy action from running.
        /// </summary>
        protected void RunCopyAction()
        {
            if (SaveValues((BuildNode)EventKind.ActionRequested))
            {
                editor.SetKind(PointDataFlags.PointAction.Copy);
                editor.Execute();
            }
        }

        /// <summary>
        /// Same gating again, running the Renumber action only after a successful save.
        /// </summary>
        protected void RunRenumberAction()
        {
            if (SaveValues((BuildNode)EventKind.ActionRequested))
            {
                editor.SetKind(PointDataFlags.PointAction.Renumber);
                editor.Execute();
            }
        }

        #endregion Действия

        #region Привязки элементов

        /// <summary>
        /// Binds each control to a group and slot within it. The same slot name can recur across
        /// groups, so a binding is identified by the group/slot pair. GetControlKind queries slots
        /// by group through these same definitions.
        /// </summary>
        internal sealed class PropertyBindings : KeyHolderBase
        {
            /// <summary>
            /// Groups 0 and 1 are the two source groups registered in the constructor; their ids
            /// match the source indices used elsewhere.
            /// </summary>
            internal static ControlGroup PrimaryGroup = new ControlGroup(0);
            internal static ControlGroup SecondaryGroup = new ControlGroup(1);
            internal static ControlGroup PointIdGroup = new ControlGroup(2);
            internal static ControlGroup ElevationGroup = new ControlGroup(3);
            internal static ControlGroup NoteGroup = new ControlGroup(4);
            internal static ControlGroup OptionsGroup = new ControlGroup(5);
            internal static ControlGroup ButtonGroup = new ControlGroup(20);
            internal static ControlGroup ButtonGroupAlt = new ControlGroup(20);
            internal static ControlGroup FooterGroup = new ControlGroup(21);
            /// <summary>
            /// Prefix and number share PointIdGroup, so SaveValues parses the structured prefix
            /// from this group when PrefixEdit is empty.
            /// </summary>
            internal static ControlBinding UsePrefixCheck = new ControlBinding(PointIdGroup, ControlSlots.Control1);
            internal static ControlBinding PrefixLabel = new ControlBinding(PointIdGroup, ControlSlots.Label1);
            internal static ControlBinding PrefixField = new ControlBinding(PointIdGroup, ControlSlots.Prefix);
            internal static ControlBinding PrefixHintLabel = new ControlBinding(PointIdGroup, ControlSlots.Label3);
            internal static ControlBinding PrefixEdit = new ControlBinding(PointIdGroup, ControlSlots.Edit1);
            internal static ControlBinding UseNumberCheck = new ControlBinding(PointIdGroup, ControlSlots.Control2);
            internal static ControlBinding NumberLabel = new ControlBinding(PointIdGroup, ControlSlots.Label2);
            internal static ControlBinding NumberEdit = new ControlBinding(PointIdGroup, ControlSlots.Edit2);
            /// <summary>
            /// Elevation controls share ElevationGroup, the group SaveValues uses to parse a point
            /// id when no elevation source text is entered.
            /// </summary>
            internal static ControlBinding UseElevationCheck = new ControlBinding(ElevationGroup, ControlSlots.Control1);
            internal static ControlBinding ElevationLabel = new ControlBinding(ElevationGroup, ControlSlots.Label1);
            internal static ControlBinding ElevationNum = new ControlBinding(ElevationGroup, ControlSlots.Num);
            internal static ControlBinding ElevationHintLabel = new ControlBinding(ElevationGroup, ControlSlots.Label3);
            internal static ControlBinding ElevationEdit = new ControlBinding(ElevationGroup, ControlSlots.Edit3);
            internal static ControlBinding ElevationUnitLabel = new ControlBinding(ElevationGroup, ControlSlots.Label4);
            internal static ControlBinding ElevationSourceEdit = new ControlBinding(ElevationGroup, ControlSlots.Edit1);
            internal static ControlBinding UseElevationValueCheck = new ControlBinding(ElevationGroup, ControlSlots.Control2);
            internal static ControlBinding ElevationValueLabel = new ControlBinding(ElevationGroup, ControlSlots.Label2);
            internal static ControlBinding ElevationValueEdit = new ControlBinding(ElevationGroup, ControlSlots.Edit2);
            /// <summary>
            /// In OptionsGroup, slots Control2, Control3 and Control4 are SecondFlagCheck,
            /// UseOptionsCheck and OptionZeroCheck.
            /// </summary>
            internal static ControlBinding FirstFlagCheck = new ControlBinding(OptionsGroup, ControlSlots.Control1);
            internal static ControlBinding SecondFlagCheck = new ControlBinding(OptionsGroup, ControlSlots.Control2);
            internal static ControlBinding UseOptionsCheck = new ControlBinding(OptionsGroup, ControlSlots.Control3);
            internal static ControlBinding OptionZeroCheck = new ControlBinding(OptionsGroup, ControlSlots.Control4);
            internal static ControlBinding OptionOneCheck = new ControlBinding(OptionsGroup, ControlSlots.Control5);
            internal static ControlBinding OptionTwoCheck = new ControlBinding(OptionsGroup, ControlSlots.Control6);
            internal static ControlBinding DisableFlagCheck = new ControlBinding(OptionsGroup, ControlSlots.Control7);
            internal static ControlBinding EnableFlagCheck = new ControlBinding(OptionsGroup, ControlSlots.Control8);
            internal static ControlBinding OptionValueEdit = new ControlBinding(OptionsGroup, ControlSlots.Edit1);
            internal static ControlBinding EnableNoteCheck = new ControlBinding(NoteGroup, ControlSlots.Control1);
            /// <summary>
            /// The OK button is bound to the empty group, while the three action buttons share
            /// group 20.
            /// </summary>
            internal static ControlBinding OkButton = new ControlBinding(ControlGroup.GetNone(), ControlSlots.BtnOk);
            internal static ControlBinding EditButton = new ControlBinding(ButtonGroup, ControlSlots.Button1);
            internal static ControlBinding CopyButton = new ControlBinding(ButtonGroup, ControlSlots.Button2);
            internal static ControlBinding RenumberButton = new ControlBinding(ButtonGroup, ControlSlots.Button3);
            internal static ControlBinding NoteButton = new ControlBinding(NoteGroup, ControlSlots.Button1);
        }

        #endregion Привязки элементов
    }
}
