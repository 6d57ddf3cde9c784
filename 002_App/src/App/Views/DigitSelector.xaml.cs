using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using System.Windows.Data;

namespace App.Views
{
    public sealed partial class DigitSelector : ViewBase
    {
        /// <summary>
        /// Handler list for text changes in the combo box's editable part. It is only replaced as a
        /// whole, through the lock-free add and remove methods below.
        /// </summary>
        private EventHandler<EventArgs>? changed;
        public DigitSelector()
        {
            InitializeComponent();
            Loaded += OnLoaded;
            Caption = CacheDecoder.LookupString(1405762288);
            DigitComboBox.Style = StyleProvider.FindStyle(this, CacheDecoder.LookupString(1405763275));
            ToolTipHelper.SetToolTip(this, ResourceStrings6.GetDigitsToolTip(), ToolTipHelper.BindingMode.ALWAYS);
            // The choices are the digits 3 through 8, added as chars and not as strings, followed
            // by an empty entry so the user can clear the choice.
            for (char l = '3'; l <= '8'; l++)
            {
                DigitComboBox.Items.Add(l);
            }
            DigitComboBox.Items.Add(string.Empty);
            // TextChanged is a routed event raised by the inner TextBox of the editable combo box.
            // Adding the handler on the ComboBox catches it from the inner box.
            DigitComboBox.AddHandler(TextBoxBase.TextChangedEvent, new TextChangedEventHandler(OnTextChanged));
        }
        /// <summary>
        /// Lock-free subscribe. The delegate is rebuilt from the value that was read, and the swap
        /// is retried if another thread changed the field in between. Null on either side combines
        /// to the other side.
        /// </summary>
        public void AddChangeHandler(EventHandler<EventArgs> l)
        {
            EventHandler<EventArgs>? m = changed;
            EventHandler<EventArgs>? r;
            do
            {
                r = m;
                EventHandler<EventArgs>? t = (EventHandler<EventArgs>?)Delegate.Combine(r, l);
                m = System.Threading.Interlocked.CompareExchange(ref changed, t, r);
            } while ((object?)m != r);
        }
        /// <summary>
        /// Lock-free unsubscribe, the mirror of AddChangeHandler. Removing a handler that was never
        /// added leaves the list unchanged.
        /// </summary>
        public void RemoveChangeHandler(EventHandler<EventArgs> l)
        {
            EventHandler<EventArgs>? m = changed;
            EventHandler<EventArgs>? r;
            do
            {
                r = m;
                EventHandler<EventArgs>? t = (EventHandler<EventArgs>?)Delegate.Remove(r, l);
                m = System.Threading.Interlocked.CompareExchange(ref changed, t, r);
            } while ((object?)m != r);
        }
        public void OnTextChanged(object? l, EventArgs m)
        {
            changed?.Invoke(l, m);
        }
        /// <summary>
        /// Returns false when the editable TextBox cannot be found, for example before the template
        /// is applied. When the flag is set, the existing text is selected so that typing replaces
        /// it.
        /// </summary>
        public override bool TryFocusEditor(bool l)
        {
            TextBox? m = FieldFormWindow.FindComboTextBox(DigitComboBox);
            if (m != null)
            {
                bool r = m.Focus();
                if (l)
                {
                    m.SelectAll();
                }
                return r;
            }
            return false;
        }
        /// <summary>
        /// This runs on Loaded because the inner TextBox exists only once the template is applied.
        /// The tint goes on its parent Border, and input is limited to one character, so one digit
        /// at most.
        /// </summary>
        private void OnLoaded(object l, RoutedEventArgs m)
        {
            TextBox? r = FieldFormWindow.FindComboTextBox(DigitComboBox);
            if (r != null)
            {
                Border? t = r.Parent as Border;
                if (t != null)
                {
                    t.Background = new SolidColorBrush(Color.FromRgb(255, 248, 204));
                }
                r.SetValue(TextBox.MaxLengthProperty, 1);
            }
        }
    }
}
