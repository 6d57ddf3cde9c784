/// <summary>
/// The point distance check options of the user settings (ProjectSettings.GetDistanceCheckSettings),
/// read and written by PointDistanceWindow: the horizontal and vertical tolerances, the distance
/// limit (0 = none), the chosen search option (Button2..Button5), the three check boxes and the
/// separator of point names.
/// </summary>
[Setting(apal = "DistanceCheckSettings")]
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

    [Setting(apan = "HorizontalTolerance")]
    public double HorizontalTolerance
    {
        get { return horizontalTolerance; }
        set { horizontalTolerance = value; }
    }

    [Setting(apan = "VerticalTolerance")]
    public double VerticalTolerance
    {
        get { return verticalTolerance; }
        set { verticalTolerance = value; }
    }

    [Setting(apan = "DistanceLimit")]
    public double DistanceLimit
    {
        get { return distanceLimit; }
        set { distanceLimit = value; }
    }

    [Setting(apan = "Button2IsChecked")]
    public bool Button2IsChecked
    {
        get { return button2IsChecked; }
        set { button2IsChecked = value; }
    }

    [Setting(apan = "Button3IsChecked")]
    public bool Button3IsChecked
    {
        get { return button3IsChecked; }
        set { button3IsChecked = value; }
    }

    [Setting(apan = "Button4IsChecked")]
    public bool Button4IsChecked
    {
        get { return button4IsChecked; }
        set { button4IsChecked = value; }
    }

    [Setting(apan = "Button5IsChecked")]
    public bool Button5IsChecked
    {
        get { return button5IsChecked; }
        set { button5IsChecked = value; }
    }

    [Setting(apan = "Check1IsChecked")]
    public bool Check1IsChecked
    {
        get { return check1IsChecked; }
        set { check1IsChecked = value; }
    }

    [Setting(apan = "Check2IsChecked")]
    public bool Check2IsChecked
    {
        get { return check2IsChecked; }
        set { check2IsChecked = value; }
    }

    [Setting(apan = "Check3IsChecked")]
    public bool Check3IsChecked
    {
        get { return check3IsChecked; }
        set { check3IsChecked = value; }
    }

    [Setting(apan = "NameSeparator")]
    public string NameSeparator
    {
        get { return nameSeparator; }
        set { nameSeparator = value; }
    }
}
