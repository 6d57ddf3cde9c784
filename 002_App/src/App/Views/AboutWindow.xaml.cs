using System;
using System.Windows.Navigation;

namespace App.Views
{
    public sealed partial class AboutWindow : DialogWindowBase
    {
        private readonly string pageKey = CacheDecoder.LookupString(1405726602);

        public AboutWindow()
        {
            InitializeComponent();
            ShowInTaskbar = true;
        }

        /// <summary>
        /// Fills the links from a client the caller has already configured, instead of building one
        /// as LoadLinks does.
        /// </summary>
        internal AboutWindow(UpdateClient client) : this()
        {
            FillLinks(client);
        }

        public override string GetPageKey()
        {
            return pageKey;
        }

        public override bool LoadLinks(int index)
        {
            // A new client is configured from the application helpers on every load.
            UpdateClient client = new UpdateClient();
            client.SetResourceUrl(AppHelpers.GetProjectKeyTemplate());
            client.SetUpdateUrl(AppHelpers.GetNamespaceKey());
            client.SetVersionName(AppHelpers.GetNormalizedNamespace());
            FillLinks(client);
            // Only the part of the log file path from the marker onward is shown, prefixed with a
            // fixed label. This replaces the full path that FillLinks wrote.
            int start = client.GetLogFile().ToString().IndexOf(CacheDecoder.LookupString(1405726609));
            string text = CacheDecoder.LookupString(1405726695) + client.GetLogFile().ToString().Substring(start);
            SetText(LinkDefinitions.LogFileKey, text);
            return true;
        }

        private void FillLinks(UpdateClient client)
        {
            SetText(LinkDefinitions.ResourceUrlKey, client.GetResourceUrl());
            SetText(LinkDefinitions.SourceKey, client.GetUpdateUrl());
            SetText(LinkDefinitions.LogFileKey, client.GetLogFile().ToString());
            // If a URL cannot be parsed, the hyperlinks keep no target, but the text fields set
            // above still show the values.
            try
            {
                // The source link is assigned first, so a failure there also leaves the details
                // link unset.
                SourceLink.NavigateUri = new Uri(client.GetUpdateUrl());
                DetailsLink.NavigateUri = new Uri(client.GetLogFile().ToString());
            }
            catch
            {
            }
        }

        private void OnDetailsLinkNavigate(object sender, RequestNavigateEventArgs e)
        {
            ProcessLauncher.OpenUrl(e.Uri);
            // Marking the event handled stops any further navigation after the URL has been opened
            // externally.
            e.Handled = true;
        }

        private void OnSourceLinkNavigate(object sender, RequestNavigateEventArgs e)
        {
            ProcessLauncher.OpenUrl(e.Uri);
            e.Handled = true;
        }

        internal override ResultCode GetLayoutMode(BuildNode node)
        {
            // This dialog always answers Yes, whatever the node.
            return ResultCode.Yes;
        }

        private sealed class LinkDefinitions : KeyHolderBase
        {
            public LinkDefinitions()
            {
            }

            /// <summary>
            /// The link bindings use their own group 0, separate from the data column group.
            /// </summary>
            internal static readonly ControlGroup DefaultGroup = new ControlGroup(0);
            internal static ControlBinding ResourceUrlKey = new ControlBinding(DefaultGroup, ControlNumber.Edit1);
            internal static ControlBinding SourceKey = new ControlBinding(DefaultGroup, ControlNumber.Edit2);
            internal static ControlBinding LogFileKey = new ControlBinding(DefaultGroup, ControlNumber.Edit3);
        }
    }
}
