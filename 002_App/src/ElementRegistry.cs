/// <summary>
/// Keeps registered elements in a static ExtensionModuleList, where each group is keyed by a
/// prefix. FindByName returns the first element of the group whose prefix equals the name, or null
/// if there is no such group or it is empty. Unregister closes the element and releases its licence
/// through PrinterHelper, but only when the element has settings and no group with its display name
/// remains. TryRemove refuses elements whose CanClose is false. ClearAll keeps removing the first
/// element of the first group and returns false at the first refusal.
/// </summary>
public static class ElementRegistry
{
    private static ExtensionModuleList modules = new ExtensionModuleList();

    private static ExtensionModuleList GetModules()
    {
        return modules;
    }

    public static IDisplayNamed Register(IDisplayNamed element)
    {
        GetModules().OpenModule(element);
        return element;
    }

    public static IDisplayNamed FindByName(string name)
    {
        LabelBuilder group = GetModules().Find(item => item.GetPrefix() == name);
        if (group == null)
        {
            return null;
        }
        if (group.GetBuilder().Count <= 0)
        {
            return null;
        }
        return group.GetBuilder()[0];
    }

    public static bool Unregister(IDisplayNamed element)
    {
        GetModules().CloseModule(element);
        if (GetModules().Find(item => item.GetPrefix() == element.GetDisplayName()) == null && element.GetSettings() != null)
        {
            PrinterHelper.ReleaseLicense(element.GetSettings());
        }
        return true;
    }

    public static bool TryRemove(IDisplayNamed element)
    {
        if (!element.CanClose())
        {
            return false;
        }
        Unregister(element);
        return true;
    }

    public static bool ClearAll()
    {
        while (GetModules().Count > 0)
        {
            LabelBuilder group = GetModules()[0];
            while (group.GetBuilder().Count > 0)
            {
                if (!TryRemove(group.GetBuilder()[0]))
                {
                    return false;
                }
            }
        }
        return true;
    }
}
