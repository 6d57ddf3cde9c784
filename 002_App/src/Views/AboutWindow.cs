/*
 * Builds an About page whose read-only fields are filled once, in the constructor, from
 * application info, the user and server services, the device identifier, the running assembly's
 * file timestamp and the license state. A static binding set ties each control key to a property
 * id, and the nested ControlKeys class supplies those keys, each pairing one shared group with a
 * named control. Commands only matter when they come from a button: the close key releases the
 * license state and the details key opens DetailsWindow through the window manager. Routing mode
 * is Ignore for any arguments.
 */
using Strings = Views.StringLookup;
namespace Views
{
    using System;
    using System.IO.Packaging;
    using System.Printing;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;
    using System.Windows.Controls.Ribbon;
    using System.Windows.Ink;
    using System.Windows.Markup;
    using System.Windows.Media.Animation;
    using System.Reflection;
    using System.IO;

    /// <summary>
    /// About box
    /// </summary>
    public sealed partial class AboutWindow : FormPage
    {
        /// <summary>
        /// Looked up once per instance at construction; GetTitleText returns this cached value
        /// rather than looking it up again.
        /// </summary>
        private readonly string titleText = Strings.Get(-1417739077);

        private readonly string subtitleText = Strings.Get(-1417739100);

        public AboutWindow()
        {
            // Runs before every SetText and SetValue call below, so the fields are filled only
            // after the page's own initialization.
            this.InitializeComponent();
            // The looked-up format string receives the product name and version as its arguments 0
            // and 1.
            SetText(ControlKeys.Version, String.Format(Strings.Get(-1417725139), b.AppInfo.ProductName, b.AppInfo.ProductVersion));
            SetText(ControlKeys.Platform, b.AppInfo.PlatformId.ToString());
            SetText(ControlKeys.Channel, b.AppInfo.ChannelId.ToString());
            SetText(ControlKeys.Vendor, b.AppInfo.VendorName);
            SetText(ControlKeys.Channel, b.AppInfo.ChannelId.ToString());
            SetText(ControlKeys.LicenseStatus, b.AppInfo.GetLicenseStatus());
            // The user and server values are read straight through the call chains, with no null
            // check at any step.
            SetText(ControlKeys.OwnerName, AppContext.GetUserService().GetCurrentUser().Name);
            SetText(ControlKeys.Server, AppContext.GetServerService().GetConnection().GetAddress());

            // The identifier goes through SetValue rather than SetText, so the device value is
            // passed as returned, not as a string.
            SetValue(ControlKeys.Identifier, DeviceInfo.GetIdentifier());

            // Both dates below come from this one timestamp, the last write time of the executing
            // assembly's file on disk, in local time.
            DateTime lastWrite = new FileInfo(System.Reflection.Assembly.GetExecutingAssembly().Location).LastWriteTime;
            SetText(ControlKeys.BuildDate, lastWrite.ToString(Strings.Get(-1417739052)));
            // Same instant as BuildDate, shown with a different format string; BuildDate shares
            // its format with the expiry date.
            SetText(ControlKeys.ModifiedDate, lastWrite.ToString(Strings.Get(-1417739067)));
            DateTime? expiry = LicenseState.GetExpiryDate();
            // A missing expiry date shows a fixed looked-up text instead; otherwise it is
            // formatted like the build date.
            SetText(ControlKeys.ExpiryDate, expiry == null ? Strings.Get(-1417688013) : expiry.Value.ToString(Strings.Get(-1417739052)) );

            // The displayed activation text comes from ColumnSetFactory, picked by the current
            // license activation flag.
            SetText(ControlKeys.ActivationState, LicenseState.IsActivated() ? ColumnSetFactory.GetActivatedText() : ColumnSetFactory.GetNotActivatedText() );
            // When there is no session, a fixed looked-up text is shown instead of a token.
            SetText(ControlKeys.SessionToken, Logger.GetSession() == null ? Strings.Get(-1417694494) : Logger.GetSession().GetToken());
        }

        [global::System.Runtime.CompilerServices.SpecialName]
        public override string GetTitleText() => titleText;

        [global::System.Runtime.CompilerServices.SpecialName]
        public override string GetSubtitleText() => subtitleText;

        /// <summary>
        /// Static, so one set is shared by all instances; each item pairs a control key with its
        /// property id, all using the None option.
        /// </summary>
        private static readonly BindingSet bindings = new BindingSet( new BindingItem[] {
            new BindingItem( ControlKeys.Version, PropertyIds.Version(), BindingOptions.BindingOption.None), 
            new BindingItem( ControlKeys.Platform, PropertyIds.Platform(), BindingOptions.BindingOption.None), 
            new BindingItem( ControlKeys.Channel, PropertyIds.Channel(), BindingOptions.BindingOption.None), 
            new BindingItem( ControlKeys.Vendor, PropertyIds.Vendor(), BindingOptions.BindingOption.None), 
            new BindingItem( ControlKeys.LicenseStatus, PropertyIds.LicenseStatus(), BindingOptions.BindingOption.None), 
            new BindingItem( ControlKeys.OwnerName, PropertyIds.OwnerName(), BindingOptions.BindingOption.None), 
            new BindingItem( ControlKeys.Identifier, PropertyIds.Identifier(), BindingOptions.BindingOption.None), 
            new BindingItem( ControlKeys.BuildDate, PropertyIds.BuildDate(), BindingOptions.BindingOption.None), new BindingItem( ControlKeys.ModifiedDate, PropertyIds.ModifiedDate(), BindingOptions.BindingOption.None), new BindingItem( ControlKeys.ExpiryDate, PropertyIds.ExpiryDate(), BindingOptions.BindingOption.None), new BindingItem( ControlKeys.ActivationState, PropertyIds.ActivationState(), BindingOptions.BindingOption.None), new BindingItem( ControlKeys.SessionToken, PropertyIds.SessionToken(), BindingOptions.BindingOption.None), new BindingItem( ControlKeys.CloseButton, PropertyIds.CloseButton(), BindingOptions.BindingOption.None), new BindingItem( ControlKeys.DetailsButton, PropertyIds.DetailsButton(), BindingOptions.BindingOption.None)});

        [global::System.Runtime.CompilerServices.SpecialName]
        public override BindingSet GetBindings() => bindings;

        /// <param name="args">A <see cref="CommandArgs"/></param>
        internal override void HandleCommand(CommandArgs args)
        {
            // Non-button commands return at once, so only the two button keys below can trigger
            // anything.
            if(args.GetKind() != CellKind.Button)
            {
                return;
            }

            if(args.GetKey() == ControlKeys.CloseButton)
            {
                // Returns right after releasing, so a close command never reaches the details
                // check.
                LicenseState.Release();
                return;
            }
            if(args.GetKey() == ControlKeys.DetailsButton)
            {
                // The window is opened by type, leaving the window manager to create the
                // DetailsWindow instance.
                AppContext.GetWindowManager().Open(typeof(DetailsWindow));
            }
        }

        /// <param name="args">A <see cref="CommandArgs"/></param>
        /// <returns>A <see cref="CommandResult"/></returns>
        internal override CommandResult GetRoutingMode(CommandArgs args) => CommandResult.Ignore;

        /// <summary>
        /// Keys
        /// </summary>
        /// <value>A <see cref="ControlKeys"/></value>
        public sealed partial class ControlKeys
        {
            /// <summary>
            /// Empty constructor; every key is a static field, so no instance is needed to use
            /// them.
            /// </summary>
            public ControlKeys() {}

            /// <summary>
            /// 组
            /// </summary>
            private static readonly DataKey Group = new DataKey(0);

            /// <summary>
            /// Every key shares the same group, DataKey 0, and differs only by control name, for
            /// example Version is Edit1 and Server is Edit13.
            /// </summary>
            public static readonly PropertyBinding Version = new PropertyBinding( Group, ControlNames.Edit1);

            public static readonly PropertyBinding Platform = new PropertyBinding( Group, ControlNames.Edit2);

            public static readonly PropertyBinding Channel = new PropertyBinding( Group, ControlNames.Edit3);

            public static readonly PropertyBinding Vendor = new PropertyBinding( Group, ControlNames.Edit4);

            public static readonly PropertyBinding LicenseStatus = new PropertyBinding( Group, ControlNames.Edit5);

            public static readonly PropertyBinding OwnerName = new PropertyBinding( Group, ControlNames.Edit6);

            public static readonly PropertyBinding Identifier = new PropertyBinding( Group, ControlNames.Edit7);

            public static readonly PropertyBinding BuildDate = new PropertyBinding( Group, ControlNames.Edit8);

            public static readonly PropertyBinding ModifiedDate = new PropertyBinding( Group, ControlNames.Edit9);

            public static readonly PropertyBinding ExpiryDate = new PropertyBinding( Group, ControlNames.Edit10);

            public static readonly PropertyBinding ActivationState = new PropertyBinding( Group, ControlNames.Edit11);

            public static readonly PropertyBinding SessionToken = new PropertyBinding( Group, ControlNames.Edit12);

            public static readonly PropertyBinding Server = new PropertyBinding( Group, ControlNames.Edit13);

            /// <summary>
            /// The two button keys are the values HandleCommand compares against to choose between
            /// closing and opening details.
            /// </summary>
            public static readonly PropertyBinding CloseButton = new PropertyBinding( Group, ControlNames.Button1);

            public static readonly PropertyBinding DetailsButton = new PropertyBinding( Group, ControlNames.Button2);
        }
    }
}
