/// <summary>
/// The database account a project administration script runs for (DatabaseManager's copy, add,
/// rename and delete of a database user): the user name, the group it belongs to and its password,
/// which BuildBaseParameters hands to the script.
/// </summary>
public sealed class AccountInfo
{
    private readonly string userName;
    private readonly string groupName;
    private readonly string password;

    public AccountInfo(string userName, string groupName, string password)
    {
        this.userName = userName;
        this.groupName = groupName;
        this.password = password;
    }

    public string GetUserName()
    {
        return userName;
    }

    public string GetGroupName()
    {
        return groupName;
    }

    public string GetPassword()
    {
        return password;
    }
}
