using System.Windows.Media;
using Zalsatra.Core;
using Zalsatra.Core.BaseTypes;
using Rectangle = System.Drawing.Rectangle;
using Size = System.Drawing.Size;

namespace App.Views
{
	public sealed partial class InfoDialog : DialogPageBase
	{
		private readonly string pageTitle;
		private readonly string pageKey = CacheDecoder.LookupString(1405755386);

		public InfoDialog()
		{
			this.InitializeComponent();
		}

		private static readonly BindingSet fieldDefinitions = new BindingSet(
			new CommandDescriptor[]
			{
				new CommandDescriptor(FieldKeys.ValueField, ResourceStrings6.OffsetHint(), ToolTipHelper.BindingMode.Default),
				new CommandDescriptor(FieldKeys.FirstCheckField, ResourceStrings6.FirstOptionHint(), ToolTipHelper.BindingMode.Default),
				new CommandDescriptor(FieldKeys.SecondCheckField, ResourceStrings6.SecondOptionHint(), ToolTipHelper.BindingMode.Default),
				new CommandDescriptor(FieldKeys.OkButtonField, ResourceStrings6.OkHint(), ToolTipHelper.BindingMode.Default)
			}
		);


		public sealed override string GetPageKey()
		{
			return pageKey;
		}

		public sealed override string GetPageTitle()
		{
			return pageTitle;
		}

		public sealed override bool SetupFieldStates(int l)
		{
			this.SetFieldValue(FieldKeys.ValueField, CacheDecoder.LookupString(1405755333));
			this.SetChecked(FieldKeys.FirstCheckField, true);
			this.SetChecked(FieldKeys.SecondCheckField, true);
			return true;
		}

		public sealed override BindingSet GetFieldDefinitions()
		{
			return fieldDefinitions;
		}

		internal sealed override void LoadFromModel(BuildNode l)
		{
			if (l.GetKey() == EventKind.Loaded)
			{
				var m = string.Format(CacheDecoder.LookupString(1405755354), AppHost.GetUserSettings().GetQuickMeasureSettings().OffsetValue);
				this.SetFieldValue(FieldKeys.ValueField, m);
				this.SetChecked(FieldKeys.FirstCheckField, AppHost.GetUserSettings().GetQuickMeasureSettings().ShowFirstOption);
				this.SetChecked(FieldKeys.SecondCheckField, AppHost.GetUserSettings().GetQuickMeasureSettings().ShowSecondOption);
			}							
		}
		
		internal sealed override bool SaveToModel(BuildNode l)   
		{		
			AppHost.GetUserSettings().GetQuickMeasureSettings().ShowFirstOption = this.IsChecked(FieldKeys.FirstCheckField);
			AppHost.GetUserSettings().GetQuickMeasureSettings().ShowSecondOption = this.IsChecked(FieldKeys.SecondCheckField);
			double m;
			if (!this.TryGetDouble(FieldKeys.ValueField, out m, ValueFormatter.ParseOptions.Standard)) return false;
			AppHost.GetUserSettings().GetQuickMeasureSettings().OffsetValue = m;				
			return true;
		}

		internal sealed override ResultCode GetNavigationResult(BuildNode l)
		{
			return ResultCode.HeightLineOffset_Form;
		}

		private sealed class FieldKeys : KeyHolderBase
		{
			internal static readonly ControlGroup MainGroup = new ControlGroup(0);
			internal static readonly ControlBinding ValueField = new ControlBinding(MainGroup, ControlId.Edit1);
			internal static readonly ControlBinding FirstCheckField = new ControlBinding(MainGroup, ControlId.Button1);
			internal static readonly ControlBinding SecondCheckField = new ControlBinding(MainGroup, ControlId.Button2);
			internal static readonly ControlBinding OkButtonField = new ControlBinding(MainGroup, ControlId.BtnOk);
		}
	}
}
