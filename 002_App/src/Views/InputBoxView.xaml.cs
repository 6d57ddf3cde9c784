/*
 * Wraps a single InputBox control, styled at construction by a looked-up style key, and SetText
 * replaces its text.
 */
namespace Views;

/// <summary>
/// Interakční logika pro InputBoxView.xaml
/// </summary>
public sealed partial class InputBoxView : App.Views.ViewBase {
    public InputBoxView() {
        InitializeComponent();
        InputBox.Style = StyleProvider.FindStyle(this, StringLookup.Get(-1417873204));
    }

    public override void SetText(string text) {
        InputBox.Text = text;
    }
}
