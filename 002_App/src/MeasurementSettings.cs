public sealed partial class MeasurementSettings : IDataViewHost, System.IDisposable {
    /// <summary>
    /// Static and shared by every instance. The AngleFormat, DistanceFormat and LengthUnit getters
    /// call it whenever their own field is Undefined, and PointKind calls it whenever its field is
    /// Default. None of them checks it for null, so SetSharedDefaults must run before any of those
    /// getters reaches its fallback.
    /// </summary>
    private static IUnitSettings sharedDefaults;
    private string label;
    private bool isLocked;
    private bool isHidden;
    private bool isCompact;
    private bool isStrict;
    private bool isVisible;
    private bool isMetric;
    private bool isTracked;
    private bool isLinked;
    private DisplayFlags displayMode;
    private bool isReadOnly;
    private bool showDetails;
    /// <summary>
    /// PathMode.Default is stored as "not chosen here". The PointKind getter turns it into Simple
    /// or Extended each time it is read, so the field itself keeps Default.
    /// </summary>
    private MeasurementSettings.PathMode pointKind;
    private ValueFormatter.ParseOptions sourceDevice;
    /// <summary>
    /// Per-type fallback table from the constructor. Its indexer returns the IValueProvider2 that
    /// GetDisplayPrecision, GetTotalDigits and GetDoubleValue use when Values has no value for a
    /// type. Its flags back IsAutoRounded, IsSigned and IsSorted while Values leaves them unset.
    /// </summary>
    private readonly IFlagSet defaults;
    /// <summary>
    /// This text field and the twelve after it hold format strings that UpdateFormatStrings
    /// rebuilds. A value assigned through the matching property lasts only until the next rebuild.
    /// </summary>
    private string xText;
    private string yText;
    private string zText;
    private string bText;
    private string angleText;
    private string distanceText;
    private string preciseErrorText;
    private string chainageText;
    private string heightText;
    private string areaText;
    private string volumeText;
    private string weightText;
    private string countText;
    /// <summary>
    /// Per-instance overrides. It starts Empty, so every lookup falls through to defaults until a
    /// setter writes a value here. Clone gives each copy its own table.
    /// </summary>
    public DataTypeTable Values = new DataTypeTable(DataTypeTable.InitMode.Empty);
    /// <summary>
    /// Undefined in these three fields means "follow the shared defaults", as resolved by the
    /// matching getters.
    /// </summary>
    private AngleUnit angleFormat = AngleUnit.Undefined;
    private AngleUnit distanceFormat = AngleUnit.Undefined;
    private DistanceUnit lengthUnit = DistanceUnit.Undefined;
    /// <summary>
    /// Only CountText uses this value. It is not read from Values or defaults.
    /// </summary>
    private int decimalPlaces = 8;
    private int zIndex;
    private int defaultZIndex;
    private int maxFileLines;
    private int continueOnErrorCount;
    /// <summary>
    /// Assigns defaults before anything else because Refresh reads it through GetDisplayPrecision.
    /// Setting IsMetric to true writes a minimum of 3 into the Type entry of Values, so a new
    /// instance already carries that one override. Refresh then builds the first format strings.
    /// </summary>
    public MeasurementSettings(DataTypeTable defaults) {
        this.defaults = defaults;
        IsStrict = true;
        IsMetric = true;
        ShowDetails = true;
        Refresh();
    }
    /// <summary>
    /// Returns the static settings shared by every instance. It holds whatever SetSharedDefaults
    /// last stored, possibly null.
    /// </summary>
    public static IUnitSettings GetSharedDefaults() {
        return sharedDefaults;
    }
    /// <summary>
    /// Replaces the shared settings for every instance at once. Getters that resolve Undefined or
    /// Default read it on each call, so their results change immediately, but the cached format
    /// strings are not rebuilt.
    /// </summary>
    public static void SetSharedDefaults(IUnitSettings settings) {
        sharedDefaults = settings;
    }
    public string Label {
        get { return label; }
        set { label = value; }
    }
    public bool IsLocked {
        get { return isLocked; }
        set { isLocked = value; }
    }
    public bool IsHidden {
        get { return isHidden; }
        set { isHidden = value; }
    }
    /// <summary>
    /// Three-state lookup. If flag A is set in Values, the result is true only when it is true. If
    /// it is unset, flag A from defaults decides. If neither is set, the result is false. The
    /// setter always writes a definite value, so defaults stop mattering for this flag after any
    /// assignment.
    /// </summary>
    public bool IsAutoRounded {
        get {
            System.Nullable<bool> flag = Values.GetFlagA();
            bool expected;
            if (flag.HasValue) {
                flag = Values.GetFlagA();
                expected = true;
                return flag.GetValueOrDefault() == expected & flag.HasValue;
            }
            flag = defaults.GetFlagA();
            expected = true;
            return flag.GetValueOrDefault() == expected & flag.HasValue;
        }
        set {
            Values.SetFlagA(new System.Nullable<bool>(value));
        }
    }
    public bool IsCompact {
        get { return isCompact; }
        set { isCompact = value; }
    }
    public bool IsStrict {
        get { return isStrict; }
        set { isStrict = value; }
    }
    public bool IsVisible {
        get { return isVisible; }
        set { isVisible = value; }
    }
    public bool IsMetric {
        get { return isMetric; }
        // Writes a minimum of 3 (true) or 1 (false) into the Type entry of Values. It does not
        // rebuild the format strings.
        set {
            isMetric = value;
            if (isMetric) {
                Values[Zalsatra.Core.BaseTypes.DataType.Type].SetMinimum(new System.Nullable<int>(3));
                return;
            }
            Values[Zalsatra.Core.BaseTypes.DataType.Type].SetMinimum(new System.Nullable<int>(1));
        }
    }
    /// <summary>
    /// Backed by the locked flag inside Values, not by the isLocked field behind IsLocked. It
    /// resolves the flag the same way as IsAutoRounded. The setter calls UpdateCounters so the
    /// number step sizes follow the new value.
    /// </summary>
    public bool IsSigned {
        get {
            System.Nullable<bool> flag = Values.GetIsLocked();
            bool expected;
            if (flag.HasValue) {
                flag = Values.GetIsLocked();
                expected = true;
                return flag.GetValueOrDefault() == expected & flag.HasValue;
            }
            flag = defaults.GetIsLocked();
            expected = true;
            return flag.GetValueOrDefault() == expected & flag.HasValue;
        }
        set {
            Values.SetIsLocked(new System.Nullable<bool>(value));
            UpdateCounters();
        }
    }
    /// <summary>
    /// Backed by the visible flag inside Values, which is separate from the isVisible field.
    /// ClearSortFlag sets it back to unset so that defaults decide again. The setter recomputes
    /// step sizes through UpdateCounters.
    /// </summary>
    public bool IsSorted {
        get {
            System.Nullable<bool> flag = Values.GetIsVisible();
            bool expected;
            if (flag.HasValue) {
                flag = Values.GetIsVisible();
                expected = true;
                return flag.GetValueOrDefault() == expected & flag.HasValue;
            }
            flag = defaults.GetIsVisible();
            expected = true;
            return flag.GetValueOrDefault() == expected & flag.HasValue;
        }
        set {
            Values.SetIsVisible(new System.Nullable<bool>(value));
            UpdateCounters();
        }
    }
    public bool IsTracked {
        get { return isTracked; }
        set { isTracked = value; }
    }
    public bool IsLinked {
        get { return isLinked; }
        set { isLinked = value; }
    }
    public DisplayFlags DisplayMode {
        get { return displayMode; }
        set { displayMode = value; }
    }
    /// <summary>
    /// Bit test on DisplayMode. GetTotalDigits uses it to shorten the CompleteNum and NumPrefix
    /// widths by the prefix length.
    /// </summary>
    public bool UsesExtendedPrefix {
        get { return (DisplayMode & DisplayFlags.ExtendedPrefix) != 0; }
    }
    public bool IsReadOnly {
        get { return isReadOnly; }
        set { isReadOnly = value; }
    }
    public bool ShowDetails {
        get { return showDetails; }
        set { showDetails = value; }
    }
    /// <summary>
    /// When the stored value is Default, the getter returns Extended if the shared defaults report
    /// IsEnabled and Simple otherwise. Because the field stays Default, the result follows later
    /// changes to the shared settings. Assigning any other value fixes it for this instance.
    /// </summary>
    public MeasurementSettings.PathMode PointKind {
        get {
            if (pointKind == PathMode.Default) {
                if (!GetSharedDefaults().IsEnabled()) {
                    return PathMode.Simple;
                }
                return PathMode.Extended;
            }
            return pointKind;
        }
        set { pointKind = value; }
    }
    public ValueFormatter.ParseOptions SourceDevice {
        get { return sourceDevice; }
        set { sourceDevice = value; }
    }
    /// <summary>
    /// Undefined falls back to the shared AngleUnit(). GetTotalDigits uses this value to widen
    /// HzAngle and ZAngle.
    /// </summary>
    public AngleUnit AngleFormat {
        get {
            if (angleFormat == AngleUnit.Undefined) {
                return GetSharedDefaults().AngleUnit();
            }
            return angleFormat;
        }
        set { angleFormat = value; }
    }
    /// <summary>
    /// Undefined falls back to the shared DirectionUnit(), not AngleUnit(). GetTotalDigits uses
    /// this value to widen B and L.
    /// </summary>
    public AngleUnit DistanceFormat {
        get {
            if (distanceFormat == AngleUnit.Undefined) {
                return GetSharedDefaults().DirectionUnit();
            }
            return distanceFormat;
        }
        set { distanceFormat = value; }
    }
    public DistanceUnit LengthUnit {
        get {
            if (lengthUnit == DistanceUnit.Undefined) {
                return GetSharedDefaults().DistanceUnit();
            }
            return lengthUnit;
        }
        set { lengthUnit = value; }
    }
    /// <summary>
    /// True only when the Chainage entry in Values holds exactly 1000. Unlike GetDoubleValue, the
    /// getter never consults defaults, so an unset local value reads as false.
    /// </summary>
    public bool IsChainageScaled {
        get {
            System.Nullable<double> offset = Values[Zalsatra.Core.BaseTypes.DataType.Chainage].GetOptionalDoubleValue();
            double scaled = 1000;
            return offset.GetValueOrDefault() == scaled & offset.HasValue;
        }
        // Writes 1000 or 1, then copies the Distance count from Values into Chainage's maximum:
        // for example, Distance 3 gives Chainage 6 when scaled and 3 when not, and an unset
        // Distance count clears it. The copy happens only at assignment, so a later change to
        // Distance does not carry over. Refresh then rebuilds the strings.
        set {
            Values[Zalsatra.Core.BaseTypes.DataType.Chainage].SetOffset(new System.Nullable<double>(value ? 1000 : 1));
            FieldDescriptor2 chainage = Values[Zalsatra.Core.BaseTypes.DataType.Chainage];
            System.Nullable<int> places;
            if (!value) {
                places = Values[Zalsatra.Core.BaseTypes.DataType.Distance].GetOptionalCount();
            } else {
                System.Nullable<int> distancePlaces = Values[Zalsatra.Core.BaseTypes.DataType.Distance].GetOptionalCount();
                if (!distancePlaces.HasValue) {
                    System.Nullable<int> none;
                    none = default(System.Nullable<int>);
                    places = none;
                } else {
                    places = new System.Nullable<int>(distancePlaces.GetValueOrDefault() + 3);
                }
            }
            chainage.SetMaximum(places);
            Refresh();
        }
    }
    /// <summary>
    /// Fixes AngleFormat and LengthUnit so they no longer follow the shared defaults.
    /// DistanceFormat keeps whatever it had.
    /// </summary>
    public void UseGonMetric() {
        AngleFormat = AngleUnit.Gon;
        LengthUnit = DistanceUnit.Metres;
    }
    /// <summary>
    /// Each MetadataChanged notification then reaches OnMetadataChanged, which rebuilds the format
    /// strings. UnsubscribeMetadataChanged or Dispose removes this instance's registration.
    /// </summary>
    public void SubscribeMetadataChanged() {
        EventBus.Subscribe(NotificationKind.MetadataChanged, this, null, new System.EventHandler<ChangeArgs>(OnMetadataChanged), 0);
    }
    /// <summary>
    /// MemberwiseClone copies fields shallowly, so Values is replaced by its own clone; otherwise
    /// edits to the copy would change the original. The readonly defaults reference stays shared.
    /// The copy gets no label and is unlocked. Event registrations belong to the original object,
    /// so the copy is not subscribed.
    /// </summary>
    public MeasurementSettings Clone() {
        MeasurementSettings copy = (MeasurementSettings)MemberwiseClone();
        copy.Values = Values.Clone();
        copy.Label = null;
        copy.IsLocked = false;
        return copy;
    }
    public void UnsubscribeMetadataChanged() {
        EventBus.Unsubscribe(this);
    }
    /// <summary>
    /// Only removes the EventBus registration. The instance has nothing else to release.
    /// </summary>
    public void Dispose() {
        UnsubscribeMetadataChanged();
    }
    public void OnMetadataChanged(object sender, ChangeArgs args) {
        Refresh();
    }
    /// <summary>
    /// Clearing to unset, rather than writing false, lets defaults decide IsSorted again. The
    /// counters are recomputed to match.
    /// </summary>
    public void ClearSortFlag() {
        Values.SetIsVisible(default(System.Nullable<bool>));
        UpdateCounters();
    }
    /// <summary>
    /// Each SetDataValue call already rebuilds every format string, so group setters like this one
    /// rebuild once per field and once more at the end. A null argument is passed straight on to
    /// SetMaximum for each field.
    /// </summary>
    public void SetPlanarValues(System.Nullable<int> places) {
        SetDataValue(Zalsatra.Core.BaseTypes.DataType.X, places);
        SetDataValue(Zalsatra.Core.BaseTypes.DataType.Y, places);
        SetDataValue(Zalsatra.Core.BaseTypes.DataType.X2, places);
        SetDataValue(Zalsatra.Core.BaseTypes.DataType.Y2, places);
        UpdateFormatStrings();
    }
    /// <summary>
    /// Covers Z and Z2 only. SetHeightValues adds Height and HeightDifference, and
    /// SetAllCoordinates covers all eight coordinate and height types.
    /// </summary>
    public void SetVerticalValues(System.Nullable<int> places) {
        SetDataValue(Zalsatra.Core.BaseTypes.DataType.Z, places);
        SetDataValue(Zalsatra.Core.BaseTypes.DataType.Z2, places);
        UpdateFormatStrings();
    }
    public void SetAllCoordinates(System.Nullable<int> places) {
        SetDataValue(Zalsatra.Core.BaseTypes.DataType.X, places);
        SetDataValue(Zalsatra.Core.BaseTypes.DataType.Y, places);
        SetDataValue(Zalsatra.Core.BaseTypes.DataType.Z, places);
        SetDataValue(Zalsatra.Core.BaseTypes.DataType.X2, places);
        SetDataValue(Zalsatra.Core.BaseTypes.DataType.Y2, places);
        SetDataValue(Zalsatra.Core.BaseTypes.DataType.Z2, places);
        SetDataValue(Zalsatra.Core.BaseTypes.DataType.Height, places);
        SetDataValue(Zalsatra.Core.BaseTypes.DataType.HeightDifference, places);
        UpdateFormatStrings();
    }
    /// <summary>
    /// Unlike the nullable overloads, this takes a plain int, so it can only write a value, never
    /// clear one.
    /// </summary>
    public void SetPreciseErrors(int places) {
        SetDataValue(Zalsatra.Core.BaseTypes.DataType.XPreciseError, new System.Nullable<int>(places));
        SetDataValue(Zalsatra.Core.BaseTypes.DataType.YPreciseError, new System.Nullable<int>(places));
        SetDataValue(Zalsatra.Core.BaseTypes.DataType.ZPreciseError, new System.Nullable<int>(places));
        UpdateFormatStrings();
    }
    public void SetHeightValues(System.Nullable<int> places) {
        SetDataValue(Zalsatra.Core.BaseTypes.DataType.Z, places);
        SetDataValue(Zalsatra.Core.BaseTypes.DataType.Z2, places);
        SetDataValue(Zalsatra.Core.BaseTypes.DataType.Height, places);
        SetDataValue(Zalsatra.Core.BaseTypes.DataType.HeightDifference, places);
        UpdateFormatStrings();
    }
    /// <summary>
    /// B and L are the types whose GetTotalDigits width grows with DistanceFormat.
    /// </summary>
    public void SetPositionValues(int places) {
        SetDataValue(Zalsatra.Core.BaseTypes.DataType.B, new System.Nullable<int>(places));
        SetDataValue(Zalsatra.Core.BaseTypes.DataType.L, new System.Nullable<int>(places));
        UpdateFormatStrings();
    }
    /// <summary>
    /// Of these three, only HzAngle and ZAngle are widened by AngleFormat in GetTotalDigits. Angle
    /// is not.
    /// </summary>
    public void SetAngleValues(int places) {
        SetDataValue(Zalsatra.Core.BaseTypes.DataType.Angle, new System.Nullable<int>(places));
        SetDataValue(Zalsatra.Core.BaseTypes.DataType.HzAngle, new System.Nullable<int>(places));
        SetDataValue(Zalsatra.Core.BaseTypes.DataType.ZAngle, new System.Nullable<int>(places));
        UpdateFormatStrings();
    }
    /// <summary>
    /// The Distance count written here is what the IsChainageScaled setter copies to Chainage, but
    /// only the next time that setter runs.
    /// </summary>
    public void SetOrthogonalValues(int places) {
        SetDataValue(Zalsatra.Core.BaseTypes.DataType.Distance, new System.Nullable<int>(places));
        SetDataValue(Zalsatra.Core.BaseTypes.DataType.OrthogonalRad, new System.Nullable<int>(places));
        SetDataValue(Zalsatra.Core.BaseTypes.DataType.OrthogonalPerp, new System.Nullable<int>(places));
        UpdateFormatStrings();
    }
    public void SetAreaValue(int places) {
        SetDataValue(Zalsatra.Core.BaseTypes.DataType.Area, new System.Nullable<int>(places));
        UpdateFormatStrings();
    }
    public void SetDistancePreciseError(int places) {
        SetDataValue(Zalsatra.Core.BaseTypes.DataType.DistancePreciseError, new System.Nullable<int>(places));
        UpdateFormatStrings();
    }
    /// <summary>
    /// The import limits handed to an import run with these settings (MeasurementImporter2): the most
    /// lines read from a file, and how many faulty lines the run goes on after.
    /// </summary>
    public int GetMaxFileLines() {
        return maxFileLines;
    }
    public void SetMaxFileLines(int value) {
        maxFileLines = value;
    }
    public int GetContinueOnErrorCount() {
        return continueOnErrorCount;
    }
    public void SetContinueOnErrorCount(int value) {
        continueOnErrorCount = value;
    }
    /// <summary>
    /// The layer priority the display draws its points with, and the priority a reset returns to
    /// (AppHelpers.SetLayerPriority sets both).
    /// </summary>
    public int GetZIndex() {
        return zIndex;
    }
    public void SetZIndex(int value) {
        zIndex = value;
    }
    public int GetDefaultZIndex() {
        return defaultZIndex;
    }
    public void SetDefaultZIndex(int value) {
        defaultZIndex = value;
    }
    /// <summary>
    /// The setter rebuilds every format string even though only CountText depends on this value.
    /// </summary>
    public int DecimalPlaces {
        get { return decimalPlaces; }
        set {
            decimalPlaces = value;
            UpdateFormatStrings();
        }
    }
    /// <summary>
    /// Writes the override for one type through SetMaximum and then rebuilds all format strings.
    /// Every Set*Values helper goes through here.
    /// </summary>
    public void SetDataValue(Zalsatra.Core.BaseTypes.DataType type, System.Nullable<int> places) {
        Values[type].SetMaximum(places);
        UpdateFormatStrings();
    }
    public string XText {
        get { return xText; }
        set { xText = value; }
    }
    public string YText {
        get { return yText; }
        set { yText = value; }
    }
    public string ZText {
        get { return zText; }
        set { zText = value; }
    }
    public string BText {
        get { return bText; }
        set { bText = value; }
    }
    public string AngleText {
        get { return angleText; }
        set { angleText = value; }
    }
    public string DistanceText {
        get { return distanceText; }
        set { distanceText = value; }
    }
    public string PreciseErrorText {
        get { return preciseErrorText; }
        set { preciseErrorText = value; }
    }
    public string ChainageText {
        get { return chainageText; }
        set { chainageText = value; }
    }
    public string HeightText {
        get { return heightText; }
        set { heightText = value; }
    }
    public string AreaText {
        get { return areaText; }
        set { areaText = value; }
    }
    public string VolumeText {
        get { return volumeText; }
        set { volumeText = value; }
    }
    public string WeightText {
        get { return weightText; }
        set { weightText = value; }
    }
    public string CountText {
        get { return countText; }
        set { countText = value; }
    }
    /// <summary>
    /// Resolution order: the local value, then the callback result whenever a callback is given,
    /// then the fallback value, then defaultValue. A non-null callback wins even when the fallback
    /// has a value. For example, with local unset, no callback and fallback 4, the result is 4.
    /// With everything unset, the result is defaultValue.
    /// </summary>
    private static int Coalesce(System.Nullable<int> local, System.Func<int> callback, System.Nullable<int> fallback, int defaultValue) {
        if (local.HasValue) {
            return local.Value;
        }
        if (callback != null) {
            return callback.Invoke();
        }
        if (fallback.HasValue) {
            return fallback.Value;
        }
        return defaultValue;
    }
    /// <summary>
    /// Resolution order: the local value, then the fallback, then defaultValue. There is no
    /// callback stage.
    /// </summary>
    private static double Coalesce(System.Nullable<double> local, System.Nullable<double> fallback, double defaultValue) {
        if (!local.HasValue) {
            if (fallback.HasValue) {
                return fallback.Value;
            }
            return defaultValue;
        }
        return local.Value;
    }
    /// <summary>
    /// Count from Values, else the count from defaults, else 0. For example, X unset locally with a
    /// default of 3 gives 3.
    /// </summary>
    public int GetDisplayPrecision(Zalsatra.Core.BaseTypes.DataType type) {
        FieldDescriptor2 local = Values[type];
        IValueProvider2 fallback = defaults[type];
        return Coalesce(local.GetOptionalCount(), null, fallback.GetOptionalCount(), 0);
    }
    /// <summary>
    /// Fixed extra widths per unit: DegDecimal 1, Dms 3, DmsSpaced 2. Every other unit, including
    /// Undefined, adds 0.
    /// </summary>
    private static int GetAngleExtraDigits(AngleUnit unit) {
        if (unit == AngleUnit.DegDecimal) {
            return 1;
        }
        if (unit == AngleUnit.Dms) {
            return 3;
        }
        if (unit == AngleUnit.DmsSpaced) {
            return 2;
        }
        return 0;
    }
    /// <summary>
    /// Width = integer digits + one extra position if there are decimals + decimals + the index
    /// value. Each part is resolved through Coalesce, and the integer digits may come from the
    /// defaults' callback. For example, 4 integer digits, 3 decimals and index 0 give 4+1+3+0 = 8.
    /// The same HzAngle with AngleFormat Dms gives 11. With 0 decimals, no extra position is added.
    /// </summary>
    public int GetTotalDigits(Zalsatra.Core.BaseTypes.DataType type) {
        FieldDescriptor2 local = Values[type];
        IValueProvider2 fallback = defaults[type];
        int decimals = Coalesce(local.GetOptionalCount(), null, fallback.GetOptionalCount(), 0);
        int total = Coalesce(local.GetOptionalIntegerDigits(), fallback.GetIntCallback(), fallback.GetOptionalIntegerDigits(), 0) + (decimals > 0 ? 1 : 0) + decimals + Coalesce(local.GetOptionalIndex(), null, fallback.GetOptionalIndex(), 0);
        if (type == Zalsatra.Core.BaseTypes.DataType.CompleteNum || type == Zalsatra.Core.BaseTypes.DataType.NumPrefix) {
            if (UsesExtendedPrefix) {
                // Applies only while DisplayMode has ExtendedPrefix set, and only to CompleteNum
                // and NumPrefix.
                total -= Zalsatra.Core.BaseTypes.GNumPrefix.GetPrefixLength();
            }
        } else if (type == Zalsatra.Core.BaseTypes.DataType.B || type == Zalsatra.Core.BaseTypes.DataType.L) {
            total += GetAngleExtraDigits(DistanceFormat);
        } else if (type == Zalsatra.Core.BaseTypes.DataType.HzAngle || type == Zalsatra.Core.BaseTypes.DataType.ZAngle) {
            total += GetAngleExtraDigits(AngleFormat);
        }
        return total;
    }
    /// <summary>
    /// Local value, then default value, then 1.0. Unlike IsChainageScaled, this does consult
    /// defaults.
    /// </summary>
    public double GetDoubleValue(Zalsatra.Core.BaseTypes.DataType type) {
        FieldDescriptor2 local = Values[type];
        IValueProvider2 fallback = defaults[type];
        return Coalesce(local.GetOptionalDoubleValue(), fallback.GetOptionalDoubleValue(), 1d);
    }
    /// <summary>
    /// Resolves the signed and sorted flags the same way IsSigned and IsSorted do, then recomputes
    /// the step sizes of NumPrefix and CompleteNum from their indexes in Values. Defaults are never
    /// consulted for the index.
    /// </summary>
    public void UpdateCounters() {
        bool expected;
        System.Nullable<bool> flag = Values.GetIsLocked();
        System.Nullable<int> current;
        bool signed;
        if (flag.HasValue) {
            flag = Values.GetIsLocked();
            expected = true;
            signed = flag.GetValueOrDefault() == expected & flag.HasValue;
        } else {
            flag = defaults.GetIsLocked();
            expected = true;
            signed = flag.GetValueOrDefault() == expected & flag.HasValue;
        }
        flag = Values.GetIsVisible();
        bool sorted;
        if (flag.HasValue) {
            flag = Values.GetIsVisible();
            expected = true;
            sorted = flag.GetValueOrDefault() == expected & flag.HasValue;
        } else {
            flag = defaults.GetIsVisible();
            expected = true;
            sorted = flag.GetValueOrDefault() == expected & flag.HasValue;
        }
        // Resets both step sizes to 0 first, so a flag that is now off leaves 0 instead of a stale
        // step from an earlier call.
        Values[Zalsatra.Core.BaseTypes.DataType.NumPrefix].SetStepSize(new System.Nullable<int>(0));
        Values[Zalsatra.Core.BaseTypes.DataType.CompleteNum].SetStepSize(new System.Nullable<int>(0));
        System.Nullable<int> value, empty;
        // When signed, CompleteNum's step becomes its index plus one: index 5 gives step 6. An
        // unset index gives an unset step, not 0.
        if (signed) {
            FieldDescriptor2 completeNum = Values[Zalsatra.Core.BaseTypes.DataType.CompleteNum];
            current = completeNum.GetOptionalIndex();
            value = current;
            System.Nullable<int> next;
            if (!value.HasValue) {
                empty = default(System.Nullable<int>);
                next = empty;
            } else {
                next = new System.Nullable<int>(value.GetValueOrDefault() + 1);
            }
            completeNum.SetStepSize(next);
        }
        // When sorted, NumPrefix and CompleteNum each get their own index plus one. CompleteNum
        // ends with the same value the signed branch would give, so both flags together do not add
        // up.
        if (sorted) {
            FieldDescriptor2 numPrefix = Values[Zalsatra.Core.BaseTypes.DataType.NumPrefix];
            current = numPrefix.GetOptionalIndex();
            value = current;
            System.Nullable<int> nextPrefix;
            if (!value.HasValue) {
                empty = default(System.Nullable<int>);
                nextPrefix = empty;
            } else {
                nextPrefix = new System.Nullable<int>(value.GetValueOrDefault() + 1);
            }
            numPrefix.SetStepSize(nextPrefix);
            FieldDescriptor2 completeNum = Values[Zalsatra.Core.BaseTypes.DataType.CompleteNum];
            current = completeNum.GetOptionalIndex();
            value = current;
            System.Nullable<int> nextComplete;
            if (!value.HasValue) {
                empty = default(System.Nullable<int>);
                nextComplete = empty;
            } else {
                nextComplete = new System.Nullable<int>(value.GetValueOrDefault() + 1);
            }
            completeNum.SetStepSize(nextComplete);
        }
    }
    /// <summary>
    /// Public entry point to the string rebuild. The constructor, the IsChainageScaled setter and
    /// MetadataChanged notifications all come through here.
    /// </summary>
    public void Refresh() {
        UpdateFormatStrings();
    }
    /// <summary>
    /// Most strings are a prefix looked up from CacheDecoder, then a precision number, then a
    /// looked-up suffix, so each string changes whenever GetDisplayPrecision for its type changes.
    /// </summary>
    private void UpdateFormatStrings() {
        XText = string.Concat(CacheDecoder.LookupString(1405685962), GetDisplayPrecision(Zalsatra.Core.BaseTypes.DataType.X), CacheDecoder.LookupString(1405707117));
        YText = string.Concat(CacheDecoder.LookupString(1405685962), GetDisplayPrecision(Zalsatra.Core.BaseTypes.DataType.Y), CacheDecoder.LookupString(1405707117));
        ZText = string.Concat(CacheDecoder.LookupString(1405685962), GetDisplayPrecision(Zalsatra.Core.BaseTypes.DataType.Z), CacheDecoder.LookupString(1405707117));
        BText = string.Concat(CacheDecoder.LookupString(1405685962), GetDisplayPrecision(Zalsatra.Core.BaseTypes.DataType.B), CacheDecoder.LookupString(1405707117));
        AngleText = string.Concat(CacheDecoder.LookupString(1405685962), GetDisplayPrecision(Zalsatra.Core.BaseTypes.DataType.Angle), CacheDecoder.LookupString(1405707117));
        DistanceText = string.Concat(CacheDecoder.LookupString(1405685962), GetDisplayPrecision(Zalsatra.Core.BaseTypes.DataType.Distance), CacheDecoder.LookupString(1405707117));
        PreciseErrorText = string.Concat(CacheDecoder.LookupString(1405685962), GetDisplayPrecision(Zalsatra.Core.BaseTypes.DataType.DistancePreciseError), CacheDecoder.LookupString(1405707117));
        ChainageText = string.Concat(CacheDecoder.LookupString(1405685962), GetDisplayPrecision(Zalsatra.Core.BaseTypes.DataType.Chainage), CacheDecoder.LookupString(1405707117));
        HeightText = string.Concat(CacheDecoder.LookupString(1405685962), GetDisplayPrecision(Zalsatra.Core.BaseTypes.DataType.Height), CacheDecoder.LookupString(1405707117));
        VolumeText = string.Concat(CacheDecoder.LookupString(1405685962), GetDisplayPrecision(Zalsatra.Core.BaseTypes.DataType.Area), CacheDecoder.LookupString(1405707117));
        WeightText = string.Concat(CacheDecoder.LookupString(1405685962), GetDisplayPrecision(Zalsatra.Core.BaseTypes.DataType.Volume), CacheDecoder.LookupString(1405707117));
        // Built differently from the rest: "0." followed by one '#' per decimal place, then the
        // looked-up suffix. A precision of 2 gives "0.##" plus the suffix, and 0 gives just "0."
        // plus the suffix.
        AreaText = "0." + new string('#', GetDisplayPrecision(Zalsatra.Core.BaseTypes.DataType.Weight)) + CacheDecoder.LookupString(1405707117);
        // Takes its number from DecimalPlaces rather than from any table entry.
        CountText = string.Concat(CacheDecoder.LookupString(1405685962), DecimalPlaces, CacheDecoder.LookupString(1405707117));
    }
}
/// <summary>
/// Log sink that ignores every message it receives. Its only data is the fixed source name returned
/// by GetSource.
/// </summary>
internal sealed class NullLogger : ProcessInfoBase, ILogSink {
    public NullLogger() {
    }
    [System.Runtime.CompilerServices.SpecialName]
    public string GetSource() {
        return "MmodiGuiTextual";
    }
    /// <summary>
    /// Discards level, message, context and exception without reading any of them.
    /// </summary>
    public void Log(LogLevel2 level, string message, object context = null, System.Exception exception = null) {
    }
}
/// <summary>
/// Immutable pair of a CellRange2 owner and a MergeKind item. Both are set once in the constructor,
/// which takes the owner first.
/// </summary>
public sealed class ItemOwnerPair {
    private readonly MergeKind item;
    private readonly CellRange2 owner;
    public ItemOwnerPair(CellRange2 owner, MergeKind item) {
        this.item = item;
        this.owner = owner;
    }
    public MergeKind Item {
        get { return item; }
    }
    public CellRange2 Owner {
        get { return owner; }
    }
}
