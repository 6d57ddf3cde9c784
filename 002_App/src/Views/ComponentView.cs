namespace Views
{
    /// <summary>
    /// Interaction logic for ComponentView.xaml
    /// </summary>
    public sealed partial class ComponentView : ComponentBase
    {
        /// <summary>
        /// Sealed partial; the generated half supplies InitializeComponent from the markup.
        /// </summary>
        public ComponentView()
        {
            // Must run first so named elements exist before use.
            InitializeComponent();
        }
    }
}
