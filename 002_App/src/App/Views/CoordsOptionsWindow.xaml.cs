using Zalsatra.Core.Data.DataSource;

namespace App.Views
{
    public sealed partial class CoordsOptionsWindow : PageBase
    {
    private readonly string startStatus="addition.setup"; 
    private readonly string ribbonGroupName= CacheDecoder.LookupString(1405750695);
    private static readonly BindingSet lstCommands = new BindingSet( new CommandDescriptor[] {
    new CommandDescriptor( CoordsOptionKeys.Control1Field, ResourceStrings6.CoordsOption1Label(), ToolTipHelper.BindingMode.None ),
    new CommandDescriptor( CoordsOptionKeys.Control2Field, ResourceStrings6.CoordsOption2Label(), ToolTipHelper.BindingMode.None ),
    new CommandDescriptor( CoordsOptionKeys.ProcessButtonField, ResourceStrings6.ProcessLabel(), ToolTipHelper.BindingMode.None )
    } ).AddGroup( CoordsOptionKeys.CoordsType, ResourceStrings6.CoordsTitle() );
    GapReportTask db=new GapReportTask();
    public CoordsOptionsWindow()
    {
      InitializeComponent();
      // Both options start ticked, so the report can run without any choice by the user.
      SetCheckedNoNotify(CoordsOptionKeys.Control1Field, true);
      SetCheckedNoNotify(CoordsOptionKeys.Control2Field, true);
      BindSource( CoordsOptionKeys.CoordsType, GDataSource.DataContentsTypes.Coords, ExportSourceInfo.BindingMode.Default );
    }

    public override string GetCaption() { return ribbonGroupName;}
    public override string xamlFileNamForCopyInUse() { return startStatus; }
    /// <summary>
    /// Any command resets slot 0 to the default coordinates source.
    /// </summary>
    public override bool HandleMenuCommand(int command)
    {
      GetDataSources().SetSource( 0, AppHelpers.FindDefaultSource(GDataSource.DataContentsTypes.Coords) ) ;
      return true;
    }
    public override BindingSet GetCommandBindings(){ return lstCommands; }

    internal override void OnCommand( BuildNode args )
    {
      if (args.GetKey() == EventKind.ValueChanged)
      {
        UpdateValidation();
      }
      if (args.GetKey() == EventKind.LayoutChanged)
      {
        UpdateValidation();
      }
    }

    /// <summary>
    /// A missing source message is overwritten when no option is ticked as well, so only one
    /// message shows at a time.
    /// </summary>
    public void UpdateValidation()
    {
      EnableControl(CoordsOptionKeys.ProcessButtonField);
      if( GetGroupSource(CoordsOptionKeys.CoordsType) == null )
      { DisableControl(CoordsOptionKeys.ProcessButtonField, Strings.NoDataSource() );}
      if( !(IsChecked(CoordsOptionKeys.Control1Field) || IsChecked(CoordsOptionKeys.Control2Field)) )
      {
        DisableControl(CoordsOptionKeys.ProcessButtonField, Strings.NoOptionSelected() );
      }
    }

    /// <summary>
    /// Saves both options to user settings before the report mode is built from them.
    /// </summary>
    internal override bool ValidateInput( BuildNode args )
    {
      db.SetPrimarySource( GetDataSources()[0] ) ;
      db.SetMode( GapReportTask.ReportMode.None );
      AppHost.GetUserSettings().GetCoordsSettings().UseControl1= IsChecked( CoordsOptionKeys.Control1Field );
      AppHost.GetUserSettings().GetCoordsSettings().UseControl2= IsChecked( CoordsOptionKeys.Control2Field );
      SettingsManager.GetChangeTracker().NotifyChanged( AppHost.GetUserSettings().GetCoordsSettings(), null );
      // Mode is reset after saving so the flags below are ORed onto an empty mode, e.g. both
      // ticked gives Control1 | Control2.
      db.SetMode( GapReportTask.ReportMode.None );
      if( AppHost.GetUserSettings().GetCoordsSettings().UseControl1 ) { db.SetMode( db.GetMode() | GapReportTask.ReportMode.Control1 ); }
      if( AppHost.GetUserSettings().GetCoordsSettings().UseControl2 ) { db.SetMode( db.GetMode() | GapReportTask.ReportMode.Control2 ); }
      return true;
    }
    /// <summary>
    /// The report is built and run first; SaveCoords then shows its result.
    /// </summary>
    internal override ResultCode SaveCoordinates( BuildNode args )
    {
      db.CreateDefault(); db.Execute();
      SaveCoords( args );
      return ResultCode.Continue;
    }
    internal override void SaveCoords( BuildNode args )
    {
      ReportManager.ShowReportManagerForItem( db );
    }

    internal sealed class CoordsOptionKeys : KeyHolderBase
    {
      internal static readonly ControlGroup CoordsType = new ControlGroup(0);
      internal static readonly ControlGroup OptionGroup = new ControlGroup(1);
      internal static readonly ControlGroup ButtonGroup = new ControlGroup(10);
      internal static readonly ControlBinding Control1Field = new ControlBinding( OptionGroup, FieldKind.Control1 );
      internal static readonly ControlBinding Control2Field = new ControlBinding( OptionGroup, FieldKind.Control2 );
      internal static readonly ControlBinding ProcessButtonField = new ControlBinding( ButtonGroup, FieldKind.BtnProcess );
    }
  }
}
