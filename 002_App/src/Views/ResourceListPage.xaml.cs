using Zalsatra.Core.Data.DataSource;

namespace Views;

public sealed partial class ResourceListPage : PageBase
{
  private readonly string resourceKey;
  private readonly string title = StringLookup.Get(-1417884869);
  private App.Views.DataSourceCopier processor = new App.Views.DataSourceCopier();

  public ResourceListPage()
  {
    InitializeComponent();
    RegisterDataSource(Bindings.contentsType, GDataSource.DataContentsTypes.ListClass, ExportSourceInfo.BindingMode.None);
  }

  private static readonly BindingSet commandBindings = new BindingSet(new CommandDescriptor[]
  {
    new CommandDescriptor(Bindings.ProcessBinding, ResourceStrings6.DataEntryProcess(), ToolTipHelper.BindingMode.None)
  }).WithSource(Bindings.contentsType, ResourceStrings6.DataEntrySource());

  public override string GetTitle()
  {
    return title;
  }

  public override string GetResourceKey()
  {
    return resourceKey;
  }

  public override bool AddDefaultItem(int index)
  {
    // Slot 0 holds the source created by key, and ResetSelection removes the same slot's source, so both must keep using index 0. The index argument is not used.
    GetDataSources().SetAt(0, AppHelpers.CreateSourceFromKey(StringLookup.Get(-1417730334)));
    return true;
  }

  public override void ResetSelection()
  {
    AppHelpers.RemoveSource(GetDataSources()[0]);
  }

  public override BindingSet GetCommandBindings()
  {
    return commandBindings;
  }

  internal override void OnStateChanged(CommandArgs args)
  {
    // The edit text changes only on a source change while slot 0 holds a source. Coordinates-only
    // wins over measurements, and if neither is true the text is left as it was.
    if (args.GetKey() == EventKind.SourceChanged && GetDataSources()[0] != null)
    {
      if (GetDataSources()[0].IsCoordinatesOnly())
      {
        SetText(Bindings.EditBinding, LocalizedText.Text266);
        return;
      }
      if (GetDataSources()[0].IsMeasContents())
      {
        SetText(Bindings.EditBinding, LocalizedText.GetText267());
      }
    }
  }

  public override void RefreshStatus()
  {
    // The button is enabled first, so it ends up enabled whenever a data source is registered.
    // With no source it is disabled with the no-source reason.
    EnableControl(Bindings.ProcessBinding);
    if (GetGroupSource(Bindings.contentsType) == null)
    {
      DisableControl(Bindings.ProcessBinding, Strings.NoSourceSelected());
    }
  }

  internal override CommandResult ProcessSelection(CommandArgs args)
  {
    processor.Copy(GetDataSources()[0]);
    return CommandResult.Done;
  }

  internal sealed class Bindings : ColumnKeyBase
  {
    internal static readonly ControlGroup contentsType = new ControlGroup(0);
    internal static readonly PropertyBinding EditBinding = new PropertyBinding(contentsType, ControlNames.Edit);
    internal static PropertyBinding ProcessBinding = new PropertyBinding(ControlGroup.GetNone(), ControlNames.BtnProcess);
  }
}
