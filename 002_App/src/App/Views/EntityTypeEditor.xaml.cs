namespace App.Views {
  using System.Runtime.CompilerServices;
  using System.Windows;

  public sealed partial class ReportPage : DialogBase {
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
  }
}
