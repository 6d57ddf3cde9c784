using System;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Media.Effects;
using System.Windows.Media.Imaging;
using App.Views;
using Zalsatra.Core;

namespace App.Views {
    public sealed partial class ErrorDialog : DialogPageBase {
	    private readonly string title = string.Empty;
        private static readonly ControlGroup textGroup = new ControlGroup(0);
        private static readonly ControlGroup buttonGroup = new ControlGroup(30);
        private static readonly ControlBinding messageField = new ControlBinding(ErrorDialog.textGroup, BindingScope.Edit1);
        private static readonly ControlBinding detailsField = new ControlBinding(ErrorDialog.textGroup, BindingScope.Edit2);
        private static readonly ControlBinding closeButton = new ControlBinding(ErrorDialog.buttonGroup, BindingScope.Button1);
        public ErrorDialog() {
            base.Background = Brushes.White;
            InitializeComponent();
            this.detailsExpander.Visibility = Visibility.Collapsed;
            errorImage.Source = Imaging.CreateBitmapSourceFromHIcon(System.Drawing.SystemIcons.Error.Handle, Int32Rect.Empty, BitmapSizeOptions.FromEmptyOptions());
        }
        public ErrorDialog(string message) : this() {
            if (AppState.DisabledFeatures.Enabled) SetVisibility(closeButton, Visibility.Visible);
            SetMessage(message);
        }
        [System.Runtime.CompilerServices.SpecialName]
        public override string GetCaptionText() { return title; }
        private string message;
        public string GetMessage() { return message; }
        public void SetMessage(string l) {
            if (l == null) return;
            message = l;
            SetFieldValue(messageField, message);
        }
        private System.Exception exception;
        public System.Exception GetException() { return exception; }
        public void SetException(System.Exception l) {
            exception = l;
            if (exception == null) return;
            SetFieldValue(detailsField, exception.ToString() + CacheDecoder.LookupString(1405699715));
            this.detailsExpander.Visibility = Visibility.Visible;
        }
        internal override void __nf25a33d76d260782e5aef51c(BuildNode l) {
            if (l.GetKey() == EventKind.Click)
            {
                _ = l.GetSource() == closeButton;
            }
        }
        internal override ResultCode __na5bc219ef0793034d1f8e6c3(BuildNode l) {
            return ResultCode.Close;
        }
        [System.Diagnostics.DebuggerNonUserCode]
        [System.CodeDom.Compiler.GeneratedCode("PresentationBuildTasks", "6.0.10.0")]
        internal System.Delegate CreateHandler(System.Type l, string m) {
            return System.Delegate.CreateDelegate(l, this, m);
        }
    }
}
