using System;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows;
using System.Windows.Markup;



namespace Views { public sealed class DoubleClickListBox : System.Windows.Controls.ListBox, System.Windows.Markup.IComponentConnector { private bool _contentLoaded;

public DoubleClickListBox() {
this.InitializeComponent();
base.MouseDoubleClick += new MouseButtonEventHandler(OnItemDoubleClick);
}

public void OnItemDoubleClick(object sender, RoutedEventArgs e) {
HostWindow host = System.Windows.Window.GetWindow(this) as HostWindow;
if (host != null) {
CommandArgs args = new CommandArgs(CellKind.DoubleClick, sender);
args.xsp(base.SelectedIndex);
args.xsj(CommandSourceHelper.akap(this));
host.enk(args);
}
}

[System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "6.0.10.0"), System.Diagnostics.DebuggerNonUserCodeAttribute()]
public void InitializeComponent() {
if (this._contentLoaded) {
return;
}
this._contentLoaded = true;
System.Uri resourceLocater = new System.Uri("/Zalsatra;Component/quicklist/oneclickinput.xaml", System.UriKind.Relative);
#line 1 "..\..\..\QuickList\OneClickInput.xaml"
System.Windows.Application.LoadComponent(this, resourceLocater);
#line default
#line hidden
}

[System.Diagnostics.DebuggerNonUserCodeAttribute(), System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "6.0.10.0"), System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
void System.Windows.Markup.IComponentConnector.Connect(int connectionId, object target) {
this._contentLoaded = true;
}
}
}
