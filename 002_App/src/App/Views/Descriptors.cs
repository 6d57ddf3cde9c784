/*
 * Holds a fixed table of Descriptor instances as public static readonly fields. Each field is
 * built once during type initialization. Most entries pair a value from a ResourceStrings6 method
 * with a second value from CacheDecoder.LookupString called with an integer key. Some entries also
 * pass a typeof(...) as a leading argument, a few pass string.Empty as the second value, and one
 * uses the parameterless constructor. The class has no methods and no mutable state, and callers
 * read the fields directly, so every read of a given field returns the same object. Initialization
 * therefore depends on ResourceStrings6 and CacheDecoder being usable when this class's type
 * initializer runs.
 */
namespace App.Views
{
    /// <summary>
    /// The class is static and has no static constructor, so the runtime runs all the field
    /// initializers below in textual order at some point before the first field is read. If any
    /// ResourceStrings6 call or LookupString call throws, the type initializer fails. After that,
    /// every access to any field of this class throws TypeInitializationException, not only access
    /// to the entry that failed.
    /// </summary>
    public static class Descriptors
    {
		/// <summary>
		/// This is the two-argument form: the first value comes from a ResourceStrings6 method and
		/// the second from CacheDecoder.LookupString with an integer key. The key is passed as
		/// given and resolved inside CacheDecoder, so changing a number here changes which value
		/// this descriptor receives.
		/// </summary>
		public static readonly Descriptor Probe01 = new Descriptor(ResourceStrings6.vkh(), CacheDecoder.LookupString(1405771771));
		public static readonly Descriptor Probe02 = new Descriptor(ResourceStrings6.vki(), CacheDecoder.LookupString(1405771722));
		public static readonly Descriptor Probe03 = new Descriptor(ResourceStrings6.vkm(), CacheDecoder.LookupString(1405771738));
		public static readonly Descriptor Probe04 = new Descriptor(ResourceStrings6.vkn(), CacheDecoder.LookupString(1405771562));
		public static readonly Descriptor Probe05 = new Descriptor(ResourceStrings6.vkj(), CacheDecoder.LookupString(1405771572));
		public static readonly Descriptor Probe06 = new Descriptor(ResourceStrings6.vkk(), CacheDecoder.LookupString(1405771525));
		public static readonly Descriptor Probe07 = new Descriptor(ResourceStrings6.vjz(), CacheDecoder.LookupString(1405771537));
		public static readonly Descriptor Probe08 = new Descriptor(ResourceStrings6.vjx(), CacheDecoder.LookupString(1405771617));
		public static readonly Descriptor Probe09 = new Descriptor(ResourceStrings6.vjw(), CacheDecoder.LookupString(1405771636));
		public static readonly Descriptor Probe10 = new Descriptor(ResourceStrings6.vjs(), CacheDecoder.LookupString(1405771599));
		public static readonly Descriptor Probe11 = new Descriptor(ResourceStrings6.vjr(), CacheDecoder.LookupString(1405771614));
		/// <summary>
		/// Probe11, Probe12 and Probe13 receive identical arguments (vjr with key 1405771614), yet
		/// each is a separate new instance. Code that compares by reference, or keys a dictionary
		/// by reference, sees three distinct objects; they compare equal only if Descriptor defines
		/// value equality.
		/// </summary>
		public static readonly Descriptor Probe12 = new Descriptor(ResourceStrings6.vjr(), CacheDecoder.LookupString(1405771614));
		public static readonly Descriptor Probe13 = new Descriptor(ResourceStrings6.vjr(), CacheDecoder.LookupString(1405771614));
		public static readonly Descriptor Probe14 = new Descriptor(ResourceStrings6.vjv(), CacheDecoder.LookupString(1405771438));
		public static readonly Descriptor Probe15 = new Descriptor(ResourceStrings6.vjt(), CacheDecoder.LookupString(1405771455));
		public static readonly Descriptor Probe16 = new Descriptor(ResourceStrings6.vju(), CacheDecoder.LookupString(1405771401));
		/// <summary>
		/// Probe18, Probe20 and Probe21 also pass key 1405737890, so these four descriptors receive
		/// the result of the same lookup key while their first values come from different
		/// ResourceStrings6 methods.
		/// </summary>
		public static readonly Descriptor Probe17 = new Descriptor(ResourceStrings6.vjj(), CacheDecoder.LookupString(1405736321));
		public static readonly Descriptor Probe18 = new Descriptor(ResourceStrings6.vjl(), CacheDecoder.LookupString(1405737890));
		public static readonly Descriptor Probe19 = new Descriptor(ResourceStrings6.vjp(), CacheDecoder.LookupString(1405736453));
		public static readonly Descriptor Probe20 = new Descriptor(ResourceStrings6.vjn(), CacheDecoder.LookupString(1405737890));
		public static readonly Descriptor Probe21 = new Descriptor(ResourceStrings6.vjk(), CacheDecoder.LookupString(1405737890));
		public static readonly Descriptor Probe22 = new Descriptor(ResourceStrings6.vjo(), CacheDecoder.LookupString(1405737890));
		public static readonly Descriptor Probe23 = new Descriptor(ResourceStrings6.vjh(), CacheDecoder.LookupString(1405771417));
		public static readonly Descriptor Probe24 = new Descriptor(ResourceStrings6.vji(), CacheDecoder.LookupString(1405771492));
		public static readonly Descriptor Probe25 = new Descriptor(ResourceStrings6.vjq(), CacheDecoder.LookupString(1405738878));
		public static readonly Descriptor Probe26 = new Descriptor(ResourceStrings6.vjm(), CacheDecoder.LookupString(1405771511));
		public static readonly Descriptor Probe27 = new Descriptor(/* dje_z4MN25BLNCXB4D3WY8UMM765EW3ABDR2CL2U5AUM4_ejd: window absent from the first commit */ ResourceStrings6.vil(), CacheDecoder.LookupString(1405771457));
		/// <summary>
		/// This is the three-argument form. typeof(OrthogonalDistancePage) is resolved at compile
		/// time, so renaming or removing that type breaks this line at build time rather than at
		/// startup. The resource and lookup values, by contrast, are only obtained when the type
		/// initializer runs.
		/// </summary>
		public static readonly Descriptor Probe28 = new Descriptor(typeof(OrthogonalDistancePage), ResourceStrings6.vii(), CacheDecoder.LookupString(1405731912));
		public static readonly Descriptor Probe29 = new Descriptor(typeof(Codec03), ResourceStrings6.vim(), CacheDecoder.LookupString(1405733850));
		public static readonly Descriptor Probe30 = new Descriptor(typeof(Codec04), ResourceStrings6.vib(), CacheDecoder.LookupString(1405733446));
		public static readonly Descriptor Probe31 = new Descriptor(/* Codec05: window absent from the first commit */ ResourceStrings6.vij(), CacheDecoder.LookupString(1405771474));
		public static readonly Descriptor Probe32 = new Descriptor(typeof(StationEditorPage), ResourceStrings6.via(), CacheDecoder.LookupString(1405730946));
		public static readonly Descriptor Probe33 = new Descriptor(typeof(StationDistanceView), ResourceStrings6.vhy(), CacheDecoder.LookupString(1405731285));
		public static readonly Descriptor Probe34 = new Descriptor(typeof(OrientationPage), ResourceStrings6.vhw(), CacheDecoder.LookupString(1405731548));
		public static readonly Descriptor Probe35 = new Descriptor(typeof(StationMeasurePage), ResourceStrings6.vhx(), CacheDecoder.LookupString(1405731412));
		public static readonly Descriptor Probe36 = new Descriptor(typeof(Codec10), ResourceStrings6.vig(), CacheDecoder.LookupString(1405731885));
		public static readonly Descriptor Probe37 = new Descriptor(typeof(PolarPointDlg), ResourceStrings6.vif(), CacheDecoder.LookupString(1405732020));
		public static readonly Descriptor Probe38 = new Descriptor(typeof(GridPage), ResourceStrings6.vie(), CacheDecoder.LookupString(1405732102));
		public static readonly Descriptor Probe39 = new Descriptor(typeof(LineDistancePage), ResourceStrings6.vhs(), CacheDecoder.LookupString(1405746227));
		/// <summary>
		/// This entry shares LookupString key 1405746227 with Probe39 on the line above. The two
		/// descriptors differ in type and in first value (vhs and LineDistancePage versus vhr and
		/// PointListWindow2) but receive the same lookup key for their second value.
		/// </summary>
		public static readonly Descriptor Probe40 = new Descriptor(typeof(PointListWindow2), ResourceStrings6.vhr(), CacheDecoder.LookupString(1405746227));
		public static readonly Descriptor Probe41 = new Descriptor(typeof(Codec15), ResourceStrings6.vis(), CacheDecoder.LookupString(1405734810));
		public static readonly Descriptor Probe42 = new Descriptor(typeof(PointEditorWindow), ResourceStrings6.vit(), CacheDecoder.LookupString(1405734687));
		public static readonly Descriptor Probe43 = new Descriptor(typeof(TransformEditorWindow), ResourceStrings6.viw(), CacheDecoder.LookupString(1405734433));
		public static readonly Descriptor Probe44 = new Descriptor(typeof(Codec18), ResourceStrings6.vhq(), CacheDecoder.LookupString(1405746588));
		public static readonly Descriptor Probe45 = new Descriptor(typeof(PointAdjustmentView), ResourceStrings6.vht(), CacheDecoder.LookupString(1405746262));
		public static readonly Descriptor Probe46 = new Descriptor(typeof(PointListView), ResourceStrings6.vhu(), CacheDecoder.LookupString(1405731798));
		public static readonly Descriptor Probe47 = new Descriptor(typeof(GeometryEditorWindow), ResourceStrings6.vhv(), CacheDecoder.LookupString(1405731677));
		public static readonly Descriptor Probe48 = new Descriptor(typeof(Codec22), ResourceStrings6.viq(), CacheDecoder.LookupString(1405733079));
		public static readonly Descriptor Probe49 = new Descriptor(typeof(Codec23), ResourceStrings6.vip(), CacheDecoder.LookupString(1405733055));
		public static readonly Descriptor Probe50 = new Descriptor(typeof(Codec24), ResourceStrings6.vhp(), CacheDecoder.LookupString(1405746475));
		public static readonly Descriptor Probe51 = new Descriptor(typeof(AngleMeasurePage), ResourceStrings6.vin(), CacheDecoder.LookupString(1405733350));
		public static readonly Descriptor Probe52 = new Descriptor(/* dje_zWK695T6A6KN9FY7V5YD773APDG4JUQWC5WH6H66D8ECA9EPBHBPYW_ejd: window absent from the first commit */ ResourceStrings6.vik(), CacheDecoder.LookupString(1405733711));
		public static readonly Descriptor Probe53 = new Descriptor(typeof(TraverseView), ResourceStrings6.vio(), CacheDecoder.LookupString(1405733143));
		public static readonly Descriptor Probe54 = new Descriptor(typeof(Codec28), ResourceStrings6.vhz(), CacheDecoder.LookupString(1405731185));
		public static readonly Descriptor Probe55 = new Descriptor(typeof(VolumeCalculatorPage), ResourceStrings6.viv(), CacheDecoder.LookupString(1405734535));
		public static readonly Descriptor Probe56 = new Descriptor(typeof(Codec30), ResourceStrings6.vir(), CacheDecoder.LookupString(1405732979));
		public static readonly Descriptor Probe57 = new Descriptor(/* Codec31: window absent from the first commit */ ResourceStrings6.vid(), CacheDecoder.LookupString(1405732435));
		public static readonly Descriptor Probe58 = new Descriptor(typeof(MeasureWindow), ResourceStrings6.vic(), CacheDecoder.LookupString(1405732615));
        /// <summary>
        /// Probe59 returns to the two-argument form without a type, in between typed entries.
        /// Declaration order only affects the sequence of ResourceStrings6 and LookupString calls
        /// during initialization, because no field here reads another field.
        /// </summary>
        public static readonly Descriptor Probe59 = new Descriptor(ResourceStrings6.vih(), CacheDecoder.LookupString(1405771326));
        public static readonly Descriptor Probe60 = new Descriptor(typeof(MainWindow2), ResourceStrings6.vlu(), CacheDecoder.LookupString(1405771279));
		public static readonly Descriptor Probe61 = new Descriptor(typeof(AngleDialog), ResourceStrings6.vly(), CacheDecoder.LookupString(1405727937));
        public static readonly Descriptor Probe62 = new Descriptor(ResourceStrings6.vlv(), CacheDecoder.LookupString(1405771281));
        public static readonly Descriptor Probe63 = new Descriptor(ResourceStrings6.vma(), CacheDecoder.LookupString(1405771361));
        public static readonly Descriptor Probe64 = new Descriptor(ResourceStrings6.vlz(), CacheDecoder.LookupString(1405771378));
		public static readonly Descriptor Probe65 = new Descriptor(ResourceStrings6.vmb(), CacheDecoder.LookupString(1405771353));
		/// <summary>
		/// Probe66, Probe67 and Probe69 pass string.Empty instead of a LookupString result. As a
		/// result they make no call into CacheDecoder, and their second argument does not depend on
		/// any key.
		/// </summary>
		public static readonly Descriptor Probe66 = new Descriptor(ResourceStrings6.vlw(), string.Empty);
		public static readonly Descriptor Probe67 = new Descriptor(ResourceStrings6.vlx(), string.Empty);
		public static readonly Descriptor Probe68 = new Descriptor(ResourceStrings6.vlt(), CacheDecoder.LookupString(1405771172));
		public static readonly Descriptor Probe69 = new Descriptor(ResourceStrings6.vmc(), string.Empty);
        public static readonly Descriptor Probe70 = new Descriptor(typeof(TriangleSolverPage), ResourceStrings6.vmd(), CacheDecoder.LookupString(1405727837));
		/// <summary>
		/// ResourceStrings6.wcr is the only method name in this table that starts with w rather
		/// than v. Like every other first-value method it runs during type initialization, and it
		/// is called only for this field.
		/// </summary>
		public static readonly Descriptor Probe71 = new Descriptor(ResourceStrings6.wcr(), CacheDecoder.LookupString(1405771189));
		public static readonly Descriptor Probe72 = new Descriptor(ResourceStrings6.vlp(), CacheDecoder.LookupString(1405723822));
		public static readonly Descriptor Probe73 = new Descriptor(ResourceStrings6.vlo(), CacheDecoder.LookupString(1405771146));
		public static readonly Descriptor Probe74 = new Descriptor(ResourceStrings6.vho(), CacheDecoder.LookupString(1405771154));
		public static readonly Descriptor Probe75 = new Descriptor(ResourceStrings6.vix(), CacheDecoder.LookupString(1405771260));
		/// <summary>
		/// Probe81 has the same arguments as Probe80 (vkd with key 1405771035). Key 1405771035 is
		/// also used by Probe86, Probe87 and Probe88 with other first values, giving five entries
		/// that share one lookup key.
		/// </summary>
		public static readonly Descriptor Probe76 = new Descriptor(ResourceStrings6.vlq(), CacheDecoder.LookupString(1405771204));
		public static readonly Descriptor Probe77 = new Descriptor(ResourceStrings6.vlr(), CacheDecoder.LookupString(1405771221));
		public static readonly Descriptor Probe78 = new Descriptor(ResourceStrings6.vjy(), CacheDecoder.LookupString(1405771047));
		public static readonly Descriptor Probe79 = new Descriptor(ResourceStrings6.vkl(), CacheDecoder.LookupString(1405771059));
		/// <summary>
		/// Probe82 to Probe85 all use key 1405771104 and pair vkf twice and vke twice. This run
		/// therefore yields two pairs of descriptors whose arguments match.
		/// </summary>
		public static readonly Descriptor Probe80 = new Descriptor(ResourceStrings6.vkd(), CacheDecoder.LookupString(1405771035));
		public static readonly Descriptor Probe81 = new Descriptor(ResourceStrings6.vkd(), CacheDecoder.LookupString(1405771035));
		public static readonly Descriptor Probe82 = new Descriptor(ResourceStrings6.vkf(), CacheDecoder.LookupString(1405771104));
		public static readonly Descriptor Probe83 = new Descriptor(ResourceStrings6.vkf(), CacheDecoder.LookupString(1405771104));
		public static readonly Descriptor Probe84 = new Descriptor(ResourceStrings6.vke(), CacheDecoder.LookupString(1405771104));
		public static readonly Descriptor Probe85 = new Descriptor(ResourceStrings6.vke(), CacheDecoder.LookupString(1405771104));
		public static readonly Descriptor Probe86 = new Descriptor(ResourceStrings6.vka(), CacheDecoder.LookupString(1405771035));
		public static readonly Descriptor Probe87 = new Descriptor(ResourceStrings6.vkb(), CacheDecoder.LookupString(1405771035));
		public static readonly Descriptor Probe88 = new Descriptor(ResourceStrings6.vkc(), CacheDecoder.LookupString(1405771035));
		public static readonly Descriptor Probe89 = new Descriptor(ResourceStrings6.vkg(), CacheDecoder.LookupString(1405771086));
		/// <summary>
		/// Probe90 is the only entry built with the parameterless constructor. It carries whatever
		/// defaults Descriptor's constructor sets and makes no ResourceStrings6 or CacheDecoder
		/// call.
		/// </summary>
		public static readonly Descriptor Probe90 = new Descriptor();
		public static readonly Descriptor Probe91 = new Descriptor(ResourceStrings6.vls(), CacheDecoder.LookupString(1405771102));
		/// <summary>
		/// This is the last field initialized. Once it completes, the type initializer has finished
		/// and all 97 fields hold their final references, which readonly prevents normal code from
		/// reassigning.
		/// </summary>
		public static readonly Descriptor Probe92 = new Descriptor(ResourceStrings6.vkp(), CacheDecoder.LookupString(1405770926));
		public static readonly Descriptor Probe93 = new Descriptor(ResourceStrings6.vky(), CacheDecoder.LookupString(1405770942));
		public static readonly Descriptor Probe94 = new Descriptor(ResourceStrings6.vkw(), CacheDecoder.LookupString(1405770911));
		public static readonly Descriptor Probe95 = new Descriptor(ResourceStrings6.vkx(), CacheDecoder.LookupString(1405770991));
		public static readonly Descriptor Probe96 = new Descriptor(ResourceStrings6.vlc(), CacheDecoder.LookupString(1405771007));
		public static readonly Descriptor Probe97 = new Descriptor(ResourceStrings6.vkv(), CacheDecoder.LookupString(1405770949));
    }
}
