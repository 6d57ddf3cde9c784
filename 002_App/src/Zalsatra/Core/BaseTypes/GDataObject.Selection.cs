namespace Zalsatra.Core.BaseTypes
{
    public abstract partial class GDataObject
    {
        /// <summary>
        /// A selection asked for a record: select it, unselect it, or turn its selection over.
        /// </summary>
        public enum ElementSelectionStates
        {
            None = 0,
            Selected,
            Unselected,
            Toggle
        }
    }
}
