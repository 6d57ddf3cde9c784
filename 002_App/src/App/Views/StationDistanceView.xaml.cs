using System;
using System.Collections.Generic;
using System.Windows;
using Zalsatra.Core.BaseTypes;
using Zalsatra.Core.Data.DataSource;

namespace App.Views
{
	public sealed partial class StationDistanceView : ViewBase2
	{
		private static GDataSource firstSource;
		private static GDataSource secondSource;
		private readonly PointDistanceStep step = new PointDistanceStep();

		public StationDistanceView()
		{
			InitializeComponent();

            this.SetModel(step);
            this.SetDragMode(DragDropHelper.DragMode.Allowed);
			this.AttachHotspot(new DragDropInfo(StationFieldKeys.FirstStationDistanceKey, BindingMode.DataParameter));
            this.AttachHotspot(new DragDropInfo(StationFieldKeys.SecondStationDistanceKey, BindingMode.DataParameter));
			DetachHotspot(StationFieldKeys.MeasureKey);
        }

        private static readonly BindingSet stdCols = new BindingSet(new CommandDescriptor[]
        {
             new CommandDescriptor(StationFieldKeys.FirstStationDistance, ResourceStrings6.FirstStationDistanceText(), ToolTipHelper.BindingMode.Absolute)
            ,new CommandDescriptor(StationFieldKeys.SecondStationDistance, ResourceStrings6.SecondStationDistanceText(), ToolTipHelper.BindingMode.Absolute)
        });

        private readonly string prNameSpace = CacheDecoder.LookupString(1405731285);
		private readonly List<string> cmNameSpace = new List<string> { CacheDecoder.LookupString(1405731320), CacheDecoder.LookupString(1405731279) };
        public override List<string> GetRequiredFieldNames() { return cmNameSpace; }
        public override string GetContextName() { return prNameSpace; }
        public override bool OnPageAction(int l)
        {
            if (l == 0)
            {
                AppHelpers.SetLayerPriorityForViews(this, AppHelpers.LayerPriority.FullWindow);

				firstSource = AppHelpers.CreateSourceFromKey(CacheDecoder.LookupString(1405731364));
                secondSource = AppHelpers.CreateSourceFromKey(CacheDecoder.LookupString(1405731381));

                AppHost.GetMessageHub().SetCurrentDataSource(firstSource);
                AppHost.GetUserSettings().GetEstimationSettings().EnableManualEstimation = false;

                DataRequest s1dsQ = new DataRequest();
                s1dsQ.SetPointId(new GPntId(5001));
                s1dsQ.SetAttributes(DataObjectAttributes.Station);
                DataRequest query = s1dsQ;
                secondSource.FindStationMatches(query);
                GDataSourceCursor s1dr = query.GetResults()[0];
                s1dr.Fetch();
                AppHelpers.TestPointById(this, 5001L, StationFieldKeys.FirstStationDistanceKey);

                DataRequest s1dataQ = new DataRequest();
                s1dataQ.SetPointId(new GPntId(16));
                s1dataQ.SetStartCursor(s1dr);
                s1dataQ.SetAttributes(DataObjectAttributes.None);
                query = s1dataQ;
                secondSource.FindStationMatches(query);
                GMeasData s1data = query.GetResults()[0].GetMeasData();

                SetMeasureRecord(StationFieldKeys.FirstStationDistanceKey, s1data);

                DataRequest s2dsQ = new DataRequest();
                s2dsQ.SetPointId(new GPntId(5002));
                s2dsQ.SetAttributes(DataObjectAttributes.Station);
                query = s2dsQ;
                secondSource.FindStationMatches(query);
                GDataSourceCursor s2dr = query.GetResults()[0];
                s2dr.Fetch();
                AppHelpers.TestPointById(this, 5002L, StationFieldKeys.SecondStationDistanceKey);

                DataRequest s2dataQ = new DataRequest();
                s2dataQ.SetPointId(new GPntId(16));
                s2dataQ.SetStartCursor(s2dr);
                s2dataQ.SetAttributes(DataObjectAttributes.None);
                query = s2dataQ;
                secondSource.FindStationMatches(query);
                GMeasData s2data = query.GetResults()[0].GetMeasData();

                SetMeasureRecord(StationFieldKeys.SecondStationDistanceKey, s2data);

                SetPrefixAndNum(StationFieldKeys.MeasureKey, s1data.PntId());

                Refresh(null);
			}
			if (l == 1)
			{
				ControlBinding cmd = new ControlBinding(StationFieldKeys.MeasureKey, FieldId.BtnSaveResult);
				AppHelpers.AddAdorner(this, cmd, AdornerStyle.Default, null);
			}
			return true;
		}

		public override void ReleaseResources()
		{
           	AppHost.GetActiveDocument().CloseSource(firstSource);
           	AppHost.GetActiveDocument().CloseSource(secondSource);

           	AppHelpers.InitializeCoordsSource();
		}

        public override BindingSet GetFieldDefinitions() { return stdCols; }
        internal override bool OnMeasureCompleted(IPointData l, ControlGroup m, SessionState r)
		{
			if (l is GMeasData)
                SetMeasureRecord(StationFieldKeys.MeasureKey, l as GMeasData);
			return true;
		}

		internal override bool ValidateStationInput(BuildNode l)
		{
			if(!TryReadPoint(StationFieldKeys.FirstStationDistanceKey, step.input.pointA, l, l.GetFlags()))
				return false;

			if(!TryReadDistance(StationFieldKeys.FirstStationDistanceKey, FieldId.Dist, out step.input.distanceA, l, l.GetFlags()))
				return false;

			if(!TryReadPoint(StationFieldKeys.SecondStationDistanceKey, step.input.pointB, l, ValueFormatter.ParseOptions.All))
				return false;

			if(!TryReadDistance(StationFieldKeys.SecondStationDistanceKey, FieldId.Dist, out step.input.distanceB, l, l.GetFlags()))
				return false;

			if(!step.input.distanceA.IsSignificant() || !step.input.distanceB.IsSignificant())
				return false;

			if(!TryReadPoint(StationFieldKeys.MeasureKey, step.output.point, l, l.GetFlags()))
				return false;

			return true;
		}

        public override void PrepareStep(BuildNode l)
        {
			ClearGroup(StationFieldKeys.FirstStationDistanceKey);
			ClearGroup(StationFieldKeys.SecondStationDistanceKey);
			new ControlBinding(StationFieldKeys.MeasureKey, FieldId.BtnSaveResult);
        }
        internal override void SetDefaultValue(BuildNode l)
        {
			ClearGeometry(StationFieldKeys.MeasureKey, GPntGeometry.CreationFlags.Cartesian);
        }
        internal override bool CanProcess(BuildNode l)
        {
            return step.TryProcess(l);
        }

        internal override void UpdateGraph(BuildNode l)
        {
			SetPointRecord(StationFieldKeys.MeasureKey, step.output.point);

			ViewerCommands.BeginSelection();
			ViewerCommands.AddPoint(step.input.pointA, ViewerCommands.LabelAlignment.Normal, ViewerCommands.LabelPlacement.Auto);
			ViewerCommands.AddPoint(step.input.pointB, ViewerCommands.LabelAlignment.Normal, ViewerCommands.LabelPlacement.Auto);
			ViewerCommands.AddPoint(step.output.point, ViewerCommands.LabelAlignment.Highlighted, ViewerCommands.LabelPlacement.Auto);

			ViewerCommands.AddLine(step.input.pointA, step.input.pointB, ViewerCommands.LabelAlignment.Normal, ViewerCommands.LabelPlacement.Auto);
			ViewerCommands.AddLine(step.input.pointA, step.output.point, ViewerCommands.LabelAlignment.Highlighted, ViewerCommands.LabelPlacement.Auto);
			ViewerCommands.AddLine(step.input.pointB, step.output.point, ViewerCommands.LabelAlignment.Highlighted, ViewerCommands.LabelPlacement.Auto);

			ViewerCommands.EndSelection();
        }

		[System.Diagnostics.DebuggerNonUserCode]
		[System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "6.0.10.0")]
		internal System.Delegate CreateHandler(System.Type delegateType, string handler) {
			return System.Delegate.CreateDelegate(delegateType, this, handler);
		}

		internal sealed class StationFieldKeys : KeyHolderBase
		{
			public StationFieldKeys()
			{
			}
			internal static readonly ControlGroup FirstStationDistanceKey = new ControlGroup(0);
			internal static readonly ControlGroup SecondStationDistanceKey = new ControlGroup(1);
			internal static readonly ControlGroup MeasureKey = new ControlGroup(2);
			internal static ControlBinding FirstStationDistance = new ControlBinding(FirstStationDistanceKey, FieldId.Dist);
			internal static ControlBinding SecondStationDistance = new ControlBinding(SecondStationDistanceKey, FieldId.Dist);
		}
    }
}
