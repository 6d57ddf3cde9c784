using System;
using System.Windows;

namespace Views
{
    public sealed partial class DeviceStatusPage : StatusPageBase
    {
        private readonly string title;

        public DeviceStatusPage()
        {
            InitializeComponent();
        }

        internal DeviceStatusPage(StatusSource source) : this()
        {
            // Every field starts with the same placeholder, so any read that fails below leaves
            // its placeholder showing instead of an empty box.
            SetText(ValueBindings.VersionBinding, StringLookup.Get(-1417739203));
            SetText(ValueBindings.LengthBinding, StringLookup.Get(-1417739203));
            SetText(ValueBindings.IndexBinding, StringLookup.Get(-1417739203));
            SetText(ValueBindings.CountBinding, StringLookup.Get(-1417739203));
            SetText(ValueBindings.ElapsedBinding, StringLookup.Get(-1417739203));

            // Without a valid license, no reads happen and all five fields keep the placeholder.
            if (LicenseState.IsValid(source))
            {
                int version;
                if (source.ReadValue(StatusKey.Version, out version) == CommandResult.Ok)
                {
                    // The high byte comes before the low byte; for example, 0x0102 gives the
                    // values 1 and 2.
                    SetText(ValueBindings.VersionBinding, String.Format(StringLookup.Get(-1417725139), version >> 8, version & 255));
                }

                int length;
                if (source.ReadValue(StatusKey.Length, out length) == CommandResult.Ok)
                {
                    SetText(ValueBindings.LengthBinding, length.ToString());
                }

                int index;
                if (source.ReadValue(StatusKey.Index, out index) == CommandResult.Ok)
                {
                    SetText(ValueBindings.IndexBinding, index.ToString());
                }

                int count;
                // Zero or a negative count leaves the placeholder, so only positive counts are
                // shown.
                if (source.ReadValue(StatusKey.Count, out count) == CommandResult.Ok && count > 0)
                {
                    SetText(ValueBindings.CountBinding, count.ToString());
                }

                int low, high;
                // Both halves must be read; if either fails, the elapsed field keeps its
                // placeholder.
                if (source.ReadValue(StatusKey.ElapsedLow, out low) == CommandResult.Ok && source.ReadValue(StatusKey.ElapsedHigh, out high) == CommandResult.Ok)
                {
                    // The total is high shifted by 16 plus low, in seconds. For example, high = 1
                    // and low = 4 give 65540.
                    long q = high << 16 | low;
                    // For example, 65540 seconds gives 1092 minutes and 20 seconds.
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
        /// The refresh is passed on to the args; this page keeps no state of its own to update.
        /// </summary>
        internal override void RefreshContent(CommandArgs args)
        {
            args.Refresh();
        }

        internal override CommandResult GetDisplayMode(CommandArgs args)
        {
            return CommandResult.Fixed;
        }
#endregion

        private sealed class ValueBindings : ColumnKeyBase
        {
            public ValueBindings()
            {
            }

            /// <summary>
            /// All five bindings share this one scope and differ only by which edit control they
            /// target.
            /// </summary>
            internal static readonly DataKey DefaultScope = new DataKey(0);
            internal static PropertyBinding VersionBinding = new PropertyBinding(DefaultScope, ControlNames.Edit1);
            internal static PropertyBinding LengthBinding = new PropertyBinding(DefaultScope, ControlNames.Edit2);
            internal static PropertyBinding IndexBinding = new PropertyBinding(DefaultScope, ControlNames.Edit3);
            internal static PropertyBinding CountBinding = new PropertyBinding(DefaultScope, ControlNames.Edit4);
            internal static PropertyBinding ElapsedBinding = new PropertyBinding(DefaultScope, ControlNames.Edit5);
        }
    }
}
