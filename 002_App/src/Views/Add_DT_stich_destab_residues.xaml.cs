namespace Views
{
	/// <summary>
	/// Add_DT_stich_destab_residues.xaml 的交互逻辑
	/// </summary>
	public sealed partial class ComponentView2 : ComponentBase
	{
		/// <summary>
		/// Page holds layout only; behaviour lives in the XAML markup.
		/// </summary>
		public ComponentView2()
		{
			// Loads the XAML layout; controls are null before this call.
			InitializeComponent();
		}
	}
}
