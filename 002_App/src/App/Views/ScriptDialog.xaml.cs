/*
 * Wraps an AvalonEdit TextEditor as a view: the constructor creates the editor, turns on word
 * wrap, sets padding, a gray one-pixel border and automatic scroll bars, and adds it as a child.
 * Text and enabled state pass straight through to the editor.
 */
using ICSharpCode.AvalonEdit;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Windows;
using System.Windows.Media;
namespace App.Views;

/// <summary>
/// Interaction logic for ScriptDialog.xaml
/// </summary>
public sealed partial class ScriptEditorPanel : ViewBase
{
  public ScriptEditorPanel()
  {
    InitializeComponent();
    // SetEditor has to run before the GetEditor calls below, because the editor field starts out
    // null.
    SetEditor(new TextEditor());
    GetEditor().WordWrap = true;
    GetEditor().Padding = new Thickness(2,2,2,2);
    GetEditor().BorderThickness = new Thickness(1);
    GetEditor().BorderBrush = Brushes.Gray;
    GetEditor().SetValue(ScrollViewer.HorizontalScrollBarVisibilityProperty, ScrollBarVisibility.Auto);
    GetEditor().SetValue(ScrollViewer.VerticalScrollBarVisibilityProperty, ScrollBarVisibility.Auto);
    AddChild(GetEditor());
  }
  
  public TextEditor GetEditor()
  {
    return editor;
  }

  public void SetEditor(TextEditor l)
  {
    editor = l;
  }

  public bool GetIsEnabled()
  {
    return GetEditor().IsEnabled;
  }

  public void SetIsEnabled(bool l)
  {
    GetEditor().IsEnabled = l;
  }

  override public string GetText()
  {
    return GetEditor().Text;
  }

  override public void SetText(string l)
  {
    GetEditor().Text = l;
  }

  private TextEditor editor;
}
