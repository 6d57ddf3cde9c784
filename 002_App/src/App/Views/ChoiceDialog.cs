using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Navigation;

namespace App.Views
{
    public sealed partial class ChoiceDialog : FormDialogBase
    {
        public ChoiceDialog()
        {
            this.InitializeComponent();
            base.ShowInTaskbar = true;
        }

        /// <summary>
        /// Fills the resource and update fields from the given client instead of the defaults that
        /// LoadDefaults builds.
        /// </summary>
        internal ChoiceDialog(UpdateClient client) : this()
        {
            this.ShowUpdateInfo(client);
        }

        [System.Runtime.CompilerServices.SpecialName]
        public override string GetTitle()
        {
            return this.title;
        }

        /// <summary>
        /// The mode argument is ignored; a fresh client is built from the project and namespace
        /// keys, and the result is always true.
        /// </summary>
        public override bool LoadDefaults(int mode)
        {
            UpdateClient client = new UpdateClient();
            client.SetResourceUrl(AppHelpers.GetProjectKeyTemplate());
            client.SetUpdateUrl(AppHelpers.GetNamespaceKey());
            UpdateClient defaults = client;
            this.ShowUpdateInfo(defaults);
            return true;
        }

        public UpdateClient.DialogChoice GetChoice()
        {
            return this.choice;
        }

        public void SetChoice(UpdateClient.DialogChoice value)
        {
            this.choice = value;
        }

        /// <summary>
        /// The update URL is read twice: once for its text field and once for the link target. A
        /// value that is not an absolute URI makes the Uri constructor throw here.
        /// </summary>
        private void ShowUpdateInfo(UpdateClient client)
        {
            base.SetFieldValue(ChoiceDialog.ButtonCommandSet.ResourceUrlField, client.GetResourceUrl());
            base.SetFieldValue(ChoiceDialog.ButtonCommandSet.UpdateUrlField, client.GetUpdateUrl());
            this.updateLink.NavigateUri = new Uri(client.GetUpdateUrl());
        }

        /// <summary>
        /// Only mouse-down messages count. Each of the three buttons stores its choice and then
        /// closes the dialog, so the caller reads the result through GetChoice after Close.
        /// </summary>
        internal override void HandleButtonMessage(BuildNode message)
        {
            if (message.GetKey() == EventKind.MouseDown)
            {
                if (message.GetSource() == ChoiceDialog.ButtonCommandSet.FirstButton)
                {
                    this.SetChoice(UpdateClient.DialogChoice.sqlite);
                    base.Close();
                }
                if (message.GetSource() == ChoiceDialog.ButtonCommandSet.SecondButton)
                {
                    this.SetChoice(UpdateClient.DialogChoice.mysql);
                    base.Close();
                }
                if (message.GetSource() == ChoiceDialog.ButtonCommandSet.ThirdButton)
                {
                    this.SetChoice(UpdateClient.DialogChoice.mssql);
                    base.Close();
                }
            }
        }

        /// <summary>
        /// Marking the event handled stops the Hyperlink from navigating on its own after the URL
        /// has been opened.
        /// </summary>
        private void OnRequestNavigate(object sender, RequestNavigateEventArgs e)
        {
            ProcessLauncher.OpenUrl(e.Uri);
            e.Handled = true;
        }

        /// <summary>
        /// Every message is reported as handled, whatever its source.
        /// </summary>
        internal override ResultCode GetResultMode(BuildNode message)
        {
            return ResultCode.Handled;
        }

        private readonly string title = CacheDecoder.LookupString(1405726532);

        /// <summary>
        /// Closing without pressing a button leaves this initial mssql choice in place.
        /// </summary>
        private UpdateClient.DialogChoice choice = UpdateClient.DialogChoice.mssql;

        private sealed class ButtonCommandSet : KeyHolderBase
        {
            internal static readonly ControlGroup Group = new ControlGroup(0);

            internal static ControlBinding ResourceUrlField = new ControlBinding(ButtonCommandSet.Group, ControlSlot.Edit1);

            internal static ControlBinding UpdateUrlField = new ControlBinding(ButtonCommandSet.Group, ControlSlot.Edit2);

            internal static ControlBinding FirstButton = new ControlBinding(ButtonCommandSet.Group, ControlSlot.Button1);

            internal static ControlBinding SecondButton = new ControlBinding(ButtonCommandSet.Group, ControlSlot.Button2);

            internal static ControlBinding ThirdButton = new ControlBinding(ButtonCommandSet.Group, ControlSlot.Button3);
        }
    }
}
