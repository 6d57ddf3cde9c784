/*
 * A print settings page tied to a report data source. On load it fills the printer list, the
 * margins and the auto-fit box from the user's report settings. On save it writes them back and
 * notifies the change tracker. Preview and Print build a print-mode table layout from the current
 * report source, save the settings first, and go on only if saving succeeds. The Export button
 * opens a font picker for the display settings' report font. Leaving the page also saves, and
 * navigation is cancelled when saving fails.
 */
using Zalsatra.Core.BaseTypes;
using Zalsatra.Core.Data.DataSource;
using Zalsatra.Core.Settings;

namespace App.Views
{
    public sealed partial class PrintSettingsPage : SettingsDialogBase
    {
        /// <summary>
        /// The report view. SetReportSource and GetReportData both call GetDataSource on it, so
        /// they need a non-null value.
        /// </summary>
        private global::DataSourceView _Item;
        private readonly string windowKey = CacheDecoder.LookupString(1405755300);
        private readonly string helpKey = CacheDecoder.LookupString(1405771572);

        public PrintSettingsPage()
        {
            InitializeComponent();
            // Registers group 1 as the data-source slot for Report content before any source is
            // assigned.
            InitDataSource(FieldKeys.ReportKey, GDataSource.DataContentsTypes.Report, ExportSourceInfo.BindingMode.None);
        }

        /// <summary>
        /// Chains to the parameterless constructor so the controls and the data-source slot exist
        /// before the source is set. An accessor that is not a DataSourceView becomes null through
        /// the as cast.
        /// </summary>
        public PrintSettingsPage(IDataSourceAccessor _item) : this()
        {
            SetReportSource(_item as global::DataSourceView);
        }

        /// <summary>
        /// Labels for every field and button, handed to the base class through GetFieldBindings.
        /// </summary>
        private static readonly BindingSet Buttons = new BindingSet(new CommandDescriptor[]
        {
            new CommandDescriptor(FieldKeys.PrinterNameField, ResourceStrings6.PrinterLabel(), ToolTipHelper.BindingMode.None),
            new CommandDescriptor(FieldKeys.TopMarginField, ResourceStrings6.TopMarginLabel(), ToolTipHelper.BindingMode.None),
            new CommandDescriptor(FieldKeys.BottomMarginField, ResourceStrings6.BottomMarginLabel(), ToolTipHelper.BindingMode.None),
            new CommandDescriptor(FieldKeys.LeftMarginField, ResourceStrings6.LeftMarginLabel(), ToolTipHelper.BindingMode.None),
            new CommandDescriptor(FieldKeys.RightMarginField, ResourceStrings6.RightMarginLabel(), ToolTipHelper.BindingMode.None),
            new CommandDescriptor(FieldKeys.AutoFitField, ResourceStrings6.AutoFitLabel(), ToolTipHelper.BindingMode.None),
            new CommandDescriptor(FieldKeys.PreviewButton, ResourceStrings6.PreviewLabel(), ToolTipHelper.BindingMode.None),
            new CommandDescriptor(FieldKeys.PrintButton, ResourceStrings6.PrintLabel(), ToolTipHelper.BindingMode.None),
            new CommandDescriptor(FieldKeys.ExportButton, ResourceStrings6.ExportLabel(), ToolTipHelper.BindingMode.None),
        });

        public override string GetWindowKey()
        {
            return windowKey;
        }

        public override string GetHelpKey()
        {
            return helpKey;
        }

        public override BindingSet GetFieldBindings()
        {
            return Buttons;
        }

        public global::DataSourceView GetReportSource()
        {
            return _Item;
        }

        public void SetReportSource(global::DataSourceView _item)
        {
            _Item = _item;
            // Also gives the view's data source to the base page, so that the registered report
            // group uses it.
            SetDataSource(_item.GetDataSource());
        }

        public GDataSource GetReportData()
        {
            return _Item.GetDataSource();
        }

        internal override void HandleLoad(BuildNode x)
        {
            // The printer list is cleared before it is filled from the installed printers, so
            // repeated Load events do not duplicate entries. The saved printer name is selected
            // only after the list is built.
            if (x.GetKey() == EventKind.Load)
            {
                ReportSettings reportSettings_ = AppHost.GetUserSettings().GetReportSettings();
                ClearItems(FieldKeys.PrinterNameField);
                foreach (string clsName in System.Drawing.Printing.PrinterSettings.InstalledPrinters)
                    AddItem(FieldKeys.PrinterNameField, clsName);
                SelectItem(FieldKeys.PrinterNameField, reportSettings_.PrinterName);
                SetNumber(FieldKeys.TopMarginField, (GNumericItem)reportSettings_.TopMargin, 1);
                SetNumber(FieldKeys.LeftMarginField, (GNumericItem)reportSettings_.LeftMargin, 1);
                SetNumber(FieldKeys.BottomMarginField, (GNumericItem)reportSettings_.BottomMargin, 1);
                SetNumber(FieldKeys.RightMarginField, (GNumericItem)reportSettings_.RightMargin, 1);
                SetChecked(FieldKeys.AutoFitField, reportSettings_.AutoFit);
            }
            if (x.GetKey() == EventKind.Click)
            {
                if (x.GetSource() == FieldKeys.ExportButton)
                {
                    // Marks the report font as changed before the picker opens. The change tracker
                    // is notified only if the font dialog is confirmed.
                    AppHost.GetUserSettings().GetDisplaySettings().ReportFont.MarkChanged(true);
                    FontPicker KZExportRoot = new FontPicker(AppHost.GetUserSettings().GetDisplaySettings().ReportFont);
                    if (KZExportRoot.ShowFontDialog())
                        SettingsManager.GetChangeTracker().NotifyChanged(AppHost.GetUserSettings().GetDisplaySettings(), null);
                }

                if (x.GetSource() == FieldKeys.PreviewButton)
                {
                    // Preview and Print set up the same print-mode layout over the current report
                    // source, with SelectedOnly taken from IsSelectedOnly.
                    TableLayout args = new TableLayout(GetReportSource(), TableLayout.LayoutMode.Print);
                    args.SelectedOnly = IsSelectedOnly();

                    // Saving first means printing uses the values on screen. If any field fails to
                    // save, nothing is previewed.
                    if (TrySaveSettings((BuildNode)EventKind.Save))
                    {
                        PrintService.PrintWithPreview(GetReportSource(), args);
                    }
                }

                if (x.GetSource() == FieldKeys.PrintButton)
                {
                    TableLayout args = new TableLayout(GetReportSource(), TableLayout.LayoutMode.Print);
                    args.SelectedOnly = IsSelectedOnly();

                    if (TrySaveSettings((BuildNode)EventKind.Save))
                    {
                        // Unlike Preview, this opens the print dialog with no options argument.
                        PrintService.ShowPrintDialog(GetReportSource(), args, null);
                    }
                }
            }
        }

        /// <summary>
        /// Fields are assigned one at a time inside the try. For example, if reading the bottom
        /// margin throws, PrinterName and TopMargin are already changed, no notification is sent,
        /// and the method returns false.
        /// </summary>
        internal override bool TrySaveSettings(BuildNode x)
        {
            ReportSettings reportSettings_ = AppHost.GetUserSettings().GetReportSettings();
            try
            {
                reportSettings_.PrinterName = GetSelectedItem(FieldKeys.PrinterNameField) as string;
                reportSettings_.TopMargin = GetNumber(FieldKeys.TopMarginField, ValueFormatter.ParseOptions.Default);
                reportSettings_.BottomMargin = GetNumber(FieldKeys.BottomMarginField, ValueFormatter.ParseOptions.Default);
                reportSettings_.LeftMargin = GetNumber(FieldKeys.LeftMarginField, ValueFormatter.ParseOptions.Default);
                reportSettings_.RightMargin = GetNumber(FieldKeys.RightMarginField, ValueFormatter.ParseOptions.Default);
                reportSettings_.AutoFit = IsChecked(FieldKeys.AutoFitField);
                SettingsManager.GetChangeTracker().NotifyChanged(AppHost.GetUserSettings().GetReportSettings(), null);
            }
            catch (global::System.Exception)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// A failed save cancels navigation and keeps the user on the page; a successful save lets
        /// it continue.
        /// </summary>
        internal override ResultCode ResolveNavigation(BuildNode x)
        {
            if (!TrySaveSettings((BuildNode)EventKind.Save))
            {
                return ResultCode.Cancel;
            }
            return ResultCode.Continue;
        }

        private sealed class FieldKeys : KeyHolderBase
        {
            /// <summary>
            /// The groups are: 0 for the printer, 1 for the report source, 2 for the margins, 3 for
            /// options and 5 for the buttons. Control1 appears in both group 0 and group 3, and the
            /// group tells them apart.
            /// </summary>
            internal static readonly ControlGroup ZeroKey = new ControlGroup(0);
            internal static readonly ControlGroup ReportKey = new ControlGroup(1);
            internal static readonly ControlGroup MarginsKey = new ControlGroup(2);
            internal static readonly ControlGroup OptionsKey = new ControlGroup(3);
            internal static readonly ControlGroup ButtonsKey = new ControlGroup(5);
            internal static readonly ControlBinding PrinterNameField = new ControlBinding(ZeroKey, ControlIds.Control1);
            internal static readonly ControlBinding TopMarginField = new ControlBinding(MarginsKey, ControlIds.Edit1);
            internal static readonly ControlBinding BottomMarginField = new ControlBinding(MarginsKey, ControlIds.Edit2);
            internal static readonly ControlBinding LeftMarginField = new ControlBinding(MarginsKey, ControlIds.Edit3);
            internal static readonly ControlBinding RightMarginField = new ControlBinding(MarginsKey, ControlIds.Edit4);
            internal static readonly ControlBinding AutoFitField = new ControlBinding(OptionsKey, ControlIds.Control1);
            internal static readonly ControlBinding PreviewButton = new ControlBinding(ButtonsKey, ControlIds.Button1);
            internal static readonly ControlBinding PrintButton = new ControlBinding(ButtonsKey, ControlIds.Button2);
            internal static readonly ControlBinding ExportButton = new ControlBinding(ButtonsKey, ControlIds.Button3);
        }
    }
}
