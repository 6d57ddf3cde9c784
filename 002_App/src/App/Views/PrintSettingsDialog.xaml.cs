/*
 * Edits print settings for a coordinate data source and starts preview or printing. On a
 * properties-changed message, HandleMessage fills the printer list from the installed printers and
 * copies the user's stored print options into four numeric fields and five check boxes. SaveValues
 * does the reverse, writing every control back into the same options object and announcing the
 * change through the settings change tracker. Preview, print and closing all call SaveValues
 * first, so a value that fails to parse blocks the action. The font button opens a font picker and
 * announces a font option change once the picker reports success.
 */
using System.Drawing.Printing;
using System;
using System.Windows.Controls;
using System.Windows;
namespace App.Views;

/// <summary>
/// Interaction logic for PrintSettingsDialog.xaml
/// </summary>
public sealed partial class PrinterSettingsPage : DataSourcePageBase
{
  /// <summary>
  /// Data source to print, set through the accessor constructor or SetSource and read by the
  /// preview and print buttons.
  /// </summary>
  private global::DataSourceView source;

  public PrinterSettingsPage()
  {
    InitializeComponent();
    // Binds the source control group to data sources holding coordinates.
    InitDataSource(ControlBindings.SourceGroup, Zalsatra.Core.Data.DataSource.GDataSource.DataContentsTypes.Coords, ExportSourceInfo.BindingMode.Default);
  }

  public PrinterSettingsPage(IDataSourceAccessor l)
    : this()
  {
    // The accessor is cast to DataSourceView and SetSource then calls into it, so the accessor
    // passed here has to be a DataSourceView.
    SetSource(l as global::DataSourceView);
  }

  private readonly String title = CacheDecoder.LookupString(1405753527);
  private readonly String caption = CacheDecoder.LookupString(1405771572);

  [System.Runtime.CompilerServices.SpecialName]
  public override String GetTitle()
  {
    return title;
  }
  
  [System.Runtime.CompilerServices.SpecialName]
  public override String GetCaption()
  {
    return caption;
  }

  /// <summary>
  /// Selects the first printer entry whatever the command number is and reports the command as
  /// handled.
  /// </summary>
  public override Boolean TryHandleCommand(Int32 l)
  {
    SelectItem(ControlBindings.PrinterNameItem, 0);
    return true;
  }
  
  /// <summary>
  /// Pairs each control key with its tooltip hint; the set is static, shared by every instance and
  /// returned from GetBindings.
  /// </summary>
  private static readonly BindingSet bindings = new BindingSet(new CommandDescriptor[]
  {
    new CommandDescriptor(ControlBindings.PrinterNameItem, ResourceStrings6.PrinterHint(), ToolTipHelper.BindingMode.Default),
    new CommandDescriptor(ControlBindings.NumericItem1, ResourceStrings6.NumericItem1Hint(), ToolTipHelper.BindingMode.Default),
    new CommandDescriptor(ControlBindings.NumericItem2, ResourceStrings6.NumericItem2Hint(), ToolTipHelper.BindingMode.Default),
    new CommandDescriptor(ControlBindings.NumericItem3, ResourceStrings6.NumericItem3Hint(), ToolTipHelper.BindingMode.Default),
    new CommandDescriptor(ControlBindings.NumericItem4, ResourceStrings6.NumericItem4Hint(), ToolTipHelper.BindingMode.Default),
    new CommandDescriptor(ControlBindings.FlagItem1, ResourceStrings6.HeaderHint(), ToolTipHelper.BindingMode.Default),
    new CommandDescriptor(ControlBindings.FlagItem2, ResourceStrings6.FooterPagesHint(), ToolTipHelper.BindingMode.Default),
    new CommandDescriptor(ControlBindings.FlagItem3, ResourceStrings6.GroupSummaryHint(), ToolTipHelper.BindingMode.Default),
    new CommandDescriptor(ControlBindings.FlagItem4, ResourceStrings6.PrintBorderHint(), ToolTipHelper.BindingMode.Default),
    new CommandDescriptor(ControlBindings.FlagItem5, ResourceStrings6.ColorFillHint(), ToolTipHelper.BindingMode.Default),
    new CommandDescriptor(ControlBindings.ButtonItem1, ResourceStrings6.PreviewHint(), ToolTipHelper.BindingMode.Default),
    new CommandDescriptor(ControlBindings.ButtonItem2, ResourceStrings6.PrintHint(), ToolTipHelper.BindingMode.Default),
    new CommandDescriptor(ControlBindings.ButtonItem3, ResourceStrings6.FontHint(), ToolTipHelper.BindingMode.Default)
  });

  [System.Runtime.CompilerServices.SpecialName]
  public override BindingSet GetBindings()
  {
    return bindings;
  }

  public global::DataSourceView GetSource()
  {
    return source;
  }

  public void SetSource(global::DataSourceView l)
  {
    source = l;
    SetDataSource(l.GetDataSource());
  }

  /// <summary>
  /// Expects a source to have been set through SetSource or the accessor constructor.
  /// </summary>
  public Zalsatra.Core.Data.DataSource.GDataSource GetSourceCoords()
  {
    return source.GetDataSource();
  }

  internal override void HandleMessage(BuildNode l)
  {
    // Rebuilds the printer list before selecting the stored printer name, so that name is looked
    // up among the printers installed at that moment.
    if (l.GetKey() == EventKind.SPropertiesChanged)
    {
      RecDeviceSettings options = AppHost.GetUserSettings().GetPrintOptions();

      ClearItems(ControlBindings.PrinterNameItem);

      foreach (String printer in System.Drawing.Printing.PrinterSettings.InstalledPrinters)
      {
        AddItem(ControlBindings.PrinterNameItem, printer);
      }

      SelectItem(ControlBindings.PrinterNameItem, options.PrinterName);

      // NumericItem2 shows Value3 and NumericItem3 shows Value2; SaveValues uses the same crossed
      // mapping, so both places have to change together.
      SetNumber(ControlBindings.NumericItem1, (Zalsatra.Core.BaseTypes.GNumericItem)options.Value1, 1);
      SetNumber(ControlBindings.NumericItem3, (Zalsatra.Core.BaseTypes.GNumericItem)options.Value2, 1);
      SetNumber(ControlBindings.NumericItem2, (Zalsatra.Core.BaseTypes.GNumericItem)options.Value3, 1);
      SetNumber(ControlBindings.NumericItem4, (Zalsatra.Core.BaseTypes.GNumericItem)options.Value4, 1);

      // Each box shows whether its bit is set in Flags; for example, Flags holding only Header and
      // ColorFill checks FlagItem1 and FlagItem5 and clears the other three.
      SetChecked(ControlBindings.FlagItem1, (options.Flags & AttributeCatalog.CurveSpec.Header) != 0);
      SetChecked(ControlBindings.FlagItem2, (options.Flags & AttributeCatalog.CurveSpec.FooterPages) != 0);
      SetChecked(ControlBindings.FlagItem3, (options.Flags & AttributeCatalog.CurveSpec.GroupSummary) != 0);

      SetChecked(ControlBindings.FlagItem4, (options.Flags & AttributeCatalog.CurveSpec.PrintBorder) != 0);
      SetChecked(ControlBindings.FlagItem5, (options.Flags & AttributeCatalog.CurveSpec.ColorFill) != 0);

    }

    if (l.GetKey() == EventKind.MouseOnSButton)
    {
      if (l.GetSource() == ControlBindings.ButtonItem3)
      {
        // The picker starts from the current font, and the change is announced only when
        // ShowFontDialog returns true.
        FontPicker fontPicker = new FontPicker(AppHost.GetUserSettings().GetFontOptions().Font);

        if (fontPicker.ShowFontDialog())
        {
          SettingsManager.GetChangeTracker().NotifyChanged(AppHost.GetUserSettings().GetFontOptions(), null);
        }
      }

      if (l.GetSource() == ControlBindings.ButtonItem1)
      {
        // Preview sequence: the first save stores the values, the layout reads SelectedOnly from
        // the just-saved options, and the preview opens only when the second save returns true.
        SaveValues(l);
        TableLayout previewLayout = new TableLayout(GetSource(), TableLayout.LayoutMode.Exe);

        previewLayout.SelectedOnly = AppHost.GetUserSettings().GetPrintOptions().GetSelectedOnly();

        if (SaveValues((BuildNode)EventKind.MouseClick))
        {
          PrintService.PrintWithPreview(GetSource(), previewLayout);
        }
      }
      
      if (l.GetSource() == ControlBindings.ButtonItem2)
      {
        // Print follows the same sequence as preview, but opens the print dialog instead.
        SaveValues(l);
        TableLayout printLayout = new TableLayout(GetSource(), TableLayout.LayoutMode.Exe);

        printLayout.SelectedOnly = AppHost.GetUserSettings().GetPrintOptions().GetSelectedOnly();

        if (SaveValues((BuildNode)EventKind.MouseClick))
        {
          PrintService.ShowPrintDialog(GetSource(), printLayout, null);
        }
      }
    }
  }

  /// <summary>
  /// Returns false when any read from a control throws, for example on a number that cannot be
  /// parsed; fields assigned before the failure keep their new values and no change notification is
  /// sent.
  /// </summary>
  internal override bool SaveValues(BuildNode l)
  {
    RecDeviceSettings ls = AppHost.GetUserSettings().GetPrintOptions();

    try
    {
      ls.PrinterName = GetSelectedItem(ControlBindings.PrinterNameItem) as String;

      ls.Value1 = GetNumber(ControlBindings.NumericItem1, ValueFormatter.ParseOptions.All);
      ls.Value3 = GetNumber(ControlBindings.NumericItem2, ValueFormatter.ParseOptions.All);
      ls.Value2 = GetNumber(ControlBindings.NumericItem3, ValueFormatter.ParseOptions.All);
      ls.Value4 = GetNumber(ControlBindings.NumericItem4, ValueFormatter.ParseOptions.All);

      // Flags is rebuilt from zero, so unchecked boxes clear their bits; with only FlagItem2 and
      // FlagItem4 checked the result is FooterPages | PrintBorder.
      ls.Flags = 0;

      if (IsChecked(ControlBindings.FlagItem1))
      {
        ls.Flags |= AttributeCatalog.CurveSpec.Header;
      }
      
      if (IsChecked(ControlBindings.FlagItem2))
      {
        ls.Flags |= AttributeCatalog.CurveSpec.FooterPages;
      }
      
      if (IsChecked(ControlBindings.FlagItem3))
      {
        ls.Flags |= AttributeCatalog.CurveSpec.GroupSummary;
      }

      if (IsChecked(ControlBindings.FlagItem4))
      {
        ls.Flags |= AttributeCatalog.CurveSpec.PrintBorder;
      }
      
      if (IsChecked(ControlBindings.FlagItem5))
      {
        ls.Flags |= AttributeCatalog.CurveSpec.ColorFill;
      }

      // SelectedOnly comes from IsSelectedOnly rather than from one of this page's control keys.
      ls.SetSelectedOnly(IsSelectedOnly());

      // Reached only after every value has been written, so listeners get the complete set of
      // options.
      SettingsManager.GetChangeTracker().NotifyChanged(AppHost.GetUserSettings().GetPrintOptions(), null);
    }
    catch
    {
      return false;
    }

    return true;
  }

  /// <summary>
  /// A failed save returns NeedMore instead of NeedClose.
  /// </summary>
  internal override ResultCode ValidateState(BuildNode l)
  {
    if (!SaveValues((BuildNode)EventKind.MouseClick))
    {
      return ResultCode.NeedMore;
    }

    return ResultCode.NeedClose;
  }

  /// <summary>
  /// Printer list is in group 0, the source selector in group 1, numeric edits in group 2, check
  /// boxes in group 3 and buttons in group 5. As HandleMessage uses them, ButtonItem1 is preview,
  /// ButtonItem2 is print and ButtonItem3 is font.
  /// </summary>
  private sealed class ControlBindings : KeyHolderBase
  {
    internal static readonly ControlGroup PrinterGroup = new ControlGroup(0);

    internal static readonly ControlGroup SourceGroup = new ControlGroup(1);

    internal static readonly ControlGroup EditGroup = new ControlGroup(2);

    internal static readonly ControlGroup CheckGroup = new ControlGroup(3);

    internal static readonly ControlGroup ButtonGroup = new ControlGroup(5);

    internal static readonly ControlBinding PrinterNameItem = new ControlBinding(PrinterGroup, ControlSlot.Control1);

    internal static readonly ControlBinding NumericItem1 = new ControlBinding(EditGroup, ControlSlot.Edit1);

    internal static readonly ControlBinding NumericItem2 = new ControlBinding(EditGroup, ControlSlot.Edit2);

    internal static readonly ControlBinding NumericItem3 = new ControlBinding(EditGroup, ControlSlot.Edit3);

    internal static readonly ControlBinding NumericItem4 = new ControlBinding(EditGroup, ControlSlot.Edit4);

    internal static readonly ControlBinding FlagItem1 = new ControlBinding(CheckGroup, ControlSlot.Control1);

    internal static readonly ControlBinding FlagItem2 = new ControlBinding(CheckGroup, ControlSlot.Control2);

    internal static readonly ControlBinding FlagItem3 = new ControlBinding(CheckGroup, ControlSlot.Control3);

    internal static readonly ControlBinding FlagItem4 = new ControlBinding(CheckGroup, ControlSlot.Control4);

    internal static readonly ControlBinding FlagItem5 = new ControlBinding(CheckGroup, ControlSlot.Control5);

    internal static readonly ControlBinding ButtonItem1 = new ControlBinding(ButtonGroup, ControlSlot.Button1);

    internal static readonly ControlBinding ButtonItem2 = new ControlBinding(ButtonGroup, ControlSlot.Button2);

    internal static readonly ControlBinding ButtonItem3 = new ControlBinding(ButtonGroup, ControlSlot.Button3);
  }
}
