namespace App.Views
{
    public sealed partial class LevellingWindow
    {
        /// <summary>
        /// What the levelling window is opened for: viewing, editing or plotting a levelling.
        /// </summary>
        public enum LevellingMode
        {
            View,
            Edit,
            Plot
        }
    }
}
