/// <summary>
/// Whose entries a label export takes; stored in the settings as its number.
/// </summary>
public enum ExportOwner
{
    All = 0,
    CurrentCompanyOnly = 1
}
