/*
 * Form for importing report data from a file into a chosen data source. The constructor preselects
 * Append and binds the data-content group to report-type sources, and SetDefaultContent fills in a
 * default source, a path and the validate option. ValidateInput runs on each value change and puts
 * an error on the OK button while no source is chosen. SaveReportOptions copies the check states
 * into the page's ImportOptions3 object, and ApplyReport adds the file path and hands the options
 * to the first item of the chosen source, so SaveReportOptions must run first for the flags to be
 * set.
 */
using Zalsatra.Core.Data.DataSource;
using System;
using System.Runtime.CompilerServices;

namespace App.Views
{
    // ------------------------------------------------------------------------
    /// <summary>
    /// Eingabefenster für den Import von Berichtsdaten aus einer Datei
    /// </summary>
    public sealed partial class ReportPage2 : PageBase
    {
        private readonly String _PopUpResourceName;
        /// <summary>
        /// Title of the page, read from the string cache.
        /// </summary>
        private readonly String _ResourceName = CacheDecoder.LookupString(1405751322);
        /// <summary>
        /// Carries the import settings from SaveReportOptions to ApplyReport; each page has its own
        /// instance.
        /// </summary>
        private readonly ImportOptions3 _ImportOptions = new ImportOptions3();

        public ReportPage2()
        {
            InitializeComponent();
            // Append is checked at the start; SaveReportOptions tests only replaceControl, so any
            // state other than Replace imports as Append.
            SetChecked(ReportControlIds.appendControl, true);
            BindDataSource(ReportControlIds.dataContentGroup, GDataSource.DataContentsTypes.Report, ExportSourceInfo.BindingMode.Default);
        }

        private static readonly BindingSet _Bindings = new BindingSet(new CommandDescriptor[]
            {
                new CommandDescriptor(ReportControlIds.editControl1, ResourceStrings6.FilePathTip(), ToolTipHelper.BindingMode.None),
                new CommandDescriptor(ReportControlIds.control1Binding, ResourceStrings6.ValidateTip(), ToolTipHelper.BindingMode.None),
                new CommandDescriptor(ReportControlIds.overwriteControl, ResourceStrings6.OverwriteTip(), ToolTipHelper.BindingMode.None),
                new CommandDescriptor(ReportControlIds.appendControl, ResourceStrings6.AppendTip(), ToolTipHelper.BindingMode.None),
                new CommandDescriptor(ReportControlIds.replaceControl, ResourceStrings6.ReplaceTip(), ToolTipHelper.BindingMode.None),
                new CommandDescriptor(ReportControlIds.okButton, ResourceStrings6.OkTip(), ToolTipHelper.BindingMode.None)
            }).WithGroup(ReportControlIds.dataContentGroup, ResourceStrings6.DataContentTip());

        #region GInputForm default overrides 
        [SpecialName]
        public override String Title()
        { return this._ResourceName; }
        [SpecialName]
        public override String PopUpResourceName()
        { return this._PopUpResourceName; }

        #endregion
        #region ExchangeMethods
        /// <summary>
        /// Setzt die Vorgabewerte des Formulars
        /// </summary>
        public override Boolean SetDefaultContent(Int32 ASender)
        {
            SetSource(ReportControlIds.dataContentGroup, AppHelpers.CreateSourceFromKey(CacheDecoder.LookupString(1405751396)));
            SetText(ReportControlIds.editControl1, CacheDecoder.LookupString(1405751412));
            SetChecked(ReportControlIds.control1Binding, true);
            return true;
        }

        public override void ApplyLayout()
        {
            // Works on GetDataSources()[0], the same source that ValidateInput, SaveReportOptions
            // and ApplyReport read.
            AppHelpers.RemoveSource(GetDataSources()[0]);
        }

        [SpecialName]
        public override BindingSet Bindings()
        { return ReportPage2._Bindings; }

        public override void ValidateInput()
        {
            // The error is cleared first so that it goes away once a source is set; without a
            // source it is set again on the OK button.
            ClearError(ReportControlIds.okButton);
            if (GetDataSources()[0] == null)
            {
                SetError(ReportControlIds.okButton, Strings.MissingSource());
            }
        }

        internal override void OnControlEvent(BuildNode ANode)
        {
            if (ANode.GetKey() == EventKind.ValueChanged)
            {
                // Any value change triggers revalidation, not only a change of the data source.
                ValidateInput();
            }
        }
        #endregion

        #region GFormExchangeMethods 
        /// <summary>
        /// Übernimmt die Fensterwerte in die Import-Optionen
        /// </summary>
        /// <returns>true, wenn eine Datenquelle gewählt ist</returns>
        internal override Boolean SaveReportOptions(BuildNode ANode)
        {
            // Validate and overwrite map one-to-one to their check states; the target is Replace
            // only when replaceControl is checked, and Append otherwise. The method returns false
            // when no data source is chosen.
            _ImportOptions.SetValidate(IsChecked(ReportControlIds.control1Binding));
            _ImportOptions.SetOverwrite(IsChecked(ReportControlIds.overwriteControl));
            if (IsChecked(ReportControlIds.replaceControl))
            {
                _ImportOptions.SetTarget(ImportTarget.Replace);
            }
            else
            {
                _ImportOptions.SetTarget(ImportTarget.Append);
            }
            return GetDataSources()[0] != null;
        }

        internal override ResultCode ApplyReport(BuildNode ANode)
        {
            _ImportOptions.SetFilePath(GetText(ReportControlIds.editControl1, ValueFormatter.ParseOptions.Default, null));
            // Passes the completed options, now with the file path, to the first item of the
            // chosen source, and the page then returns Next.
            GetDataSources()[0].FirstItem.CanImport(_ImportOptions);
            return ResultCode.Next;
        }
        #endregion

        /// <summary>
        /// Konstante Steuerelement-Kennungen dieses Fensters
        /// </summary>
        internal sealed class ReportControlIds : KeyHolderBase
        {
            public ReportControlIds()
            {
            }
            /// <summary>
            /// Controls are grouped by number; appendControl and replaceControl share targetGroup,
            /// apart from the option checkboxes, and the OK button uses the default group rather
            /// than buttonGroup.
            /// </summary>
            internal static ControlGroup dataContentGroup = new ControlGroup(0);
            internal static ControlGroup editGroup = new ControlGroup(1);
            internal static ControlGroup optionGroup = new ControlGroup(2);
            internal static ControlGroup targetGroup = new ControlGroup(3);
            internal static ControlGroup buttonGroup = new ControlGroup(20);

            internal static ControlBinding editControl1 = new ControlBinding(editGroup, VarCollection.Edit1);
            internal static ControlBinding control1Binding = new ControlBinding(optionGroup, VarCollection.Control1);
            internal static ControlBinding overwriteControl = new ControlBinding(optionGroup, VarCollection.Control2);
            internal static ControlBinding appendControl = new ControlBinding(targetGroup, VarCollection.Control1);
            internal static ControlBinding replaceControl = new ControlBinding(targetGroup, VarCollection.Control2);
            internal static ControlBinding okButton = new ControlBinding(ControlGroup.GetDefault(), VarCollection.BtnOk);
        }
    }
}
