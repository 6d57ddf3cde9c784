using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;



namespace Views { public sealed class ItemSelectionView : DataPageBase, System.Windows.Markup.IComponentConnector { private bool _contentLoaded;

public ItemSelectionView() : base(ViewCatalog.BaseListView) {
this.InitializeComponent();
base.Content = nmo().__n37abde22549a1dccf2f78c34();
}

public override void __ne69508940764fcdd6dbed6ec(object sender, RoutedEventArgs e) {
HostWindow host = System.Windows.Window.GetWindow(this) as HostWindow;
if (host != null) {
PropertyBinding key = new PropertyBinding(CommandSourceHelper.akas(this), CommandSourceHelper.GetDialogDataType(this));
CommandArgs args = new CommandArgs(CellKind.ItemChecked, key);
args.xsp(nmt());
args.xsj(key);
System.Windows.Controls.CheckBox checkBox = sender as System.Windows.Controls.CheckBox;
if (checkBox == null) {
Logger.qtn(StringLookup.lih(-1417874304));
}
else {
System.Windows.Controls.ContentPresenter presenter = checkBox.TemplatedParent as System.Windows.Controls.ContentPresenter;
if (presenter == null) {
Logger.qtn(StringLookup.lih(-1417874225));
}
else {
args.xsn(presenter.Content);
}
}
host.enk(args);
}
}

[System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "6.0.10.0"), System.Diagnostics.DebuggerNonUserCodeAttribute()]
public void InitializeComponent() {
if (this._contentLoaded) {
return;
}
this._contentLoaded = true;
System.Uri resourceLocater = new System.Uri("/Zalsatra;Component/quicklist/monocompactdialog.xaml", System.UriKind.Relative);
#line 1 "..\..\..\QuickList\MonoCompactDialog.xaml"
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
this._contentLoaded = true;
}
}
}
