/*
 * Handles the settings page's tolerance profile commands, DXF settings read-back, a first-date
 * display, and the routing of dialog messages to its operation handlers. RefreshProfiles loads the
 * profile names from ToleranceFactory and preselects the one stored as SystemName.
 * UpdateProfileState(null) then copies the selected profile's name and tolerance labels into the
 * page controls. SaveProfile, DeleteProfile and ApplyProfile are reached through HandleCommand2's
 * button clicks. OnMessage passes commit, value-change and grouped-control events to the Handlers
 * array, and ConfirmClose asks the enabled handlers before resetting the profile and raising
 * change notifications.
 */
using System.Collections.Generic;

using ParseOptions = ValueFormatter.ParseOptions;
namespace App.Views
{
    public sealed partial class ConnectedView : SettingsPageBase
    {
        /// <summary>
        /// Names are added in factory order. If several names equal SystemName, the last one is
        /// selected, because selected is overwritten on each match. For example, names {"A","B"}
        /// with SystemName "B" gives selected 1. UpdateProfileState(null) then fills the fields
        /// from that selected entry.
        /// </summary>
        private void RefreshProfiles()
        {
            ClearItems(ControlIds.PageGroup1102Control1);
            List<string> names = ToleranceFactory.GetSystemNames();
            // Stays -1 when no stored name equals SystemName, which is passed to SelectItem as the "no
            // match" index.
            int selected = -1;
            for (int index = 0; index < names.Count; index = index + 1)
            {
                string name = names[index];
                // Uses an ordinal, case-sensitive string comparison, and reads the stored
                // SystemName again on every iteration.
                if (name == AppHost.GetUserSettings().GetToleranceCheckSettings().SystemName)
                {
                    selected = index;
                }
                AddItem(ControlIds.PageGroup1102Control1, name);
            }
            SelectItem(ControlIds.PageGroup1102Control1, selected);
            UpdateProfileState(null);
        }
        /// <summary>
        /// An empty name box saves nothing. The method still returns true, so callers cannot tell
        /// whether a save took place. The new profile gets one FieldBinding per Entries pair,
        /// labelled with that pair's control text, and is handed to ChangeToDefaultSystem.
        /// </summary>
        private bool SaveProfile()
        {
            string profileName = GetText(ControlIds.PageGroup1102Edit1, ValueFormatter.ParseOptions.Any, null);
            if (!string.IsNullOrEmpty(profileName))
            {
                ToleranceSystem profile = new ToleranceSystem();
                profile.SetName(profileName);
                foreach (SettingPair pair in Entries)
                {
                    FieldBinding field = new FieldBinding(pair.Key);
                    field.SetLabel(GetText(pair.Value, ValueFormatter.ParseOptions.Any, null));
                    profile.GetBindings().Add(field);
                }
                ToleranceFactory.ChangeToDefaultSystem(profile);
                RefreshProfiles();
                // RefreshProfiles has already called UpdateProfileState(null) for the preselected
                // entry. This call passes the non-empty name, so it only selects the saved profile
                // and returns early without reloading the fields.
                UpdateProfileState(profileName);
            }
            return true;
        }
        /// <summary>
        /// Acts on the list's selected item, not on the name box. After deleting, it reloads
        /// through LoadStartupOptions, and UpdateProfileState(null) shows whatever is selected
        /// afterwards. It returns true whether or not anything was deleted.
        /// </summary>
        private bool DeleteProfile()
        {
            string profileName = GetSelectedItem(ControlIds.PageGroup1102Control1) as string;
            if (!string.IsNullOrEmpty(profileName))
            {
                ToleranceFactory.DeleteSystem(profileName);
                LoadStartupOptions();
                UpdateProfileState(null);
            }
            return true;
        }
        /// <summary>
        /// The profile becomes active only when ChangeToActualSystem returns non-null. Unlike
        /// ActivateProfile, this leaves SystemName and CheckTolerances unchanged.
        /// </summary>
        private void ApplyProfile()
        {
            string profileName = GetSelectedItem(ControlIds.PageGroup1102Control1) as string;
            if (!string.IsNullOrEmpty(profileName))
            {
                ToleranceSystem profile = ToleranceFactory.ChangeToActualSystem(profileName);
                if (profile != null)
                {
                    AppHost.GetUserSettings().SetActiveSettings(profile);
                }
            }
        }
        /// <summary>
        /// SaveProfile runs first, so a non-empty name in the edit box is stored and selected
        /// before the selected item is read below. The tolerance settings are then marked modified,
        /// the check flag is copied from the checkbox, and the selected profile is activated.
        /// </summary>
        private bool ActivateProfile()
        {
            SaveProfile();
            ToleranceCheckSettings settings = AppHost.GetUserSettings().GetToleranceCheckSettings();
            settings.SetModified(true);
            settings.CheckTolerances = IsChecked(ControlIds.PageGroup1101Control1);
            string profileName = GetSelectedItem(ControlIds.PageGroup1102Control1) as string;
            AppHost.GetUserSettings().SetActiveSettings(ToleranceFactory.ChangeToActualSystem(profileName));
            // SystemName is what RefreshProfiles matches against to preselect the active profile
            // on the next refresh (and the system ToleranceFactory.Initialize activates).
            settings.SystemName = profileName;
            return true;
        }
        /// <summary>
        /// Has two modes. With a non-empty name, it only selects that list item and returns,
        /// leaving the fields unchanged. With null or empty, it clears groups 1103 to 1106, copies
        /// the selected name into the edit box, and sets each entry's control to its binding's
        /// label. Entries without a binding are not written.
        /// </summary>
        [Marker(2)]
        private void UpdateProfileState(string profileName)
        {
            if (!string.IsNullOrEmpty(profileName))
            {
                SelectItem(ControlIds.PageGroup1102Control1, profileName);
                return;
            }
            ClearGroup(ControlIds.PageGroup1103);
            ClearGroup(ControlIds.PageGroup1104);
            ClearGroup(ControlIds.PageGroup1105);
            ClearGroup(ControlIds.PageGroup1106);
            profileName = GetSelectedItem(ControlIds.PageGroup1102Control1) as string;
            SetText(ControlIds.PageGroup1102Edit1, profileName);
            // The profile name comes from the current selection and may be null when nothing is
            // selected; ChangeToActualSystem still returns a profile with a binding per tolerance.
            ToleranceSystem profile = ToleranceFactory.ChangeToActualSystem(profileName);
            foreach (SettingPair pair in Entries)
            {
                FieldBinding field = profile.FindBinding(pair.Key);
                if (field != null)
                {
                    SetText(pair.Value, field.GetLabel());
                }
            }
        }
        /// <summary>
        /// The checks are separate ifs rather than else-ifs, so each one is tested against every
        /// command. A selection change in the profile list refreshes the fields, and the button
        /// clicks map to save, delete, apply or the configuration dialog.
        /// </summary>
        public void HandleCommand2(BuildNode command)
        {
            if (command.GetKey() == EventKind.SelectionChanged && command.GetSource() == ControlIds.PageGroup1102Control1)
            {
                UpdateProfileState(null);
            }
            if (command.GetKey() == EventKind.Click)
            {
                if (command.GetSource() == ControlIds.PageGroup1102Button1)
                {
                    SaveProfile();
                }
                if (command.GetSource() == ControlIds.PageGroup1102Button2)
                {
                    DeleteProfile();
                }
                if (command.GetSource() == ControlIds.PageGroup1102Button3)
                {
                    ApplyProfile();
                }
                if (command.GetSource() == ControlIds.PageGroup1101Button1)
                {
                    new ConfigPage().ShowDialog();
                }
            }
        }
        /// <summary>
        /// Copies the checkboxes and the fields of groups 1301 to 1303 into the DXF settings.
        /// Numeric fields are read with GetNumber and line-type names with GetText. Any exception
        /// is swallowed and reported as false, and values assigned before the failure are kept.
        /// </summary>
        private bool LoadDxfSettings()
        {
            DxfSettings dxf = AppHost.GetUserSettings().GetDxfSettings();
            // The settings are marked modified before reading, so they stay flagged even when a
            // read throws partway and the method returns false with only some values assigned.
            dxf.SetModified(true);
            try
            {
                dxf.CheckAddModelProperties = IsChecked(ControlIds.PageGroup1301Control1);
                dxf.RemoveExtDXF = IsChecked(ControlIds.PageGroup1301Control2);
                dxf.SetDimLinetype = IsChecked(ControlIds.PageGroup1301Control3);
                dxf.SetProperLinetype = IsChecked(ControlIds.PageGroup1301Control4);
                dxf.DimLTypePattern = GetNumber(ControlIds.PageGroup1301Edit1, ValueFormatter.ParseOptions.Any);
                dxf.DimLtypeSpecExpr = GetNumber(ControlIds.PageGroup1301Edit2, ValueFormatter.ParseOptions.Any);
                dxf.DimLtypeTxtExpr = GetNumber(ControlIds.PageGroup1301Edit3, ValueFormatter.ParseOptions.Any);
                dxf.LtNameCenter = GetText(ControlIds.PageGroup1302Edit1, ValueFormatter.ParseOptions.Unspecified, null);
                dxf.LtNameHidden = GetText(ControlIds.PageGroup1302Edit2, ValueFormatter.ParseOptions.Unspecified, null);
                dxf.LtNamePhantom = GetText(ControlIds.PageGroup1302Edit3, ValueFormatter.ParseOptions.Unspecified, null);
                dxf.LtNameDashdot = GetText(ControlIds.PageGroup1302Edit4, ValueFormatter.ParseOptions.Unspecified, null);
                dxf.LinetypeTableSystemPattern = GetNumber(ControlIds.PageGroup1303Edit10, ValueFormatter.ParseOptions.Any);
                dxf.LinetypeTableSystemCenterRelLengths = GetText(ControlIds.PageGroup1303Edit1, ValueFormatter.ParseOptions.Unspecified, null);
                dxf.LinetypeTableSystemPhantomRelLengths = GetText(ControlIds.PageGroup1303Edit2, ValueFormatter.ParseOptions.Unspecified, null);
                dxf.LinetypeTableSystemDashdotRelLengths = GetText(ControlIds.PageGroup1303Edit3, ValueFormatter.ParseOptions.Unspecified, null);
            }
            catch
            {
                return false;
            }
            return true;
        }
        public void OnRefresh(BuildNode command)
        {
        }
        /// <summary>
        /// Nullable&lt;DateTime&gt;.ToString formats the underlying date with the current culture.
        /// Without a first date, the edit shows Strings.DefaultTimestampText instead.
        /// </summary>
        private void SetTimestampText()
        {
            System.Nullable<System.DateTime> firstDate = DataIndexCache.GetFirstDate();
            if (firstDate.HasValue)
            {
                SetText(ControlIds.PageGroup1201Edit1, firstDate.ToString());
            }
            else
            {
                SetText(ControlIds.PageGroup1201Edit1, Strings.DefaultTimestampText);
            }
        }
        private void RefreshTimestamp()
        {
            SetTimestampText();
        }
        /// <summary>
        /// Records the current tab index for later use and always reports success.
        /// </summary>
        public override bool CaptureSelectedIndex(BuildNode command)
        {
            lastSelectedIndex = ProfileTabs.SelectedIndex;
            return true;
        }
        /// <summary>
        /// Commit invokes every handler's completion. ValueChanged enables each handler whose
        /// target is the source control. The final block forwards the command to at most one
        /// handler, the first whose key range contains the source, and then stops.
        /// </summary>
        internal override void OnMessage(BuildNode command)
        {
            if (command.GetKey() == EventKind.Commit)
            {
                OperationRequest[] handlers = Handlers;
                for (int index = 0; index < handlers.Length; index = index + 1)
                {
                    OperationRequest handler = handlers[index];
                    handler.GetCompletion().Invoke();
                }
            }
            if (command.GetKey() == EventKind.ValueChanged)
            {
                OperationRequest[] changedHandlers = Handlers;
                for (int index = 0; index < changedHandlers.Length; index = index + 1)
                {
                    OperationRequest handler = changedHandlers[index];
                    if (handler.GetTarget() == command.GetSource())
                    {
                        handler.SetEnabled(true);
                    }
                }
            }
            if (command.GetKey() == EventKind.Click && command.GetSource() >= ControlIds.PageGroup505Control5 && command.GetSource() <= ControlIds.PageGroup505Control9)
            {
                // The index is the source's Scope minus Control5's Scope, so Control5 maps to
                // ItemNames[0] and each following control to the next name.
                SetText(ControlIds.PageGroup505Edit1, ItemNames[(int)command.GetSource().Scope() - (int)ControlIds.PageGroup505Control5.Scope()]);
            }
            if (ControlBinding.IsValid(command.GetSource()))
            {
                OperationRequest[] groupHandlers = Handlers;
                for (int index = 0; index < groupHandlers.Length; index = index + 1)
                {
                    OperationRequest handler = groupHandlers[index];
                    // A handler covers keys from its target key up to, but not including, target
                    // key plus 100. For example, a target key of 1300 matches sources 1300 through
                    // 1399 but not 1400. Handlers without a ProgressReporter are passed over.
                    if (handler.GetTarget().Key().GetValue() <= command.GetSource().Key().GetValue() && command.GetSource().Key().GetValue() < handler.GetTarget().Key().GetValue() + 100 && handler.ProgressReporter != null)
                    {
                        handler.ProgressReporter(command);
                        return;
                    }
                }
            }
        }
        /// <summary>
        /// Accepts every command.
        /// </summary>
        internal override bool CanHandle(BuildNode command)
        {
            return true;
        }
        /// <summary>
        /// Only enabled handlers are consulted, and one whose CanContinue returns false cancels the
        /// close. On cancel, the profile reset and both notifications are skipped. They run only
        /// after every enabled handler has allowed the close.
        /// </summary>
        internal override ResultCode ConfirmClose(BuildNode command)
        {
            OperationRequest[] handlers = Handlers;
            for (int index = 0; index < handlers.Length; index = index + 1)
            {
                OperationRequest handler = handlers[index];
                if (handler.IsEnabled())
                {
                    if (handler.CanContinue != null && !handler.CanContinue())
                    {
                        return ResultCode.Cancel;
                    }
                }
            }
            SettingsManager.ResetProfile();
            EventBus.Raise(NotificationKind.ConfigurationChanged, null);
            EventBus.Raise(NotificationKind.DisplayFormatsChanged, null);
            return ResultCode.Ok;
        }
        /// <summary>
        /// Links a tolerance kind to the control that shows its label. SaveProfile reads these
        /// controls into bindings, and UpdateProfileState writes bindings back into them.
        /// </summary>
        private sealed class SettingPair
        {
            public SettingPair(ToleranceKind key, ControlBinding value)
            {
                Key = key;
                Value = value;
            }
            public ToleranceKind Key;
            public ControlBinding Value;
        }
        internal sealed partial class ControlIds : KeyHolderBase
        {
        }
    }
}
