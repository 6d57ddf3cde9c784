/*
 * Fills five text fields of a device-information dialog with values read from an edit session.
 * Every field first gets the same placeholder string, and a value replaces it only when the
 * session returns it successfully. The session is queried only when
 * PrinterHelper.IsProviderAvailable accepts it, and the fields are filled in order: firmware
 * version, serial number, model number, record count, then a time assembled from two halves. The
 * dialog uses an OK/Cancel layout.
 */
namespace App.Views
{
    /// <summary>
    /// Окно сведений об устройстве
    /// </summary>
    public sealed partial class DeviceInfoDialog : ViewWindowBase
    {
        private readonly string viewName;

        public DeviceInfoDialog()
        {
            InitializeComponent();
        }

        internal DeviceInfoDialog(IEditSession session) : this()
        {
            // Each field starts with the placeholder, so any value the session cannot supply still
            // shows it.
            SetText(EditRefs.Edit1Command, CacheDecoder.LookupString(1405723035));
            SetText(EditRefs.Edit2Command, CacheDecoder.LookupString(1405723035));
            SetText(EditRefs.Edit3Command, CacheDecoder.LookupString(1405723035));
            SetText(EditRefs.Edit4Command, CacheDecoder.LookupString(1405723035));
            SetText(EditRefs.Edit5Command, CacheDecoder.LookupString(1405723035));

            if (PrinterHelper.IsProviderAvailable(session))
            {
                int version;
                // A TryGetItem result of 0 is treated as success; any other result leaves the
                // placeholder in place.
                if (session.TryGetItem(Account.FirmwareVersion, out version) == 0)
                {
                    // The version is split into its high and low bytes, so 515 (0x0203) becomes 2
                    // and 3.
                    SetText(EditRefs.Edit1Command, string.Format(CacheDecoder.LookupString(1405739243), version >> 8, version & 255));
                }

                int serialNumber;
                if (session.TryGetItem(Account.SerialNumber, out serialNumber) == 0)
                {
                    SetText(EditRefs.Edit2Command, serialNumber.ToString());
                }

                int modelNumber;
                if (session.TryGetItem(Account.ModelNumber, out modelNumber) == 0)
                {
                    SetText(EditRefs.Edit3Command, modelNumber.ToString());
                }

                int count;
                // A zero or negative count keeps the placeholder rather than showing the number.
                if (session.TryGetItem(Account.RecordCount, out count) == 0 && count > 0)
                {
                    SetText(EditRefs.Edit4Command, count.ToString());
                }

                int timeLow;
                int timeHigh;
                if (session.TryGetItem(Account.TimeLow, out timeLow) == 0 && session.TryGetItem(Account.TimeHigh, out timeHigh) == 0)
                {
                    // The high half is shifted 16 bits above the low half; timeHigh 1 and timeLow
                    // 4464 give 65536 + 4464 = 70000 seconds.
                    long seconds = timeHigh << 16 | timeLow;
                    // 70000 seconds gives 1166 whole minutes, and 70000 - 69960 leaves 40 seconds.
                    int minutes = (int)(seconds / 60L);
                    int restSeconds = (int)(seconds - minutes * 60);
                    SetText(EditRefs.Edit5Command, string.Format(CacheDecoder.LookupString(1405723117), minutes, restSeconds));
                }
            }
        }

        public override string GetViewName()
        {
            return viewName;
        }

        internal override void HandleAction(BuildNode args)
        {
            args.GetKind();
        }

        internal override ResultCode GetLayoutKind(BuildNode args)
        {
            return ResultCode.OkCancel;
        }

        /// <summary>
        /// Bindings for the five edit controls in control group 0, which SetText uses to reach each
        /// field.
        /// </summary>
        private sealed class EditRefs : KeyHolderBase
        {
            internal static readonly ControlGroup Group = new ControlGroup(0);
            internal static ControlBinding Edit1Command = new ControlBinding(Group, ControlIds.Edit1);
            internal static ControlBinding Edit2Command = new ControlBinding(Group, ControlIds.Edit2);
            internal static ControlBinding Edit3Command = new ControlBinding(Group, ControlIds.Edit3);
            internal static ControlBinding Edit4Command = new ControlBinding(Group, ControlIds.Edit4);
            internal static ControlBinding Edit5Command = new ControlBinding(Group, ControlIds.Edit5);
        }
    }
}
