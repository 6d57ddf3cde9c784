using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using Zalsatra.Core.BaseTypes;
using Zalsatra.Core.Data.DataSource;

namespace App.Views
{
public sealed partial class LevellingWindow : PageBase
  {
    /// <summary>
    /// Shared by every LevellingWindow; built once in the static constructor.
    /// </summary>
    private static readonly BindingSet commandBindings;
    /// <summary>
    /// Column layout shared by all instances, so a layout change in one window shows in the next
    /// one opened.
    /// </summary>
    private static readonly ItemArrayHolder columns;
    /// <summary>
    /// Remembers the control that held focus when the last window captured its selection, so a new
    /// window can restore it.
    /// </summary>
    private static ControlBinding lastBinding;

    private readonly List<string> ribbonGroupList = new List<string> { 
      CacheDecoder.LookupString(1405753264), CacheDecoder.LookupString(1405753238) };

    /// <summary>
    /// Returned as the panel count by GetPanelCount.
    /// </summary>
    private readonly int mode=2;

    private readonly string startStatus="plot.view";
    private GMeasData measurement = new GMeasData();

    private LevellingMode mode_filter;
    public CollectionDocument SearchDocument;

    /// <summary>
    /// Builds the window in view mode and restores the user's saved column layout before hot keys
    /// are hooked up.
    /// </summary>
    public LevellingWindow( )
    {
      InitializeComponent();
      ResizeMode = ResizeMode.NoResize;
      BindSource( LevellingFieldKeys.CommandGroup, GDataSource.DataContentsTypes.Levelling, ExportSourceInfo.BindingMode.Default );
      // Focus is restored only if an earlier window recorded a binding through CaptureSelection.
      if( lastBinding != null ) { FocusElement( lastBinding, true ); }
      SetMode( LevellingMode.View );
      // A stored value of zero is taken as "never saved" and replaced by the default column set
      // before it is applied.
      if( AppHost.GetUserSettings().GetLevellingSettings().ColumnFlags == 0 ) { AppHost.GetUserSettings().GetLevellingSettings().ColumnFlags = (ParameterFlags)14680583; }
      // Flags are applied to the shared columns first, then published and written to this window,
      // so all three calls must keep this order.
      ParameterUtils.ApplyDisplayFlags( columns, AppHost.GetUserSettings().GetLevellingSettings().ColumnFlags );
      ParameterUtils.PublishFlags( this, columns );
      ParameterUtils.WriteFlags( this, columns, null );

      // Hot keys act only in view mode; in plot mode the key press is left alone.
      PreviewKeyDown += new KeyEventHandler( (l,m) => { if( GetMode() == LevellingMode.View ) HandleKeyDown( l, m, columns ); } );
    }

    /// <summary>
    /// Runs once per process, before the first window is constructed.
    /// </summary>
    static LevellingWindow()
    {
      commandBindings = new BindingSet( new CommandDescriptor[] {
        new CommandDescriptor( LevellingFieldKeys.DateObservedField, ResourceStrings6.DateObservedLabel(), ToolTipHelper.BindingMode.Toggle ),
        new CommandDescriptor( LevellingFieldKeys.Control1Field, ResourceStrings6.StationLabel(), ToolTipHelper.BindingMode.None ) } )
        .AddGroup( LevellingFieldKeys.CommandGroup, ResourceStrings6.ConfirmLabel() );
      // Column order here is the order the flags and visibility calls refer to; adding a column
      // means adding a matching SetVisibility line in ApplyMode.
      ItemArrayHolder holder = new ItemArrayHolder();
      holder.SetItems( new ColumnDefinition3[] {
        new ColumnDefinition3( LevellingFieldKeys.PrefixField, LevellingFieldKeys.ColumnGroup, ColumnDefinition3.ColumnKind.Editable ),
        new ColumnDefinition3( LevellingFieldKeys.NumField, LevellingFieldKeys.ColumnGroup, ColumnDefinition3.ColumnKind.Editable ),
        new ColumnDefinition3( LevellingFieldKeys.CodeField, LevellingFieldKeys.ColumnGroup, ColumnDefinition3.ColumnKind.Editable ),
        new ColumnDefinition3( LevellingFieldKeys.LevellingBackField, LevellingFieldKeys.ColumnGroup, ColumnDefinition3.ColumnKind.Editable ),
        new ColumnDefinition3( LevellingFieldKeys.LevellingFwdField, LevellingFieldKeys.ColumnGroup, ColumnDefinition3.ColumnKind.Editable ),
        new ColumnDefinition3( LevellingFieldKeys.LevellingSideField, LevellingFieldKeys.ColumnGroup, ColumnDefinition3.ColumnKind.Editable ),
        new ColumnDefinition3( LevellingFieldKeys.DistField, LevellingFieldKeys.ColumnGroup, ColumnDefinition3.ColumnKind.Editable ),
        new ColumnDefinition3( LevellingFieldKeys.NoteField, LevellingFieldKeys.ColumnGroup, ColumnDefinition3.ColumnKind.Editable ) } );
      columns = holder;
    }

    public override List<string> GetHeaderNames() { return ribbonGroupList; }
    public override int GetPanelCount() { return mode; }
    public override string xamlFileNamForCopyInUse() { return startStatus; }
    /// <summary>
    /// Negative commands load a working observation with sample values, 0 switches to view mode, 1
    /// to plot mode; any other value is ignored but still reported as handled.
    /// </summary>
    public override bool HandleMenuCommand(int command)
    {
        if (command < 0)
        {
            AppHelpers.SetLayerPriorityForViews( this, AppHelpers.LayerPriority.High );
            // Shows every column regardless of the user's saved layout.
            ParameterUtils.ApplyDisplayFlags( columns, (ParameterFlags)0x0FFFFFFF );
            ParameterUtils.PublishFlags( this, columns );
            ParameterUtils.WriteFlags( this, columns, null );
            // Slot 0 of the data sources is the one GetFirstSource, ReleaseSession and SaveMeasurement work
            // on.
            GetSources().SetSource(0, AppHelpers.CreateSourceFromKey("Working observation"));
            GMeasData gmd = new GMeasData();
            gmd.SetPointId( new GPntId(new GNum(18)) );
            gmd.SetPointCode( new GPntCode("NEW") );
            gmd.SetHeight( (GHeight)1.547 );
            gmd.SetDistance( (GDistance)3.419 );

            SetMeasureRecord( LevellingFieldKeys.MeasureGroup, gmd );
        }
        else if (command == 0)
        {
            SetMode( LevellingMode.View );
        }
        else if (command == 1)
        {
            SetMode( LevellingMode.Plot );
        }
        return true;
    }
    /// <summary>
    /// Closes the source in slot 0; it assumes a source was placed there.
    /// </summary>
    public override void ReleaseSession() 
    {
      AppHost.GetActiveDocument().CloseSource(GetSources()[0]);
    } 

    public override BindingSet GetCommandBindings(){ return commandBindings; }

    public LevellingMode GetMode() { return mode_filter;}
    /// <summary>
    /// The stored mode is set before ApplyMode so handlers that read GetMode during the switch see
    /// the new value.
    /// </summary>
    public void SetMode(LevellingMode newMode)
    {
      mode_filter = newMode;
      ApplyMode(newMode);
    }
    public GMeasData GetMeasurement(){ return measurement; }
    /// <summary>
    /// Raising Load makes OnCommand copy the new measurement into the form fields.
    /// </summary>
    public void SetMeasurement(GMeasData value) { measurement=value; RaiseEvent((BuildNode)EventKind.Load); }

    private GDataSource GetFirstSource(){ return GetSources()[0];}
    /// <summary>
    /// Needs SearchDocument to be assigned before a measurement is saved.
    /// </summary>
    private StorageIndex GetStorageIndex() { return SearchDocument.GetStorageIndex() ; }

    public void ApplyMode(LevellingMode newMode)
    {
      Visibility visible;
      // In plot mode the column selections are pushed into their combo boxes and the editing
      // columns and command hotspot are hidden.
      if( newMode == LevellingMode.Plot)
      {
        foreach( ColumnDefinition3 column in columns.GetItems() ){ if( column.Group != ControlGroup.GetNone() ){ SetChecked( column.Group, column.GetBinding().Scope(), true ); } }
        // Written once without and once with the plot flag, around the visibility and title
        // change.
        ParameterUtils.WriteFlags( this, columns, null );
        visible=Visibility.Collapsed;
        ((Window)this).Title = LocalizedStrings5.PlotTitle();
        ParameterUtils.WriteFlags( this, columns, true );
      } 
      else
      {
        visible=Visibility.Visible;
        ((Window)this).Title = LocalizedStrings5.ViewTitle();
      } 
      SetVisibility(new ControlBinding(LevellingFieldKeys.CommandGroup, FieldKind.Hotspot), visible);
      SetVisibility(new ControlBinding(LevellingFieldKeys.ColumnGroup, FieldKind.Prefix), visible);
      SetVisibility(new ControlBinding(LevellingFieldKeys.ColumnGroup, FieldKind.Num), visible);
      SetVisibility(new ControlBinding(LevellingFieldKeys.ColumnGroup, FieldKind.Code), visible);
      SetVisibility(new ControlBinding(LevellingFieldKeys.ColumnGroup, FieldKind.LevellingBack), visible);
      SetVisibility(new ControlBinding(LevellingFieldKeys.ColumnGroup, FieldKind.LevellingFwd), visible);
      SetVisibility(new ControlBinding(LevellingFieldKeys.ColumnGroup, FieldKind.LevellingSide), visible);
      SetVisibility(new ControlBinding(LevellingFieldKeys.ColumnGroup, FieldKind.Dist), visible);
      SetVisibility(new ControlBinding(LevellingFieldKeys.ColumnGroup, FieldKind.Note), visible);
    }

    internal override void OnDataChanged(BuildNode args)
    {
      // Ticks the station box when a measurement is loaded (Load, as SetMeasurement raises it) and
      // carries the station attribute; it is never cleared here.
      if (args.GetKey() == EventKind.Load && measurement.HasAttribute(DataObjectAttributes.Station)) { SetChecked( LevellingFieldKeys.Control1Field, true ); }
    }

    public override bool CaptureSelection(BuildNode args)
    {
      lastBinding=GetFocusedBinding();
      return true;
    }

    internal override void OnCommand( BuildNode args )
    {
      // Load only refills the fields and skips all checks below.
      if( args.GetKey() == EventKind.Load ){ SetMeasureRecord( LevellingFieldKeys.MeasureGroup, GetMeasurement() ); return; }
      // Each message is cleared before it is re-checked so a fixed problem stops showing.
      if( args.GetKey() == EventKind.ValueChanged )
      {
        ClearError( LevellingFieldKeys.DateObservedField );
        if( GetFirstSource() != null && !GetFirstSource().HasDefinition( ItemKind.DateObserved ) )
        {
          SetError( LevellingFieldKeys.DateObservedField, Strings.FieldNotInSource() );
        }
        ClearError( LevellingFieldKeys.NoteField );
        if( GetFirstSource() != null && !GetFirstSource().HasDefinition( ItemKind.Note ) )
        {
          SetError( LevellingFieldKeys.NoteField, Strings.FieldNotInSource() );
        }
        ClearError( LevellingFieldKeys.OkButtonField );
        if( GetFirstSource()==null )
        {
          SetError( LevellingFieldKeys.OkButtonField, Strings.NoDataSource() );
        }
      }
      else if( args.GetKey() == EventKind.LayoutChanged )
      {
        ParameterUtils.WriteFlags( this, columns, null );
        // Layout changes are copied into user settings at once; they reach disk only in OnFinish.
        AppHost.GetUserSettings().GetLevellingSettings().ColumnFlags=ParameterUtils.GetDisplayFlags( columns );
      }
    }
    internal override bool ValidateInput( BuildNode args )
    {
      // Reads leniently first so partly typed values still land in the measurement, then validates
      // strictly.
      ReadMeasurement( GetMeasurement(), LevellingFieldKeys.MeasureGroup, ComponentBase.ValidationOption.None, ValueFormatter.ParseOptions.Lenient, null );
      if( !ValidateMeasurement( LevellingFieldKeys.MeasureGroup, GetMeasurement(), args, ValueFormatter.ParseOptions.None ) ) { return false; }
      // The combined point type is dropped each time, so only the station box decides whether the
      // station attribute is added.
      GetMeasurement().RemoveAttribute(DataObjectAttributes.Combined_PointType);
      if ( IsChecked( LevellingFieldKeys.Control1Field ) )
      {
        GetMeasurement().AddAttribute( DataObjectAttributes.Station );
      }
      return true;
    }
    /// <summary>
    /// Saving inserts only in view mode; plot mode asks for a restart instead.
    /// </summary>
    internal override ResultCode SaveMeasurement( BuildNode args )
    {
      if( GetMode() == LevellingMode.View )
      {
        if (GetFirstSource() != null)
        {
          StorageIndex si = GetFirstSource().InsertObject( GetMeasurement(), null, GetStorageIndex(), GDataSource.SourceKind.Levelling );
          if (si.IsValid())
          {
            // After a good insert the cursor moves past the new record and the point id is
            // increased, so the next entry gets the following number, e.g. 18 becomes 19.
            si=si.Next(); SearchDocument.SetStorageIndex2(si);
            GetMeasurement().SetPointId( GetMeasurement().GetPointId().GetNext() );
            SetPrefixAndNum( LevellingFieldKeys.MeasureGroup, GetMeasurement().GetPointId() );
          }
        }
        return ResultCode.Continue;
      }
      return ResultCode.Restart;
    }
    internal override void OnFinish( BuildNode args )
    {
      // Writes the column flags changed during the session.
      SettingsManager.GetChangeTracker().NotifyChanged( AppHost.GetUserSettings().GetLevellingSettings(), null );
    }

    internal sealed class LevellingFieldKeys : KeyHolderBase
    {
      internal static ControlGroup CommandGroup = new ControlGroup(6);
      internal static ControlGroup MeasureGroup = new ControlGroup(0);
      internal static ControlGroup OptionGroup = new ControlGroup(1);
      internal static ControlGroup StationGroup = new ControlGroup(2);
      internal static ControlGroup ColumnGroup = new ControlGroup(10);
      internal static ControlGroup ExtraGroup1 = new ControlGroup(11);
      internal static ControlGroup ExtraGroup2 = new ControlGroup(12);
      internal static readonly ControlBinding PrefixField = new ControlBinding( MeasureGroup, FieldKind.Prefix );
      internal static readonly ControlBinding NumField = new ControlBinding( MeasureGroup, FieldKind.Num );
      internal static readonly ControlBinding CodeField = new ControlBinding( MeasureGroup, FieldKind.Code );
      internal static readonly ControlBinding NoteField = new ControlBinding( MeasureGroup, FieldKind.Note );
      internal static readonly ControlBinding DateObservedField = new ControlBinding( MeasureGroup, FieldKind.DateObserved );
      internal static readonly ControlBinding LevellingBackField = new ControlBinding( MeasureGroup, FieldKind.LevellingBack );
      internal static readonly ControlBinding LevellingFwdField = new ControlBinding( MeasureGroup, FieldKind.LevellingFwd );
      internal static readonly ControlBinding LevellingSideField = new ControlBinding( MeasureGroup, FieldKind.LevellingSide );
      internal static readonly ControlBinding DistField = new ControlBinding( MeasureGroup, FieldKind.Dist );
      internal static readonly ControlBinding OkButtonField = new ControlBinding( ControlGroup.GetNone(), FieldKind.BtnOk );
      internal static readonly ControlBinding Control1Field = new ControlBinding( StationGroup, FieldKind.Control1 );
    }
  }
}
