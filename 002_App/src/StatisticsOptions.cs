/// <summary>
/// A settings group of the user settings (ProjectSettings.GetStatisticsOptions); nothing reads a value of it yet.
/// </summary>
[Setting(Section = "StatisticsOptions")]
public sealed class StatisticsOptions : ConfigurableItem
{
}
