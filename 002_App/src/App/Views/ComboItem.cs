namespace App.Views
{
    /// <summary>
    /// An entry of a combo box: the text it shows and the number it stands for (GeometryListPanel's
    /// geometry choices: -1 to -3 for the fixed entries, the geometry's index for the others).
    /// </summary>
    public sealed class ComboItem
    {
        private string text;
        private int value;

        public string GetText()
        {
            return text;
        }

        public void SetText(string text)
        {
            this.text = text;
        }

        public int GetValue()
        {
            return value;
        }

        public void SetValue(int value)
        {
            this.value = value;
        }

        /// <summary>
        /// The combo box shows an entry by its text.
        /// </summary>
        public override string ToString()
        {
            return text;
        }
    }
}
