using System.CodeDom.Compiler;
using System.ComponentModel.Design;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Ink;
using System.Windows.Media.Animation;

namespace App.Views
{
    public sealed partial class OptionPanel : LoadableView
    {
        public OptionPanel()
        {
            this.InitializeComponent();
            ToolTipHelper.SetToolTip(this.firstOption, ResourceStrings6.GetFirstOptionToolTip(), ToolTipHelper.BindingMode.VisualObject);
            ToolTipHelper.SetToolTip(this.secondOption, ResourceStrings6.GetSecondOptionToolTip(), ToolTipHelper.BindingMode.VisualObject);
            ToolTipHelper.SetToolTip(this.selectButton, ResourceStrings6.GetSelectToolTip(), ToolTipHelper.BindingMode.VisualObject);
        }

        /// <summary>
        /// Hiding the button collapses it, so it takes no layout space. The getter reports true
        /// only for Visible, which means Hidden also reads as false.
        /// </summary>
        public bool ShowSelectButton
        {
            get
            {
                return this.selectButton.Visibility == System.Windows.Visibility.Visible;
            }
            set
            {
                this.selectButton.Visibility = (value ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed);
            }
        }

        /// <summary>
        /// This property defaults to false. Nothing shown binds it to the two radio options.
        /// </summary>
        public static readonly System.Windows.DependencyProperty OptionValueProperty = DependencyProperty.Register(CacheDecoder.LookupString(1405748100), typeof(bool), typeof(OptionPanel), new PropertyMetadata(false));
    }
}
