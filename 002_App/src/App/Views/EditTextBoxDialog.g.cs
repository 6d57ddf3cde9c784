#pragma warning disable CS1591

namespace App.Views {
    public sealed class StyledTextBox2 : System.Windows.Controls.TextBox {
        public StyledTextBox2() {
            base.Style = StyleProvider.TryFindStyle(this, CacheDecoder.LookupString(1405757484));
        }
    }
}
