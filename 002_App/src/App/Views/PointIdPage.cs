using Zalsatra.Core.BaseTypes;

namespace App.Views
{
	public sealed class PointIdPage : PointPageBase, System.Windows.Markup.IComponentConnector
	{
		private PointId pointId;
		private bool contentLoaded;
		private readonly string title = CacheDecoder.LookupString(1405799769);
		private readonly string description = CacheDecoder.LookupString(1405799585);
		private AdjustmentRunner2 runner = new AdjustmentRunner2();
		public PointIdPage()
		{
			this.InitializeComponent();
		}

		internal PointIdPage(AdjustmentRunner2 adjustment, PointId initialId) :
			this()
		{
			SetRunner(adjustment);

			if (initialId != null)
			{
				SetPrefixAndNum(PointIdBindings.PointIdBinding, initialId);
			}
		}

		[System.Runtime.CompilerServices.SpecialName]
		public override string GetTitle()
		{
			return title;
		}

		[System.Runtime.CompilerServices.SpecialName]
		public override string GetDescription()
		{
			return description;
		}

		public override bool RunPointSelection(int mode)
		{
			SetPrefixAndNum(PointIdBindings.PointIdBinding, new PointId(5001));

			return true;
		}

		private AdjustmentRunner2 GetRunner()
		{
			return runner;
		}

		private void SetRunner(AdjustmentRunner2 adjustment)
		{
			runner = adjustment;
		}

		internal override bool ValidatePointId(BuildNode node)
		{
			if (!TryGetPointId(PointIdBindings.PointIdBinding,
				out pointId, null, ValueFormatter.ParseOptions.All))
			{
				return false;
			}

      return true;
		}

		internal override ResultCode ApplyResult(BuildNode node)
		{
			GetRunner().RemovePointReferences(pointId);
			return ResultCode.Apply_Exit;
		}

		[System.Diagnostics.DebuggerNonUserCode]
		[System.CodeDom.Compiler.GeneratedCode("PresentationBuildTasks", "6.0.10.0")]
		public void InitializeComponent()
		{
			if (contentLoaded)
			{
				return;
			}
			contentLoaded = true;
			System.Uri resourceLocater = new System.Uri(CacheDecoder.LookupString(1405799607), System.UriKind.Relative);
			System.Windows.Application.LoadComponent(this, resourceLocater);
		}

		[System.Diagnostics.DebuggerNonUserCode]
		[System.CodeDom.Compiler.GeneratedCode("PresentationBuildTasks", "6.0.10.0")]
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		void System.Windows.Markup.IComponentConnector.Connect(int connectionId, object target)
		{
			contentLoaded = true;
		}

		private sealed class PointIdBindings : KeyHolderBase
		{
			internal static readonly ControlGroup PointIdBinding = new ControlGroup(0);
		}
	}
}
