/*
 * Copies user settings between the settings objects held by AppHost and the controls of this
 * view's pages, which are addressed through ControlIds. The Fill methods push stored values into
 * checkboxes, text fields, radio groups and lists. The Apply and Read methods mark the settings
 * object modified, then copy control values back, and return false when a value is rejected or a
 * read throws. Radio groups are turned into enum values by testing controls in a fixed order with
 * a fallback, and filling and reading use the same order and list indexes. HandleDataChanged keeps
 * the weight text fields in line with their radio choices, and the last pair of methods lists
 * project names and loads the chosen project into the theodolite configuration.
 */
using System.Collections.Generic;
using Zalsatra.Core.BaseTypes;

using ParseOptions = ValueFormatter.ParseOptions;
namespace App.Views
{
    public sealed partial class ConnectedView
    {
        /// <summary>
        /// Returns false, after showing a warning, when a point-number length is out of range or
        /// the two lengths together exceed the point-id maximum. It also returns false when any
        /// read throws; fields assigned before that point keep their new values.
        /// </summary>
        private bool ApplyInstrumentSettings()
        {
            InstrumentSettings Stg = AppHost.GetUserSettings().GetInstrumentSettings();
            // The modified flag is set before any validation, so the settings stay flagged
            // modified even when the method later returns false.
            Stg.SetModified(true);
            try {
                // Each decimals value is passed to CheckRange with 0 and the decimal places that
                // the format settings hold for the matching DataType. If CheckRange or ReadInt
                // throws, the catch below turns it into a false result.
                Stg.CoordinateDecimals = GetFormatter().CheckRange(ReadInt(ControlIds.PageGroup201Edit1, ValueFormatter.ParseOptions.Standard), 0, AppHost.GetFormatSettings()[DataType.X].GetDecimalPlaces());
                Stg.HeightDecimals = GetFormatter().CheckRange(ReadInt(ControlIds.PageGroup201Edit2, ValueFormatter.ParseOptions.Standard), 0, AppHost.GetFormatSettings()[DataType.Z].GetDecimalPlaces());
                Stg.DistanceDecimals = GetFormatter().CheckRange(ReadInt(ControlIds.PageGroup201Edit3, ValueFormatter.ParseOptions.Standard), 0, AppHost.GetFormatSettings()[DataType.Distance].GetDecimalPlaces());
                Stg.AngleDecimals = GetFormatter().CheckRange(ReadInt(ControlIds.PageGroup201Edit4, ValueFormatter.ParseOptions.Standard), 0, AppHost.GetFormatSettings()[DataType.HzAngle].GetDecimalPlaces());
                Stg.AreaDecimals = GetFormatter().CheckRange(ReadInt(ControlIds.PageGroup201Edit5, ValueFormatter.ParseOptions.Standard), 0, AppHost.GetFormatSettings()[DataType.Area].GetDecimalPlaces());
                Stg.VolumeDecimals = GetFormatter().CheckRange(ReadInt(ControlIds.PageGroup201Edit6, ValueFormatter.ParseOptions.Standard), 0, AppHost.GetFormatSettings()[DataType.Volume].GetDecimalPlaces());

                // Starts from the current prefix length, so an empty field keeps it. A non-empty
                // field must lie within GNumPrefix min..max inclusive; otherwise a warning naming
                // both bounds is shown and nothing below runs.
                int PrefixLength = GNumPrefix.GetLength();
                if (!IsFieldEmpty(ControlIds.PageGroup211Edit1)) {
                    PrefixLength = ReadInt(ControlIds.PageGroup211Edit1, ValueFormatter.ParseOptions.Standard);
                    if (PrefixLength < GNumPrefix.GetMinLength() || PrefixLength > GNumPrefix.GetMaxLength()) {
                        AppHost.ShowErrorMessage(LogLevel3.Warning, string.Format(global::LocalizedStrings.ResourceString161(), GNumPrefix.GetMinLength(), GNumPrefix.GetMaxLength()), null, null, MessageOptions.None);
                        return false;
                    }
                }

                // Same rule for the number length, checked against GNum's bounds. A rejection here
                // leaves the prefix length unapplied, because lengths are written only further
                // down.
                int NumberLength = GNum.GetLength();
                if (!IsFieldEmpty(ControlIds.PageGroup211Edit2)) {
                    NumberLength = ReadInt(ControlIds.PageGroup211Edit2, ValueFormatter.ParseOptions.Standard);
                    if (NumberLength < GNum.GetMinLength() || NumberLength > GNum.GetMaxLength()) {
                        AppHost.ShowErrorMessage(LogLevel3.Warning, string.Format(global::LocalizedStrings.ResourceString160(), GNum.GetMinLength(), GNum.GetMaxLength()), null, null, MessageOptions.None);
                        return false;
                    }
                }

                // The lengths are also checked together. For example, a prefix of 4 and a number
                // of 8 against a point-id maximum of 10 gives 12 > 10 and is rejected. A sum equal
                // to the maximum passes.
                if (PrefixLength + NumberLength > GPntId.GetMaxLength()) {
                    AppHost.ShowErrorMessage(LogLevel3.Warning, string.Format(global::LocalizedStrings.ResourceString159(), 4, GPntId.GetMaxLength()), null, null, MessageOptions.None);
                    return false;
                }

                // Both lengths are written and MetadataChanged is raised only when at least one of
                // them differs from the current value, so applying unchanged lengths raises no
                // event.
                if (PrefixLength != GNumPrefix.GetLength() || NumberLength != GNum.GetLength()) {
                    GNumPrefix.SetLength(PrefixLength);
                    GNum.SetLength(NumberLength);
                    EventBus.Raise(NotificationKind.MetadataChanged, null);
                }

                Stg.FlagA = IsChecked(ControlIds.PageGroup202Control1);
                Stg.IsLocked = IsChecked(ControlIds.PageGroup202Control2);
                Stg.IsVisible = IsChecked(ControlIds.PageGroup202Control3);
                Stg.UseDefault = IsChecked(ControlIds.PageGroup202Control4);
                Stg.OmitUnitHeight = IsChecked(ControlIds.PageGroup202Control5);
                Stg.OmitDefaultDistrict = IsChecked(ControlIds.PageGroup202Control6);
                Stg.KeepDefaultZone = IsChecked(ControlIds.PageGroup202Control7);
                Stg.ScaleApplied = IsChecked(ControlIds.PageGroup202Control8);
                // The scale factor is read as a number and passed to CheckRange with the bounds
                // 0.999 and 1.001.
                Stg.ScaleFactor = GetFormatter().CheckRange(GetNumber(ControlIds.PageGroup203Edit1, ValueFormatter.ParseOptions.Standard), 0.999, 1.001);

                // Feet only when the second control is checked; any other state, including none
                // checked, yields Metres.
                if (IsChecked(ControlIds.PageGroup204Control2)) {
                    Stg.DistanceUnit = DistanceUnit.Feet;
                }
                else {
                    Stg.DistanceUnit = DistanceUnit.Metres;
                }

                // Controls 2, 3 and 5 are tested in that order, and the first checked one wins. If
                // none of them is checked, the result is Gon, so the remaining controls of the
                // group are never read.
                if (IsChecked(ControlIds.PageGroup205Control2)) {
                    Stg.AngleUnit = AngleUnit.Dms;
                }
                else if (IsChecked(ControlIds.PageGroup205Control3)) {
                    Stg.AngleUnit = AngleUnit.DegDecimal;
                }
                else if (IsChecked(ControlIds.PageGroup205Control5)) {
                    Stg.AngleUnit = AngleUnit.Rad;
                }
                else {
                    Stg.AngleUnit = AngleUnit.Gon;
                }

                // Control3 gives decimal degrees and Control4 gives spaced DMS; otherwise plain
                // Dms is stored.
                if (IsChecked(ControlIds.PageGroup206Control3)) {
                    Stg.GeographicUnit = AngleUnit.DegDecimal;
                }
                else if (IsChecked(ControlIds.PageGroup206Control4)) {
                    Stg.GeographicUnit = AngleUnit.DmsSpaced;
                }
                else {
                    Stg.GeographicUnit = AngleUnit.Dms;
                }

                // Geographic decimals are bounded like the other decimals, using the format
                // settings' decimal places for DataType.B.
                Stg.GeographicDecimals = GetFormatter().CheckRange(ReadInt(ControlIds.PageGroup206Edit1, ValueFormatter.ParseOptions.Standard), 0, AppHost.GetFormatSettings()[DataType.B].GetDecimalPlaces());
                Stg.AutoZoom = IsChecked(ControlIds.PageGroup207Control1);
                Stg.CapturedPointsAdmin = IsChecked(ControlIds.PageGroup207Control2);
                Stg.AutoConnect = IsChecked(ControlIds.PageGroup207Control3);

                // The export flags live in a separate settings object, which is marked modified
                // only when the code gets this far without an exception.
                OdbcSettings Export = AppHost.GetUserSettings().GetOdbcSettings();
                Export.SetModified(true);
                Export.ExportCheckCoords = IsChecked(ControlIds.PageGroup208Control1);
                Export.ExportCheckNums = IsChecked(ControlIds.PageGroup208Control2);
                Export.ExportAddMerNums = IsChecked(ControlIds.PageGroup208Control3);

                Stg.ShowMarkerLabels = IsChecked(ControlIds.PageGroup209Control1);
                // Automatic when the second control is checked; otherwise Manual.
                if (IsChecked(ControlIds.PageGroup209Control2)) {
                    Stg.Mode = InstrumentSettings.MeasureMode.Automatic;
                }
                else {
                    Stg.Mode = InstrumentSettings.MeasureMode.Manual;
                }
                Stg.UseCapitalization = IsChecked(ControlIds.PageGroup209Control3);
                Stg.VisualizeSignificance = IsChecked(ControlIds.PageGroup209Control4);
                Stg.ShowVectorTriangle = IsChecked(ControlIds.PageGroup210Control1);

                // The ReductionsChanged event and the change-tracker notification happen only
                // after every field has been assigned. An early return or an exception skips both.
                EventBus.Raise(NotificationKind.ReductionsChanged, null);
                SettingsManager.GetChangeTracker().NotifyChanged(AppHost.GetUserSettings().GetInstrumentSettings(), null);
            }
            catch {
                // Any exception from parsing or range checks ends in false. No message is shown
                // here, unlike the length checks above.
                return false;
            }
            return true;
        }

        /// <summary>
        /// Loads CalculationSettings into the page-group 301–306 controls; ReadInstrumentPanel
        /// reads the same controls back.
        /// </summary>
        private void FillInstrumentPanel()
        {
            CalculationSettings Calc = AppHost.GetUserSettings().GetCalculationSettings();
            SetChecked(ControlIds.PageGroup301Control1, Calc.BatchSelectedOnly);
            SetChecked(ControlIds.PageGroup301Control2, Calc.BatchEditOrs);
            SetChecked(ControlIds.PageGroup301Control3, Calc.BatchCalcPolarMethod);
            SetChecked(ControlIds.PageGroup301Control4, Calc.BatchCalcFreeStations);
            SetChecked(ControlIds.PageGroup301Control5, Calc.BatchCalcDirIntersection);
            SetChecked(ControlIds.PageGroup301Control6, Calc.RoundInputData);
            SetText(ControlIds.PageGroup301Edit1, Calc.NoHeightCode);

            // The stored weight is shown as text. A preset radio is checked only when the text
            // equals one of the preset strings, so a custom value leaves every preset unchecked.
            SetText(ControlIds.PageGroup302Edit1, Calc.DirWeight);
            if (Calc.DirWeight == CacheDecoder.LookupString(1405699136)) {
                SetChecked(ControlIds.PageGroup302Control1, true);
            }
            else if (Calc.DirWeight == CacheDecoder.LookupString(1405754713)) {
                SetChecked(ControlIds.PageGroup302Control2, true);
            }

            // Height weight follows the same pattern with three presets. These are the same
            // strings that HandleDataChanged writes for Control1–Control3 of group 303.
            SetText(ControlIds.PageGroup303Edit1, Calc.HeightWeight);
            if (Calc.HeightWeight == CacheDecoder.LookupString(1405699136)) {
                SetChecked(ControlIds.PageGroup303Control1, true);
            }
            else if (Calc.HeightWeight == CacheDecoder.LookupString(1405754542)) {
                SetChecked(ControlIds.PageGroup303Control2, true);
            }
            else if (Calc.HeightWeight == CacheDecoder.LookupString(1405767825)) {
                SetChecked(ControlIds.PageGroup303Control3, true);
            }

            SetChecked(ControlIds.PageGroup304Control1, Calc.CalcFreeStationDists);
            // Items are appended in this order, and their indexes 0, 1 and 2 stand for Identity,
            // Similarity and LSAdjustment, both below and in ReadInstrumentPanel. Reordering them
            // would swap the stored adjustment type.
            AddItem(ControlIds.PageGroup305Control1, LocalizedStrings4.LocalizedText092());
            AddItem(ControlIds.PageGroup305Control1, LocalizedStrings4.LocalizedText093());
            AddItem(ControlIds.PageGroup305Control1, LocalizedStrings4.LocalizedText091());

            if (Calc.CalcFreeStationAdjustmentType == AdjustmentTool.AdjustmentMode.Xform_Identity) {
                SetSelectedIndex(ControlIds.PageGroup305Control1, 0);
            }
            else if (Calc.CalcFreeStationAdjustmentType == AdjustmentTool.AdjustmentMode.Xform_Similarity) {
                SetSelectedIndex(ControlIds.PageGroup305Control1, 1);
            }
            else if (Calc.CalcFreeStationAdjustmentType == AdjustmentTool.AdjustmentMode.LSAdjustment) {
                SetSelectedIndex(ControlIds.PageGroup305Control1, 2);
            }
            else {
                // For any other adjustment mode, only a log entry is written and no list item is
                // selected.
                Logger.Log(CacheDecoder.LookupString(1405754528));
            }

            // OrientsMarked is shown as a radio pair: Control3 for true and Control2 for false.
            // Reading looks only at Control3.
            if (Calc.OrientsMarked) {
                SetChecked(ControlIds.PageGroup305Control3, true);
            }
            else {
                SetChecked(ControlIds.PageGroup305Control2, true);
            }
            SetChecked(ControlIds.PageGroup306Control1, Calc.CheckBack);
            SetChecked(ControlIds.PageGroup306Control2, Calc.AskForCloseUnsavedCalcDlg);
        }

        /// <summary>
        /// Returns false when any read throws, or when the adjustment list has no index from 0 to
        /// 2. In both cases, fields written before that point keep their new values.
        /// </summary>
        private bool ReadInstrumentPanel()
        {
            CalculationSettings Calc = AppHost.GetUserSettings().GetCalculationSettings();
            Calc.SetModified(true);
            try {
                Calc.BatchSelectedOnly = IsChecked(ControlIds.PageGroup301Control1);
                Calc.BatchEditOrs = IsChecked(ControlIds.PageGroup301Control2);
                Calc.BatchCalcPolarMethod = IsChecked(ControlIds.PageGroup301Control3);
                Calc.BatchCalcFreeStations = IsChecked(ControlIds.PageGroup301Control4);
                Calc.BatchCalcDirIntersection = IsChecked(ControlIds.PageGroup301Control5);
                Calc.RoundInputData = IsChecked(ControlIds.PageGroup301Control6);
                // Text fields are stored as entered, so a preset string written by
                // HandleDataChanged is what FillInstrumentPanel later matches to re-check its
                // radio.
                Calc.NoHeightCode = GetText(ControlIds.PageGroup301Edit1, ValueFormatter.ParseOptions.Standard, null);
                Calc.DirWeight = GetText(ControlIds.PageGroup302Edit1, ValueFormatter.ParseOptions.Standard, null);
                Calc.HeightWeight = GetText(ControlIds.PageGroup303Edit1, ValueFormatter.ParseOptions.Standard, null);
                Calc.CalcFreeStationDists = IsChecked(ControlIds.PageGroup304Control1);

                // Maps list position to adjustment mode, mirroring the item order in
                // FillInstrumentPanel. Any other index logs, returns false and leaves the fields
                // below unwritten.
                int Selected = GetSelectedIndex(ControlIds.PageGroup305Control1);
                if (Selected == 0) {
                    Calc.CalcFreeStationAdjustmentType = AdjustmentTool.AdjustmentMode.Xform_Identity;
                }
                else if (Selected == 1) {
                    Calc.CalcFreeStationAdjustmentType = AdjustmentTool.AdjustmentMode.Xform_Similarity;
                }
                else if (Selected == 2) {
                    Calc.CalcFreeStationAdjustmentType = AdjustmentTool.AdjustmentMode.LSAdjustment;
                }
                else {
                    Logger.Log(CacheDecoder.LookupString(1405754524));
                    return false;
                }

                Calc.OrientsMarked = IsChecked(ControlIds.PageGroup305Control3);
                Calc.CheckBack = IsChecked(ControlIds.PageGroup306Control1);
                Calc.AskForCloseUnsavedCalcDlg = IsChecked(ControlIds.PageGroup306Control2);
            }
            catch {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Reacts only to ValueChanged events. When the source is group 302 or 303, it writes the
        /// checked radio's preset string into that group's text field, so the stored weight follows
        /// the choice. If none of the listed radios is checked, the text is left as it is.
        /// </summary>
        public void HandleDataChanged(BuildNode Args)
        {
            if (Args.GetKey() != EventKind.ValueChanged) {
                return;
            }

            if (Args.GetSource().Key() == ControlIds.PageGroup302) {
                if (IsChecked(ControlIds.PageGroup302Control1)) {
                    SetText(ControlIds.PageGroup302Edit1, CacheDecoder.LookupString(1405699136));
                }
                else if (IsChecked(ControlIds.PageGroup302Control2)) {
                    SetText(ControlIds.PageGroup302Edit1, CacheDecoder.LookupString(1405754713));
                }
            }

            if (Args.GetSource().Key() == ControlIds.PageGroup303) {
                if (IsChecked(ControlIds.PageGroup303Control1)) {
                    SetText(ControlIds.PageGroup303Edit1, CacheDecoder.LookupString(1405699136));
                }
                else if (IsChecked(ControlIds.PageGroup303Control2)) {
                    SetText(ControlIds.PageGroup303Edit1, CacheDecoder.LookupString(1405754542));
                }
                else if (IsChecked(ControlIds.PageGroup303Control3)) {
                    SetText(ControlIds.PageGroup303Edit1, CacheDecoder.LookupString(1405767825));
                }
            }
        }

        /// <summary>
        /// Loads ReductionSettings into the page-group 401 and 402 controls. A zero coordinate
        /// reduction and an unset precision, type or origin are not written, so those fields keep
        /// whatever they already show.
        /// </summary>
        private void FillPointPanel()
        {
            ReductionSettings Red = AppHost.GetUserSettings().GetReductionSettings();
            SetPrefix(ControlIds.PageGroup401, Red.GetNumberPrefix());
            SetChecked(ControlIds.PageGroup401Control1, AppHost.GetUserSettings().GetReductionSettings().ExtendPrefixOnReduction);

            if (Red.XCoordReduction != 0d) {
                SetCoordinate(ControlIds.PageGroup401, new GCoordinate(GCoordinate.CoordinateType.TypeX, Red.XCoordReduction));
            }
            if (Red.YCoordReduction != 0d) {
                SetCoordinate(ControlIds.PageGroup401, new GCoordinate(GCoordinate.CoordinateType.TypeY, Red.YCoordReduction));
            }
            if (Red.ZCoordReduction != 0d) {
                SetCoordinate(ControlIds.PageGroup401, new GCoordinate(GCoordinate.CoordinateType.TypeZ, Red.ZCoordReduction));
            }
            if (Red.DefaultPrecision.HasValue()) {
                SetPrecField(ControlIds.PageGroup401, Red.DefaultPrecision);
            }
            if (Red.DefaultType.HasValue()) {
                SetPointType(ControlIds.PageGroup401, Red.DefaultType);
            }
            if (Red.DefaultOrigin.HasValue()) {
                SetOrigin(ControlIds.PageGroup401, Red.DefaultOrigin);
            }

            // None checks Control1 and Constant checks Control2; any other reduction mode checks
            // Control3.
            if (Red.Reduction == ReductionSettings.ReductionMode.None) {
                SetChecked(ControlIds.PageGroup402Control1, true);
            }
            else if (Red.Reduction == ReductionSettings.ReductionMode.Constant) {
                SetChecked(ControlIds.PageGroup402Control2, true);
            }
            else {
                SetChecked(ControlIds.PageGroup402Control3, true);
            }
        }

        /// <summary>
        /// Loads the recording-device settings into the measurement page; the scales, swap, zero
        /// heights, slope distance and height check formula are the measurement import's own.
        /// </summary>
        private void FillMeasurementPanel()
        {
            // The device settings and the import settings are two separate objects, and the
            // controls on this page mix fields from both.
            RecDeviceSettings Dev = AppHost.GetUserSettings().GetRecDeviceSettings();
            MeasurementImportSettings Import = AppHost.GetUserSettings().GetImportSettings();
            SetText(ControlIds.PageGroup501Edit2, Dev.RecExtension);
            SetFieldValue(ControlIds.PageGroup501Edit1, Dev.RecDummyLines);
            // Each scale is cast to GNumericItem for SetNumber.
            SetNumber(ControlIds.PageGroup502Edit1, (GNumericItem)Import.XScale, 12);
            SetNumber(ControlIds.PageGroup502Edit2, (GNumericItem)Import.YScale, 12);
            SetNumber(ControlIds.PageGroup502Edit3, (GNumericItem)Import.ZScale, 12);
            SetChecked(ControlIds.PageGroup502Control1, Import.SwapXY);
            SetChecked(ControlIds.PageGroup502Control2, Import.AllowZeroHeight);
            SetFieldValue(ControlIds.PageGroup503HeightDifference, Dev.RecDefaultSignalHeight);

            // Slope distance is shown as a radio pair: Control2 for true and Control1 for false.
            // ReadMeasurementPanel looks only at Control2.
            if (Import.UseSlopeDistance) {
                SetChecked(ControlIds.PageGroup504Control2, true);
            }
            else {
                SetChecked(ControlIds.PageGroup504Control1, true);
            }

            SetChecked(ControlIds.PageGroup505Control3, Dev.ReductionExtendPrefix);
            SetText(ControlIds.PageGroup505Edit1, Dev.RecDistRedFormula);
            // Finds the formula's position in ItemNames and checks the control whose id is
            // Control4's id plus that position, in the same group. For example, a match at x = 2
            // checks the id two past Control4. This relies on those ids being consecutive and in
            // ItemNames order. The first match stops the loop, and no match checks nothing while
            // the formula text is still shown.
            for (int x = 0; x < ItemNames.Length; x++) {
                if (Dev.RecDistRedFormula == ItemNames[x]) {
                    ControlBinding First = ControlIds.PageGroup505Control4;
                    SetChecked(new ControlBinding(First.GetGroup(), (ControlId)((int)First.Scope() + x)), true);
                    break;
                }
            }

            // Device angle units use the same control order as the instrument page, with Gon
            // falling back to Control1.
            if (Dev.AngleUnits == AngleUnit.Dms) {
                SetChecked(ControlIds.PageGroup506Control2, true);
            }
            else if (Dev.AngleUnits == AngleUnit.DegDecimal) {
                SetChecked(ControlIds.PageGroup506Control3, true);
            }
            else if (Dev.AngleUnits == AngleUnit.Rad) {
                SetChecked(ControlIds.PageGroup506Control5, true);
            }
            else {
                SetChecked(ControlIds.PageGroup506Control1, true);
            }

            SetChecked(ControlIds.PageGroup502Control2, Import.AllowZeroHeight);
            SetText(ControlIds.PageGroup507Edit1, Import.HeightCheckFormula);
        }

        /// <summary>
        /// Marks both settings objects modified before reading. Any exception ends in false, and
        /// fields written before it keep their new values.
        /// </summary>
        private bool ReadMeasurementPanel()
        {
            RecDeviceSettings Dev = AppHost.GetUserSettings().GetRecDeviceSettings();
            MeasurementImportSettings Import = AppHost.GetUserSettings().GetImportSettings();
            Dev.SetModified(true);
            Import.SetModified(true);
            try {
                Dev.RecExtension = GetText(ControlIds.PageGroup501Edit2, ValueFormatter.ParseOptions.Standard, null);
                Dev.RecDummyLines = ReadInt(ControlIds.PageGroup501Edit1, ValueFormatter.ParseOptions.Standard);
                Import.XScale = GetNumber(ControlIds.PageGroup502Edit1, ValueFormatter.ParseOptions.Standard);
                Import.YScale = GetNumber(ControlIds.PageGroup502Edit2, ValueFormatter.ParseOptions.Standard);
                Import.ZScale = GetNumber(ControlIds.PageGroup502Edit3, ValueFormatter.ParseOptions.Standard);
                Import.SwapXY = IsChecked(ControlIds.PageGroup502Control1);
                Import.AllowZeroHeight = IsChecked(ControlIds.PageGroup502Control2);
                // The signal height is parsed as a distance with the Length option, unlike the
                // plain numbers around it.
                Dev.RecDefaultSignalHeight = GetDistance(ControlIds.PageGroup503HeightDifference, ValueFormatter.ParseOptions.Length, null);

                // Only Control2 is read; an unchecked Control2 means horizontal distance whatever
                // Control1 shows.
                Import.UseSlopeDistance = IsChecked(ControlIds.PageGroup504Control2);

                Dev.ReductionExtendPrefix = IsChecked(ControlIds.PageGroup505Control3);
                Dev.RecDistRedFormula = GetText(ControlIds.PageGroup505Edit1, ValueFormatter.ParseOptions.Standard, null);

                // Tested in the same order as in FillMeasurementPanel; if none of controls 2, 3
                // and 5 is checked, the result is Gon.
                if (IsChecked(ControlIds.PageGroup506Control2)) {
                    Dev.AngleUnits = AngleUnit.Dms;
                }
                else if (IsChecked(ControlIds.PageGroup506Control3)) {
                    Dev.AngleUnits = AngleUnit.DegDecimal;
                }
                else if (IsChecked(ControlIds.PageGroup506Control5)) {
                    Dev.AngleUnits = AngleUnit.Rad;
                }
                else {
                    Dev.AngleUnits = AngleUnit.Gon;
                }

                Import.AllowZeroHeight = IsChecked(ControlIds.PageGroup502Control2);
                Import.HeightCheckFormula = GetText(ControlIds.PageGroup507Edit1, ValueFormatter.ParseOptions.Standard, null);
            }
            catch {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Rebuilds the project list and selects the entry equal to the configured name. With
        /// duplicate names the last match is selected; with an empty configured name or no match,
        /// the index stays -1.
        /// </summary>
        private void FillPointCodeList()
        {
            ClearItems(ControlIds.PageGroup601Control1);
            TheodoliteConfig Config = AppHost.GetUserSettings().GetTheodoliteConfig();
            List<string> Names = ProjectStore.ListProjectNames();
            int index = -1;
            for (int x = 0; x < Names.Count; x++) {
                string Name = Names[x];
                if (!string.IsNullOrEmpty(Config.GetSettings().Name()) && Name == Config.GetSettings().Name()) {
                    index = x;
                }
                AddItem(ControlIds.PageGroup601Control1, Name);
            }
            SetSelectedIndex(ControlIds.PageGroup601Control1, index);
            ShowFileDetails(null);
        }

        /// <summary>
        /// Saves the file details first, and a failure there returns false with the configuration
        /// untouched. The configured name is then cleared before loading, so a missing selection or
        /// a failed load leaves it empty, and the method still returns true.
        /// </summary>
        private bool ApplySelectedPointCode()
        {
            if (!SaveFileDetails()) {
                return false;
            }
            TheodoliteConfig Config = AppHost.GetUserSettings().GetTheodoliteConfig();
            Config.SetModified(true);
            Config.GetSettings().SetName(string.Empty);
            string Selected = GetSelectedItem(ControlIds.PageGroup601Control1) as string;
            if (!string.IsNullOrEmpty(Selected)) {
                StationSetup Setup = ProjectStore.LoadProject(Selected);
                if (Setup != null) {
                    Config.SetSettings(Setup);
                    // The active theodolite name is set only when the project loads, and it uses
                    // the same string that was selected in the list.
                    Config.ActiveTheodolite = Selected;
                }
            }
            return true;
        }
    }
}
