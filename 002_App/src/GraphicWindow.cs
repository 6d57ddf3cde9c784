using System.Windows;
using App.Views;

/// <summary>
/// Shell window of the graphics module (CommandBindings.GraphicWindow_Executed, Descriptors.Probe68).
/// </summary>
public sealed class GraphicWindow : ModuleShellWindow
{
    public GraphicWindow(Window window = null)
        : base(window, nameof(GraphicWindow), Descriptors.Probe68.Text, ModuleId.MODULE_GRAPHICS)
    {
    }
}
