/*
 * Passes a stateful control's caption and click handlers on to its host element when that element
 * is a WPF ButtonBase. When it is not, the caption is only stored and the handler calls do
 * nothing.
 */
using System.Windows;
using System.Windows.Controls.Primitives;

namespace App.Views
{
    /// <summary>
    /// 带标题的按钮控件
    /// </summary>
    public abstract class CaptionedButton : StatefulControl
    {
        private string caption;

        public override string Caption
        {
            get
            {
                return caption;
            }
            set
            {
                caption = value;
                // The host is looked up on every set. A caption set before a button host exists
                // stays in the field, and this setter does not push it to the button later.
                ButtonBase button = GetHostElement() as ButtonBase;
                if (button != null)
                {
                    button.Content = value;
                }
            }
        }

        public void AddClickHandler(RoutedEventHandler handler)
        {
            ButtonBase button = GetHostElement() as ButtonBase;
            if (button != null)
            {
                button.Click += handler;
            }
        }

        public void RemoveClickHandler(RoutedEventHandler handler)
        {
            ButtonBase button = GetHostElement() as ButtonBase;
            if (button != null)
            {
                button.Click -= handler;
            }
        }
    }
}
