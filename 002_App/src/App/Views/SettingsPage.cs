/*
 * Edits which parts of an adjustment protocol are written, working on the ProtocolSettings2 object
 * that the runner's project returns from GetContext. The runner constructor copies each setting
 * into its toggle, with SimpleProtocol and FullProtocol set as opposites of one flag. SaveOptions
 * writes the toggles back and notifies the settings change tracker. EnableAllOptions switches on
 * the full protocol and every content toggle. The parameterless constructor leaves the runner
 * null, so any call that reaches GetProtocolSettings needs an instance built with the runner
 * constructor.
 */
using System;
using System.Runtime.CompilerServices;

namespace App.Views
{
    /// <summary>
    /// Das Eingabefeld für die Protokoll-Einstellungen
    /// </summary>
    public sealed partial class SettingsPage : PageBase
    {
        /// <summary>
        /// Set by the internal constructor; all access to the settings goes through it.
        /// </summary>
        private AdjustmentRunner2 _Runner;
        private readonly String _TemplateResourceName = CacheDecoder.LookupString(1405799648);
        private readonly String _PopUpResourceName = CacheDecoder.LookupString(1405799585);

        public SettingsPage()
        {
        }

        /// <summary>
        /// Sets the runner first, because each SetChecked call below reads the settings through it.
        /// </summary>
        internal SettingsPage(AdjustmentRunner2 ARunner)
            : this()
        {
            SetRunner(ARunner);

            SetChecked(ToggleIds.SimpleProtocol, GetProtocolSettings().SimpleProtocol);
            // FullProtocol is the inverse of SimpleProtocol; only SimpleProtocol is stored, so the
            // pair stands for one boolean.
            SetChecked(ToggleIds.FullProtocol, !GetProtocolSettings().SimpleProtocol);
            SetChecked(ToggleIds.ApproxCoordinates, GetProtocolSettings().ApproxCoordinates);
            SetChecked(ToggleIds.MeasuredDists, GetProtocolSettings().MeasuredDists);
            SetChecked(ToggleIds.MeasuredDirs, GetProtocolSettings().MeasuredDirs);
            SetChecked(ToggleIds.NetParams, GetProtocolSettings().NetParams);
            SetChecked(ToggleIds.AdjustedDists, GetProtocolSettings().AdjustedDists);
            SetChecked(ToggleIds.AdjustedDirs, GetProtocolSettings().AdjustedDirs);
            SetChecked(ToggleIds.CovMatrix, GetProtocolSettings().CovMatrix);
            SetChecked(ToggleIds.AdjustedValues, GetProtocolSettings().AdjustedValues);
            SetChecked(ToggleIds.MemoryUsage, GetProtocolSettings().MemoryUsage);
        }

        #region
        private static readonly BindingSet _Bindings =
           new BindingSet(new CommandDescriptor[]
            {
                new CommandDescriptor(ToggleIds.SimpleProtocol, ResourceStrings6.SimpleProtocolTip(), ToolTipHelper.BindingMode.None),
                new CommandDescriptor(ToggleIds.FullProtocol, ResourceStrings6.FullProtocolTip(), ToolTipHelper.BindingMode.None),
                new CommandDescriptor(ToggleIds.ApproxCoordinates, ResourceStrings6.ApproxCoordinatesTip(), ToolTipHelper.BindingMode.None),
                new CommandDescriptor(ToggleIds.MeasuredDists, ResourceStrings6.MeasuredDistsTip(), ToolTipHelper.BindingMode.None),
                new CommandDescriptor(ToggleIds.MeasuredDirs, ResourceStrings6.MeasuredDirsTip(), ToolTipHelper.BindingMode.None),
                new CommandDescriptor(ToggleIds.NetParams, ResourceStrings6.NetParamsTip(), ToolTipHelper.BindingMode.None),
                new CommandDescriptor(ToggleIds.AdjustedDists, ResourceStrings6.AdjustedDistsTip(), ToolTipHelper.BindingMode.None),
                new CommandDescriptor(ToggleIds.AdjustedDirs, ResourceStrings6.AdjustedDirsTip(), ToolTipHelper.BindingMode.None),
                new CommandDescriptor(ToggleIds.CovMatrix, ResourceStrings6.CovMatrixTip(), ToolTipHelper.BindingMode.None),
                new CommandDescriptor(ToggleIds.AdjustedValues, ResourceStrings6.AdjustedValuesTip(), ToolTipHelper.BindingMode.None),
                new CommandDescriptor(ToggleIds.MemoryUsage, ResourceStrings6.MemoryUsageTip(), ToolTipHelper.BindingMode.None)
            });

        [SpecialName]
        public override String Title()
        { return this._TemplateResourceName; }
        [SpecialName]
        public override String PopUpResourceName()
        { return this._PopUpResourceName; }

        public override Boolean EnableAllOptions(Int32 ASender)
        {
            // Sets FullProtocol and all content toggles; SimpleProtocol is not touched here.
            SetChecked(ToggleIds.FullProtocol, true);
            SetChecked(ToggleIds.ApproxCoordinates, true);
            SetChecked(ToggleIds.MeasuredDists, true);
            SetChecked(ToggleIds.MeasuredDirs, true);
            SetChecked(ToggleIds.NetParams, true);
            SetChecked(ToggleIds.AdjustedDists, true);
            SetChecked(ToggleIds.AdjustedDirs, true);
            SetChecked(ToggleIds.CovMatrix, true);
            SetChecked(ToggleIds.AdjustedValues, true);
            SetChecked(ToggleIds.MemoryUsage, true);
            return true;
        }
        [SpecialName]
        public override BindingSet Bindings()
        { return SettingsPage._Bindings; }
        #endregion

        private AdjustmentRunner2 GetRunner()
        { return _Runner; }
        private void SetRunner(AdjustmentRunner2 ARunner)
        { _Runner = ARunner; }
        /// <summary>
        /// Looked up anew on each call, so it follows whatever context the project returns at that
        /// moment.
        /// </summary>
        private ProtocolSettings2 GetProtocolSettings()
        { return GetRunner().GetProject().GetContext(); }

        #region GFormExchangeMethods 
        /// <summary>
        /// Übernimmt die Fensterwerte in die Protokoll-Einstellungen
        /// </summary>
        /// <returns>true, wenn kein Fehler aufgetreten ist</returns>
        internal override Boolean SaveOptions(BuildNode ANode)
        {
            // Only SimpleProtocol is read back; FullProtocol has no field of its own.
            GetProtocolSettings().SimpleProtocol = IsChecked(ToggleIds.SimpleProtocol);
            GetProtocolSettings().ApproxCoordinates = IsChecked(ToggleIds.ApproxCoordinates);
            GetProtocolSettings().MeasuredDists = IsChecked(ToggleIds.MeasuredDists);
            GetProtocolSettings().MeasuredDirs = IsChecked(ToggleIds.MeasuredDirs);
            GetProtocolSettings().NetParams = IsChecked(ToggleIds.NetParams);
            GetProtocolSettings().AdjustedDists = IsChecked(ToggleIds.AdjustedDists);
            GetProtocolSettings().AdjustedDirs = IsChecked(ToggleIds.AdjustedDirs);
            GetProtocolSettings().CovMatrix = IsChecked(ToggleIds.CovMatrix);
            GetProtocolSettings().AdjustedValues = IsChecked(ToggleIds.AdjustedValues);
            GetProtocolSettings().MemoryUsage = IsChecked(ToggleIds.MemoryUsage);

            // Runs after every field is written, so listeners see the complete new state; the
            // settings object itself is passed as the changed item.
            SettingsManager.GetChangeTracker().NotifyChanged(GetProtocolSettings(), null);

            // Always returns true; nothing in this method can fail the save.
            return true;
        }

        internal override ResultCode GetNextPage(BuildNode ANode)
        {
            // This page ends the sequence by returning Done.
            return ResultCode.Done;
        }
        // ------------------------------------------------------------------------
        /// <summary>
        /// Konstante Steuerelement-Kennungen dieses Fensters
        /// </summary>
        internal sealed class ToggleIds : KeyHolderBase
        {
            public ToggleIds()
            {
            }
            /// <summary>
            /// Group 0 holds the Simple/Full choice and group 1 the content toggles; ButtonGroup
            /// (20) has no bindings in this class.
            /// </summary>
            internal static readonly ControlGroup ProtocolGroup = new ControlGroup(0);
            internal static readonly ControlGroup ContentGroup = new ControlGroup(1);
            internal static readonly ControlGroup ButtonGroup = new ControlGroup(20);

            /// <summary>
            /// Both groups reuse VarCollection.Button slots starting at Button1, so a binding is
            /// identified by its group and slot together.
            /// </summary>
            public static ControlBinding SimpleProtocol = new ControlBinding(ProtocolGroup, VarCollection.Button1);
            public static ControlBinding FullProtocol = new ControlBinding(ProtocolGroup, VarCollection.Button2);
            public static ControlBinding ApproxCoordinates = new ControlBinding(ContentGroup, VarCollection.Button1);
            public static ControlBinding MeasuredDists = new ControlBinding(ContentGroup, VarCollection.Button2);
            public static ControlBinding MeasuredDirs = new ControlBinding(ContentGroup, VarCollection.Button3);
            public static ControlBinding NetParams = new ControlBinding(ContentGroup, VarCollection.Button4);
            public static ControlBinding AdjustedDists = new ControlBinding(ContentGroup, VarCollection.Button5);
            public static ControlBinding AdjustedDirs = new ControlBinding(ContentGroup, VarCollection.Button6);
            public static ControlBinding CovMatrix = new ControlBinding(ContentGroup, VarCollection.Button7);
            public static ControlBinding AdjustedValues = new ControlBinding(ContentGroup, VarCollection.Button8);
            public static ControlBinding MemoryUsage = new ControlBinding(ContentGroup, VarCollection.Button9);
        }
        #endregion
    }
}
