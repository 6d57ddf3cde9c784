/*
 * Fills five text fields with a device's status read from an IEditSession: firmware version,
 * serial number, model number, record count and an elapsed time. The session constructor first
 * sets every field to one looked-up placeholder text, then overwrites each field whose read
 * succeeds. Fields are reached through static bindings in the nested ValueBindings class.
 */
using System;
using System.Windows;

namespace Views
{
    public sealed partial class DeviceStatusPage : App.Views.ViewWindowBase
    {
        private readonly string title;

        public DeviceStatusPage()
        {
            InitializeComponent();
        }

        internal DeviceStatusPage(IEditSession source) : this()
        {
            // Each field starts with the placeholder, so any field whose read fails, or all of
            // them when the provider is unavailable, still shows something.
            SetText(ValueBindings.VersionBinding, StringLookup.Get(-1417739203));
            SetText(ValueBindings.LengthBinding, StringLookup.Get(-1417739203));
            SetText(ValueBindings.IndexBinding, StringLookup.Get(-1417739203));
            SetText(ValueBindings.CountBinding, StringLookup.Get(-1417739203));
            SetText(ValueBindings.ElapsedBinding, StringLookup.Get(-1417739203));

            if (PrinterHelper.IsProviderAvailable(source))
            {
                int version;
                // A return of 0 means success; the value's high byte and low byte are formatted
                // separately, e.g. 515 gives 2 and 3.
                if (source.TryGetItem(Account.FirmwareVersion, out version) == 0)
                {
                    SetText(ValueBindings.VersionBinding, String.Format(StringLookup.Get(-1417725139), version >> 8, version & 255));
                }

                int length;
                if (source.TryGetItem(Account.SerialNumber, out length) == 0)
                {
                    SetText(ValueBindings.LengthBinding, length.ToString());
                }

                int index;
                if (source.TryGetItem(Account.ModelNumber, out index) == 0)
                {
                    SetText(ValueBindings.IndexBinding, index.ToString());
                }

                int count;
                // A zero or negative count leaves the placeholder in place.
                if (source.TryGetItem(Account.RecordCount, out count) == 0 && count > 0)
                {
                    SetText(ValueBindings.CountBinding, count.ToString());
                }

                int low, high;
                if (source.TryGetItem(Account.TimeLow, out low) == 0 && source.TryGetItem(Account.TimeHigh, out high) == 0)
                {
                    // Both halves must be read; high fills the upper 16 bits. Example: high 1, low
                    // 4 gives 65540, then 1092 and remainder 20.
                    long q = high << 16 | low;
                    long min = q / 60;
                    long sec = q - min * 60;     
                    SetText(ValueBindings.ElapsedBinding, String.Format(StringLookup.Get(-1417739213), min, sec));
                }

            }
        }

#region Overrides
        [System.Runtime.CompilerServices.SpecialName]
        public override string GetPageTitle()
        {
            return title;
        }
        /// <summary>
        /// The first commit hands the refresh to the args (args.Refresh()); BuildNode has no refresh,
        /// so, as in App.Views.DeviceInfoDialog, the action is only read here. This page keeps no
        /// state of its own to update.
        /// </summary>
        internal override void HandleAction(CommandArgs args)
        {
            args.GetKind();
        }

        /// <summary>
        /// Returns OkCancel for every args.
        /// </summary>
        internal override CommandResult GetLayoutKind(CommandArgs args)
        {
            return CommandResult.OkCancel;
        }
#endregion

        private sealed class ValueBindings : ColumnKeyBase
        {
            public ValueBindings()
            {
            }

            /// <summary>
            /// Declared before the bindings because static initializers run in text order; the
            /// bindings would otherwise get a null scope.
            /// </summary>
            internal static readonly ControlGroup DefaultScope = new ControlGroup(0);
            internal static PropertyBinding VersionBinding = new PropertyBinding(DefaultScope, ControlNames.Edit1);
            internal static PropertyBinding LengthBinding = new PropertyBinding(DefaultScope, ControlNames.Edit2);
            internal static PropertyBinding IndexBinding = new PropertyBinding(DefaultScope, ControlNames.Edit3);
            internal static PropertyBinding CountBinding = new PropertyBinding(DefaultScope, ControlNames.Edit4);
            internal static PropertyBinding ElapsedBinding = new PropertyBinding(DefaultScope, ControlNames.Edit5);
        }
    }
}
