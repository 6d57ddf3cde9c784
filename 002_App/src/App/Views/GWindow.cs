namespace App.Views
{
    /// <summary>
    /// The tool-window page under the name PT2_blgp.xaml and PointEditorPage2 give it: a ViewBase2
    /// (page state, drag-and-drop hotspots, the tool's model), like the other tool pages.
    /// </summary>
    public abstract class GWindow : ViewBase2
    {
    }
}
