using System.Diagnostics.CodeAnalysis;
using Zalsatra.Core.BaseTypes;
using System.Windows;
using System.Windows.Controls;

namespace Views
{
    public sealed partial class MeasurementDialog : DialogViewBase
    {
        private readonly string _docName = StringLookup.Get(-1417932559);
        private readonly string _blockName = StringLookup.Get(-1417932478);

        public MeasurementDialog()
        {
            this.InitializeComponent();
        }

        internal MeasurementDialog(MeasureResult info) : this()
        {
            SetDialogValues(info);
        }

        /// <summary>
        /// Maps dialog fields to setting property ids; StationingAzimuthErrorLimit and
        /// DistXErrorLimit are read and written in code but have no entry here.
        /// </summary>
        private static readonly BindingSet _blockMapping = new BindingSet(new BindingItem[]{
            new BindingItem(FieldBindings.FirstNorthing, PropertyIds.CoordinatesSystemX(), BindingOption.None),
            new BindingItem(FieldBindings.FirstEasting, PropertyIds.CoordinatesSystemY(), BindingOption.None),
            new BindingItem(FieldBindings.FirstHeight, PropertyIds.CoordinatesSystemZ(), BindingOption.None),
            new BindingItem(FieldBindings.SecondNorthing, PropertyIds.PrecisionX(), BindingOption.None),
            new BindingItem(FieldBindings.SecondEasting, PropertyIds.PrecisionY(), BindingOption.None),
            new BindingItem(FieldBindings.HorizontalAngle, PropertyIds.HzAngle(), BindingOption.None),
            new BindingItem(FieldBindings.Distance, PropertyIds.Dist(), BindingOption.None),
            new BindingItem(FieldBindings.HeightDifference, PropertyIds.HeightDifference(), BindingOption.None),
            new BindingItem(FieldBindings.AzimuthDifference, PropertyIds.AzDiff(), BindingOption.None),
            new BindingItem(FieldBindings.ZenithDifference, PropertyIds.ZDiff(), BindingOption.None),
            new BindingItem(FieldBindings.StationingCount, PropertyIds.StationingCount(), BindingOption.None),
            new BindingItem(FieldBindings.ReducedPolygon, PropertyIds.ReducedPolygon(), BindingOption.None),
            new BindingItem(FieldBindings.MaximumDifferenceBlock, PropertyIds.StationingAzimuthMaximumDifferenceError(), BindingOption.None),
            new BindingItem(FieldBindings.PolygonLimit, PropertyIds.PolygonLimit(), BindingOption.None),
            new BindingItem(FieldBindings.ModeButtonA, PropertyIds.NormalPolygon(), BindingOption.None),
            new BindingItem(FieldBindings.ModeButtonB, PropertyIds.SimplePolygon(), BindingOption.None),
            new BindingItem(FieldBindings.DistCheck, PropertyIds.DistMaximumDifference(), BindingOption.None),
            new BindingItem(FieldBindings.DistXCheck, PropertyIds.DistXMaximumDifference(), BindingOption.None),
            new BindingItem(FieldBindings.DistYCheck, PropertyIds.DistYMaximumDifference(), BindingOption.None)
        });

        private MeasureResult _dialogInfo = new MeasureResult();

        public override BindingSet ApplicationDialogBlockMapping()
        {
            return _blockMapping;
        }

        public override string ApplicationDialogName()
        {
            return _docName;
        }

        public override string ApplicationDialogBlockName()
        {
            return _blockName;
        }

        public override bool ApplicationDialogOkPressed(int dialogIndex)
        {
            MeasureResult defaultInfo = new MeasureResult();
            // Reads defaults from the settings block into a fresh MeasureResult, so a failed read
            // leaves the values shown in the dialog untouched.
            if (!SettingsReader.TryRead(defaultInfo, AppbarHost.GetApplicationDialogConfiguration().CreateBlockConfiguration(new PathSegment(StringLookup.Get(-1417932354)))))
            {
                Logger.Log(StringLookup.Get(-1417932776));
                // Returning false after logging tells the caller the defaults could not be loaded.
                return false;
            }

            // On success the dialog now edits the defaults object, and a later save writes into
            // that object instead of the one passed to the constructor.
            SetDialogValues(defaultInfo);

            return true;
        }

        internal override CommandResult ApplicationDialogDefaultResult(CommandArgs args)
        {
            return CommandResult.Default;
        }

        private MeasureResult GetDialogInfo()
        {
            return _dialogInfo;
        }

        private void SetDialogInfo(MeasureResult value)
        {
            _dialogInfo = value;
        }

        private QualitySettings CurrentSettings()
        {
            return GetDialogInfo().GetSettings().GetQuality();
        }

        /// <summary>
        /// Fields are read top to bottom and the first one that does not parse ends the save with
        /// false; by then the earlier fields are already written into the settings, but Apply is
        /// never reached.
        /// </summary>
        internal override bool ApplicationDialogSave(CommandArgs args)
        {
            // Text fields are copied as entered, with no parse check, so they can never make the
            // save fail.
            CurrentSettings().CoordinatesSystemsX = GetText(FieldBindings.FirstNorthing, LookupFlags.ShowAllErrors, null);
            CurrentSettings().CoordinatesSystemsY = GetText(FieldBindings.FirstEasting, LookupFlags.ShowAllErrors, null);
            CurrentSettings().CoordinatesSystemsZ = GetText(FieldBindings.FirstHeight, LookupFlags.ShowAllErrors, null);
            double precisionX;
            if (!TryGetDouble(FieldBindings.SecondNorthing, out precisionX, LookupFlags.ShowAllErrors))
                return false;
            CurrentSettings().PrecisionX = precisionX;

            double precisionY;
            if (!TryGetDouble(FieldBindings.SecondEasting, out precisionY, LookupFlags.ShowAllErrors))
                return false;
            CurrentSettings().PrecisionY = precisionY;

            GAngle hzAngle;
            if (!TryGetAngle(FieldBindings.HorizontalAngle, out hzAngle, null, LookupFlags.ShowAllErrors))
                return false;
            CurrentSettings().HzAngle = hzAngle;

            GDistance dist;
            if (!TryGetDistance(FieldBindings.Distance, out dist, null, LookupFlags.ShowAllErrors))
                return false;
            CurrentSettings().Dist = dist;

            GHeight heightDifference;
            if (!TryGetHeight(FieldBindings.HeightDifference, out heightDifference, null, LookupFlags.ShowAllErrors))
                return false;
            CurrentSettings().HeightDifference = heightDifference;

            double azdiff;
            if (!TryGetDouble(FieldBindings.AzimuthDifference, out azdiff, LookupFlags.ShowAllErrors))
                return false;
            // Azimuth and zenith differences are entered as plain numbers and converted with
            // Modular200 here; SetDialogValues shows them with Modular200.ToValue, so the two
            // conversions must stay paired.
            CurrentSettings().AzDiff = Modular200.FromValue(azdiff);

            double zdiff;
            if (!TryGetDouble(FieldBindings.ZenithDifference, out zdiff, LookupFlags.ShowAllErrors))
                return false;
            CurrentSettings().ZDiff = Modular200.FromValue(zdiff);

            int stationingcount;
            if (!TryGetInt(FieldBindings.StationingCount, out stationingcount, LookupFlags.ShowAllErrors))
                return false;
            CurrentSettings().StationingCount = stationingcount;

            double dazdiff;
            if (!TryGetDouble(FieldBindings.StationingAzimuthErrorLimit, out dazdiff, LookupFlags.ShowAllErrors))
                return false;
            // Error limits use the FromErrorValue/ToErrorValue pair, which is separate from
            // FromValue/ToValue; swapping them would change what the stored number means.
            CurrentSettings().SetStationingAzimuthMaximumDifferenceError(Modular200.FromErrorValue(dazdiff));

            double dxdiff;
            if (!TryGetDouble(FieldBindings.DistXErrorLimit, out dxdiff, LookupFlags.ShowAllErrors))
                return false;
            CurrentSettings().SetDistXMaximumDifferenceError(Modular200.FromErrorValue(dxdiff));
            CurrentSettings().IsReducedPolygon = GetChecked(FieldBindings.ReducedPolygon);

            double polygonPremitPx;
            if (!TryGetDouble(FieldBindings.PolygonLimit, out polygonPremitPx, LookupFlags.ShowAllErrors))
                return false;
            // The value is entered in thousandths and stored divided by 1000; for example an entry
            // of 25 is stored as 0.025, and SetDialogValues multiplies it by 1000 again to show
            // 25.
            CurrentSettings().PolygonPremitPx = polygonPremitPx;
            CurrentSettings().PolygonPremitPx /= 1000.0;

            // Anything other than button A, including neither button checked, is saved as Simple.
            if (GetChecked(FieldBindings.ModeButtonA))
                CurrentSettings().PolygonType = PolygonKind.Normal;
            else
                CurrentSettings().PolygonType = PolygonKind.Simple;

            CurrentSettings().IsDistMaximumDifference = GetChecked(FieldBindings.DistCheck);
            CurrentSettings().IsDistXMaximumDifference = GetChecked(FieldBindings.DistXCheck);
            CurrentSettings().IsDistYMaximumDifference = GetChecked(FieldBindings.DistYCheck);

            // Only reached when every field parsed, so the device gets either the full new set of
            // values or nothing from this save.
            DeviceInfo.Instance().Apply(CurrentSettings(), null);

            return true;
        }

        /// <summary>
        /// Swaps the edited object first, because every CurrentSettings() call below reads from
        /// _dialogInfo.
        /// </summary>
        private void SetDialogValues(MeasureResult dialogInfo)
        {
            SetDialogInfo(dialogInfo);

            SetText(FieldBindings.FirstNorthing, CurrentSettings().CoordinatesSystemsX);
            SetText(FieldBindings.FirstEasting, CurrentSettings().CoordinatesSystemsY);
            SetText(FieldBindings.FirstHeight, CurrentSettings().CoordinatesSystemsZ);
            SetText(FieldBindings.SecondNorthing, CurrentSettings().PrecisionX.ToString(MeasureResult.CoordinatesFormat));
            SetText(FieldBindings.SecondEasting, CurrentSettings().PrecisionY.ToString(MeasureResult.CoordinatesFormat));

            // These three are set through the section key and control name, while the save reads
            // them through the HorizontalAngle, Distance and HeightDifference bindings, which name
            // the same section and controls.
            SetValue(FieldBindings.SectionKey2, ControlNames.HzAngle, CurrentSettings().HzAngle);
            SetValue(FieldBindings.SectionKey2, ControlNames.Dist, CurrentSettings().Dist);
            SetValue(FieldBindings.SectionKey2, ControlNames.HeightDifference, CurrentSettings().HeightDifference);
            SetText(FieldBindings.AzimuthDifference, Modular200.ToValue(CurrentSettings().AzDiff).ToString(StringLookup.Get(-1417702110)));
            SetText(FieldBindings.ZenithDifference, Modular200.ToValue(CurrentSettings().ZDiff).ToString(StringLookup.Get(-1417702110)));

            // A stored count below 1, including 0 or a negative value, is raised to 1 in the
            // settings object itself before it is shown, so a later save writes at least 1 unless
            // the user changes it.
            if (CurrentSettings().StationingCount < 1)
                CurrentSettings().StationingCount = 1;
            SetValue(FieldBindings.StationingCount, CurrentSettings().StationingCount);

            SetValue(FieldBindings.StationingAzimuthErrorLimit, new GDistancePreciseError(Modular200.ToErrorValue(CurrentSettings().GetStationingAzimuthMaximumDifferenceError())));
            SetValue(FieldBindings.DistXErrorLimit, new GDistancePreciseError(Modular200.ToErrorValue(CurrentSettings().GetDistXMaximumDifferenceError())));

            SetChecked(FieldBindings.ReducedPolygon, CurrentSettings().IsReducedPolygon);
            SetValue(FieldBindings.PolygonLimit, new GDistancePreciseError(CurrentSettings().PolygonPremitPx * 1000));

            // Only the matching button is checked here and the other is never unchecked, so these
            // are expected to behave as a mutually exclusive pair.
            if (CurrentSettings().PolygonType == PolygonKind.Normal)
                SetChecked(FieldBindings.ModeButtonA, true);
            else
                SetChecked(FieldBindings.ModeButtonB, true);

            SetChecked(FieldBindings.DistCheck, CurrentSettings().IsDistMaximumDifference);
            SetChecked(FieldBindings.DistXCheck, CurrentSettings().IsDistXMaximumDifference);
            SetChecked(FieldBindings.DistYCheck, CurrentSettings().IsDistYMaximumDifference);
        }

        /// <summary>
        /// Each binding is a section key plus a control name; the same control name such as Edit1
        /// appears in several sections, so the section is what tells them apart.
        /// </summary>
        internal sealed class FieldBindings : ColumnKeyBase
        {
            public FieldBindings()
            {
            }

            internal static readonly DataKey SectionKey0 = new DataKey(0);
            internal static readonly DataKey SectionKey1 = new DataKey(1);
            internal static readonly DataKey SectionKey2 = new DataKey(2);
            internal static readonly DataKey SectionKey3 = new DataKey(3);
            internal static readonly DataKey SectionKey4 = new DataKey(4);
            internal static readonly DataKey SectionKey5 = new DataKey(5);
            internal static readonly DataKey SectionKey20 = new DataKey(20);

            public static PropertyBinding FirstNorthing = new PropertyBinding(SectionKey0, ControlNames.Edit1);
            public static PropertyBinding FirstEasting = new PropertyBinding(SectionKey0, ControlNames.Edit2);
            public static PropertyBinding FirstHeight = new PropertyBinding(SectionKey0, ControlNames.Edit3);
            public static PropertyBinding SecondNorthing = new PropertyBinding(SectionKey1, ControlNames.Edit1);
            public static PropertyBinding SecondEasting = new PropertyBinding(SectionKey1, ControlNames.Edit2);
            public static PropertyBinding HorizontalAngle = new PropertyBinding(SectionKey2, ControlNames.HzAngle);
            public static PropertyBinding Distance = new PropertyBinding(SectionKey2, ControlNames.Dist);
            public static PropertyBinding HeightDifference = new PropertyBinding(SectionKey2, ControlNames.HeightDifference);
            public static PropertyBinding AzimuthDifference = new PropertyBinding(SectionKey3, ControlNames.Edit1);
            public static PropertyBinding ZenithDifference = new PropertyBinding(SectionKey3, ControlNames.Edit2);
            public static PropertyBinding StationingCount = new PropertyBinding(SectionKey3, ControlNames.Edit3);
            public static PropertyBinding MaximumDifferenceBlock = new PropertyBinding(SectionKey3, ControlNames.Block1);
            public static PropertyBinding StationingAzimuthErrorLimit = new PropertyBinding(SectionKey3, ControlNames.Edit4);
            public static PropertyBinding DistXErrorLimit = new PropertyBinding(SectionKey3, ControlNames.Edit5);
            public static PropertyBinding ReducedPolygon = new PropertyBinding(SectionKey3, ControlNames.Button1);
            public static PropertyBinding PolygonLimit = new PropertyBinding(SectionKey4, ControlNames.Edit1);
            public static PropertyBinding ModeButtonA = new PropertyBinding(SectionKey4, ControlNames.Button1);
            public static PropertyBinding ModeButtonB = new PropertyBinding(SectionKey4, ControlNames.Button2);
            public static PropertyBinding DistCheck = new PropertyBinding(SectionKey5, ControlNames.Button1);
            public static PropertyBinding DistXCheck = new PropertyBinding(SectionKey5, ControlNames.Button2);
            public static PropertyBinding DistYCheck = new PropertyBinding(SectionKey5, ControlNames.Button3);
        }
    }
}
