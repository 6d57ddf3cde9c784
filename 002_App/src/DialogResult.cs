/// <summary>
/// Answer of a message. The values are those of System.Windows.MessageBoxResult, which
/// MessageDialogs.ShowMessage casts into this type.
/// </summary>
public enum DialogResult
{
    None = 0,
    OK = 1,
    Cancel = 2,
    Yes = 6,
    No = 7,
}
