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
                            ControlGroup group = (ControlGroup)App.Views.DialogHelper.GetDialogGroupId(this);
                            FocusCallback?.Invoke(group);
                        }
                    }
                } catch {
                }
            };
            ToolTipHelper.SetToolTip(this, ResourceStrings6.NumericElement(), ToolTipHelper.BindingMode.Self);
        }

        public void SetNumber(GNum value) {
            SetText(GeometryFactory.GetFormatter().Format(value));
        }

        private void OnValueBoxPreviewKeyDown(object sender, KeyEventArgs e) {
            try {
                if (e.Key == Key.Add || e.Key == Key.Subtract) {
                    ControlGroup group = App.Views.DialogHelper.GetDialogGroup(this);
                    PageBase host = Window.GetWindow(this) as PageBase;
                    if (host != null) {
                        GPntId pointId;
                        if (host.TryGetPointId(group, out pointId, null, ValueFormatter.ParseOptions.All)) {
                            if (e.Key == Key.Add) {
                                pointId = pointId.Next();
                            } else {
                                pointId = pointId.Previous();
                            }
                            ValueBox.Text = GeometryFactory.GetFormatter().Format(pointId.GetNumber());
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
