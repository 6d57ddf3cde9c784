namespace App.Views {
  using System.Runtime.CompilerServices;
  using System.Windows;

  public sealed partial class ReportPage : DialogBase, System.IDisposable {
    private readonly string sourceName;

    public ReportPage() {
      // Loads this page's layout from its markup before the host queries the page.
      this.InitializeComponent();
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override string GetSourceName() {
      return this.sourceName;
    }
    
    /// <summary>
    /// Always reports Unsupported and ignores the arguments, whatever the host passes in.
    /// </summary>
    internal override ResultCode GetLayoutKind(CommandArgs args) {
      return ResultCode.Unsupported;
    }

    /// <summary>
    /// Shows the wait cursor while the page stands over a long job (ProjectManager opens the project
    /// database under it; the job puts the cursor back when it ends).
    /// </summary>
    public void ShowProgress() {
      System.Windows.Input.Mouse.OverrideCursor = System.Windows.Input.Cursors.Wait;
    }

    /// <summary>
    /// Closes the page if it still stands, so a job that leaves early takes it down too.
    /// </summary>
    public void Dispose() {
      if (this.IsLoaded) {
        this.Close();
      }
    }
  }
}
