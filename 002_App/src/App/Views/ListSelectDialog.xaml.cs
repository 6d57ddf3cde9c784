/*
 * Workspace page whose constructor loads its markup, runs the base window setup, then attaches a
 * hint tooltip to the page itself.
 */
using System.Windows.Markup;
using System.Windows;
namespace App.Views;

/// <summary>
/// Interaction logic for ListSelectDialog.xaml
/// </summary>
public sealed partial class WorkspaceView : PageBase2
{
  public WorkspaceView()
  {
    InitializeComponent();
    InitializeWindow();
    ToolTipHelper.SetToolTip(this, ResourceStrings6.WorkspaceHint(), ToolTipHelper.BindingMode.Default);
  }
}
