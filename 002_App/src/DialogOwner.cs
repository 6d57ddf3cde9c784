/// <summary>
/// Who answers the open-mode question of FileOpenDialogs.ShowOpenDialog (create, append or cancel
/// for an existing file): Ask puts the question to the user in the dialog.
/// </summary>
public enum DialogOwner
{
    Ask
}
