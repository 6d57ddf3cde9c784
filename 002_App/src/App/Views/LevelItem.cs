namespace App.Views
{
    /// <summary>
    /// One entry of the toolbar's display level selector (ReductionToolbar): the caption shown in
    /// the list and the level that AppState takes when the entry is chosen.
    /// </summary>
    public sealed class LevelItem
    {
        private string caption;
        private int level;

        public void SetCaption(string value)
        {
            caption = value;
        }

        public int GetLevel()
        {
            return level;
        }

        public void SetLevel(int value)
        {
            level = value;
        }

        /// <summary>
        /// The selector shows an item by its text, so the entry shows its caption.
        /// </summary>
        public override string ToString()
        {
            return caption;
        }
    }
}
