/// <summary>
/// The user profile of the user settings (ProjectSettings.GetProfile): the user name SystemInfoPage shows.
/// </summary>
[Setting(apal = "Profile")]
public sealed class UserProfile : ConfigurableItem
{
    private string userName;

    [Setting(apan = "UserName")]
    public string UserName
    {
        get { return userName; }
        set { userName = value; }
    }
}
