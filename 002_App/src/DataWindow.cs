using System.Windows;
using App.Views;

/// <summary>
/// Shell window of the data module (CommandBindings.DataWindow_Executed, Descriptors.Probe64).
/// </summary>
public sealed class DataWindow : ModuleShellWindow
{
    public DataWindow(Window window = null)
        : base(window, nameof(DataWindow), Descriptors.Probe64.Text, ModuleId.MODULE_DIGIT)
    {
    }
}
