using Zalsatra.Core.Data.DataSource;

namespace Views;

public sealed partial class ResourceListPage : ThemedWindowBase
{
  private readonly string resourceKey;
  private readonly string title = StringLookup.Get(-1417884869);
  private ResourceProcessor processor = new ResourceProcessor();

  public ResourceListPage()
  {
    InitializeComponent();
    RegisterDataSource(Bindings.contentsType, GDataSource.DataContentsTypes.ListClass, DataSourceOptions.DataSourceFlags.None);
  }

  private static readonly BindingSet commandBindings = new BindingSet(new BindingItem[]
  {
    new BindingItem(Bindings.ProcessBinding, PropertyIds.ListProcessButton(), BindingOptions.BindingOption.None)
  }).WithRoot(Bindings.contentsType, PropertyIds.ListContents());

  public override string GetTitle()
  {
    return title;
  }

  public override string GetResourceKey()
  {
    return resourceKey;
  }

  public override bool ApplyDefault(int index)
  {
    // Slot 0 holds the tool acquired by key, and ReleaseItem returns the same slot to the
    // registry, so both must keep using index 0. The index argument is not used.
    GetItems().SetAt(0, ToolRegistry.AcquireByKey(StringLookup.Get(-1417730334)));
    return true;
  }

  public override void ReleaseItem()
  {
    ToolRegistry.Release(GetItems()[0]);
  }

  public override BindingSet GetCommandBindings()
  {
    return commandBindings;
  }

  internal override void OnStateChanged(CommandArgs args)
  {
    // The edit text changes only on a value change while slot 0 holds a tool. Active wins over
    // inactive, and if neither is true the text is left as it was.
    if (args.GetKind() == CellKind.ValueChanged && GetItems()[0] != null)
    {
      if (GetItems()[0].IsActive())
      {
        SetText(Bindings.EditBinding, LocalizedText.Text266);
        return;
      }
      if (GetItems()[0].IsInactive())
      {
        SetText(Bindings.EditBinding, LocalizedText.GetText267());
      }
    }
  }

  public override void RefreshStatus()
  {
    // The button is enabled first, so it ends up enabled whenever a data source is registered.
    // With no source it is disabled with the no-source reason.
    ClearDisabled(Bindings.ProcessBinding);
    if (GetSource(Bindings.contentsType) == null)
    {
      Disable(Bindings.ProcessBinding, ColumnSetFactory.NoSourceReason());
    }
  }

  internal override CommandResult ProcessResult(CommandArgs args)
  {
    processor.Process(GetItems()[0]);
    return CommandResult.Done;
  }

  internal sealed class Bindings : ColumnKeyBase
  {
    internal static readonly DataKey contentsType = new DataKey(0);
    internal static readonly PropertyBinding EditBinding = new PropertyBinding(contentsType, ControlNames.Edit);
    internal static PropertyBinding ProcessBinding = new PropertyBinding(DataKey.Empty(), ControlNames.BtnProcess);
  }
}
