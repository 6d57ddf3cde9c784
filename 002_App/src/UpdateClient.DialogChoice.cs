/// <summary>
/// The answer of the update dialog (App.Views.ChoiceDialog) to a downloaded version, read by
/// AppBootstrap: Discard removes the downloaded version, Install installs it, Later (the dialog's
/// default, also when it is closed without a button) keeps it and goes on starting.
/// </summary>
public sealed partial class UpdateClient
{
    public enum DialogChoice
    {
        Install,
        Discard,
        Later,
        // The names ChoiceDialog gives its first, second and third button.
        sqlite = Install,
        mysql = Discard,
        mssql = Later,
    }
}
