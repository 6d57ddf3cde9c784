/*
 * A yes/no confirmation dialog that stores the user's answer in a flag and, on Yes, also saves
 * whether future confirmations should be asked. Click events from the base dialog arrive in
 * HandleLoad. Yes saves the skip-checkbox choice to the general settings, sets the answer to true
 * and closes. No sets the answer to false and closes without saving. Callers read GetConfirmed
 * after the dialog has closed.
 */
namespace App.Views
{
    public sealed partial class ConfirmationDialog : SettingsDialogBase
    {
        // ReSharper disable once InconsistentNaming
        private readonly string windowKey = CacheDecoder.LookupString(1405735675);
        /// <summary>
        /// The user's answer starts as false and becomes true only through the Yes branch, so a
        /// dialog closed any other way reads as not confirmed.
        /// </summary>
        private bool _delTemp;

        public ConfirmationDialog()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The labels are static, so every instance shares them, and the base class gets them
        /// through GetFieldBindings. The message field has no label entry.
        /// </summary>
        private static readonly BindingSet Buttons = new BindingSet(new CommandDescriptor[]
        {
            new CommandDescriptor(ConfirmationDialog.ButtonKeys.SkipButton, ResourceStrings6.SkipLabel(), ToolTipHelper.BindingMode.None),
            new CommandDescriptor(ConfirmationDialog.ButtonKeys.YesButton, ResourceStrings6.YesLabel(), ToolTipHelper.BindingMode.None),
            new CommandDescriptor(ConfirmationDialog.ButtonKeys.NoButton, ResourceStrings6.NoLabel(), ToolTipHelper.BindingMode.None),
        });

        public override string GetWindowKey()
        {
            return windowKey;
        }

        /// <summary>
        /// The key code is ignored: any command replaces the message with one fixed localized
        /// string and reports itself handled.
        /// </summary>
        public override bool HandleCommand(int _keyCode)
        {
            SetMessageText(LocalizedStrings4.LocalizedText220);
            return true;
        }

        public override BindingSet GetFieldBindings()
        {
            return Buttons;
        }

        public string GetMessageText()
        {
            return GetText(ConfirmationDialog.ButtonKeys.MessageField, ValueFormatter.ParseOptions.Default, null);
        }

        public void SetMessageText(string value)
        {
            // The value is inserted into a format template, so GetMessageText returns the
            // formatted text and not the raw value passed in.
            SetText(ConfirmationDialog.ButtonKeys.MessageField, string.Format(Strings.GetMessageFormat(), value));
        }

        public bool GetConfirmed()
        {
            return _delTemp;
        }

        public void SetConfirmed(bool value)
        {
            _delTemp = value;
        }

        internal override void HandleLoad(BuildNode x)
        {
            if (x.GetKey() == EventKind.Click)
            {
                // Only Yes saves settings; No leaves the skip checkbox choice unstored.
                if (x.GetSource().Scope() == ControlIds.BtnYes)
                {
                    TrySaveSettings(x);
                    SetConfirmed(true);
                    Close();
                }
                else if (x.GetSource().Scope() == ControlIds.BtnNo)
                {
                    SetConfirmed(false);
                    Close();
                }
            }
        }

        internal override bool TrySaveSettings(BuildNode x)
        {
            // A checked skip box turns AskConfirmation off and an unchecked box turns it on. The
            // change tracker is then notified so that listeners see the updated general settings.
            AppHost.GetUserSettings().GetGeneralSettings().AskConfirmation = !IsChecked(ConfirmationDialog.ButtonKeys.SkipButton);
            SettingsManager.GetChangeTracker().NotifyChanged(AppHost.GetUserSettings().GetGeneralSettings(), null);
            return true;
        }

        internal override ResultCode ResolveNavigation(BuildNode x)
        {
            // Navigation always continues, and nothing is saved here.
            return ResultCode.Continue;
        }

        internal sealed class ButtonKeys : KeyHolderBase
        {
            internal static readonly ControlGroup ZeroKey = new ControlGroup(0);
            internal static readonly ControlBinding MessageField = new ControlBinding(ZeroKey, ControlIds.Edit1);
            internal static readonly ControlBinding YesButton = new ControlBinding(ZeroKey, ControlIds.BtnYes);
            internal static readonly ControlBinding NoButton = new ControlBinding(ZeroKey, ControlIds.BtnNo);
            internal static readonly ControlBinding SkipButton = new ControlBinding(ZeroKey, ControlIds.Button1);
        }
    }
}
