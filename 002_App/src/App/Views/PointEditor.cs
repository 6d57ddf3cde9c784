using Zalsatra.Core.BaseTypes;
using Zalsatra.Core.Data.DataSource;
using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media.Animation;

namespace App.Views
{
public sealed partial class PointEditor : PageBase
{
    private static readonly BindingSet bindings;
    
    private static readonly ItemArrayHolder columns;
    
    private readonly System.String contentKey = CacheDecoder.LookupString(1405752242);
    
    public override System.String ContentKey()
    {
        return contentKey;
    }
    
    private readonly System.String contentTitle = CacheDecoder.LookupString(1405752221);
    
    public override System.String ContentTitle()
    {
        return contentTitle;
    }
    
    public GPoint currentPoint = new GPoint(GDataObject.CreationOptions.None);
    
    public PointEditor() : base()
    {
        this.InitializeComponent();
        SetAddEnabled(false);
        SetDocument(HostRouter.HostFlags.PointEntry);
        RegisterSource(PointEditor.Fields.PointCategory, GDataSource.DataContentsTypes.Coords, ExportSourceInfo.BindingMode.None);
        if (AppHost.GetUserSettings().GetDisplaySettings().PopupFlags == 0)
        {
            AppHost.GetUserSettings().GetDisplaySettings().PopupFlags = ParameterFlags.DefaultPopup;
        }
        ParameterUtils.ApplyDisplayFlags(columns, AppHost.GetUserSettings().GetDisplaySettings().PopupFlags);
        ParameterUtils.PublishFlags(this, columns);
        ParameterUtils.WriteFlags(this, columns, null);
        this.PreviewKeyDown += delegate(System.Object sender, System.Windows.Input.KeyEventArgs e)
        {
            HandleKeyDown(sender, e, columns);
        }
        ;
        AddChangedHandler(new EventHandler<ObjectEventArgs>(OnPointPicked));
    }
    
    public override BindingSet Columns()
    {
        return bindings;
    }
    
    static PointEditor()
    {
        bindings = new BindingSet(new CommandDescriptor[]
                {
                    new CommandDescriptor(PointEditor.Fields.Button1Binding, ResourceStrings6.Button1Text(), ToolTipHelper.BindingMode.None), new CommandDescriptor(PointEditor.Fields.Control1Binding, ResourceStrings6.Control1Text(), ToolTipHelper.BindingMode.None), new CommandDescriptor(PointEditor.Fields.Control2Binding, ResourceStrings6.Control2Text(), ToolTipHelper.BindingMode.None), new CommandDescriptor(PointEditor.Fields.Control3Binding, ResourceStrings6.Control3Text(), ToolTipHelper.BindingMode.None), new CommandDescriptor(PointEditor.Fields.OkButtonBinding, ResourceStrings6.OkButtonText(), ToolTipHelper.BindingMode.None)
                }).With(PointEditor.Fields.PointCategory, ResourceStrings6.PointCategoryText());
        ItemArrayHolder itemArrayHolder = new ItemArrayHolder();
        itemArrayHolder.SetItems(new ColumnDefinition3[] { new ColumnDefinition3(PointEditor.Fields.PrefixBinding, PointEditor.Fields.PointDetails, ColumnDefinition3.ColumnKind.Value), new ColumnDefinition3(PointEditor.Fields.NumBinding, PointEditor.Fields.PointDetails, ColumnDefinition3.ColumnKind.Value), new ColumnDefinition3(PointEditor.Fields.CodeBinding, PointEditor.Fields.PointDetails, ColumnDefinition3.ColumnKind.Value), new ColumnDefinition3(PointEditor.Fields.PointPrecBinding, PointEditor.Fields.PointDetails, ColumnDefinition3.ColumnKind.Value), new ColumnDefinition3(PointEditor.Fields.TypeBinding, PointEditor.Fields.PointDetails, ColumnDefinition3.ColumnKind.Value), new ColumnDefinition3(PointEditor.Fields.OriginBinding, PointEditor.Fields.PointDetails, ColumnDefinition3.ColumnKind.Value), new ColumnDefinition3(PointEditor.Fields.NoteBinding, PointEditor.Fields.PointDetails, ColumnDefinition3.ColumnKind.Value), new ColumnDefinition3(PointEditor.Fields.PointXBinding, ColumnDefinition3.ColumnKind.Value), new ColumnDefinition3(PointEditor.Fields.PointYBinding, ColumnDefinition3.ColumnKind.Value), new ColumnDefinition3(PointEditor.Fields.PointZBinding, PointEditor.Fields.PointDetails, ColumnDefinition3.ColumnKind.Value) });
        columns = itemArrayHolder;
    }
    
    public override bool LoadDefaults(System.Int32 pInitLevel)
    {
        GetDataSources().SetAt(0, AppHelpers.FindDefaultSource(GDataSource.DataContentsTypes.Coords));
        SetPrefixAndNum(PointEditor.Fields.PointRow, new GPntId(new global::Zalsatra.Core.BaseTypes.GNumPrefix(68076100148L), new GNum(125)));
        SetCodeField(PointEditor.Fields.PointRow, new GPntCode(CacheDecoder.LookupString(1405752319)));
        SetPrecField(PointEditor.Fields.PointRow, new GPntPrec(3));
        return true;
    }
    
    GDataSource GetCurrentPointDataSource()
    {
        return GetDataSources()[0];
    }
    
    void OnPointPicked(Object sender, ObjectEventArgs e)
    {
        if (e.GetValue()?.GetOrigin() == null)
        {
            Logger.Log(CacheDecoder.LookupString(1405752306));
            return;
        }
        GPoint pt = e.GetValue().GetOrigin();
        if (pt.HasPoint())
        {
            SetPntGeometry(PointEditor.Fields.CoordinateGroup, pt.GetSecondaryGeometry());
            SetPrecField(PointEditor.Fields.CoordinateGroup, pt.GetSecondaryGeometry().GetPrecision());
            SetCadastreField(PointEditor.Fields.CoordinateGroup, pt.GetCadastreNo());
            SetZpmzField(PointEditor.Fields.CoordinateGroup, pt.GetZpmzNo());
        }
    }
    
    internal override void HandleStateChange(BuildNode node)
    {
        if (node.GetKey() == EventKind.Loaded)
        {
            ClearField(PointEditor.Fields.DateObservedBinding);
            if (GetCurrentPointDataSource() != null && !GetCurrentPointDataSource().HasDefinition(ItemKind.DateObserved)) { SetReadOnly(PointEditor.Fields.DateObservedBinding, Strings.NotStoredInSource()); };
            ClearField(PointEditor.Fields.NoteBinding);
            if (GetCurrentPointDataSource() != null && !GetCurrentPointDataSource().HasDefinition(ItemKind.Note)) { SetColumnVisibility(PointEditor.Fields.PointDetails, PointEditor.Fields.NoteBinding.Scope(), false); SetReadOnly(PointEditor.Fields.NoteBinding, Strings.NotStoredInSource()); SetReceptionEnabled(PointEditor.Fields.NoteBinding, false); };
            ClearField(PointEditor.Fields.OkButtonBinding);
            if (GetCurrentPointDataSource() == null) { SetEnabled(PointEditor.Fields.OkButtonBinding, false, Strings.NoTargetSource()); };
        }
        if (node.GetKey() == EventKind.ButtonClicked)
        {
            ParameterUtils.WriteFlags(this, columns, null);
            AppHost.GetUserSettings().GetDisplaySettings().PopupFlags = ParameterUtils.GetDisplayFlags(columns);
            if (node.GetSource() == PointEditor.Fields.Button1Binding)
            {
                ConnectedView view = new ConnectedView();
                view.SelectPage(ConnectedView.ControlIds.PageGroup400Tab4);
                view.ShowDialog();
            }
        }
    }
    
    bool ShouldApplyIncrement(GCoordinate value, double increment)
    {
        if (increment == 0)
        {
            return false;
        }
        if (!value.HasValue())
        {
            return false;
        }
        if (AppHost.GetUserSettings().GetReductionSettings().Reduction == ReductionSettings.ReductionMode.None)
        {
            return false;
        }
        if (AppHost.GetUserSettings().GetReductionSettings().Reduction == ReductionSettings.ReductionMode.Unlimited)
        {
            return true;
        }
        if (MathUtil.IsNearZero((double)value, 1e-08))
        {
            return true;
        }
        return Math.Abs(increment / (double)value) > 10;
    }
    void ApplyFocusedIncrement(GPoint pt)
    {
        if (ShouldApplyIncrement(pt.GetCoordinateA(), AppHost.GetUserSettings().GetReductionSettings().XCoordReduction))
        {
            pt.SetXValue((double)pt.GetCoordinateA() + AppHost.GetUserSettings().GetReductionSettings().XCoordReduction);
        }
        if (ShouldApplyIncrement(pt.GetCoordinateB(), AppHost.GetUserSettings().GetReductionSettings().YCoordReduction))
        {
            pt.SetYValue((double)pt.GetCoordinateB() + AppHost.GetUserSettings().GetReductionSettings().YCoordReduction);
        }
        if (ShouldApplyIncrement(pt.GetCoordinateC(), AppHost.GetUserSettings().GetReductionSettings().ZCoordReduction))
        {
            pt.SetZValue((double)pt.GetCoordinateC() + AppHost.GetUserSettings().GetReductionSettings().ZCoordReduction);
        }
    }

    internal override Boolean TryCommitPoint(BuildNode setupForm)
    {
        currentPoint = new GPoint(GDataObject.CreationOptions.None);
        if (IsFieldEmpty(PointEditor.Fields.PointRow, FieldNames.Num))
        {
            SetText(new ControlBinding(PointEditor.Fields.PointRow, FieldNames.Num), CacheDecoder.LookupString(1405699136));
        }
        if (!ReadPntId(PointEditor.Fields.PointRow, currentPoint, setupForm, ValueFormatter.ParseOptions.Required))
        {
            return false;
        }
        if (!currentPoint.IsFixed() && !currentPoint.IsFree())
        {
            return false;
        }
        GCoordinate coordinate;
        GPntPrec pointPrecision;
        if (TryReadPrecision(PointEditor.Fields.PointRow, out pointPrecision, setupForm, ValueFormatter.ParseOptions.Precision))
        {
            currentPoint.GetPrimaryGeometry().SetPrecision(pointPrecision);
        }
        else
        {
            return false;
        }
        if (!ReadControlFlags(PointEditor.Fields.ControlGroup, currentPoint, setupForm, ValueFormatter.ParseOptions.None))
        {
            return false;
        }
        ApplyFocusedIncrement(currentPoint);
        currentPoint.SetAttribute(DataObjectAttributes.Locked, IsChecked(PointEditor.Fields.Control1Binding));
        currentPoint.SetAttribute(DataObjectAttributes.Highlighted, IsChecked(PointEditor.Fields.Control2Binding));
        currentPoint.SetAttribute(DataObjectAttributes.Auxiliary, IsChecked(PointEditor.Fields.Control3Binding));
        currentPoint.SetAttribute(DataObjectAttributes.Deactivated, IsChecked(PointEditor.Fields.Control4Binding));
        GPntPrec precision;
        if (TryReadPrecision(PointEditor.Fields.CoordinateGroup, out precision, setupForm, ValueFormatter.ParseOptions.Precision))
        {
            currentPoint.GetSecondaryGeometry().SetPrecision(precision);
        }
        else
        {
            return false;
        }
        GZoneNumber zoneNumber;
        if (TryReadZpmzNo(PointEditor.Fields.CoordinateGroup, out zoneNumber, setupForm))
        {
            currentPoint.SetZoneNumber(zoneNumber);
        }
        else
        {
            return false;
        }
        GCadastreNo cadastreNo;
        if (TryReadCadastreNo(PointEditor.Fields.CoordinateGroup, out cadastreNo, setupForm))
        {
            currentPoint.SetCadastreNo(cadastreNo);
        }
        else
        {
            return false;
        }
        if (IsFieldEmpty(PointEditor.Fields.CoordinateGroup, FieldNames.X))
        {
            currentPoint.GetSecondaryGeometry().ClearX();
        }
        else
        {
            currentPoint.GetSecondaryGeometry().SetX(ParseCoordinate(PointEditor.Fields.CoordinateGroup, FieldNames.X, null, ValueFormatter.ParseOptions.Quiet));
            coordinate = currentPoint.GetSecondaryGeometry().GetCoordinateA();
            if (!coordinate.HasValue())
            {
                return false;
            }
        }
        if (IsFieldEmpty(PointEditor.Fields.CoordinateGroup, FieldNames.Y))
        {
            currentPoint.GetSecondaryGeometry().ClearY();
        }
        else
        {
            currentPoint.GetSecondaryGeometry().SetY(ParseCoordinate(PointEditor.Fields.CoordinateGroup, FieldNames.Y, null, ValueFormatter.ParseOptions.Quiet));
            coordinate = currentPoint.GetSecondaryGeometry().GetCoordinateB();
            if (!coordinate.HasValue())
            {
                return false;
            }
        }
        if (IsFieldEmpty(PointEditor.Fields.CoordinateGroup, FieldNames.Z))
        {
            currentPoint.GetSecondaryGeometry().ClearZ();
        }
        else
        {
            currentPoint.GetSecondaryGeometry().SetZ(ParseCoordinate(PointEditor.Fields.CoordinateGroup, FieldNames.Z, null, ValueFormatter.ParseOptions.Quiet));
            coordinate = currentPoint.GetSecondaryGeometry().GetCoordinateC();
            if (!coordinate.HasValue())
            {
                return false;
            }
        }
        return true;
    }
    
    internal override ResultCode ResolvePointOperation(BuildNode setupForm)
    {
        if (GetCurrentPointDataSource() != null)
        {
            var options = new CoordinateContext();
            options.SetOwner(setupForm);
            var ok = GetCurrentPointDataSource().AddObject(currentPoint.GetTypedItem(), null, GDataSource.SourceKind.Interactive, options);
            if (ok)
            {
                currentPoint.SetPntId(currentPoint.PntId().GetNext());
                SetPrefixAndNum(PointEditor.Fields.PointRow, currentPoint.PntId());
                ClearField(PointEditor.Fields.PointRow, FieldNames.X);
                ClearField(PointEditor.Fields.PointRow, FieldNames.Y);
                if (HasElement(PointEditor.Fields.PointRow, FieldNames.Z))
                {
                    ClearField(PointEditor.Fields.PointRow, FieldNames.Z);
                }
                ClearField(PointEditor.Fields.CoordinateGroup, FieldNames.X);
                ClearField(PointEditor.Fields.CoordinateGroup, FieldNames.Y);
            }
        }
        return ResultCode.Success;
    }

    public override void CommitSettings(BuildNode setupForm)
    {
        SettingsManager.GetChangeTracker().NotifyChanged(AppHost.GetUserSettings().GetDisplaySettings(), null);
    }
    
    #pragma warning disable 1591

    internal sealed class Fields : KeyHolderBase
    {
        public Fields()
        {
        }
        
        internal static readonly ControlGroup PointCategory = new ControlGroup(0);
        
        internal static readonly ControlGroup PointRow = new ControlGroup(1);
        
        internal static readonly ControlGroup PointDetails = new ControlGroup(2);
        
        internal static readonly ControlGroup ControlGroup = new ControlGroup(3);
        
        internal static readonly ControlGroup CoordinateGroup = new ControlGroup(4);
        
        internal static readonly ControlGroup ButtonGroup = new ControlGroup(5);
    
        internal static readonly ControlBinding PrefixBinding = new ControlBinding(PointRow, FieldNames.Prefix);
        
        internal static readonly ControlBinding NumBinding = new ControlBinding(PointRow, FieldNames.Num);
        
        internal static readonly ControlBinding CodeBinding = new ControlBinding(PointRow, FieldNames.Code);
        
        internal static readonly ControlBinding TypeBinding = new ControlBinding(PointRow, FieldNames.Type);
        
        internal static readonly ControlBinding OriginBinding = new ControlBinding(PointRow, FieldNames.Origin);
        
        internal static readonly ControlBinding NoteBinding = new ControlBinding(PointRow, FieldNames.Note);
        
        internal static readonly ControlBinding PointXBinding = new ControlBinding(PointRow, FieldNames.X);
        
        internal static readonly ControlBinding PointYBinding = new ControlBinding(PointRow, FieldNames.Y);
        
        internal static readonly ControlBinding PointZBinding = new ControlBinding(PointRow, FieldNames.Z);
        
        internal static readonly ControlBinding PointPrecBinding = new ControlBinding(PointRow, FieldNames.Prec);
        
        internal static readonly ControlBinding CoordXBinding = new ControlBinding(CoordinateGroup, FieldNames.X);
        
        internal static readonly ControlBinding CoordYBinding = new ControlBinding(CoordinateGroup, FieldNames.Y);
        
        internal static readonly ControlBinding CoordZBinding = new ControlBinding(CoordinateGroup, FieldNames.Z);
        
        internal static readonly ControlBinding CoordPrecBinding = new ControlBinding(CoordinateGroup, FieldNames.Prec);
        
        internal static readonly ControlBinding Control1Binding = new ControlBinding(ControlGroup, FieldNames.Control1);
        
        internal static readonly ControlBinding Control2Binding = new ControlBinding(ControlGroup, FieldNames.Control2);
        
        internal static readonly ControlBinding Control3Binding = new ControlBinding(ControlGroup, FieldNames.Control3);
        
        internal static readonly ControlBinding Control4Binding = new ControlBinding(ControlGroup, FieldNames.Control4);
        
        internal static readonly ControlBinding DateObservedBinding = new ControlBinding(ControlGroup, FieldNames.DateObserved);
        
        internal static readonly ControlBinding Button1Binding = new ControlBinding(ButtonGroup, FieldNames.Button1);
        
        internal static readonly ControlBinding OkButtonBinding = new ControlBinding(ControlGroup.GetNone(), FieldNames.BtnOk);
    }
}
}
