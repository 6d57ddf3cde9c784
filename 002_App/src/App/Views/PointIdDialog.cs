/*
 * A page for setting how point identifiers are generated. It turns its check boxes and edits into
 * settings on one shared PointIdEditor, then runs that editor in a chosen action mode. Start seeds
 * source 0 and the default checks. Changes to controls go through HandleControlEvent, which keeps
 * paired options exclusive and raises Refresh to recompute which controls are enabled.
 * BuildPointId must fill the editor before any of the three mode buttons call Run; those buttons
 * call it themselves. ConfirmResult runs ModeOne on whatever the editor already holds.
 */
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Linq.Expressions;
using Zalsatra.Core;
using Zalsatra.Core.BaseTypes;
using Zalsatra.Core.Data.DataSource;

namespace App.Views
{
/// <summary>
/// Page that sets how point identifiers are generated.
/// </summary>
public sealed partial class PointIdDialog : DialogBase {
    /// <summary>
    /// The display name and description are looked up once per page instance and are then returned
    /// unchanged by GetDisplayName and GetDescription.
    /// </summary>
    private readonly string displayName = ResourceLookup.LookupString(1405754352);
    private readonly string description = ResourceLookup.LookupString(1405751751);
    /// <summary>
    /// This one editor is shared by BuildPointId, the mode buttons, ConfirmResult and
    /// ShowPointDialog. Its item list lives as long as the page, so items produced by one Run can
    /// still be shown or checked later.
    /// </summary>
    private readonly PointIdEditor editor = new PointIdEditor();

    public PointIdDialog() {
        InitializeComponent();
        // Binds the MeasClassGroup slot to data of type MeasClass, so that column lists those
        // entries rather than the Polar source chosen in Start.
        BindDataSource(ControlBindings.MeasClassGroup, GDataSource.DataContentsTypes.MeasClass, ExportSourceInfo.BindingMode.Default);
    }

    /// <summary>
    /// A static set shared by every instance. It pairs each listed binding with its catalog text
    /// using the default tooltip mode, and it titles the MeasClassGroup and GeneralGroup slots.
    /// Labels such as PrefixLabel and NumLabel get no text here.
    /// </summary>
    private static readonly BindingSet bindings = new BindingSet(new CommandDescriptor[] {
        new CommandDescriptor(ControlBindings.PrefixPanel, Catalog.PrefixPanelText(), ToolTipHelper.BindingMode.Default),
        new CommandDescriptor(ControlBindings.PrefixValue, Catalog.PrefixValueText(), ToolTipHelper.BindingMode.Default),
        new CommandDescriptor(ControlBindings.PrefixEdit, Catalog.PrefixEditText(), ToolTipHelper.BindingMode.Default),
        new CommandDescriptor(ControlBindings.PrefixPanelSecond, Catalog.PrefixPanelSecondText(), ToolTipHelper.BindingMode.Default),
        new CommandDescriptor(ControlBindings.PrefixEditSecond, Catalog.PrefixEditSecondText(), ToolTipHelper.BindingMode.Default),
        new CommandDescriptor(ControlBindings.NumPanel, Catalog.NumPanelText(), ToolTipHelper.BindingMode.Default),
        new CommandDescriptor(ControlBindings.NumValue, Catalog.NumValueText(), ToolTipHelper.BindingMode.Default),
        new CommandDescriptor(ControlBindings.NumEdit, Catalog.NumEditText(), ToolTipHelper.BindingMode.Default),
        new CommandDescriptor(ControlBindings.NumPanelSecond, Catalog.NumPanelSecondText(), ToolTipHelper.BindingMode.Default),
        new CommandDescriptor(ControlBindings.NumEditSecond, Catalog.NumEditSecondText(), ToolTipHelper.BindingMode.Default),
        new CommandDescriptor(ControlBindings.ExtraPanel, Catalog.ExtraPanelText(), ToolTipHelper.BindingMode.Default),
        new CommandDescriptor(ControlBindings.ExtraPanelSecond, Catalog.ExtraPanelSecondText(), ToolTipHelper.BindingMode.Default),
        new CommandDescriptor(ControlBindings.FirstButton, Catalog.FirstButtonText(), ToolTipHelper.BindingMode.Default),
        new CommandDescriptor(ControlBindings.SecondButton, Catalog.SecondButtonText(), ToolTipHelper.BindingMode.Default),
        new CommandDescriptor(ControlBindings.ThirdButton, Catalog.ThirdButtonText(), ToolTipHelper.BindingMode.Default),
        new CommandDescriptor(ControlBindings.ExtraPanelTen, Catalog.ExtraPanelTenText(), ToolTipHelper.BindingMode.Default),
        new CommandDescriptor(ControlBindings.ExtraPanelEleven, Catalog.ExtraPanelElevenText(), ToolTipHelper.BindingMode.Default),
        new CommandDescriptor(ControlBindings.ExtraPanelTwelve, Catalog.ExtraPanelTwelveText(), ToolTipHelper.BindingMode.Default),
        new CommandDescriptor(ControlBindings.MainPanel, Catalog.MainPanelText(), ToolTipHelper.BindingMode.Default),
        new CommandDescriptor(ControlBindings.MainButton, Catalog.MainButtonText(), ToolTipHelper.BindingMode.Default),
        new CommandDescriptor(ControlBindings.OkButton, Catalog.OkButtonText(), ToolTipHelper.BindingMode.Default)
    }).WithGroupTitle(ControlBindings.MeasClassGroup, Catalog.MeasClassGroupText())
      .WithGroupTitle(ControlBindings.GeneralGroup, Catalog.GeneralGroupText());

    public override string GetDisplayName() {
        return displayName;
    }

    public override string GetDescription() {
        return description;
    }

    /// <summary>
    /// The mode argument is not read. NumPanel is checked without notification, so the Changed
    /// branch of HandleControlEvent does not run and the NumPanelSecond check is not cleared here.
    /// The Refresh event then applies the enabled states. Start always returns true.
    /// </summary>
    public override bool Start(int mode) {
        GetSources().SetSource(0, AppHelpers.FindDefaultSource(GDataSource.DataContentsTypes.Polar));
        SetCheckedNoNotify(ControlBindings.NumPanel, true);
        SetText(ControlBindings.NumValue, ResourceLookup.LookupString(1405751763));
        RaiseEvent((CommandArgs)CommandId.Refresh);
        return true;
    }

    public override BindingSet GetBindings() {
        return bindings;
    }

    /// <summary>
    /// Makes source 0 the page's current source, then refreshes so the enabled states follow the
    /// checks.
    /// </summary>
    internal override void ApplyDefaults(CommandArgs args) {
        SetCurrentSource(GetSources()[0]);
        RaiseEvent((CommandArgs)CommandId.Refresh);
    }

    /// <summary>
    /// Every call first re-enables the OK button and the three mode buttons, and only then disables
    /// them where needed. State left over from an earlier call therefore never sticks.
    /// </summary>
    public override void UpdateControlStates() {
        EnableControl(ControlBindings.OkButton);
        EnableControl(ControlBindings.FirstButton);
        EnableControl(ControlBindings.SecondButton);
        EnableControl(ControlBindings.ThirdButton);
        if (!GetSources().IsDefined(0)) {
            DisableControl(ControlBindings.OkButton, Strings.NoSourceData());
            DisableControl(ControlBindings.FirstButton, Strings.NoSourceData());
            DisableControl(ControlBindings.SecondButton, Strings.NoSourceData());
            DisableControl(ControlBindings.ThirdButton, Strings.NoSourceData());
        }
        // The OK button needs at least one of the five prefix, number or Main checks. ExtraPanel
        // and the ExtraPanelTen to ExtraPanelTwelve checks do not count. For example, with only
        // ExtraPanel checked, OK is disabled with the NothingSelected text.
        if (!(IsChecked(ControlBindings.PrefixPanel) || IsChecked(ControlBindings.NumPanel) || IsChecked(ControlBindings.PrefixPanelSecond) || IsChecked(ControlBindings.NumPanelSecond) || IsChecked(ControlBindings.MainPanel))) {
            DisableControl(ControlBindings.OkButton, Strings.NothingSelected());
        }
    }

    /// <summary>
    /// Only the Changed and Refresh keys are acted on. A Changed event raises Refresh itself, so
    /// one user change ends with the control states recomputed.
    /// </summary>
    internal override void HandleControlEvent(CommandArgs args) {
        if (args.GetKey() == CommandId.Changed) {
            RaiseEvent((CommandArgs)CommandId.Refresh);
            // The Main button opens the item list. The three mode buttons each build the
            // identifier settings and run the editor in their own mode.
            if (args.GetSource() == ControlBindings.MainButton) {
                ShowPointDialog();
            } else if (args.GetSource() == ControlBindings.FirstButton) {
                SetModeTwo();
            } else if (args.GetSource() == ControlBindings.SecondButton) {
                SetModeThree();
            } else if (args.GetSource() == ControlBindings.ThirdButton) {
                SetModeFour();
            } else if (args.GetSource() == ControlBindings.PrefixPanel) {
                // PrefixPanel and PrefixPanelSecond exclude each other: checking one clears the
                // error mark on its own edit and unchecks the other. Unchecking leaves the partner
                // untouched, so both can be off. The number pair below follows the same rule.
                if (IsChecked(ControlBindings.PrefixPanel)) {
                    ClearError(ControlBindings.PrefixValue);
                    SetChecked(ControlBindings.PrefixPanelSecond, false);
                }
                UpdateControlStates();
            } else if (args.GetSource() == ControlBindings.PrefixPanelSecond) {
                if (IsChecked(ControlBindings.PrefixPanelSecond)) {
                    ClearError(ControlBindings.PrefixEditSecond);
                    SetChecked(ControlBindings.PrefixPanel, false);
                }
                UpdateControlStates();
            } else if (args.GetSource() == ControlBindings.NumPanel) {
                if (IsChecked(ControlBindings.NumPanel)) {
                    ClearError(ControlBindings.NumValue);
                    SetChecked(ControlBindings.NumPanelSecond, false);
                }
                UpdateControlStates();
            } else if (args.GetSource() == ControlBindings.NumPanelSecond) {
                if (IsChecked(ControlBindings.NumPanelSecond)) {
                    ClearError(ControlBindings.NumEditSecond);
                    SetChecked(ControlBindings.NumPanel, false);
                }
                UpdateControlStates();
            }
            // MainPanel is tested outside the else-if chain. Checking it opens the item dialog
            // only when the editor already holds items, for example after a mode button has run.
            // With an empty list nothing opens.
            if (args.GetSource() == ControlBindings.MainPanel) {
                if (IsChecked(args.GetSource()) && !editor.GetItems().IsEmpty()) {
                    ShowPointDialog();
                }
                UpdateControlStates();
            }
            RaiseEvent((CommandArgs)CommandId.Refresh);
        }
        // If Main is checked, the four prefix and number checks are cleared first, so they are
        // never in effect together with Main. The enable and disable rules below then act on the
        // checks as they now stand.
        if (args.GetKey() == CommandId.Refresh) {
            if (IsChecked(ControlBindings.MainPanel)) {
                SetChecked(ControlBindings.PrefixPanel, false);
                SetChecked(ControlBindings.NumPanel, false);
                SetChecked(ControlBindings.PrefixPanelSecond, false);
                SetChecked(ControlBindings.NumPanelSecond, false);
            }
            DisableWhenChecked(ControlBindings.MainPanel, new ControlBinding[] { ControlBindings.PrefixPanel, ControlBindings.NumPanel, ControlBindings.PrefixPanelSecond, ControlBindings.NumPanelSecond });
            // Each check disables the controls of its exclusive partner, and each partner's own
            // controls are enabled only while its check is set. ExtraPanelSecond can only be used
            // while ExtraPanel is checked.
            DisableWhenChecked(ControlBindings.PrefixPanel, new ControlBinding[] { ControlBindings.PrefixLabelSecond, ControlBindings.PrefixEditSecond });
            DisableWhenChecked(ControlBindings.PrefixPanelSecond, new ControlBinding[] { ControlBindings.PrefixLabel, ControlBindings.PrefixValue, ControlBindings.PrefixLabelExtra, ControlBindings.PrefixEdit });
            DisableWhenChecked(ControlBindings.NumPanel, new ControlBinding[] { ControlBindings.NumLabelSecond, ControlBindings.NumEditSecond });
            DisableWhenChecked(ControlBindings.NumPanel, new ControlBinding[] { ControlBindings.NumLabelSecond, ControlBindings.NumEditSecond });
            DisableWhenChecked(ControlBindings.NumPanel, new ControlBinding[] { ControlBindings.NumLabelSecond, ControlBindings.NumEditSecond });
            EnableWhenChecked(ControlBindings.PrefixPanel, new ControlBinding[] { ControlBindings.PrefixLabel, ControlBindings.PrefixValue, ControlBindings.PrefixLabelExtra, ControlBindings.PrefixEdit });
            EnableWhenChecked(ControlBindings.PrefixPanelSecond, new ControlBinding[] { ControlBindings.PrefixLabelSecond, ControlBindings.PrefixEditSecond });
            EnableWhenChecked(ControlBindings.NumPanel, new ControlBinding[] { ControlBindings.NumLabel, ControlBindings.NumValue, ControlBindings.NumLabelFour, ControlBindings.NumEdit });
            EnableWhenChecked(ControlBindings.NumPanelSecond, new ControlBinding[] { ControlBindings.NumLabelSecond, ControlBindings.NumEditSecond });
            EnableWhenChecked(ControlBindings.ExtraPanel, new ControlBinding[] { ControlBindings.ExtraPanelSecond });
        }
    }

    /// <summary>
    /// Every call first resets the editor's source, target, flags, prefix, number text, increment,
    /// offset and point identifier, so nothing from an earlier build carries over. Then each
    /// checked option adds its flag and value. The method returns false at the first value that
    /// fails a strict parse, leaving the editor only partly filled. Example: with no selection,
    /// ExtraPanel and NumPanel checked and NumEdit holding "A7", the flags become Extra or Number,
    /// the number text is "A7", and the point identifier stays empty.
    /// </summary>
    internal override bool BuildPointId(CommandArgs args) {
        editor.SetSource(GetSources()[0]);
        editor.SetTarget(null);
        editor.SetFlags(PointIdFlags.BaseFlags.None);
        editor.SetPrefix(null);
        editor.SetNumberText(null);
        editor.SetIncrement(0);
        editor.SetOffset(0L);
        editor.SetPointId(new GPntId());
        // The Selection flag depends only on HasSelection, not on any control on this page.
        if (HasSelection()) {
            editor.SetFlags(editor.GetFlags() | PointIdFlags.BaseFlags.Selection);
        }
        if (IsChecked(ControlBindings.ExtraPanel)) {
            editor.SetFlags(editor.GetFlags() | PointIdFlags.BaseFlags.Extra);
        }
        if (IsChecked(ControlBindings.ExtraPanelSecond)) {
            editor.SetFlags(editor.GetFlags() | PointIdFlags.BaseFlags.ExtraSecond);
        }
        if (IsChecked(ControlBindings.ExtraPanelTen)) {
            editor.SetFlags(editor.GetFlags() | PointIdFlags.BaseFlags.ExtraTen);
        }
        if (IsChecked(ControlBindings.ExtraPanelEleven)) {
            editor.SetFlags(editor.GetFlags() | PointIdFlags.BaseFlags.ExtraEleven);
        }
        if (IsChecked(ControlBindings.ExtraPanelTwelve)) {
            editor.SetFlags(editor.GetFlags() | PointIdFlags.BaseFlags.ExtraTwelve);
        }
        if (IsChecked(ControlBindings.MainPanel)) {
            editor.SetFlags(editor.GetFlags() | PointIdFlags.BaseFlags.Main);
        }
        if (IsChecked(ControlBindings.PrefixPanel)) {
            editor.SetFlags(editor.GetFlags() | PointIdFlags.BaseFlags.Prefix);
            // A typed prefix is kept as plain text. With the edit empty, the prefix is parsed from
            // the prefix group and merged into the editor's current point identifier.
            if (!IsFieldEmpty(ControlBindings.PrefixEdit)) {
                editor.SetPrefix(GetText(ControlBindings.PrefixEdit));
            } else {
                GNumPrefix prefix;
                // The prefix group is parsed strictly; if it cannot be read as a prefix, the build
                // stops and returns false.
                if (!TryGetNumPrefix(ControlBindings.PrefixGroup, out prefix, ValueFormatter.ParseOptions.Strict)) {
                    return false;
                }
                editor.SetPointId(new GPntId(editor.GetPointId(), prefix));
            }
        }
        // The offset is parsed strictly as a 64-bit value from the second prefix edit. The
        // PrefixOffset flag is added only after the parse succeeds.
        if (IsChecked(ControlBindings.PrefixPanelSecond)) {
            long offset;
            if (!GetValue(ControlBindings.PrefixEditSecond, out offset, ValueFormatter.ParseOptions.Strict)) {
                return false;
            }
            editor.SetOffset(offset);
            editor.SetFlags(editor.GetFlags() | PointIdFlags.BaseFlags.PrefixOffset);
        }
        // When the number edit is empty, the identifier parsed here replaces the one set in the
        // prefix step. The number text is cleared so only the parsed identifier is used.
        if (IsChecked(ControlBindings.NumPanel)) {
            editor.SetFlags(editor.GetFlags() | PointIdFlags.BaseFlags.Number);
            if (!IsFieldEmpty(ControlBindings.NumEdit)) {
                editor.SetNumberText(GetText(ControlBindings.NumEdit));
            } else {
                editor.SetNumberText(null);
                GPntId pointId;
                // The parse is passed args, so the identifier can differ between the Apply build
                // and a build started with other arguments.
                if (!TryGetPointId(ControlBindings.NumGroup, out pointId, args, ValueFormatter.ParseOptions.Strict)) {
                    return false;
                }
                editor.SetPointId(pointId);
            }
        }
        // The increment is parsed strictly as a 32-bit integer. NumberIncrement is flagged only
        // after a successful parse; otherwise the increment stays at the 0 set by the reset.
        if (IsChecked(ControlBindings.NumPanelSecond)) {
            int increment;
            if (!GetValue(ControlBindings.NumEditSecond, out increment, ValueFormatter.ParseOptions.Strict)) {
                return false;
            }
            editor.SetIncrement(increment);
            editor.SetFlags(editor.GetFlags() | PointIdFlags.BaseFlags.NumberIncrement);
        }
        return true;
    }

    /// <summary>
    /// Runs ModeOne on the editor's current contents without calling BuildPointId here, and always
    /// reports Done.
    /// </summary>
    internal override ResultCode ConfirmResult(CommandArgs args) {
        editor.SetAction(PointIdFlags.PointIdAction.ModeOne);
        editor.Run();
        return ResultCode.Done;
    }

    /// <summary>
    /// Opens a modal ItemTextEditor on the editor's item collection and returns when that window
    /// closes.
    /// </summary>
    protected void ShowPointDialog() {
        ItemTextEditor dialog = new ItemTextEditor(editor.GetItems());
        dialog.ShowDialog();
    }

    /// <summary>
    /// The settings are built with Apply arguments, and the editor runs only if the build
    /// succeeded. A parse error therefore leaves the editor unrun, with the partial state from
    /// BuildPointId. The other two mode methods differ only in the action they set.
    /// </summary>
    protected void SetModeTwo() {
        if (BuildPointId((CommandArgs)CommandId.Apply)) {
            editor.SetAction(PointIdFlags.PointIdAction.ModeTwo);
            editor.Run();
        }
    }

    protected void SetModeThree() {
        if (BuildPointId((CommandArgs)CommandId.Apply)) {
            editor.SetAction(PointIdFlags.PointIdAction.ModeThree);
            editor.Run();
        }
    }

    protected void SetModeFour() {
        if (BuildPointId((CommandArgs)CommandId.Apply)) {
            editor.SetAction(PointIdFlags.PointIdAction.ModeFour);
            editor.Run();
        }
    }

    /// <summary>
    /// Column slots name the groups on the page, and each ControlBinding pairs a slot with a role.
    /// The same role in different slots is a different control: PrefixEdit and NumEdit are both
    /// Edit1, in PrefixGroup and NumGroup.
    /// </summary>
    internal sealed class ControlBindings : ControlBindingBase {
        public ControlBindings() {}
        internal static ColumnSlot MeasClassGroup = new ColumnSlot(0);
        internal static ColumnSlot GeneralGroup = new ColumnSlot(1);
        internal static ColumnSlot PrefixGroup = new ColumnSlot(2);
        internal static ColumnSlot NumGroup = new ColumnSlot(3);
        internal static ColumnSlot MainGroup = new ColumnSlot(4);
        internal static ColumnSlot ExtraGroup = new ColumnSlot(5);
        internal static ColumnSlot ButtonGroup = new ColumnSlot(20);
        internal static ColumnSlot ButtonGroupAlt = new ColumnSlot(20);
        internal static ColumnSlot ButtonGroupNext = new ColumnSlot(21);
        /// <summary>
        /// The prefix group holds two exclusive options: a prefix (PrefixPanel with PrefixValue and
        /// PrefixEdit) and an offset (PrefixPanelSecond with PrefixEditSecond).
        /// </summary>
        internal static ControlBinding PrefixPanel = new ControlBinding(PrefixGroup, ControlRole.Control1);
        internal static ControlBinding PrefixLabel = new ControlBinding(PrefixGroup, ControlRole.Label1);
        internal static ControlBinding PrefixLabelExtra = new ControlBinding(PrefixGroup, ControlRole.Label3);
        internal static ControlBinding PrefixValue = new ControlBinding(PrefixGroup, ControlRole.Prefix);
        internal static ControlBinding PrefixEdit = new ControlBinding(PrefixGroup, ControlRole.Edit1);
        internal static ControlBinding PrefixPanelSecond = new ControlBinding(PrefixGroup, ControlRole.Control2);
        internal static ControlBinding PrefixLabelSecond = new ControlBinding(PrefixGroup, ControlRole.Label2);
        internal static ControlBinding PrefixEditSecond = new ControlBinding(PrefixGroup, ControlRole.Edit2);
        /// <summary>
        /// The number group mirrors the prefix group: a number (NumPanel with NumValue and NumEdit)
        /// and an increment (NumPanelSecond with NumEditSecond).
        /// </summary>
        internal static ControlBinding NumPanel = new ControlBinding(NumGroup, ControlRole.Control1);
        internal static ControlBinding NumLabel = new ControlBinding(NumGroup, ControlRole.Label1);
        internal static ControlBinding NumValue = new ControlBinding(NumGroup, ControlRole.Num);
        internal static ControlBinding NumLabelFour = new ControlBinding(NumGroup, ControlRole.Label4);
        internal static ControlBinding NumEdit = new ControlBinding(NumGroup, ControlRole.Edit1);
        internal static ControlBinding NumPanelSecond = new ControlBinding(NumGroup, ControlRole.Control2);
        internal static ControlBinding NumLabelSecond = new ControlBinding(NumGroup, ControlRole.Label2);
        internal static ControlBinding NumEditSecond = new ControlBinding(NumGroup, ControlRole.Edit2);
        /// <summary>
        /// Every control in ExtraGroup only adds a flag in BuildPointId. None of them takes part in
        /// the OK check in UpdateControlStates.
        /// </summary>
        internal static ControlBinding ExtraPanel = new ControlBinding(ExtraGroup, ControlRole.Control1);
        internal static ControlBinding ExtraPanelSecond = new ControlBinding(ExtraGroup, ControlRole.Control2);
        internal static ControlBinding MainPanel = new ControlBinding(MainGroup, ControlRole.Control1);
        internal static ControlBinding ExtraPanelTen = new ControlBinding(ExtraGroup, ControlRole.Control10);
        internal static ControlBinding ExtraPanelEleven = new ControlBinding(ExtraGroup, ControlRole.Control11);
        internal static ControlBinding ExtraPanelTwelve = new ControlBinding(ExtraGroup, ControlRole.Control12);
        internal static ControlBinding FirstButton = new ControlBinding(ButtonGroup, ControlRole.Button1);
        internal static ControlBinding SecondButton = new ControlBinding(ButtonGroup, ControlRole.Button2);
        internal static ControlBinding ThirdButton = new ControlBinding(ButtonGroup, ControlRole.Button3);
        /// <summary>
        /// The Main button shares MainGroup with the MainPanel check and opens the same item dialog
        /// that checking MainPanel can open.
        /// </summary>
        internal static ControlBinding MainButton = new ControlBinding(MainGroup, ControlRole.Button1);
        /// <summary>
        /// The OK button is bound to no column slot. Its enabled state is set only in
        /// UpdateControlStates.
        /// </summary>
        internal static ControlBinding OkButton = new ControlBinding(ColumnSlot.GetNone(), ControlRole.BtnOk);
    }
}
}
