/// <summary>
/// The tolerance check options of the user settings (ProjectSettings.GetToleranceCheckSettings):
/// whether computations check their results against the tolerances (ValidationRules.IsValidationEnabled,
/// DistanceCheck) and the name of the tolerance system that ToleranceFactory.Initialize makes active.
/// </summary>
[Setting(Section = "ToleranceCheckSettings")]
public sealed class ToleranceCheckSettings : ConfigurableItem
{
    private bool checkTolerances;
    private string systemName;

    [Setting(Key = "CheckTolerances")]
    public bool CheckTolerances
    {
        get { return checkTolerances; }
        set { checkTolerances = value; }
    }

    [Setting(Key = "SystemName")]
    public string SystemName
    {
        get { return systemName; }
        set { systemName = value; }
    }
}
