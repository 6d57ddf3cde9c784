/// <summary>
/// The user profile of the user settings (ProjectSettings.GetProfile): the user name SystemInfoPage shows.
/// </summary>
[Setting(Section = "Profile")]
public sealed class UserProfile : ConfigurableItem
{
    private string userName;

    [Setting(Key = "UserName")]
    public string UserName
    {
        get { return userName; }
        set { userName = value; }
    }
}
