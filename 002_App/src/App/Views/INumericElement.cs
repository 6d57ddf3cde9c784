using System;
using System.Windows;
using System.Windows.Controls;
using Zalsatra.Core.BaseTypes;

namespace App.Views
{
    public sealed class INumericElement : DefaultPlaceholder, System.Windows.Markup.IComponentConnector
    {
        // Events
        internal delegate void GroupIdChangedHandler(ControlGroup group);

        internal GroupIdChangedHandler GroupIdChanged;
        internal System.Windows.Controls.TextBox ValueTextBox;
        private bool contentLoaded = false;

        public INumericElement()
        {
            InitializeComponent();

            this.ValueTextBox.Style = StyleProvider.TryFindStyle(this, CacheDecoder.LookupString(1405762419));
            this.ValueTextBox.PreviewKeyDown += delegate (object sender, System.Windows.Input.KeyEventArgs e)
            {
                try
                {
                    if (e.Key == System.Windows.Input.Key.Add || e.Key == System.Windows.Input.Key.Subtract)
                    {
                        ControlGroup group = DialogHelper.GetDialogGroup(this);
                        PageBase ownerWindow = Window.GetWindow(this) as PageBase;
                        if (ownerWindow != null)
                        {
                            PointId pointId;
                            if (ownerWindow.TryGetPointId(group, out pointId, null, ValueFormatter.ParseOptions.All))
                            {
                                if (e.Key == System.Windows.Input.Key.Add)
                                {
                                    pointId = pointId.Next();
                                }
                                else
                                {
                                    pointId = pointId.Previous();
                                }
                                this.ValueTextBox.Text = GeometryFactory.GetFormatter().Format(pointId.GetNumber2());
                                this.ValueTextBox.SelectAll();
                            }
                            e.Handled = true;
                        }
                    }
                }
                catch
                {
                }
            };
            base.LostKeyboardFocus += new System.Windows.Input.KeyboardFocusChangedEventHandler(this.HandleLostKeyboardFocus);
            ToolTipHelper.SetToolTip(this, ResourceStrings6.NumericElement(), ToolTipHelper.BindingMode.Self);
        }

        private void HandleLostKeyboardFocus(object sender, System.Windows.Input.KeyboardFocusChangedEventArgs e)
        {
            try
            {
                if (e.NewFocus != null)
                {
                    Window window = Window.GetWindow(e.NewFocus as DependencyObject);
                    Window window2 = Window.GetWindow(this);
                    if (window == window2)
                    {
                        ControlGroup value = (ControlGroup)DialogHelper.GetDialogGroupId(this);
                        GroupIdChangedHandler groupIdChanged = this.GroupIdChanged;
                        if (groupIdChanged != null)
                        {
                            groupIdChanged(value);
                        }
                    }
                }
            }
            catch
            {
            }
        }

        public void SetValue(GNum value)
        {
            this.SetText(GeometryFactory.GetFormatter().Format(value));
        }
        [System.Diagnostics.DebuggerNonUserCode]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "6.0.10.0")]
        public void InitializeComponent()
        {
            if (this.contentLoaded)
            {
                return;
            }
            this.contentLoaded = true;
            System.Uri resourceLocater = new System.Uri(CacheDecoder.LookupString(1405762389), System.UriKind.Relative);
#pragma warning disable 1591

            System.Windows.Application.LoadComponent(this, resourceLocater);

#pragma warning restore 1591
        }

        [System.Diagnostics.DebuggerNonUserCode]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "6.0.10.0")]
        internal System.Delegate CreateHandler(System.Type delegateType, string handler)
        {
            return System.Delegate.CreateDelegate(delegateType, this, handler);
        }

        [System.Diagnostics.DebuggerNonUserCode]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "6.0.10.0")]
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        void System.Windows.Markup.IComponentConnector.Connect(int connectionId, object target)
        {
            if (connectionId == 1)
            {
                this.ValueTextBox = (System.Windows.Controls.TextBox)target;
                return;
            }
            this.contentLoaded = true;
        }
    }
}
