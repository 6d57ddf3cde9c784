/// <summary>
/// The point distance check options of the user settings (ProjectSettings.GetDistanceCheckSettings),
/// read and written by PointDistanceWindow: the horizontal and vertical tolerances, the distance
/// limit (0 = none), the chosen search option (Button2..Button5), the three check boxes and the
/// separator of point names.
/// </summary>
[Setting(Section = "DistanceCheckSettings")]
public sealed class DistanceCheckSettings : ConfigurableItem
{
    private double horizontalTolerance;
    private double verticalTolerance;
    private double distanceLimit;
    private bool button2IsChecked;
    private bool button3IsChecked;
    private bool button4IsChecked;
    private bool button5IsChecked;
    private bool check1IsChecked;
    private bool check2IsChecked;
    private bool check3IsChecked;
    private string nameSeparator;

    [Setting(Key = "HorizontalTolerance")]
    public double HorizontalTolerance
    {
        get { return horizontalTolerance; }
        set { horizontalTolerance = value; }
    }

    [Setting(Key = "VerticalTolerance")]
    public double VerticalTolerance
    {
        get { return verticalTolerance; }
        set { verticalTolerance = value; }
    }

    [Setting(Key = "DistanceLimit")]
    public double DistanceLimit
    {
        get { return distanceLimit; }
        set { distanceLimit = value; }
    }

    [Setting(Key = "Button2IsChecked")]
    public bool Button2IsChecked
    {
        get { return button2IsChecked; }
        set { button2IsChecked = value; }
    }

    [Setting(Key = "Button3IsChecked")]
    public bool Button3IsChecked
    {
        get { return button3IsChecked; }
        set { button3IsChecked = value; }
    }

    [Setting(Key = "Button4IsChecked")]
    public bool Button4IsChecked
    {
        get { return button4IsChecked; }
        set { button4IsChecked = value; }
    }

    [Setting(Key = "Button5IsChecked")]
    public bool Button5IsChecked
    {
        get { return button5IsChecked; }
        set { button5IsChecked = value; }
    }

    [Setting(Key = "Check1IsChecked")]
    public bool Check1IsChecked
    {
        get { return check1IsChecked; }
        set { check1IsChecked = value; }
    }

    [Setting(Key = "Check2IsChecked")]
    public bool Check2IsChecked
    {
        get { return check2IsChecked; }
        set { check2IsChecked = value; }
    }

    [Setting(Key = "Check3IsChecked")]
    public bool Check3IsChecked
    {
        get { return check3IsChecked; }
        set { check3IsChecked = value; }
    }

    [Setting(Key = "NameSeparator")]
    public string NameSeparator
    {
        get { return nameSeparator; }
        set { nameSeparator = value; }
    }
}
