using Zalsatra.Core;
using Zalsatra.Core.BaseTypes;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using Size = System.Drawing.Size;

namespace App.Views
{
	public sealed class ResultsPage : DialogPageBase, System.Windows.Markup.IComponentConnector
	{
		private readonly ItemCollectionView itemView;
		private bool contentLoaded = false;
		private readonly string pageKey = CacheDecoder.LookupString(1405735765);
		private readonly string pageTitle = CacheDecoder.LookupString(1405733997);		
		private readonly RowCollection rows = new RowCollection();
		
		public ResultsPage()
		{
			this.InitializeComponent();
			
			this.itemView = new ItemCollectionView();
			this.itemView.SetDescriptor((ColumnDescriptor)Strings.GetResultsColumns());
			this.itemView.SetEditable(false);
			this.itemView.GetColumns().Add(new GridColumn(ColumnKind.Custom1, GridColumn.BindingMode.PointNumber));
			this.itemView.GetColumns().Add(new GridColumn(ColumnKind.Custom2, GridColumn.BindingMode.PointNumber));
			this.itemView.GetColumns().Add(new GridColumn(ColumnKind.Custom3, GridColumn.BindingMode.Text));
			this.itemView.GetColumns().Add(new GridColumn(ColumnKind.Custom4, GridColumn.BindingMode.Text));
			this.itemView.GetColumns().Add(new GridColumn(ColumnKind.Custom5, GridColumn.BindingMode.Measure));
			this.itemView.GetColumns().Add(new GridColumn(ColumnKind.Custom6, GridColumn.BindingMode.Remark));

			
			this.itemView.GetColumns().Add(new GridColumn(ColumnKind.Button_ShowDetail, null, -1, GridColumn.BindingMode.None));			
			
			this.itemView.SetItems(this.rows);			
		}
		
		public ResultsPage(DrawingElement l, RuleSet m) : this()
		{
			this.LoadReport(m);
		}
		
		private static readonly BindingSet fieldDefinitions = new BindingSet(
			
			new CommandDescriptor[]
			{
				new CommandDescriptor(ButtonKeys.DetailButtonField, ResourceStrings6.DetailButtonHint(), ToolTipHelper.BindingMode.Default)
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

		public sealed override bool PopulateSampleData(int l)
		{
			RuleSet c = new RuleSet();

			PointObject angleItem = new PointObject(DimensionKind.Horizontal, (ItemId)12);
			angleItem.SetDataType(DataType.Angle);
			angleItem.SetFirstValue((double)new GAngle((double)GAngle.FromUnit(-0.0175, AppHost.GetUserSettings().GetLineOptions().AngleUnit)));
			angleItem.SetSecondValue((double)new GAngle((double)GAngle.FromUnit(0.0071, AppHost.GetUserSettings().GetLineOptions().AngleUnit)));
			angleItem.SetText(ErrorMessages2.GetMessage29());
			angleItem.SetStyle(OkoRule.OKO_2_5_1_1_b);
			PointObject first = angleItem;
			c.AddItem(first);

			PointObject distanceItem = new PointObject(DimensionKind.Horizontal, (ItemId)13);
			distanceItem.SetDataType(DataType.Distance);
			distanceItem.SetFirstValue((double)new GDistance(0.153));
			distanceItem.SetSecondValue((double)new GDistance(0.078));
			distanceItem.SetText(ErrorMessages2.GetMessage36());
			distanceItem.SetStyle(OkoRule.OKO_2_5_1_1_b);
			PointObject second = distanceItem;
			c.AddItem(second);

			PointObject lengthItem = new PointObject(DimensionKind.Vertical, (ItemId)16);
			lengthItem.SetDataType(DataType.Distance);
			lengthItem.SetFirstValue((double)new GDistance(80.5));
			lengthItem.SetSecondValue((double)new GDistance(200.0));
			lengthItem.SetText(ErrorMessages2.GetMessage35());
			lengthItem.SetStyle(OkoRule.OKO_2_5_1_1_b);
			lengthItem.SetForcedFlag(true);
			PointObject third = lengthItem;
			c.AddItem(third);

			this.LoadReport(c);

			return true;
		}

		public sealed override BindingSet GetFieldDefinitions()
		{
			return fieldDefinitions;
		}
		
		public void LoadReport(RuleSet l)
		{
			RowWrapper h;
									
			bool hasP1 = false;														
			bool hasP2 = false;														
			bool hasP3 = false;																				
																								
				
			foreach (DimensionEntity entity in l.GetItems().Where(item => item.GetOwner2() == DimensionOwner.Primary))																				
			{ 			
				if(entity.ComparePrimaryMagnitude())
				{			
					h = new RowWrapper(entity as PointObject);
					this.rows.InsertEntry(h, -1);																
					if (PointId.IsValidPoint(h.GetRow().GetFirstPoint()))	
						hasP1=true;
					if (PointId.IsValidPoint(h.GetRow().GetSecondPoint()))	
						hasP2=true;																	
					if (PointId.IsValidPoint(h.GetRow().GetThirdPoint()))	
						hasP3=true;			
				}				
			}								
			
			if(!hasP1)
				itemView.GetColumns()[0].SetHidden(true);
			if(!hasP2)
				itemView.GetColumns()[1].SetHidden(true);
			if(!hasP3)
				itemView.GetColumns()[2].SetHidden(true);
				

			this.AttachView(ButtonKeys.ButtonGroup, itemView);			
			
			this.itemView.SetItemHandler(new ProjectEventHandler(OnDetailRequested));
			this.itemView.SetFlagsAndIndex(-1);
		}
		
		internal sealed override bool SaveToModel(BuildNode l)
		{
			var x = AppHost.GetUserSettings().GetLegendSettings().HideDetails;

			AppHost.GetUserSettings().GetLegendSettings().HideDetails = !this.IsChecked(ButtonKeys.DetailButtonField);
			
			if(AppHost.GetUserSettings().GetLegendSettings().HideDetails!=x)
				SettingsManager.GetChangeTracker().NotifyChanged(AppHost.GetUserSettings().GetLegendSettings(), null);
			
			return true;
		}

		
		private static void OnDetailRequested(ControlId l, object m)
		{		
			if(m is RowWrapper r)
			{					
				var dialog = new DetailDialog2(r.GetRow().GetStyleInfo());
				dialog.ShowDialog();						
			}
		}	
		
		private sealed class RowWrapper : PointRecord5
		{	
			private PointObject row;
			
			public RowWrapper(PointObject l)
			{
				this.SetRow(l);
			}						
		
			public PointObject GetRow()
			{
				return this.row;
			}
			
			private void SetRow(PointObject l)
			{
				this.row = l;				
			}
		
			public sealed override object ReadValue(ColumnKind l)
			{	
				switch(l)
				{
					case ColumnKind.Custom1 :
						return GeometryFactory.GetDefaultFormatter().Format(this.GetRow().GetFirstPoint(), ValueFormatter.FormatOptions.Standard);
					case ColumnKind.Custom2 :
						return GeometryFactory.GetDefaultFormatter().Format(this.GetRow().GetSecondPoint(), ValueFormatter.FormatOptions.Standard);
					case ColumnKind.Custom3 :
						return GeometryFactory.GetDefaultFormatter().Format(this.GetRow().GetThirdPoint(), ValueFormatter.FormatOptions.Standard);
					case ColumnKind.Custom4 :
						return this.GetModel().GetMetadataValue(this.GetRow().GetText());
					case ColumnKind.Custom5 :
						return this.GetRow().GetPrimaryText();
					case ColumnKind.Custom6 :
						return this.GetRow().GetSecondaryText();
				}

			
				return base.ReadValue(l);
			}
		}	
		
		private sealed class RowCollection : EntryCollection
		{
			public RowWrapper GetRowAt(int l)
			{
				return (RowWrapper)this.GetEntries()[l];
			}			
		}
		
		[System.CodeDom.Compiler.GeneratedCode("PresentationBuildTasks", "6.0.10.0")]
        [System.Diagnostics.DebuggerNonUserCode()]
		public void InitializeComponent() {
            if (this.contentLoaded) {
                return;
            }
            this.contentLoaded = true;
            System.Uri resourceLocater = new System.Uri(CacheDecoder.LookupString(1405735615), System.UriKind.Relative);            
            System.Windows.Application.LoadComponent(this, resourceLocater);
        }

        [System.Diagnostics.DebuggerNonUserCode()]
        [System.CodeDom.Compiler.GeneratedCode("PresentationBuildTasks", "6.0.10.0")]
        internal System.Delegate CreateEventDelegate(System.Type l, string m) {
            return System.Delegate.CreateDelegate(l, this, m);
        }
        
        [System.CodeDom.Compiler.GeneratedCode("PresentationBuildTasks", "6.0.10.0")]
        [System.Diagnostics.DebuggerNonUserCode()]
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        void System.Windows.Markup.IComponentConnector.Connect(int connectionId, object target) {
            this.contentLoaded = true;
        }
		
		internal sealed class ButtonKeys : KeyHolderBase
		{
			internal static readonly ControlGroup ButtonGroup = new ControlGroup(0);
			internal static readonly ControlBinding DetailButtonField = new ControlBinding(ButtonGroup, ControlId.Button1);
		}		
		
	}
}
