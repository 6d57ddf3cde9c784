using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Views {

    public sealed partial class ComboEditor : ViewBase2 {

        public ComboEditor() {
            InitializeComponent();
            Loaded += OnLoaded;
            ItemCombo.Style = StyleProvider.FindStyle(this, StringLookup.GetString(-1417878946));
            BindingOptions.Register(this, BindingFactory.GetComboBinding(), BindingOptions.BindingOption.Local);
            foreach (ItemEntry entry in Catalog.Instance().GetEntries()) {
                ItemListService.Instance().AddItem(ItemCombo, entry.GetCode());
            }
            ItemCombo.Items.Add(string.Empty);
        }

        private void OnLoaded(object sender, RoutedEventArgs e) {
            TextBox textBox = WindowPlacementService.FindTextBox(ItemCombo);
            if (textBox != null) {
                Border border = textBox.Parent as Border;
                if (border != null) {
                    border.Background = new SolidColorBrush(Color.FromRgb(255, 248, 204));
                }
                textBox.SetValue(TextBox.MaxLengthProperty, 1);
            }
        }
    }
}
