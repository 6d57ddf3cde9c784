/*
 * Keeps the toolbar's text inputs and the shared user settings in step. The cadastre prefix box is
 * parsed with the instance formatter _nPrefixConverter and completed by CompleteCadastreNo.
 * ApplyCadastreText shows it in canonical form, and it is stored with its history through
 * AppHost.GetUserSettings(); focus leaves the box only once its text parses. The reduction box
 * stores a parsed reduction on focus loss, and the precision box writes its first character as the
 * default precision. A change of the search text resets the shared last-hit index before searching
 * forward again.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Zalsatra.Core.BaseTypes;

namespace App.Views
{
    /// <summary>Text binding helpers for the toolbar: the cadastre number
    /// prefix combo box, the reduction combo box, the precision combo box
    /// and the point search text box.</summary>
    public partial class ReductionToolbar
    {
        #region Master Number Combo box
        // Fills the combo box with the stored prefixes.
        public void OnCadastreDropDownOpened(object sender, EventArgs e)
        {
            ComboBox comboBox = KPrefNumber_ComboBox;
            GNumPrefix typed;
            // A prefix that was typed but not yet committed goes into the recent history first, so
            // it appears in the list built below; history entries use the global formatter, not
            // _nPrefixConverter.
            if (_nPrefixConverter.TryParsePrefix2(comboBox.Text, out typed,
                ValueFormatter.ParseOptions.ValidateNumber | ValueFormatter.ParseOptions.CompleteSuffix | ValueFormatter.ParseOptions.NormalizePrefix))
            {
                AppHost.GetUserSettings().GetHistory().GetPrefixItems().AddRecent(GeometryFactory.GetFormatter().Format(typed));
            }
            // The typed text is kept here and written back at the end, so rebuilding the items
            // leaves what the user sees unchanged.
            string text = comboBox.Text;
            List<string> kPmPrefNumber = AppHost.GetUserSettings().GetHistory().GetPrefixItems().ToList();
            if (kPmPrefNumber != null)
            {
                comboBox.Items.Clear();
                // A blank first entry lets the user pick an empty prefix, as the constructor also
                // sets up.
                comboBox.Items.Add(string.Empty);
                foreach (string s in kPmPrefNumber)
                {
                    string normalized = NormalizeCadastreNo(s);
                    GNumPrefix prefix;
                    // Each stored entry is completed, parsed with ValidateNumber and reformatted
                    // with the instance formatter before DataIndexCache.ResolveWithPrefix gives
                    // the shown item.
                    _nPrefixConverter.TryParsePrefix2(normalized, out prefix, ValueFormatter.ParseOptions.ValidateNumber);
                    comboBox.Items.Add(DataIndexCache.ResolveWithPrefix(_nPrefixConverter.Format(prefix)));
                }
            }
            comboBox.Text = text;
        }

        // Selects the number behind the last dash when the box gets focus.
        public void SelectSuffix()
        {
            TextBox tb = FieldFormWindow.FindComboTextBox(KPrefNumber_ComboBox);
            if (tb != null)
            {
                tb.Focus();
                string text = tb.Text;
                // Example: for "1234-56" the dash is at 4, so the selection starts at 5 and covers
                // "56". Without a dash it starts at GCadastreNo.Digits, and the Max keeps the
                // length at zero when the text is no longer than that.
                int index = text.LastIndexOf('-');
                if (index >= 0)
                {
                    index++;
                }
                else
                {
                    index = GCadastreNo.Digits;
                }
                tb.SelectionStart = index;
                tb.SelectionLength = System.Math.Max(text.Length - index, 0);
            }
        }

        public void OnCadastreFocused(object sender, RoutedEventArgs e)
        {
            SelectSuffix();
        }

        public void SetFilter(string text, bool select = false)
        {
            ApplyCadastreText(text, select);
        }

        public void SetCadastreNumber(GNumPrefix prefix)
        {
            string str = _nPrefixConverter.Format(prefix);
            SetFilter(str, false);
        }

        public string CompleteCadastreNo(string text)
        {
            // Only text of exactly GCadastreNo.Digits characters gets a suffix, chosen by the
            // formatter's IsAutoRounded setting; shorter or longer text passes through unchanged.
            // text must not be null, as its Length is read.
            if (text.Length == GCadastreNo.Digits)
            {
                if (_nPrefixConverter.GetDisplaySettings().IsAutoRounded)
                {
                    return text + CacheDecoder.LookupString(1405699972);
                }
                return text + CacheDecoder.LookupString(1405961000);
            }
            return text;
        }

        public string NormalizeCadastreNo(string text)
        {
            // The focus-loss checks, the drop-down close handler and GetCurrentPrefix all pass
            // text through here before TryParsePrefix2.
            return DataIndexCache.StripPrefix((ColumnDescriptor)CompleteCadastreNo(text));
        }

        public GNumPrefix GetCurrentPrefix()
        {
            string text = NormalizeCadastreNo(KPrefNumber_ComboBox.Text);
            GNumPrefix value;
            if (_nPrefixConverter.TryParsePrefix2(text, out value, ValueFormatter.ParseOptions.ValidateNumber))
            {
                return value;
            }
            // Text that fails the ValidateNumber parse yields a default-constructed GNumPrefix
            // rather than an error.
            return new GNumPrefix();
        }

        // Focus cannot be transferred until a valid prefix is entered.
        public void OnCadastrePreviewFocusLost(object sender, KeyboardFocusChangedEventArgs e)
        {
            string text = NormalizeCadastreNo(KPrefNumber_ComboBox.Text);
            GNumPrefix value;
            if (!_nPrefixConverter.TryParsePrefix2(text, out value, ValueFormatter.ParseOptions.ValidateNumber))
            {
                e.Handled = true;
            }
        }

        public void ApplyCadastreText(string prefPrefNum, bool select)
        {
            // Null or empty text clears the box and returns before any selection, so select has no
            // effect then.
            if (string.IsNullOrEmpty(prefPrefNum))
            {
                KPrefNumber_ComboBox.Text = string.Empty;
                return;
            }
            prefPrefNum = CompleteCadastreNo(prefPrefNum);
            GNumPrefix convertPref;
            // This parse omits ValidateNumber. When it succeeds the text is replaced by its
            // canonical format; otherwise the completed text is shown as is.
            if (_nPrefixConverter.TryParsePrefix2(prefPrefNum, out convertPref,
                ValueFormatter.ParseOptions.CompleteSuffix | ValueFormatter.ParseOptions.NormalizePrefix))
            {
                prefPrefNum = _nPrefixConverter.Format(convertPref);
            }
            KPrefNumber_ComboBox.Text = prefPrefNum;
            if (select) SelectSuffix();
        }

        public void ApplyCadastreNumber(GNumPrefix prefPrefNum)
        {
            // Unlike the constructor's focus-loss handler, this raises no event and marks no
            // settings change, which is why RefreshAll can call it.
            ApplyCadastreText(_nPrefixConverter.Format(prefPrefNum), false);
            AppHost.GetUserSettings().GetPointSettings().SetNumberPrefix(prefPrefNum);
            AppHost.GetUserSettings().GetHistory().GetPrefixItems().AddRecent(GeometryFactory.GetFormatter().Format(prefPrefNum));
        }
        #endregion
        #region Reductions Combobox

        public void OnLayerPreviewFocusLost(object sender, KeyboardFocusChangedEventArgs e)
        {
        }

        // Stores a reduction typed by the user.
        public void OnLayerFocusLost(object sender, RoutedEventArgs e)
        {
            double slopeMod;
            string str;

            // Text that does not parse is left in the box and nothing is stored.
            if (AppHost.GetUserSettings().GetReductionSettings().TryParseReduction(MainReduction_ComboBox.Text, out slopeMod, out str))
            {
                AppHost.GetUserSettings().GetReductionSettings().SetReduction(slopeMod, str);
                AppHost.GetUserSettings().GetHistory().GetScaleItems().AddRecent(MainReduction_ComboBox.Text);
                // Raised with this as sender, which OnSettingsChanged skips, so only other
                // subscribers reload the reduction.
                EventBus.Raise(NotificationKind.ReductionsChanged, this);
                SettingsManager.GetChangeTracker().NotifyChanged(AppHost.GetUserSettings().GetReductionSettings(), null);
            }
        }
        #endregion
        #region Precision and search

        public void FillPrecisionItems()
        {
            // An empty entry first, then the characters '1' to '8', each handed to PrecisionBox
            // through the default data binder service.
            ServiceHolder2.GetDefaultService().Compare(PrecisionBox, string.Empty);
            for (char c = '1'; c <= '8'; c++)
            {
                ServiceHolder2.GetDefaultService().Compare(PrecisionBox, c.ToString());
            }
        }

        public void OnPrecisionChanged(object sender, EventArgs e)
        {
            string text = PrecisionBox.Text;
            // An empty selection resets to a default GPntPrec; otherwise only the first character
            // is cast, e.g. "3" becomes (GPntPrec)'3'.
            if (string.IsNullOrEmpty(text))
            {
                AppHost.GetUserSettings().GetPointSettings().DefaultPrecision = new GPntPrec();
            }
            else
            {
                AppHost.GetUserSettings().GetPointSettings().DefaultPrecision = (GPntPrec)text[0];
            }
            SettingsManager.GetChangeTracker().NotifyChanged(AppHost.GetUserSettings().GetPointSettings(), null);
        }

        // Restarts the search from the first point.
        private void MyTextBoxOnTextChanged(object sender, TextChangedEventArgs textChangedEventArgs)
        {
            // _lastChartOutputIndex is static, so this reset is shared by every toolbar instance,
            // and the forward search below starts from the invalid index instead of the previous
            // hit.
            _lastChartOutputIndex = new StorageIndex(StorageIndex.Special.Invalid);
            CreateLastPoint(Zalsatra.Core.Data.DataSource.GDataSource.SearchDirection.Forward);
        }
        #endregion
    }
}
