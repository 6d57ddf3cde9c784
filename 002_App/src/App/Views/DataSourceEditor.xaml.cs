/*
 * Shows a data source's display name in a styled text box next to a styled browse button. The
 * constructor styles both controls and then calls ShowDataSource(null), so the box starts with a
 * fixed looked-up text.
 */
using System.Windows;
using Zalsatra.Core.Data.DataSource;
using System.Windows.Controls;


namespace App.Views
{
  public sealed partial class DataSourceEditor : UserControl
  {
    public DataSourceEditor()
    {
      this.InitializeComponent();
      this.ValueTextBox.Style = StyleResolver.FindStyle(this, ResourceLookup.LookupString(1405757484));
      this.BrowseButton.Style = StyleResolver.FindStyle(this, ResourceLookup.LookupString(1405757499));
      this.ShowDataSource(null);
    }

    public void ShowDataSource(GDataSource dataSource)
    {
      if (dataSource == null)
      {
        this.ValueTextBox.Text = ResourceLookup.LookupString(1405709008);
      }
      else
      {
        this.ValueTextBox.Text = dataSource.GetDisplayName();
        // Only the branch with a real name goes through the default service's AdjustTextBox. The
        // null branch sets the text and nothing more.
        ServiceHolder2.GetDefaultService().AdjustTextBox(this.ValueTextBox);
      }
    }
  }
}
