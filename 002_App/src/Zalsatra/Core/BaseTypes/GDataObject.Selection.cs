namespace Zalsatra.Core.BaseTypes
{
    public abstract partial class GDataObject
    {
        /// <summary>
        /// The name the station tools test an attribute filter under (MatchesFilter).
        /// </summary>
        public bool Matches(AttributeFilter filter)
        {
            return MatchesFilter(filter);
        }

        /// <summary>
        /// A selection asked for a record: select it, unselect it, or turn its selection over.
        /// </summary>
        public enum ElementSelectionStates
        {
            None = 0,
            Selected,
            Unselected,
            Toggle,

            // The names a selection change is asked under (GridViewer).
            Select = Selected,
            Deselect = Unselected
        }
    }
}
