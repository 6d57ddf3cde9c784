/*
 * Dialog that edits the print options held in user settings and starts printing from them. On Load
 * it fills the printer list from the installed printers and copies the saved name, four margins
 * and thirteen flag bits into the controls. TryApplySettings writes the control values back into
 * that same shared options object and raises a change notification. The Confirm and Apply buttons
 * record the selected-only choice, apply the settings, and only on success print with preview or
 * open the print dialog for the view model. CheckSettings reuses TryApplySettings for validation.
 */
using Zalsatra.Core.BaseTypes;
using Zalsatra.Core.Data.DataSource;
using Zalsatra.Core.UI;
using Zalsatra.Core.UIConfiguration;
using System.Drawing.Printing;

namespace App.Views
{
  public sealed partial class PrintSettingsWindow : SettingsDialogBase
  {
    /// <summary>
    /// One static descriptor per bound control, shared by every instance and returned by
    /// GetFieldBindings. There are twenty-one entries: the printer list, four margins, thirteen
    /// options and three buttons, each paired with its label resource.
    /// </summary>
    private static readonly BindingSet fieldBindings = new BindingSet(new CommandDescriptor[]
    {
      new CommandDescriptor(PrintSettingsWindow.BindingMap.PrinterNameItem, ResourceStrings6.PrinterNameLabel(), ToolTipHelper.BindingMode.Default),
      new CommandDescriptor(PrintSettingsWindow.BindingMap.LeftMarginItem, ResourceStrings6.LeftMarginLabel(), ToolTipHelper.BindingMode.Default),
      new CommandDescriptor(PrintSettingsWindow.BindingMap.RightMarginItem, ResourceStrings6.RightMarginLabel(), ToolTipHelper.BindingMode.Default),
      new CommandDescriptor(PrintSettingsWindow.BindingMap.TopMarginItem, ResourceStrings6.TopMarginLabel(), ToolTipHelper.BindingMode.Default),
      new CommandDescriptor(PrintSettingsWindow.BindingMap.BottomMarginItem, ResourceStrings6.BottomMarginLabel(), ToolTipHelper.BindingMode.Default),
      new CommandDescriptor(PrintSettingsWindow.BindingMap.Option1, ResourceStrings6.Option1Label(), ToolTipHelper.BindingMode.Default),
      new CommandDescriptor(PrintSettingsWindow.BindingMap.Option2, ResourceStrings6.Option2Label(), ToolTipHelper.BindingMode.Default),
      new CommandDescriptor(PrintSettingsWindow.BindingMap.Option3, ResourceStrings6.Option3Label(), ToolTipHelper.BindingMode.Default),
      new CommandDescriptor(PrintSettingsWindow.BindingMap.Option4, ResourceStrings6.Option4Label(), ToolTipHelper.BindingMode.Default),
      new CommandDescriptor(PrintSettingsWindow.BindingMap.Option5, ResourceStrings6.Option5Label(), ToolTipHelper.BindingMode.Default),
      new CommandDescriptor(PrintSettingsWindow.BindingMap.Option6, ResourceStrings6.Option6Label(), ToolTipHelper.BindingMode.Default),
      new CommandDescriptor(PrintSettingsWindow.BindingMap.Option7, ResourceStrings6.Option7Label(), ToolTipHelper.BindingMode.Default),
      new CommandDescriptor(PrintSettingsWindow.BindingMap.Option8, ResourceStrings6.Option8Label(), ToolTipHelper.BindingMode.Default),
      new CommandDescriptor(PrintSettingsWindow.BindingMap.Option9, ResourceStrings6.Option9Label(), ToolTipHelper.BindingMode.Default),
      new CommandDescriptor(PrintSettingsWindow.BindingMap.Option10, ResourceStrings6.Option10Label(), ToolTipHelper.BindingMode.Default),
      new CommandDescriptor(PrintSettingsWindow.BindingMap.Option11, ResourceStrings6.Option11Label(), ToolTipHelper.BindingMode.Default),
      new CommandDescriptor(PrintSettingsWindow.BindingMap.Option12, ResourceStrings6.Option12Label(), ToolTipHelper.BindingMode.Default),
      new CommandDescriptor(PrintSettingsWindow.BindingMap.Option13, ResourceStrings6.Option13Label(), ToolTipHelper.BindingMode.Default),
      new CommandDescriptor(PrintSettingsWindow.BindingMap.ConfirmButton, ResourceStrings6.ConfirmLabel(), ToolTipHelper.BindingMode.Default),
      new CommandDescriptor(PrintSettingsWindow.BindingMap.ApplyButton, ResourceStrings6.ApplyLabel(), ToolTipHelper.BindingMode.Default),
      new CommandDescriptor(PrintSettingsWindow.BindingMap.CancelButton, ResourceStrings6.CancelLabel(), ToolTipHelper.BindingMode.Default)
    });
    /// <summary>
    /// Fixed strings returned unchanged by GetViewName and GetDescription.
    /// </summary>
    private readonly string viewName = CacheDecoder.LookupString(1405753546);
    private readonly string description = CacheDecoder.LookupString(1405771572);
    /// <summary>
    /// Written only through SetViewModel; after the parameterless constructor alone it stays null,
    /// and GetDataSource then throws.
    /// </summary>
    private global::DataSourceView viewModel;

    public PrintSettingsWindow()
    {
      this.InitializeComponent();
      // The printer group binds the page to a MeasClass source.
      this.RegisterSource(PrintSettingsWindow.BindingMap.PrinterGroup, GDataSource.DataContentsTypes.MeasClass, ExportSourceInfo.BindingMode.Default);
    }

    public PrintSettingsWindow(IDataSourceAccessor accessor)
      : this()
    {
      // The accessor must be a DataSourceView: otherwise the as cast yields null and SetViewModel
      // throws when it calls view.GetDataSource().
      this.SetViewModel(accessor as global::DataSourceView);
    }

    public override string GetViewName()
    {
      return this.viewName;
    }

    public override string GetDescription()
    {
      return this.description;
    }

    public override BindingSet GetFieldBindings()
    {
      return PrintSettingsWindow.fieldBindings;
    }

    public global::DataSourceView GetViewModel()
    {
      return this.viewModel;
    }

    public void SetViewModel(global::DataSourceView view)
    {
      this.viewModel = view;
      // Passes the view's data source to the base dialog as well, keeping the stored view and the
      // dialog's source in step.
      this.SetDataSource(view.GetDataSource());
    }

    public GDataSource GetDataSource()
    {
      return this.viewModel.GetDataSource();
    }

    internal override void HandleAction(BuildNode args)
    {
      if (args.GetKey() == EventKind.Load)
      {
        // The options object is fetched fresh on each Load, so the controls show whatever the user
        // settings currently hold.
        RecDeviceSettings options = AppHost.GetUserSettings().GetPrintOptions();
        // The list is cleared before it is filled, so a repeated Load does not duplicate printer
        // names.
        this.ClearItems(PrintSettingsWindow.BindingMap.PrinterNameItem);
        foreach (string installedPrinter in PrinterSettings.InstalledPrinters)
          this.AddItem(PrintSettingsWindow.BindingMap.PrinterNameItem, installedPrinter);
        // Selection is by the saved printer name string, after the list holds the installed names.
        this.SelectItem(PrintSettingsWindow.BindingMap.PrinterNameItem, options.PrinterName);
        this.SetNumber(PrintSettingsWindow.BindingMap.LeftMarginItem, (GNumericItem) options.LeftMargin, 1);
        this.SetNumber(PrintSettingsWindow.BindingMap.TopMarginItem, (GNumericItem) options.TopMargin, 1);
        this.SetNumber(PrintSettingsWindow.BindingMap.RightMarginItem, (GNumericItem) options.RightMargin, 1);
        this.SetNumber(PrintSettingsWindow.BindingMap.BottomMarginItem, (GNumericItem) options.BottomMargin, 1);
        // Each checkbox shows one bit of the saved flags. For example, flags holding only Option1
        // and Option3 check boxes 1 and 3 and uncheck the other eleven. Each value passed is
        // non-null, so no box is left indeterminate.
        this.SetChecked(PrintSettingsWindow.BindingMap.Option1, new bool?((options.Flags & AttributeCatalog.CurveSpec.Option1) != 0));
        this.SetChecked(PrintSettingsWindow.BindingMap.Option2, new bool?((options.Flags & AttributeCatalog.CurveSpec.Option2) != 0));
        this.SetChecked(PrintSettingsWindow.BindingMap.Option3, new bool?((options.Flags & AttributeCatalog.CurveSpec.Option3) != 0));
        this.SetChecked(PrintSettingsWindow.BindingMap.Option4, new bool?((options.Flags & AttributeCatalog.CurveSpec.Option4) != 0));
        this.SetChecked(PrintSettingsWindow.BindingMap.Option5, new bool?((options.Flags & AttributeCatalog.CurveSpec.Option5) != 0));
        this.SetChecked(PrintSettingsWindow.BindingMap.Option6, new bool?((options.Flags & AttributeCatalog.CurveSpec.Option6) != 0));
        this.SetChecked(PrintSettingsWindow.BindingMap.Option7, new bool?((options.Flags & AttributeCatalog.CurveSpec.Option7) != 0));
        this.SetChecked(PrintSettingsWindow.BindingMap.Option8, new bool?((options.Flags & AttributeCatalog.CurveSpec.Option8) != 0));
        this.SetChecked(PrintSettingsWindow.BindingMap.Option9, new bool?((options.Flags & AttributeCatalog.CurveSpec.Option9) != 0));
        this.SetChecked(PrintSettingsWindow.BindingMap.Option10, new bool?((options.Flags & AttributeCatalog.CurveSpec.Option10) != 0));
        this.SetChecked(PrintSettingsWindow.BindingMap.Option11, new bool?((options.Flags & AttributeCatalog.CurveSpec.Option11) != 0));
        this.SetChecked(PrintSettingsWindow.BindingMap.Option12, new bool?((options.Flags & AttributeCatalog.CurveSpec.Option12) != 0));
        this.SetChecked(PrintSettingsWindow.BindingMap.Option13, new bool?((options.Flags & AttributeCatalog.CurveSpec.Option13) != 0));
      }
      // Load and Click are checked with separate ifs, but one event has a single key, so at most
      // one branch runs.
      if (args.GetKey() == EventKind.Click)
      {
        if (args.GetSource() == PrintSettingsWindow.BindingMap.CancelButton)
        {
          // The control bound as CancelButton opens a font picker on the current font options, and
          // a change notification is raised only when that dialog returns true.
          if (new FontPicker(AppHost.GetUserSettings().GetFontOptions().Font).ShowFontDialog())
            SettingsManager.GetChangeTracker().NotifyChanged(AppHost.GetUserSettings().GetFontOptions(), null);
        }
        if (args.GetSource() == PrintSettingsWindow.BindingMap.ConfirmButton)
        {
          // The layout is built and the selected-only choice is saved to user settings before the
          // settings are applied. That saved choice therefore stays even when TryApplySettings
          // fails and nothing is printed.
          TableLayout layout = new TableLayout(this.GetViewModel(), TableLayout.LayoutMode.Print);
          AppHost.GetUserSettings().GetPrintOptions().SetSelectedOnly(this.IsSelectedOnly());
          layout.SelectedOnly = this.IsSelectedOnly();
          // The argument is converted from EventKind.Validate; TryApplySettings does not read it.
          if (this.TryApplySettings((BuildNode) EventKind.Validate))
            PrintService.PrintWithPreview(this.GetViewModel(), layout);
        }
        if (args.GetSource() == PrintSettingsWindow.BindingMap.ApplyButton)
        {
          // This branch runs the same steps as Confirm, except that it ends by opening the print
          // dialog instead of the preview.
          TableLayout layout = new TableLayout(this.GetViewModel(), TableLayout.LayoutMode.Print);
          AppHost.GetUserSettings().GetPrintOptions().SetSelectedOnly(this.IsSelectedOnly());
          layout.SelectedOnly = this.IsSelectedOnly();
          if (this.TryApplySettings((BuildNode) EventKind.Validate))
            PrintService.ShowPrintDialog(this.GetViewModel(), layout, null);
        }
      }
    }

    internal override bool TryApplySettings(BuildNode args)
    {
      // Fields are written straight into the shared options object. A throw partway leaves the
      // fields already assigned in place and skips the change notification.
      RecDeviceSettings options = AppHost.GetUserSettings().GetPrintOptions();
      try
      {
        options.PrinterName = this.GetSelectedItem(PrintSettingsWindow.BindingMap.PrinterNameItem) as string;
        options.LeftMargin = this.GetNumber(PrintSettingsWindow.BindingMap.LeftMarginItem, ValueFormatter.ParseOptions.All);
        options.RightMargin = this.GetNumber(PrintSettingsWindow.BindingMap.RightMarginItem, ValueFormatter.ParseOptions.All);
        options.TopMargin = this.GetNumber(PrintSettingsWindow.BindingMap.TopMarginItem, ValueFormatter.ParseOptions.All);
        options.BottomMargin = this.GetNumber(PrintSettingsWindow.BindingMap.BottomMarginItem, ValueFormatter.ParseOptions.All);
        // The flags are rebuilt from scratch, so any bit not covered by the thirteen checkboxes is
        // cleared. For example, with boxes 2 and 5 checked the result is Option2 combined with
        // Option5.
        options.Flags = AttributeCatalog.CurveSpec.None;
        if (this.IsChecked(PrintSettingsWindow.BindingMap.Option1))
          options.Flags |= AttributeCatalog.CurveSpec.Option1;
        if (this.IsChecked(PrintSettingsWindow.BindingMap.Option2))
          options.Flags |= AttributeCatalog.CurveSpec.Option2;
        if (this.IsChecked(PrintSettingsWindow.BindingMap.Option3))
          options.Flags |= AttributeCatalog.CurveSpec.Option3;
        if (this.IsChecked(PrintSettingsWindow.BindingMap.Option4))
          options.Flags |= AttributeCatalog.CurveSpec.Option4;
        if (this.IsChecked(PrintSettingsWindow.BindingMap.Option5))
          options.Flags |= AttributeCatalog.CurveSpec.Option5;
        if (this.IsChecked(PrintSettingsWindow.BindingMap.Option6))
          options.Flags |= AttributeCatalog.CurveSpec.Option6;
        if (this.IsChecked(PrintSettingsWindow.BindingMap.Option7))
          options.Flags |= AttributeCatalog.CurveSpec.Option7;
        if (this.IsChecked(PrintSettingsWindow.BindingMap.Option8))
          options.Flags |= AttributeCatalog.CurveSpec.Option8;
        if (this.IsChecked(PrintSettingsWindow.BindingMap.Option9))
          options.Flags |= AttributeCatalog.CurveSpec.Option9;
        if (this.IsChecked(PrintSettingsWindow.BindingMap.Option10))
          options.Flags |= AttributeCatalog.CurveSpec.Option10;
        if (this.IsChecked(PrintSettingsWindow.BindingMap.Option11))
          options.Flags |= AttributeCatalog.CurveSpec.Option11;
        if (this.IsChecked(PrintSettingsWindow.BindingMap.Option12))
          options.Flags |= AttributeCatalog.CurveSpec.Option12;
        if (this.IsChecked(PrintSettingsWindow.BindingMap.Option13))
          options.Flags |= AttributeCatalog.CurveSpec.Option13;
        // Listeners are notified only after every field, including the full flag set, has been
        // written.
        SettingsManager.GetChangeTracker().NotifyChanged(AppHost.GetUserSettings().GetPrintOptions(), null);
      }
      catch
      {
        // Any exception from reading or assigning a value makes the apply report failure instead
        // of propagating.
        return false;
      }
      return true;
    }

    internal override ResultCode CheckSettings(BuildNode args)
    {
      // CheckSettings applies the settings again and maps failure to Invalid and success to
      // Handled; it never returns Continue.
      if (!this.TryApplySettings((BuildNode) EventKind.Validate))
        return ResultCode.Invalid;
      return ResultCode.Handled;
    }

    /// <summary>
    /// Groups are numbered 0, 1, 2, 3 and 5. In this class PrinterGroup is used only by
    /// RegisterSource in the constructor, and the printer list binds to RootGroup. Ids such as
    /// Control1 repeat across groups, so a control is identified by the group and id together.
    /// </summary>
    private sealed class BindingMap : KeyHolderBase
    {
      internal static readonly ControlGroup RootGroup = new ControlGroup(0);
      internal static readonly ControlGroup PrinterGroup = new ControlGroup(1);
      internal static readonly ControlGroup MarginGroup = new ControlGroup(2);
      internal static readonly ControlGroup OptionsGroup = new ControlGroup(3);
      internal static readonly ControlGroup ButtonGroup = new ControlGroup(5);
      internal static readonly ControlBinding PrinterNameItem = new ControlBinding(PrintSettingsWindow.BindingMap.RootGroup, ControlIds.Control1);
      internal static readonly ControlBinding LeftMarginItem = new ControlBinding(PrintSettingsWindow.BindingMap.MarginGroup, ControlIds.Edit1);
      internal static readonly ControlBinding RightMarginItem = new ControlBinding(PrintSettingsWindow.BindingMap.MarginGroup, ControlIds.Edit2);
      internal static readonly ControlBinding TopMarginItem = new ControlBinding(PrintSettingsWindow.BindingMap.MarginGroup, ControlIds.Edit3);
      internal static readonly ControlBinding BottomMarginItem = new ControlBinding(PrintSettingsWindow.BindingMap.MarginGroup, ControlIds.Edit4);
      internal static readonly ControlBinding Option1 = new ControlBinding(PrintSettingsWindow.BindingMap.OptionsGroup, ControlIds.Control1);
      internal static readonly ControlBinding Option2 = new ControlBinding(PrintSettingsWindow.BindingMap.OptionsGroup, ControlIds.Control2);
      internal static readonly ControlBinding Option3 = new ControlBinding(PrintSettingsWindow.BindingMap.OptionsGroup, ControlIds.Control3);
      internal static readonly ControlBinding Option4 = new ControlBinding(PrintSettingsWindow.BindingMap.OptionsGroup, ControlIds.Control4);
      internal static readonly ControlBinding Option5 = new ControlBinding(PrintSettingsWindow.BindingMap.OptionsGroup, ControlIds.Control5);
      internal static readonly ControlBinding Option6 = new ControlBinding(PrintSettingsWindow.BindingMap.OptionsGroup, ControlIds.Control6);
      internal static readonly ControlBinding Option7 = new ControlBinding(PrintSettingsWindow.BindingMap.OptionsGroup, ControlIds.Control7);
      internal static readonly ControlBinding Option8 = new ControlBinding(PrintSettingsWindow.BindingMap.OptionsGroup, ControlIds.Control8);
      internal static readonly ControlBinding Option9 = new ControlBinding(PrintSettingsWindow.BindingMap.OptionsGroup, ControlIds.Control9);
      internal static readonly ControlBinding Option10 = new ControlBinding(PrintSettingsWindow.BindingMap.OptionsGroup, ControlIds.Control10);
      internal static readonly ControlBinding Option11 = new ControlBinding(PrintSettingsWindow.BindingMap.OptionsGroup, ControlIds.Control11);
      internal static readonly ControlBinding Option12 = new ControlBinding(PrintSettingsWindow.BindingMap.OptionsGroup, ControlIds.Control12);
      internal static readonly ControlBinding Option13 = new ControlBinding(PrintSettingsWindow.BindingMap.OptionsGroup, ControlIds.Control13);
      internal static readonly ControlBinding ConfirmButton = new ControlBinding(PrintSettingsWindow.BindingMap.ButtonGroup, ControlIds.Button1);
      internal static readonly ControlBinding ApplyButton = new ControlBinding(PrintSettingsWindow.BindingMap.ButtonGroup, ControlIds.Button2);
      internal static readonly ControlBinding CancelButton = new ControlBinding(PrintSettingsWindow.BindingMap.ButtonGroup, ControlIds.Button3);
    }
  }
}
