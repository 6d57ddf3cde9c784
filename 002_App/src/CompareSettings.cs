/*
 * Holds the options for comparing points and averaging point positions as one object whose
 * properties each carry a Setting attribute with a key, under the class-level section "Stat", for
 * ConfigurableItem-based code to use. The properties fall into output toggles (Protocol*), marking
 * toggles (Mark*), comparison limits and precision, averaging options (PntAverage_*), and a test
 * mode. Every property is a plain field-backed accessor, so nothing checks ranges or ties one
 * option to another. The defaults come from field initializers, and five of them are assigned
 * again in the constructor.
 */
using Zalsatra.Core.BaseTypes;
using Zalsatra.Core.Io;

/// <summary>
/// The class attribute gives only the section, and each property attribute gives only its key
/// within that section.
/// </summary>
[Setting(Section = "Stat")]
public sealed class CompareSettings : ConfigurableItem
{
	private bool ignorePrefix = false;

	[Setting(Key = "IgnorePrefix")]
	public bool IgnorePrefix
	{
		get { return ignorePrefix; }
		set { ignorePrefix = value; }
	}

	private bool protocolCoords = false;

	[Setting(Key = "ProtocolCoords")]
	public bool ProtocolCoords
	{
		get { return protocolCoords; }
		set { protocolCoords = value; }
	}

	/// <summary>
	/// There is no initializer and the constructor does not set it, so it starts at the enum value
	/// that equals zero.
	/// </summary>
	private CoordsReportType compareCoordsReportType;

	[Setting(Key = "CompareCoordsReportType")]
	public CoordsReportType CompareCoordsReportType
	{
		get { return compareCoordsReportType; }
		set { compareCoordsReportType = value; }
	}

	/// <summary>
	/// This and the other Protocol* flags below have no initializer, so they start false until
	/// something assigns them.
	/// </summary>
	private bool protocolCoordDiffs;
	[Setting(Key = "ProtocolCoordDiffs")]
	public bool ProtocolCoordDiffs
	{
		get { return protocolCoordDiffs; }
		set { protocolCoordDiffs = value; }
	}

	private bool protocolMx;
	[Setting(Key = "ProtocolMx")]
	public bool ProtocolMx
	{
		get { return protocolMx; }
		set { protocolMx = value; }
	}

	private bool protocolSxSy;
	[Setting(Key = "ProtocolSxSy")]
	public bool ProtocolSxSy
	{
		get { return protocolSxSy; }
		set { protocolSxSy = value; }
	}

	private bool protocolSxy;
	[Setting(Key = "ProtocolSxy")]
	public bool ProtocolSxy
	{
		get { return protocolSxy; }
		set { protocolSxy = value; }
	}

	private bool protocolDp;
	[Setting(Key = "ProtocolDp")]
	public bool ProtocolDp
	{
		get { return protocolDp; }
		set { protocolDp = value; }
	}

	private bool protocolBearing;
	[Setting(Key = "ProtocolBearing")]
	public bool ProtocolBearing
	{
		get { return protocolBearing; }
		set { protocolBearing = value; }
	}

	private bool protocolHeights;
	[Setting(Key = "ProtocolHeights")]
	public bool ProtocolHeights
	{
		get { return protocolHeights; }
		set { protocolHeights = value; }
	}

	private bool protocolHeightDiffs;
	[Setting(Key = "ProtocolHeightDiffs")]
	public bool ProtocolHeightDiffs
	{
		get { return protocolHeightDiffs; }
		set { protocolHeightDiffs = value; }
	}

	private bool protocolPrec;
	[Setting(Key = "ProtocolPrec")]
	public bool ProtocolPrec
	{
		get { return protocolPrec; }
		set { protocolPrec = value; }
	}

	private bool protocolCode;
	[Setting(Key = "ProtocolCode")]
	public bool ProtocolCode
	{
		get { return protocolCode; }
		set { protocolCode = value; }
	}

	private bool protocolNote;
	[Setting(Key = "ProtocolNote")]
	public bool ProtocolNote
	{
		get { return protocolNote; }
		set { protocolNote = value; }
	}

	/// <summary>
	/// RefExact and the Mark* flags below also start false.
	/// </summary>
	private bool refExact;
	[Setting(Key = "RefExact")]
	public bool RefExact
	{
		get { return refExact; }
		set { refExact = value; }
	}

	private bool markBad;
	[Setting(Key = "MarkBad")]
	public bool MarkBad
	{
		get { return markBad; }
		set { markBad = value; }
	}

	private bool markNotProcessed;
	[Setting(Key = "MarkNotProcessed")]
	public bool MarkNotProcessed
	{
		get { return markNotProcessed; }
		set { markNotProcessed = value; }
	}

	private bool markDifferentGeometry;
	[Setting(Key = "MarkDifferentGeometry")]
	public bool MarkDifferentGeometry
	{
		get { return markDifferentGeometry; }
		set { markDifferentGeometry = value; }
	}

	private bool markDifferentPrec;
	[Setting(Key = "MarkDifferentPrec")]
	public bool MarkDifferentPrec
	{
		get { return markDifferentPrec; }
		set { markDifferentPrec = value; }
	}

	private bool compareDualCoords;
	[Setting(Key = "CompareDualCoords")]
	public bool CompareDualCoords
	{
		get { return compareDualCoords; }
		set { compareDualCoords = value; }
	}

	// Confidence   
	private double confidence;
	/// <summary>
	/// The field has no initializer, so Confidence gets its starting value of 2 only from the
	/// constructor.
	/// </summary>
	[Setting(Key = "Confidence")]
	public double Confidence
	{
		get { return confidence; }
		set { confidence = value; }
	}

	/// <summary>
	/// This field backs the property named mxy, stored under the key "mxy", and is 0.14 both here
	/// and in the constructor.
	/// </summary>
	private double maxMxy = 0.14;
	/// <summary>
	/// Decimals = 3 on the doubles here; by its use it appears tied to how the value is stored, which
	/// these files do not show.
	/// </summary>
	[Setting(Key = "mxy", Decimals = 3)]
	public double mxy
	{
		get { return maxMxy; }
		set { maxMxy = value; }
	}

	private Zalsatra.Core.BaseTypes.GPntPrec desiredPrec = Zalsatra.Core.BaseTypes.GPntPrec.Tacheometry;

	[Setting(Key = "DesiredPrec")]
	public Zalsatra.Core.BaseTypes.GPntPrec DesiredPrec
	{
		get { return desiredPrec; }
		set { desiredPrec = value; }
	}

	/// <summary>
	/// The horizontal limit and the vertical limit below both start at 0.35.
	/// </summary>
	private double pntAverageMaxVXY = 0.35d;
	[Setting(Key = "PntAverage_maxVXY", Decimals = 3)]
	public double PntAverage_maxVXY
	{
		get { return pntAverageMaxVXY; }
		set { pntAverageMaxVXY = value; }
	}

	private double pntAverageMaxVZ = 0.35d;
	[Setting(Key = "PntAverage_maxVZ", Decimals = 3)]
	public double PntAverage_maxVZ
	{
		get { return pntAverageMaxVZ; }
		set { pntAverageMaxVZ = value; }
	}

	/// <summary>
	/// Unlike the two limits above, this one has no initializer and starts at 0.
	/// </summary>
	private double pntAverageMaxSXY;
	[Setting(Key = "PntAverage_maxSXY", Decimals = 3)]
	public double PntAverage_maxSXY
	{
		get { return pntAverageMaxSXY; }
		set { pntAverageMaxSXY = value; }
	}

	private bool pntAveragePostfixedIds;
	[Setting(Key = "PntAverage_PostfixedIds")]
	public bool PntAverage_PostfixedIds
	{
		get { return pntAveragePostfixedIds; }
		set { pntAveragePostfixedIds = value; }
	}

	private bool pntAverageContinuousBlock;
	[Setting(Key = "PntAverage_ContinuousBlock")]
	public bool PntAverage_ContinuousBlock
	{
		get { return pntAverageContinuousBlock; }
		set { pntAverageContinuousBlock = value; }
	}

	private bool pntAverageSelectedPoints;
	[Setting(Key = "PntAverage_SelectedPoints")]
	public bool PntAverage_SelectedPoints
	{
		get { return pntAverageSelectedPoints; }
		set { pntAverageSelectedPoints = value; }
	}

	private bool pntAverageIdenticCode;
	[Setting(Key = "PntAverage_IdenticCode")]
	public bool PntAverage_IdenticCode
	{
		get { return pntAverageIdenticCode; }
		set { pntAverageIdenticCode = value; }
	}

	/// <summary>
	/// The GPS and GLONASS flags that follow are separate booleans, and nothing here makes them
	/// depend on this one.
	/// </summary>
	private bool pntAverageGnssTimeCheck;
	[Setting(Key = "PntAverage_GnssTimeCheck")]
	public bool PntAverage_GnssTimeCheck
	{
		get { return pntAverageGnssTimeCheck; }
		set { pntAverageGnssTimeCheck = value; }
	}

	private bool pntAverageGnssTimeCheckGps;
	[Setting(Key = "PntAverage_GnssTimeCheck_Gps")]
	public bool PntAverage_GnssTimeCheck_Gps
	{
		get { return pntAverageGnssTimeCheckGps; }
		set { pntAverageGnssTimeCheckGps = value; }
	}

	private bool pntAverageGnssTimeCheckGlonass;
	[Setting(Key = "PntAverage_GnssTimeCheck_Glonass")]
	public bool PntAverage_GnssTimeCheck_Glonass
	{
		get { return pntAverageGnssTimeCheckGlonass; }
		set { pntAverageGnssTimeCheckGlonass = value; }
	}

	/// <summary>
	/// The initializer runs for each new instance, before the base constructor, and takes its text
	/// from CacheDecoder.
	/// </summary>
	private string pntAveragePostfixSeparator = CacheDecoder.LookupString(1405703273);
	[Setting(Key = "PntAverage_PostfixSeparator")]
	public string PntAverage_PostfixSeparator
	{
		get { return pntAveragePostfixSeparator; }
		set { pntAveragePostfixSeparator = value; }
	}

	private TestMode testingMode = TestMode.Normal;
	[Setting(Key = "TestingMode")]
	public TestMode TestingMode
	{
		get { return testingMode; }
		set { testingMode = value; }
	}

	/// <summary>
	/// The body runs after base(), so its five assignments replace whatever the base constructor
	/// left in those properties.
	/// </summary>
	public CompareSettings() :
		base()
	{
		this.mxy = 0.14;
		// This is the only place Confidence gets a non-zero default.
		this.Confidence = 2;

		this.PntAverage_maxVXY = 0.35D;
		this.PntAverage_maxVZ = 0.35D;
		this.DesiredPrec = Zalsatra.Core.BaseTypes.GPntPrec.Tacheometry;
	}
}
