/*
 * Holds the accuracy and weighting parameters of a network adjustment, plus header texts and run
 * options. Properties marked with Setting name a key, default and precision in the ini file and
 * section given on the class. OnBeforeSave and OnAfterLoad convert between the gon and millimetre
 * values in those properties and the radian and metre values kept in internal fields. LoadSettings
 * reads the same parameters from a section of another ini file, row by row, assigning only
 * recognised keys. The plain auto-properties are run options set in code and are not stored.
 */
using System;
using Zalsatra.Core.BaseTypes;

/// <summary>
/// Dengeleme ayarları - doğruluk parametreleri
/// </summary>
[Setting(File = "Grmnet.ini", Section = "Settings")]
public sealed class AdjustmentSettings : ConfigurableItem
{
    /// <summary>
    /// Plain flag with accessor methods, tied to no ini key.
    /// </summary>
    private bool autoApply;

    private WeightModel weightType;

    private int dirMeasCount;

    private bool useDetailPoints;

    /// <summary>
    /// Direction error frame in radians; derived from DirErrFrame by OnBeforeSave and from a gon
    /// value by LoadSettings, and the source of DirErrFrame in OnAfterLoad.
    /// </summary>
    internal GAngle dirErrFrameRad;

    /// <summary>
    /// Additive distance error in metres; the millimetre value is kept in StdDistErrAdd.
    /// </summary>
    private double distErrAdd;

    /// <summary>
    /// Multiplicative distance error in metres; the millimetre value is kept in StdDistErrMult.
    /// </summary>
    private double distErrMult;

    internal double auxDistanceA;

    internal double auxDistanceB;

    /// <summary>
    /// Header texts filled by LoadSettings and handed out by ToCodeInfo.
    /// </summary>
    internal string headerTitle;

    internal string headerAuthor;

    internal string headerNote;

    internal OutputOptions outputOptions;

    internal bool isLoaded;

    /// <summary>
    /// Starts at 0.001 gon, converted through GAngle.FromGon and stored as the resulting double.
    /// </summary>
    private double stdErr = (double)GAngle.FromGon(0.001);

    private double stdErrHeight = 0.01;

    private double stdDirErr = 0.5;

    /// <summary>
    /// Distance error parts in millimetres; OnBeforeSave divides them by 1000 into distErrAdd and
    /// distErrMult.
    /// </summary>
    private double stdDistErrAdd = 3.0;

    private double stdDistErrMult = 2.0;

    private double alpha = 10.0;

    private double beta = 2.0;

    /// <summary>
    /// Direction error frame in gon; 0.1 gon becomes 0.1 / 200 * π ≈ 0.00157 rad on save.
    /// </summary>
    private double dirErrFrame = 0.1;

    private GDistance dstErrFrame = (GDistance)0.5;

    private GHeight heightErrFrame = (GHeight)0.2;

    private bool useWeightsFromObservation = true;

    /// <summary>
    /// Set only by LoadSettings from integer flags, where any nonzero value means true.
    /// </summary>
    internal bool useDirectionError = true;

    internal bool useDistanceError = true;

    public AdjustmentSettings(SyncService service) : base(service)
    {
    }

    public bool GetAutoApply()
    {
        return this.autoApply;
    }

    public void SetAutoApply(bool value)
    {
        this.autoApply = value;
    }

    [Setting(Key = "StdErr", Default = "0.5", Precision = 4)]
    public double StdErr
    {
        get
        {
            return this.stdErr;
        }
        set
        {
            this.stdErr = value;
        }
    }

    [Setting(Key = "StdErr_h", Default = "0.01", Precision = 4)]
    public double StdErrHeight
    {
        get
        {
            return this.stdErrHeight;
        }
        set
        {
            this.stdErrHeight = value;
        }
    }

    [Setting(Key = "WeightType_h", Default = "0")]
    public WeightModel WeightType
    {
        get
        {
            return this.weightType;
        }
        set
        {
            this.weightType = value;
        }
    }

    [Setting(Key = "StdDirErr", Default = "0.5", Precision = 4)]
    public double StdDirErr
    {
        get
        {
            return this.stdDirErr;
        }
        set
        {
            this.stdDirErr = value;
        }
    }

    [Setting(Key = "DirMeasCount", Default = "1")]
    public int DirMeasCount
    {
        get
        {
            return this.dirMeasCount;
        }
        set
        {
            this.dirMeasCount = value;
        }
    }

    [Setting(Key = "StdDistErr_add", Default = "3", Precision = 2)]
    public double StdDistErrAdd
    {
        get
        {
            return this.stdDistErrAdd;
        }
        set
        {
            this.stdDistErrAdd = value;
        }
    }

    [Setting(Key = "StdDistErr_mult", Default = "2", Precision = 2)]
    public double StdDistErrMult
    {
        get
        {
            return this.stdDistErrMult;
        }
        set
        {
            this.stdDistErrMult = value;
        }
    }

    [Setting(Key = "Alpha", Default = "10", Precision = 2)]
    public double Alpha
    {
        get
        {
            return this.alpha;
        }
        set
        {
            this.alpha = value;
        }
    }

    [Setting(Key = "Beta", Default = "20", Precision = 2)]
    public double Beta
    {
        get
        {
            return this.beta;
        }
        set
        {
            this.beta = value;
        }
    }

    [Setting(Key = "DirErrFrame", Default = "0.1", Precision = 4)]
    public double DirErrFrame
    {
        get
        {
            return this.dirErrFrame;
        }
        set
        {
            this.dirErrFrame = value;
        }
    }

    [Setting(Key = "DstErrFrame", Default = "0.5", Precision = 4)]
    public GDistance DstErrFrame
    {
        get
        {
            return this.dstErrFrame;
        }
        set
        {
            this.dstErrFrame = value;
        }
    }

    [Setting(Key = "HeightErrFrame", Default = "0.2", Precision = 4)]
    public GHeight HeightErrFrame
    {
        get
        {
            return this.heightErrFrame;
        }
        set
        {
            this.heightErrFrame = value;
        }
    }

    [Setting(Key = "UseDetailPoints", Default = "0")]
    public bool UseDetailPoints
    {
        get
        {
            return this.useDetailPoints;
        }
        set
        {
            this.useDetailPoints = value;
        }
    }

    /// <summary>
    /// The run options a free-station adjustment sets before it starts the runner
    /// (AdjustmentTool.CreateRunner): the standard deviations of zenith angles and of the
    /// centering, whether station orientations are unknowns, and whether positions and heights
    /// are adjusted (read by AdjustmentRunner2). They are not kept in the ini file.
    /// </summary>
    public double ZenithStdDev { get; set; }

    public double CenteringStdDev { get; set; }

    public bool AdjustOrientation { get; set; }

    public bool AdjustPlanar { get; set; } = true;

    public bool AdjustHeights { get; set; } = true;

    /// <summary>
    /// Whether the runner loads every measurement of the source or only the modified ones
    /// (AdjustmentRunner2.LoadMeasurements, and the levelling command it starts).
    /// </summary>
    public bool UseAllMeasurements { get; set; }

    public double GetDistErrAdd()
    {
        return this.distErrAdd;
    }

    public void SetDistErrAdd(double value)
    {
        this.distErrAdd = value;
    }

    public double GetDistErrMult()
    {
        return this.distErrMult;
    }

    public void SetDistErrMult(double value)
    {
        this.distErrMult = value;
    }

    [Setting(Key = "UseWeightsFromObservation", Default = "1")]
    public bool UseWeightsFromObservation
    {
        get
        {
            return this.useWeightsFromObservation;
        }
        set
        {
            this.useWeightsFromObservation = value;
        }
    }

    internal LabelInfo2 ToCodeInfo()
    {
        // Maps title to symbol, author to format and note to note; fields never loaded stay null.
        return new LabelInfo2
        {
            symbol = this.headerTitle,
            format = this.headerAuthor,
            note = this.headerNote
        };
    }

    // gon -> radyan, mm -> m
    public override void OnBeforeSave()
    {
        // Gon to radians: 400 gon make a full circle of 2π, so divide by 200 and multiply by π; 3
        // mm in StdDistErrAdd becomes 0.003 m.
        this.dirErrFrameRad = (GAngle)(this.DirErrFrame / 200.0 * Math.PI);
        this.SetDistErrAdd(this.StdDistErrAdd / 1000.0);
        this.SetDistErrMult(this.StdDistErrMult / 1000.0);
    }

    // radyan -> gon, m -> mm
    public override void OnAfterLoad()
    {
        // Inverse of OnBeforeSave: 0.00157 rad gives back 0.1 gon and 0.002 m gives 2 mm; these
        // three properties are overwritten from the internal fields, so those fields must hold the
        // intended values when this runs.
        this.DirErrFrame = (double)this.dirErrFrameRad * 200.0 / Math.PI;
        this.StdDistErrAdd = this.GetDistErrAdd() * 1000.0;
        this.StdDistErrMult = this.GetDistErrMult() * 1000.0;
    }

    public bool LoadSettings(IniFile ini)
    {
        // A missing section is not an error; nothing changes and the result is true.
        if (!ini.HasSection(CacheDecoder.LookupString(1405699652)))
        {
            return true;
        }
        string line;
        while ((line = ini.ReadNextLine()) != null)
        {
            // Rows that do not parse are skipped; a parsed row may hold several key-value pairs,
            // each handled on its own.
            ParameterBag row = IniFile.ParseRow(line, string.Empty);
            if (row == null)
            {
                continue;
            }
            for (int i = 0; i < row.GetCount(); i++)
            {
                string key = row.GetKey(i);
                string value = row.GetValue(i);
                double number;
                int flag;
                // The three header keys form their own chain, apart from the numeric keys below,
                // so every key goes through both sets of comparisons; keys compare exactly, case
                // included.
                if (key == CacheDecoder.LookupString(1405699675))
                {
                    this.headerTitle = value;
                }
                else if (key == CacheDecoder.LookupString(1405702974))
                {
                    this.headerAuthor = value;
                }
                else if (key == CacheDecoder.LookupString(1405702961))
                {
                    this.headerNote = value;
                }
                if (key == CacheDecoder.LookupString(1405702917))
                {
                    // A value that fails to parse leaves the current setting unchanged; when a key
                    // repeats, the last parsable value wins.
                    if (ConfigLoader.TryParseDouble(value, out number))
                    {
                        this.StdErr = number;
                    }
                }
                else if (key == CacheDecoder.LookupString(1405702982))
                {
                    if (ConfigLoader.TryParseDouble(value, out number))
                    {
                        this.StdErrHeight = number;
                    }
                }
                else if (key == CacheDecoder.LookupString(1405702938))
                {
                    if (ConfigLoader.TryParseDouble(value, out number))
                    {
                        this.StdDirErr = number;
                    }
                }
                else if (key == CacheDecoder.LookupString(1405703018))
                {
                    if (ConfigLoader.TryParseInt(value, out flag))
                    {
                        this.DirMeasCount = flag;
                    }
                }
                else if (key == CacheDecoder.LookupString(1405703029))
                {
                    // This key carries two numbers in one value, additive then multiplicative, in
                    // millimetres; both must parse, and they are stored in metres straight into
                    // distErrAdd and distErrMult, so 3 and 2 become 0.003 and 0.002.
                    TextParser parser = new TextParser();
                    parser.SetWhitespace(CacheDecoder.LookupString(1405707037));
                    parser.SplitFields(value);
                    double addPart;
                    double multPart;
                    if (parser.FieldCount() >= 2 && ConfigLoader.TryParseDouble(parser.GetFields()[0], out addPart) && ConfigLoader.TryParseDouble(parser.GetFields()[1], out multPart))
                    {
                        this.SetDistErrAdd(ReportBuilder2.MillimetresToMetres(addPart));
                        this.SetDistErrMult(ReportBuilder2.MillimetresToMetres(multPart));
                    }
                }
                else if (key == CacheDecoder.LookupString(1405702816))
                {
                    if (ConfigLoader.TryParseDouble(value, out number))
                    {
                        this.Alpha = number;
                    }
                }
                else if (key == CacheDecoder.LookupString(1405702797))
                {
                    if (ConfigLoader.TryParseDouble(value, out number))
                    {
                        this.Beta = number;
                    }
                }
                else if (key == CacheDecoder.LookupString(1405702784))
                {
                    if (ConfigLoader.TryParseDouble(value, out number))
                    {
                        // The file gives this frame in gon; it is stored in radians in
                        // dirErrFrameRad, leaving the DirErrFrame property untouched.
                        this.dirErrFrameRad = (GAngle)ReportBuilder2.GonToRadians(number);
                    }
                }
                else if (key == CacheDecoder.LookupString(1405702802))
                {
                    if (ConfigLoader.TryParseDouble(value, out number))
                    {
                        this.DstErrFrame = (GDistance)number;
                    }
                }
                else if (key == CacheDecoder.LookupString(1405702908))
                {
                    if (ConfigLoader.TryParseDouble(value, out number))
                    {
                        this.HeightErrFrame = (GHeight)number;
                    }
                }
                else if (key == CacheDecoder.LookupString(1405702857))
                {
                    if (ConfigLoader.TryParseInt(value, out flag))
                    {
                        // Flags are integers: zero means false, any other value true.
                        this.useDirectionError = flag != 0;
                    }
                }
                else if (key == CacheDecoder.LookupString(1405702872))
                {
                    if (ConfigLoader.TryParseInt(value, out flag))
                    {
                        this.useDistanceError = flag != 0;
                    }
                }
                else if (key == CacheDecoder.LookupString(1405702997))
                {
                    if (ConfigLoader.TryParseInt(value, out flag))
                    {
                        // The integer is cast directly to WeightModel.
                        this.WeightType = (WeightModel)flag;
                    }
                }
                else if (key == CacheDecoder.LookupString(1405702702))
                {
                    if (ConfigLoader.TryParseInt(value, out flag))
                    {
                        this.UseDetailPoints = flag != 0;
                    }
                }
                else if (key == CacheDecoder.LookupString(1405702708) && ConfigLoader.TryParseInt(value, out flag))
                {
                    this.UseWeightsFromObservation = flag != 0;
                }
            }
        }
        // Always true; unknown keys and bad values never fail the read.
        return true;
    }

    // bölümdeki satırları atla
    public bool ReadSkippedSettings(IniFile ini)
    {
        // Reads the section's rows and discards them, leaving every setting as it is; the result
        // is true also when the section is absent.
        if (ini.HasSection(CacheDecoder.LookupString(1405699652)))
        {
            string line;
            while ((line = ini.ReadNextLine()) != null)
            {
                IniFile.ParseRow(line, null);
            }
        }
        return true;
    }
}
