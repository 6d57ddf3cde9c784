/// <summary>
/// The merge options of the user settings (ProjectSettings.GetMergeSettings) that SmoothPolylineDlg reads
/// and writes: keep the first of merged points, two further options and the merge tolerance.
/// </summary>
[Setting(Section = "MergeSettings")]
public sealed class MergeSettings : ConfigurableItem
{
    private bool keepFirst;
    private bool secondOption;
    private bool thirdOption;
    private double tolerance;

    [Setting(Key = "KeepFirst")]
    public bool KeepFirst
    {
        get { return keepFirst; }
        set { keepFirst = value; }
    }

    [Setting(Key = "SecondOption")]
    public bool SecondOption
    {
        get { return secondOption; }
        set { secondOption = value; }
    }

    [Setting(Key = "ThirdOption")]
    public bool ThirdOption
    {
        get { return thirdOption; }
        set { thirdOption = value; }
    }

    [Setting(Key = "Tolerance")]
    public double Tolerance
    {
        get { return tolerance; }
        set { tolerance = value; }
    }
}
