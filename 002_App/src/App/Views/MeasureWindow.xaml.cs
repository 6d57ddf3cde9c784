/*
 * Runs a six-step scripted sequence over a point-adjustment tool and also handles the user's edits
 * in the same window. Steps 0 and 3 open a data source and validate its first item. Steps 1 and 4
 * look up four points in that source, fill the four point groups, set a distance and an option,
 * and add one adjustment row. Steps 2 and 5 open the report view on the tool's status and close it
 * again. Outside the script, HandleSelection sends edits through UpdateMeasurement and ApplyRow,
 * and sends Add and Remove clicks to AddRow and RemoveRow; all four read the point fields through
 * ReadRow. Step 0 must run before step 1, and step 3 before step 4, because the lookups use the
 * source those steps store.
 */
using System;
using System.Collections.Generic;
using Zalsatra.Core.BaseTypes;
using Zalsatra.Core.Data.DataSource;
using ParseOptions = ValueFormatter.ParseOptions;

namespace App.Views
{
	public sealed partial class MeasureWindow : ViewBase2
	{
		/// <summary>
		/// Stored by step 0 and searched by step 1; ReleaseSources closes it.
		/// </summary>
		private GDataSource leftSource;
		/// <summary>
		/// Stored by step 3 and searched by step 4; ReleaseSources closes it.
		/// </summary>
		private GDataSource rightSource;

		/// <summary>
		/// Grid over adjustTool.Rows. Its current index is moved by SetFlagsAndIndex after inserts
		/// and removals, set to 0 on activation and to -1 on deactivation.
		/// </summary>
		private readonly ItemCollectionView gridData;
		/// <summary>
		/// One name per step, six entries for steps 0 to 5. HandleStep indexes this list with the
		/// step number to name a validation or a report tab.
		/// </summary>
		private readonly List<string> headers = new List<string> { CacheDecoder.LookupString(1405730887), CacheDecoder.LookupString(1405732774), CacheDecoder.LookupString(1405732736), CacheDecoder.LookupString(1405732834), CacheDecoder.LookupString(1405732807), CacheDecoder.LookupString(1405732647) };
		private readonly string name = CacheDecoder.LookupString(1405732615);
		/// <summary>
		/// Owns the row list shown in the grid and does the adjusting, checking and drawing of
		/// rows.
		/// </summary>
		private readonly PointAdjustTool adjustTool = new PointAdjustTool();

        /// <summary>
        /// Builds the grid with a checkbox column, four point-id columns and error and tolerance
        /// columns, then makes point groups 1 to 4 drop targets. The result point group is
        /// detached; it is only filled from row.Point().
        /// </summary>
        public MeasureWindow()
        {
            InitializeComponent();
            SetModel(adjustTool);
            SetDocument(HostRouter.HostFlags.Detached);
            SetDropMode(DragDropHelper.DropMode.Points);
			ShowField(PropertyKeys.CalculatedDistanceValue, true);
			ShowField(PropertyKeys.HzAngleValue, true);
			ShowField(PropertyKeys.ProjectionDistanceValue, true);
            gridData = new ItemCollectionView();
            gridData.SetItems(adjustTool.Rows);
            gridData.SetDescriptor((ColumnDescriptor)LocalizedStrings4.LocalizedText127());
            gridData.SetCheckable(true);
            gridData.GetColumns().Add(new GridColumn(ColumnKind.CheckBox_Enabled, null, -1, GridColumn.BindingMode.Default));
            gridData.GetColumns().Add(new GridColumn(ColumnKind.PntId, null, -1, GridColumn.BindingMode.Default));
            gridData.GetColumns().Add(new GridColumn(ColumnKind.PntId3, null, -1, GridColumn.BindingMode.Default));
            gridData.GetColumns().Add(new GridColumn(ColumnKind.PntId2, null, -1, GridColumn.BindingMode.Default));
            gridData.GetColumns().Add(new GridColumn(ColumnKind.PntId4, null, -1, GridColumn.BindingMode.Default));
            gridData.GetColumns().Add(new GridColumn(ColumnKind.DistanceError, null, -1, GridColumn.BindingMode.Default));
            gridData.GetColumns().Add(new GridColumn(ColumnKind.DistanceTol, null, -1, GridColumn.BindingMode.Default));
            AttachView(PropertyKeys.ListKey, gridData);
            AttachHotspot(new DragDropInfo(PropertyKeys.Point1Key, BindingMode.Target));
            AttachHotspot(new DragDropInfo(PropertyKeys.Point2Key, BindingMode.Target));
            AttachHotspot(new DragDropInfo(PropertyKeys.Point3Key, BindingMode.Target));
            AttachHotspot(new DragDropInfo(PropertyKeys.Point4Key, BindingMode.Target));
            DetachHotspot(PropertyKeys.ResultPointKey);
        }

		public override List<string> GetStepNames()
		{
			return headers;
		}

		public override string GetTitle()
		{
			return name;
		}
		
		private GDataSource GetLeftSource()
		{
			return leftSource;
		}
		
		private void SetLeftSource(GDataSource source)
		{
			leftSource = source;
		}

		private GDataSource GetRightSource()
		{
			return rightSource;
		}

		private void SetRightSource(GDataSource source)
		{
			rightSource = source;
		}
		
		/// <summary>
		/// Before every step, the views and the tool's reference translator are raised to the top
		/// layer. Returns true only when step 1 or 4 gets past its lookups, or for any step outside
		/// 0 to 5. Steps 0, 2, 3 and 5 return false, as does a failed lookup.
		/// </summary>
		public override bool HandleStep(int step)
		{
			AppHelpers.SetLayerPriorityForViews(this, AppHelpers.LayerPriority.Top);
			AppHelpers.SetLayerPriority(adjustTool.GetReference().GetTranslator(), AppHelpers.LayerPriority.Top);
			
			// Hides the window while the left source is created and its first item is validated
			// under this step's name, then shows it again. GetItems()[0] requires the source to
			// hold at least one item.
			if(step == 0)
			{
				Hide();
				SetLeftSource(AppHelpers.CreateSourceFromKey(CacheDecoder.LookupString(1405732719)));
				AppHost.GetSelection().SetValidation(GetLeftSource().GetItems()[0], IValidatable.WindowFlags.None);
				AppHost.GetSelection().IsValidValue(GetLeftSource().GetItems()[0], GetStepNames()[step]);
				Show();
				
				return false;
			}
			
            if (step == 1)
            {
                Focus();
	            
	            // Clears the report cache and the rows so the step starts from an empty list. If
	            // AddRow then adds a row, it is the only one, so GetRow(0) below is that row.
	            ReportManager.ClearReportCache();
	            adjustTool.Rows.GetEntries().Clear();
	            
	            GPoint query1 = GetLeftSource().FindPoint(new GPntId(new GNumPrefix(61047000705L), new GNum(6)), DrawFlags.None);
				GPoint query2 = GetLeftSource().FindPoint(new GPntId(new GNumPrefix(61047000705L), new GNum(7)), DrawFlags.None);
				GPoint query3 = GetLeftSource().FindPoint(new GPntId(new GNumPrefix(61047002585L), new GNum(114)), DrawFlags.None);
				GPoint query4 = GetLeftSource().FindPoint(new GPntId(new GNumPrefix(61047002585L), new GNum(108)), DrawFlags.None);
					
				// If any of the four lookups finds nothing, the step logs and returns false with
				// the fields untouched.
				if(query1 == null || query2 == null || query3 == null || query4 == null)
				{
					Logger.Log(CacheDecoder.LookupString(1405732520));
					return false;
				}
				
				// Groups 1 to 4 are the ones ReadRow reads as the original, old adjacent, new and
				// new adjacent point.
				AppHelpers.TestPoint(this, PropertyKeys.Point1Key, query1);
				AppHelpers.TestPoint(this, PropertyKeys.Point2Key, query2);
				AppHelpers.TestPoint(this, PropertyKeys.Point3Key, query3);
				AppHelpers.TestPoint(this, PropertyKeys.Point4Key, query4);

				BuildNode node = new BuildNode();
				// UpdateMeasurement first sets the distance and option from the points. The fixed
				// 10.13 then replaces the computed distance, so AddRow reads 10.13 as
				// MeasuredDistance.
				UpdateMeasurement(node);
				SetMeasure(PropertyKeys.DistanceValue, new GDistance(10.13));
				SetCheckedNoNotify(PropertyKeys.Control1Value, true);
				
				AddRow(node);
				// Only row 0 is given tacheometry precision.
				adjustTool.Rows.GetRow(0).Precision = GPntPrec.Tacheometry;
				
				RefreshView(null);
				
				SetSelectedIndex(PropertyKeys.PointListValue, 0);
				
				return true;
            }
            
			if(step == 2)
			{
				// Opens the report manager for the tool's status, switches to the tab named after
				// this step and closes it again. Step 5 does the same.
				ComponentBase form = ReportManager.ShowReportManagerFor(adjustTool.GetStatus());
				
				form.Focus();
				form.OpenTab(GetStepNames()[step]);
				
				ReportManager.CloseReportManager();
				return false;
			}
			
			// Same as step 0, but for the right source.
			if(step == 3)
			{
				Hide();
				SetRightSource(AppHelpers.CreateSourceFromKey(CacheDecoder.LookupString(1405732481)));
				AppHost.GetSelection().SetValidation(GetRightSource().GetItems()[0], IValidatable.WindowFlags.None);
				AppHost.GetSelection().IsValidValue(GetRightSource().GetItems()[0], GetStepNames()[step]);
				Show();				
				return false;
			}

			if(step == 4)
			{
                Focus();
                
                ReportManager.ClearReportCache();
                adjustTool.Rows.GetEntries().Clear();
                
                // Same as step 1, but on the right source with other point ids and a distance of
                // 3.84, and with Control2 checked. A failed lookup here returns false without
                // logging.
                GPoint query11 = GetRightSource().FindPoint(new GPntId(new GNumPrefix(61047000705L), new GNum(3)), DrawFlags.None);
				GPoint query21 = GetRightSource().FindPoint(new GPntId(new GNumPrefix(61047000705L), new GNum(4)), DrawFlags.None);
				GPoint query31 = GetRightSource().FindPoint(new GPntId(new GNumPrefix(61047002585L), new GNum(167)), DrawFlags.None);
				GPoint query41 = GetRightSource().FindPoint(new GPntId(new GNumPrefix(61047002585L), new GNum(168)), DrawFlags.None);
					
				if (query11 == null || query21 == null || query31 == null || query41 == null)
				{
					return false;
				}
				
				AppHelpers.TestPoint(this, PropertyKeys.Point1Key, query11);
				AppHelpers.TestPoint(this, PropertyKeys.Point2Key, query21);
				AppHelpers.TestPoint(this, PropertyKeys.Point3Key, query31);
				AppHelpers.TestPoint(this, PropertyKeys.Point4Key, query41);

				BuildNode node = new BuildNode();
				UpdateMeasurement(node);
				SetMeasure(PropertyKeys.DistanceValue, new GDistance(3.84));
				SetCheckedNoNotify(PropertyKeys.Control2Value, true);
				
				AddRow(node);
				adjustTool.Rows.GetRow(0).Precision = GPntPrec.Tacheometry;
				
				RefreshView(null);
				
				SetSelectedIndex(PropertyKeys.PointListValue, 0);

				return true;
			}
			
			if(step == 5)
			{
				ComponentBase form = ReportManager.ShowReportManagerFor(adjustTool.GetStatus());
				form.Focus();
				form.OpenTab(GetStepNames()[step]);
				
				ReportManager.CloseReportManager();
				return false;
			}

			
			// Any step outside 0 to 5 does nothing and reports true.
			return true;
		}
		
		/// <summary>
		/// Closes both sources stored by steps 0 and 3 on the active document.
		/// </summary>
		public override void ReleaseSources()
		{
			AppHost.GetActiveDocument().CloseSource(GetLeftSource());
			AppHost.GetActiveDocument().CloseSource(GetRightSource());
		}

		/// <summary>
		/// Ignores node and only checks option 1.
		/// </summary>
		internal override void EnableControl1(BuildNode node)
		{
			SetChecked(PropertyKeys.Control1Value, true);
		}
		
		/// <summary>
		/// Reads groups 1 to 4 into the original, old adjacent, new and new adjacent points in that
		/// order, and returns false at the first one that fails. Earlier points may already be set
		/// on the row by then. Kind is Point_up when Control1 is checked and Point_side otherwise.
		/// </summary>
		private bool ReadRow(PointAdjustTool.AdjustmentRow row, BuildNode node)
		{
			if(!TryReadPoint(PropertyKeys.Point1Key, row.OriginalPoint, node, ParseOptions.AnyPoint))
			{
				return false;
			}
			
			if(!TryReadPoint(PropertyKeys.Point2Key, row.OldAdjacentPoint, node, ParseOptions.AnyPoint))
			{
				return false;
			}
			
			if(!TryReadPoint(PropertyKeys.Point3Key, row.NewPoint, node, ParseOptions.AnyPoint))
			{
				return false;
			}
			
			if(!TryReadPoint(PropertyKeys.Point4Key, row.NewAdjacentPoint, node, ParseOptions.AnyPoint))
			{
				return false;
			}
			
			if(IsChecked(PropertyKeys.Control1Value))
			{
				row.Kind = PointAdjustTool.AdjustmentKind.Point_up;
			}
			else
			{
				row.Kind = PointAdjustTool.AdjustmentKind.Point_side;
			}
			
			return true;
		}
		
		private bool AddRow(BuildNode node)
		{
			PointAdjustTool.AdjustmentRow row = new PointAdjustTool.AdjustmentRow();
			if(!ReadRow(row, node))
			{
				return false;
			}
			
			// A distance that is not ready discards the row and adds nothing.
			row.MeasuredDistance = ReadDistance(PropertyKeys.DistanceValue.Key(), PropertyKeys.DistanceValue.Scope(), node, ParseOptions.Distance);
			if (!row.MeasuredDistance.IsReady())
			{
				return false;
			}
			
			// Here Control2 decides the kind and overrides the one ReadRow took from Control1.
			if(IsChecked(PropertyKeys.Control2Value))
			{
				row.Kind = PointAdjustTool.AdjustmentKind.Point_side;
			}
			else
			{
				row.Kind = PointAdjustTool.AdjustmentKind.Point_up;
			}
			
			// Inserts at the selected index when it lies in 0..count, where count appends at the
			// end; any other index becomes -2. Example: with index 2 selected in a five-row list,
			// the row goes in at 2 and the grid moves to 3, the row that was selected before and
			// has now shifted down.
			int idx = GetSelectedIndex(PropertyKeys.PointListValue);
			if (idx < 0 || idx > adjustTool.Rows.GetCount())
			{
				idx = -2;
			}
			adjustTool.Rows.InsertEntry(row, idx);
			if (idx >= 0)
			{
				idx++;
			}
			RefreshView(null);
			gridData.SetFlagsAndIndex(idx);
			// Fields are cleared only after a row is added; a failed add keeps the user's input.
			ClearFields();
			return true;
		}
		
		/// <summary>
		/// When all four points read, the distance is taken from the new point to the new adjacent
		/// point and shown. The angle is taken between the old line and the new line. A valid angle
		/// above π/4 (about 0.785), for example 1.0, checks Control1 and unchecks Control2; 0.5
		/// does the reverse. ApplyRow runs either way and reads back the distance just shown.
		/// </summary>
		private void UpdateMeasurement(BuildNode node)
        {
            PointAdjustTool.AdjustmentRow row = new PointAdjustTool.AdjustmentRow();
            if (ReadRow(row, node))
            {
                row.MeasuredDistance = GeometryOps.Distance(row.NewPoint, row.NewAdjacentPoint);
                SetMeasure(PropertyKeys.DistanceValue, row.MeasuredDistance);
                row.Angle = GeometryOps.AngleBetweenLines(row.OriginalPoint, row.OldAdjacentPoint, row.NewPoint, row.NewAdjacentPoint);
                if (row.Angle.IsValid())
                {
                    if ((double) row.Angle > Math.PI / 4)
                    {
                        SetChecked(PropertyKeys.Control1Value, true);
                        SetChecked(PropertyKeys.Control2Value, false);
                    }
                    else
                    {
                        SetChecked(PropertyKeys.Control1Value, false);
                        SetChecked(PropertyKeys.Control2Value, true);
                    }
                }
            }

            ApplyRow(node);
		}

		/// <summary>
		/// On a list selection change, the fields are cleared first. They are refilled from the
		/// selected row only when the index lies in 0..count-1, and that row is drawn. Point_up
		/// checks Control1; any other kind checks Control2.
		/// </summary>
		internal override void HandleSelection(BuildNode node)
		{
			if(node.GetKey() == EventKind.SelectionChanged && node.GetSource() == PropertyKeys.PointListValue)
			{
				ClearFields();
				if(node.GetIndex() >= 0 && node.GetIndex() < adjustTool.Rows.GetCount())
				{
					PointAdjustTool.AdjustmentRow row = adjustTool.Rows.GetRow(node.GetIndex());
					SetPointRecord(PropertyKeys.Point1Key, row.OriginalPoint);
					SetPointRecord(PropertyKeys.Point2Key, row.OldAdjacentPoint);
					SetPointRecord(PropertyKeys.Point3Key, row.NewPoint);
					SetPointRecord(PropertyKeys.Point4Key, row.NewAdjacentPoint);
					SetPointRecord(PropertyKeys.ResultPointKey, row.Point());
					SetMeasure(PropertyKeys.DistanceValue, row.MeasuredDistance);
					SetMeasure(PropertyKeys.CalculatedDistanceValue, row.CalculatedDistance);
					
					if(row.Kind == PointAdjustTool.AdjustmentKind.Point_up)
					{
						SetChecked(PropertyKeys.Control1Value, true);
					}
					else
					{
						SetChecked(PropertyKeys.Control2Value, true);
					}
					
					// These write into the same angle-group fields that HzAngleValue and
					// ProjectionDistanceValue name.
					SetMeasure(PropertyKeys.AngleKey, FieldKeys.HzAngle, row.Angle);
					SetMeasure(PropertyKeys.AngleKey, FieldKeys.Dist, row.ProjectionDistance2);
					
					adjustTool.DrawRow(row);
				}
			}
			
			// A click on the options or on Add/Remove is no value change: the user's option and
			// typed distance are kept.
			if(node.GetKey() == EventKind.ValueChanged && node.GetSource().Key() != PropertyKeys.OptionsKey && node.GetSource().Key() != PropertyKeys.ListKey)
			{
				UpdateMeasurement(node);
			}
			
			if(node.GetKey() == EventKind.Cleared)
			{
				RefreshView(null);
			}
			
			// Add, Remove and option clicks are handled and return; any other click posts
			// Unhandled.
			if(node.GetKey() == EventKind.Click)
			{
				if(node.GetSource().GetName() == FieldKeys.BtnAdd)
				{
					AddRow(node);
					return;
				}
				if(node.GetSource().GetName() == FieldKeys.BtnRemove)
				{
					RemoveRow(node);
					return;
				}
				if(node.GetSource().Key() == PropertyKeys.OptionsKey)
				{
					ApplyRow(node);
					return;
				}
				PostEvent((BuildNode)EventKind.Unhandled);
			}
		}
		
		/// <summary>
		/// Does nothing and returns false with no selection or an empty list. After a removal the
		/// grid keeps the same index, which now holds the row that followed.
		/// </summary>
		private bool RemoveRow(BuildNode node)
		{
			int idx = GetSelectedIndex(PropertyKeys.PointListValue);
			if (idx < 0 || idx > adjustTool.Rows.GetCount() - 1)
			{
				return false;
			}
			
			adjustTool.Rows.RemoveEntry(idx);
			RefreshView(null);
			gridData.SetFlagsAndIndex(idx);
			
			return true;
		}
		
		/// <summary>
		/// Needs four readable points and a ready distance. AdjustRow computes the result; on
		/// success the angle, projection distance, result point and both distances are shown and
		/// focus goes to the distance field. The row is drawn whether or not the adjustment
		/// succeeded.
		/// </summary>
		private void ApplyRow(BuildNode node)
		{
			PointAdjustTool.AdjustmentRow row = new PointAdjustTool.AdjustmentRow();
			if(ReadRow(row, node))
			{
				row.MeasuredDistance = ReadDistance(PropertyKeys.DistanceValue.Key(), PropertyKeys.DistanceValue.Scope(), node, ParseOptions.Distance);
				if (!row.MeasuredDistance.IsReady())
				{
					return;
				}
				if (adjustTool.AdjustRow(node, row))
				{
					SetMeasure(PropertyKeys.HzAngleValue, row.Angle);
					SetMeasure(PropertyKeys.ProjectionDistanceValue, row.ProjectionDistance2);
					SetPointRecord(PropertyKeys.ResultPointKey, row.Point());
					SetMeasure(PropertyKeys.DistanceValue, row.MeasuredDistance);
					SetMeasure(PropertyKeys.CalculatedDistanceValue, row.CalculatedDistance);
					FocusElement(PropertyKeys.DistanceKey, FieldKeys.Dist, true);
				}
				adjustTool.DrawRow(row);
			}
		}
		
		/// <summary>
		/// Clears the point, result, distance and angle groups; the options and the list are left
		/// as they are. Returns true in every case.
		/// </summary>
		private bool ClearFields()
		{
			ClearGroup(PropertyKeys.Point1Key);
			ClearGroup(PropertyKeys.Point2Key);
			ClearGroup(PropertyKeys.Point3Key);
			ClearGroup(PropertyKeys.Point4Key);
			ClearGroup(PropertyKeys.ResultPointKey);
			ClearGroup(PropertyKeys.DistanceKey);
			ClearGroup(PropertyKeys.AngleKey);
			return true;
		}

		/// <summary>
		/// Moves the grid to row 0 and starts with empty fields.
		/// </summary>
		internal override void OnActivated(BuildNode node)
		{
			gridData.SetFlagsAndIndex(0);
			
			ClearFields();
		}
		
		internal override void OnReset(BuildNode node)
		{

		}
		
		/// <summary>
		/// Input is accepted only if the tool can adjust all rows with no calculation options.
		/// </summary>
		internal override bool CanAcceptInput(BuildNode node)
		{
			return adjustTool.AdjustAll(node, CalcOptions.None);
		}
		
		internal override void OnDeactivated(BuildNode node)
		{
			gridData.SetFlagsAndIndex(-1);
		}

		/// <summary>
		/// Groups are numbered 0 to 7 and 10, and each binding pairs a group with a field.
		/// DistanceValue and ProjectionDistanceValue share FieldKeys.Dist and differ only by group.
		/// </summary>
		internal sealed class PropertyKeys : KeyHolderBase
		{
			internal static readonly ControlGroup Point1Key = new ControlGroup(0);
			internal static readonly ControlGroup Point2Key = new ControlGroup(1);
			internal static readonly ControlGroup Point3Key = new ControlGroup(2);
			internal static readonly ControlGroup Point4Key = new ControlGroup(3);
			internal static readonly ControlGroup ResultPointKey = new ControlGroup(4);
			internal static readonly ControlGroup OptionsKey = new ControlGroup(5);
			internal static readonly ControlGroup DistanceKey = new ControlGroup(6);
			internal static readonly ControlGroup AngleKey = new ControlGroup(7);
			internal static readonly ControlGroup ListKey = new ControlGroup(10);
			internal static readonly ControlBinding PointListValue = new ControlBinding(ListKey, FieldKeys.PointList);
			internal static readonly ControlBinding Control1Value = new ControlBinding(OptionsKey, FieldKeys.Control1);
			internal static readonly ControlBinding Control2Value = new ControlBinding(OptionsKey, FieldKeys.Control2);
			internal static readonly ControlBinding DistanceValue = new ControlBinding(DistanceKey, FieldKeys.Dist);
			internal static readonly ControlBinding CalculatedDistanceValue = new ControlBinding(DistanceKey, FieldKeys.Dist2);
			internal static readonly ControlBinding HzAngleValue = new ControlBinding(AngleKey, FieldKeys.HzAngle);
			internal static readonly ControlBinding ProjectionDistanceValue = new ControlBinding(AngleKey, FieldKeys.Dist);
		}
	}
}
