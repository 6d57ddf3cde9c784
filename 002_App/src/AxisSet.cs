/// <summary>
/// Holds a label and a CategoryCode state; SetState also updates the active flag, which is true
/// exactly when the new state is nonzero and stays false until SetState is first called.
/// </summary>
public sealed class AxisSet
{
    private bool isEditMode;
    private string windowTitle;
    private CategoryCode dataValue;

    public AxisSet()
    {
    }

    public bool IsActive()
    {
        return isEditMode;
    }

    public string GetLabel()
    {
        return windowTitle;
    }

    public void SetLabel(string value)
    {
        windowTitle = value;
    }

    public CategoryCode GetState()
    {
        return dataValue;
    }

    public void SetState(CategoryCode value)
    {
        dataValue = value;
        isEditMode = dataValue != 0;
    }
}
