using Zalsatra.Core;
using Zalsatra.Core.BaseTypes;
using System;
using System.Windows;

namespace App.Views
{	
	public sealed partial class Codec03 : ViewBase2
	{
		private readonly string pageKey = CacheDecoder.LookupString(1405733429);
		private readonly string pageTitle = CacheDecoder.LookupString(1405733850);		
		private readonly LevelingCommand command = new LevelingCommand();		
		
		public Codec03()
		{
			this.InitializeComponent();

			this.SetModel(command);
			
			this.RegisterDataSource(CalcFieldKeys.PolarGroup, Zalsatra.Core.Data.DataSource.GDataSource.DataContentsTypes.Polar, ExportSourceInfo.BindingMode.Default);
			this.RegisterDataSource(CalcFieldKeys.CoordsGroup, Zalsatra.Core.Data.DataSource.GDataSource.DataContentsTypes.Coords, ExportSourceInfo.BindingMode.Default);
			
			this.SetChecked(CalcFieldKeys.FirstControlField, AppHost.GetUserSettings().GetPointProcessingSettings().OverwriteExisting);
			this.SetChecked(CalcFieldKeys.SecondControlField, AppHost.GetUserSettings().GetPointProcessingSettings().UseMeterForm);
			this.SetChecked(CalcFieldKeys.ThirdControlField, AppHost.GetUserSettings().GetPointProcessingSettings().UseCenterForm);
			this.SetChecked(CalcFieldKeys.FourthControlField, AppHost.GetUserSettings().GetPointProcessingSettings().UseHeightForm);
		}
		
		private static readonly BindingSet fieldDefinitions = new BindingSet( 
			new CommandDescriptor[]
			{
				new CommandDescriptor(CalcFieldKeys.FirstControlField, ResourceStrings6.OverwriteHint(), ToolTipHelper.BindingMode.Default),
				new CommandDescriptor(CalcFieldKeys.SecondControlField, ResourceStrings6.MeterFormHint(), ToolTipHelper.BindingMode.Default),
				new CommandDescriptor(CalcFieldKeys.ThirdControlField, ResourceStrings6.CenterFormHint(), ToolTipHelper.BindingMode.Default),
				new CommandDescriptor(CalcFieldKeys.FourthControlField, ResourceStrings6.HeightFormHint(), ToolTipHelper.BindingMode.Default)
			}
		)
			.WithGroupHint(CalcFieldKeys.PolarGroup, ResourceStrings6.PolarSourceHint())
			.WithGroupHint(CalcFieldKeys.CoordsGroup, ResourceStrings6.CoordsSourceHint());


		public sealed override string GetPageKey()
		{
			return pageKey;
		}

		public sealed override string GetPageTitle()
		{
			return pageTitle;
		}

		public sealed override bool BindAndRun(int l)
		{
			AppHelpers.SetLayerPriorityForViews(this, AppHelpers.LayerPriority.Normal);
			
			this.GetDataSources().SetSource(0, AppHelpers.FindDataSource(Zalsatra.Core.Data.DataSource.GDataSource.DataContentsTypes.Polar, CacheDecoder.LookupString(1405731035)));		
			this.GetDataSources().SetSource(1, AppHelpers.FindDataSource(Zalsatra.Core.Data.DataSource.GDataSource.DataContentsTypes.Coords, CacheDecoder.LookupString(1405731035)));					
			
			return true;
		}

		public sealed override BindingSet GetFieldDefinitions()
		{
			return fieldDefinitions;
		}

		public sealed override void EnsureDefaultValues()
		{
			this.ClearError(CalcFieldKeys.CalculateButtonField);
				
			if (this.GetDataSources()[0] == null)
			{
				this.SetError(CalcFieldKeys.CalculateButtonField, global::LocalizedStrings.ResourceString025());
			}				

			if (this.GetDataSources()[1] == null)
			{
				this.SetError(CalcFieldKeys.CalculateButtonField, global::LocalizedStrings.ResourceString022());
			}				
		}
		
		internal sealed override bool SaveToModel(BuildNode l)
		{
			AppHost.GetUserSettings().GetPointProcessingSettings().OverwriteExisting = this.IsChecked(CalcFieldKeys.FirstControlField);
			AppHost.GetUserSettings().GetPointProcessingSettings().UseMeterForm = this.IsChecked(CalcFieldKeys.SecondControlField);
			AppHost.GetUserSettings().GetPointProcessingSettings().UseCenterForm = this.IsChecked(CalcFieldKeys.ThirdControlField);
			AppHost.GetUserSettings().GetPointProcessingSettings().UseHeightForm = this.IsChecked(CalcFieldKeys.FourthControlField);
			
			this.command.GetSourceState().SetSelectedOnly(AppHost.GetUserSettings().GetPointProcessingSettings().OverwriteExisting);
			this.command.GetSourceState().SetUsedResetNeeded(AppHost.GetUserSettings().GetPointProcessingSettings().UseMeterForm);				
			
			this.command.GetSourceState().SetSource(this.GetDataSources()[0]);
			this.command.GetSourceHolder().SetSource(this.GetDataSources()[1]);
						
			SettingsManager.GetChangeTracker().NotifyChanged(AppHost.GetUserSettings().GetPointProcessingSettings(), null);
			
			return true;
		}
		
		
		

		internal sealed override void ResetInfoFields(BuildNode l)
		{
			this.ClearGroup(CalcFieldKeys.InfoGroup);
			this.ClearGroup(CalcFieldKeys.ValueGroup);
		}


		internal sealed override bool BindAndRun(BuildNode l)
		{
			this.command.ResultCallback = new LevelingCommand.ResultHandler(OnCalculated);
			
			return this.command.TryProcess(l);								
		}
		

		internal sealed override void OnLeave(BuildNode l)
		{
		}

		private void OnCalculated(PointSnapshot l)
		{
			this.SetFieldValue(CalcFieldKeys.ValueGroup, ControlId.Value1, l.GetFirstValue().ToString());
			this.SetFieldValue(CalcFieldKeys.ValueGroup, ControlId.Value2, l.GetSecondValue().ToString());
			this.SetFieldValue(CalcFieldKeys.ValueGroup, ControlId.Value3, l.GetThirdValue().ToString());
			
			string polars;
			if(l.GetFirstPoint() == null)			
				polars= CacheDecoder.LookupString(1405707029);				
			else
				polars = this.GetPrimarySettings().Format(l.GetFirstPoint(), ValueFormatter.FormatOptions.Standard);			
			
			string cartesians;
			if(l.GetThirdPoint() ==null)			
				cartesians=CacheDecoder.LookupString(1405707029);				
			else			
				cartesians = this.GetPrimarySettings().Format(l.GetThirdPoint(), ValueFormatter.FormatOptions.Standard);
			
			if(polars!=null)
				 this.SetFieldValue(CalcFieldKeys.InfoGroup, ControlId.Info1, polars);
			
			if(cartesians!=null)
				 this.SetFieldValue(CalcFieldKeys.InfoGroup, ControlId.Info2, cartesians);			

			
			if(l.GetConfig() == LevelingCommand.LineStyle.NotOk)
			{			
				this.SetFieldValue(CalcFieldKeys.InfoGroup, ControlId.Info3, CacheDecoder.LookupString(1405707029));			
			}		
			else if(l.GetConfig() == LevelingCommand.LineStyle.XNotOk)
			{			
				this.SetFieldValue(CalcFieldKeys.InfoGroup, ControlId.Info3, Messages.Message158());			
			}		
			else if(l.GetConfig() == LevelingCommand.LineStyle.LNotOk)
			{			
				this.SetFieldValue(CalcFieldKeys.InfoGroup, ControlId.Info3, Messages.Message158());			
			}		
		}

        [System.Diagnostics.DebuggerNonUserCode()]
        [System.CodeDom.Compiler.GeneratedCode("PresentationBuildTasks", "6.0.10.0")]
        internal System.Delegate CreateEventDelegate(System.Type l, string m) {
            return System.Delegate.CreateDelegate(l, this, m);
        }

		internal sealed class CalcFieldKeys : KeyHolderBase
		{
			internal static readonly ControlGroup PolarGroup = new ControlGroup(0);
			internal static readonly ControlGroup CoordsGroup = new ControlGroup(1);
			internal static readonly ControlGroup ControlGroup = new ControlGroup(2);
			internal static readonly ControlGroup InfoGroup = new ControlGroup(3);
			internal static readonly ControlGroup ValueGroup = new ControlGroup(4);
			internal static readonly ControlGroup ButtonGroup = new ControlGroup(20);
			internal static readonly ControlBinding FirstControlField = new ControlBinding(ControlGroup, ControlId.Control1);
			internal static readonly ControlBinding SecondControlField = new ControlBinding(ControlGroup, ControlId.Control2);
			internal static readonly ControlBinding ThirdControlField = new ControlBinding(ControlGroup, ControlId.Control3);
			internal static readonly ControlBinding FourthControlField = new ControlBinding(ControlGroup, ControlId.Control4);
			internal static readonly ControlBinding CalculateButtonField = new ControlBinding(ButtonGroup, ControlId.BtnCalculate);
		}
	}
}
