using System.Windows;
using System.Windows.Input;
using Zalsatra.Core.BaseTypes;

namespace Views {

    public sealed partial class NumberInputBox : App.Views.ViewBase {

        internal DialogFocusCallback FocusCallback;

        public NumberInputBox() {
            InitializeComponent();
            ValueBox.Style = StyleProvider.FindStyle(this, StringLookup.GetString(-1417875664));
            ValueBox.PreviewKeyDown += OnValueBoxPreviewKeyDown;
            LostKeyboardFocus += (sender, e) => {
                try {
                    if (e.NewFocus != null) {
                        Window focusWindow = Window.GetWindow(e.NewFocus as DependencyObject);
                        Window ownWindow = Window.GetWindow(this);
                        if (focusWindow == ownWindow) {
                            ControlGroup group = (ControlGroup)ViewHelper.GetDialogGroupId(this);
                            FocusCallback?.Invoke(group);
                        }
                    }
                } catch {
                }
            };
            BindingOptions.Register(this, BindingFactory.GetNumberBinding(), BindingOptions.BindingOption.Local);
        }

        public void SetNumber(GNum value) {
            ShowMessage(GetFormat().Format(value));
        }

        private void OnValueBoxPreviewKeyDown(object sender, KeyEventArgs e) {
            try {
                if (e.Key == Key.Add || e.Key == Key.Subtract) {
                    ControlGroup group = ViewHelper.GetGroup(this);
                    HostWindow host = Window.GetWindow(this) as HostWindow;
                    if (host != null) {
                        GPntId pointId;
                        if (host.TryGetPointId(group, out pointId, null, FormatStyle.LookupFlags.AnyPoint)) {
                            if (e.Key == Key.Add) {
                                pointId = pointId.Next();
                            } else {
                                pointId = pointId.Previous();
                            }
                            ValueBox.Text = GetFormat().Format(pointId.GetNumber());
                            ValueBox.SelectAll();
                        }
                        e.Handled = true;
                    }
                }
            } catch {
            }
        }

        internal delegate void DialogFocusCallback(ControlGroup group);
    }
}
