using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;



namespace Views { public sealed class ConfirmDialog : App.Views.DialogWindowBase, System.Windows.Markup.IComponentConnector { 
internal FocusButtonDialog innerDialog;

private bool _contentLoaded;

public ConfirmDialog() {
this.InitializeComponent();
this.InitializeWindow();
System.Windows.Controls.Button button = App.Views.DialogHelper.FindDialogElement(this, DialogElementType.InnerControl, ControlGroup.GetNone(), ControlGroup.GetNone()) as System.Windows.Controls.Button;
if (button != null) {
button.IsDefault = true;
}
}

[System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "6.0.10.0"), System.Diagnostics.DebuggerNonUserCodeAttribute()]
public void InitializeComponent() {
if (this._contentLoaded) {
return;
}
this._contentLoaded = true;
System.Uri resourceLocater = new System.Uri("/Zalsatra;Component/quicklist/msgbox.xaml", System.UriKind.Relative);
#line 1 "..\..\..\QuickList\MsgBox.xaml"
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
    this.innerDialog = ((FocusButtonDialog)(target));
    return;
    }
    this._contentLoaded = true;
#pragma warning restore 1591
}
}
}
