using Zalsatra.Core.BaseTypes;

namespace App.Views
{
  public sealed class AngleDisplay : AngleInputBase, System.Windows.Markup.IComponentConnector
	{
		public AngleDisplay()
		{
			this.InitializeComponent();

			this.AngleTextBox.Style = StyleProvider.TryFindStyle(this, CacheDecoder.LookupString(1405758911));
		}

		public void ShowAngle(GAngle angle)
		{
			this.ShowText(GeometryFactory.GetFormatter().Format(angle));
			SetAngle(angle);
		}

    [System.Diagnostics.DebuggerNonUserCode]
    [System.CodeDom.Compiler.GeneratedCode("PresentationBuildTasks", "6.0.10.0")]
    public void InitializeComponent()
    {
      if (contentLoaded)
      {
	return;
      }
      contentLoaded = true;
      System.Uri resourceLocater = new System.Uri(CacheDecoder.LookupString(1405758876), System.UriKind.Relative);
      System.Windows.Application.LoadComponent(this, resourceLocater);
    }

    [System.Diagnostics.DebuggerNonUserCode]
    [System.CodeDom.Compiler.GeneratedCode("PresentationBuildTasks", "6.0.10.0")]
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    void System.Windows.Markup.IComponentConnector.Connect(int connectionId, object target)
    {
      switch (connectionId)
      {
        case 1:
        this.AngleTextBox = ((System.Windows.Controls.TextBox)(target));
        return;
      }
      this.contentLoaded = true;
    }

    [System.Diagnostics.DebuggerNonUserCode]
    [System.CodeDom.Compiler.GeneratedCode("PresentationBuildTasks", "6.0.10.0")]
    internal System.Delegate CreateHandler(System.Type delegateType, string handler)
    {
      return System.Delegate.CreateDelegate(delegateType, this, handler);
    }

    internal System.Windows.Controls.TextBox AngleTextBox;
    private bool contentLoaded;
  }
}
