using System.Windows;
using System.Windows.Controls;

namespace App.Views
{
    /// <summary>
    /// Base of the small views (input boxes, panels, pages) that are placed inside windows and
    /// dialogs. The text of a view is the text of its text box: the first TextBox of its content,
    /// unless the view says otherwise by overriding GetText and SetText.
    /// </summary>
    public class ViewBase : UserControl
    {
        public ViewBase()
        {
        }

        /// <summary>
        /// Called after InitializeComponent: once loaded, the view joins its tagged controls
        /// (DialogHelper group and type) to the fields of the window that holds it, as the dialog
        /// pages do (PageBase2).
        /// </summary>
        protected void InitializeWindow()
        {
            Loaded += (sender, e) =>
            {
                IBindingHost host = Window.GetWindow(this) as IBindingHost;
                if (host != null)
                    PageBase2.RegisterTaggedControls(host, this);
            };
        }

        /// <summary>
        /// The caption (name) the view is known by; a button view also shows it as its content.
        /// </summary>
        public virtual string Caption { get; set; }

        /// <summary>
        /// The first TextBox in the view's logical tree, depth first, or null.
        /// </summary>
        protected TextBox FindTextBox()
        {
            return FindTextBox(this);
        }

        private static TextBox FindTextBox(DependencyObject parent)
        {
            foreach (object child in LogicalTreeHelper.GetChildren(parent))
            {
                if (child is TextBox box)
                {
                    return box;
                }
                if (child is DependencyObject element)
                {
                    TextBox found = FindTextBox(element);
                    if (found != null)
                    {
                        return found;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// The text the view holds; null when it has no text box.
        /// </summary>
        public virtual string GetText()
        {
            TextBox box = FindTextBox();
            return box == null ? null : box.Text;
        }

        public virtual void SetText(string text)
        {
            TextBox box = FindTextBox();
            if (box != null)
            {
                box.Text = text;
            }
        }

        /// <summary>
        /// Puts the focus into the view's editor (its text box), selecting its text when asked;
        /// false when the view has no editor or it cannot take the focus.
        /// </summary>
        public virtual bool TryFocusEditor(bool selectText)
        {
            TextBox box = FindTextBox();
            if (box == null || !box.Focus())
            {
                return false;
            }
            if (selectText)
            {
                box.SelectAll();
            }
            return true;
        }

        /// <summary>
        /// Shows a text (a formatted value) in the view's text box, whatever the view keeps as its
        /// own text.
        /// </summary>
        public void ShowText(string text)
        {
            TextBox box = FindTextBox();
            if (box != null)
            {
                box.Text = text;
            }
        }

        /// <summary>
        /// The text of the view as the field forms read it.
        /// </summary>
        public string GetTextboxContext()
        {
            return GetText();
        }

        public void SetTextboxContext(string text)
        {
            SetText(text);
        }
    }
}
