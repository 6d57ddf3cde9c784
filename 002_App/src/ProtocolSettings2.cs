/// <summary>
/// A configuration item whose boolean properties are bound by Setting attributes to keys in the
/// Protocol section of an ini file. Each key is spelled like its property. The properties choose
/// which parts of the adjustment protocol are written. ShowIterations carries no Setting attribute,
/// so it is the one value that is not bound to the file.
/// </summary>
[Setting(FileName = "Grmnet.ini", Section = "Protocol")]

public sealed class ProtocolSettings2 : ConfigurableItem
{
    private bool showIterations;
    private bool simpleProtocol = false;
    private bool approxCoordinates = false;
    private bool measuredDists = false;
    private bool measuredDirs = false;
    private bool netParams = false;
    private bool adjustedDists = false;
    private bool adjustedDirs = false;
    private bool covMatrix = false;
    private bool adjustedValues = false;
    private bool memoryUsage = false;
    private bool enabled = false;

    /// <summary>
    /// All construction work is left to the ConfigurableItem base, which receives the service.
    /// </summary>
    public ProtocolSettings2(SyncService service) : base(service)
    {
    }

    /// <summary>
    /// The attribute defaults are "1" for SimpleProtocol, ApproxCoordinates, MeasuredDists,
    /// MeasuredDirs, NetParams, AdjustedDists, AdjustedDirs and Enabled, and "0" for CovMatrix,
    /// AdjustedValues and MemoryUsage.
    /// </summary>
    [Setting(Key = "SimpleProtocol", DefaultValue = "1")]
    public bool SimpleProtocol
    {
        // Every accessor in this class reads or writes its backing field directly, with no
        // validation and no change notice.
        get {
            return simpleProtocol;
        }
        set {
            simpleProtocol = value;
        }
    }

    [Setting(Key = "ApproxCoordinates", DefaultValue = "1")]
    public bool ApproxCoordinates
    {
        get {
            return approxCoordinates;
        }
        set {
            approxCoordinates = value;
        }
    }

    [Setting(Key = "MeasuredDists", DefaultValue = "1")]
    public bool MeasuredDists
    {
        get {
            return measuredDists;
        }
        set {
            measuredDists = value;
        }
    }

    [Setting(Key = "MeasuredDirs", DefaultValue = "1")]
    public bool MeasuredDirs
    {
        get {
            return measuredDirs;
        }
        set {
            measuredDirs = value;
        }
    }

    [Setting(Key = "NetParams", DefaultValue = "1")]
    public bool NetParams
    {
        get {
            return netParams;
        }
        set {
            netParams = value;
        }
    }

    [Setting(Key = "AdjustedDists", DefaultValue = "1")]
    public bool AdjustedDists
    {
        get {
            return adjustedDists;
        }
        set {
            adjustedDists = value;
        }
    }

    [Setting(Key = "AdjustedDirs", DefaultValue = "1")]
    public bool AdjustedDirs
    {
        get {
            return adjustedDirs;
        }
        set {
            adjustedDirs = value;
        }
    }

    /// <summary>
    /// The first of the three keys whose attribute default is off; the field initializers are false
    /// for all of them regardless of the attribute.
    /// </summary>
    [Setting(Key = "CovMatrix", DefaultValue = "0")]
    public bool CovMatrix
    {
        get {
            return covMatrix;
        }
        set {
            covMatrix = value;
        }
    }

    [Setting(Key = "AdjustedValues", DefaultValue = "0")]
    public bool AdjustedValues
    {
        get {
            return adjustedValues;
        }
        set {
            adjustedValues = value;
        }
    }

    [Setting(Key = "MemoryUsage", DefaultValue = "0")]
    public bool MemoryUsage
    {
        get {
            return memoryUsage;
        }
        set {
            memoryUsage = value;
        }
    }

    /// <summary>
    /// Whether the adjustment writes its protocol (ReportBuilder2.IsFlagged).
    /// </summary>
    [Setting(Key = "Enabled", DefaultValue = "1")]
    public bool Enabled
    {
        get {
            return enabled;
        }
        set {
            enabled = value;
        }
    }

    /// <summary>
    /// Whether the protocol lists the iterations (AdjustmentRunner2.ConfigureReportOptions clears it
    /// for a loaded project); not stored, and no report of this version reads it.
    /// </summary>
    public bool ShowIterations
    {
        get {
            return showIterations;
        }
        set {
            showIterations = value;
        }
    }
}
