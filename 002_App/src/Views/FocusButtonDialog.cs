using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;



namespace Views { public sealed class FocusButtonDialog : PageBase2, System.Windows.Markup.IComponentConnector {

internal System.Windows.Controls.Button FocusButton;

private bool _contentLoaded;

public FocusButtonDialog() {
this.InitializeComponent();
this.InitializeWindow();
}

public override bool SetFocus(bool force = true) {
return this.FocusButton.Focus();
}

[System.Diagnostics.DebuggerNonUserCodeAttribute(), System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "6.0.10.0")]
public void InitializeComponent() {
if (this._contentLoaded) {
return;
}
this._contentLoaded = true;
System.Uri resourceLocater = new System.Uri("/Zalsatra;Component/quicklist/yesnodialog.xaml", System.UriKind.Relative);
#line 1 "..\..\..\QuickList\YesNoDialog.xaml"
System.Windows.Application.LoadComponent(this, resourceLocater);
#line default
#line hidden
}

[System.Diagnostics.DebuggerNonUserCodeAttribute(), System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "6.0.10.0")]
internal System.Delegate CreateHandler(System.Type delegateType, string handler) {
    return System.Delegate.CreateDelegate(delegateType, this, handler);
}

[System.Diagnostics.DebuggerNonUserCodeAttribute(), System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "6.0.10.0"), System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
void System.Windows.Markup.IComponentConnector.Connect(int connectionId, object target) {
#pragma warning disable 1591
    switch (connectionId)
    {
    case 1:
    this.FocusButton = ((System.Windows.Controls.Button)(target));
    return;
    }
    this._contentLoaded = true;
#pragma warning restore 1591
}
}
}
