using Zalsatra.Core;
using System;
using System.Diagnostics;
using System.Windows;
using System.Windows.Markup;

namespace App.Views {
    /// <summary>
    /// CoordinatesPage2
    /// </summary>
    public sealed class CoordinatesPage2 : DialogBase, IComponentConnector {
        bool _contentLoaded = false;
        private readonly string _displayName = ResourceLookup.LookupString(1405751658);
        private readonly string _categoryName = ResourceLookup.LookupString(1405751668);
        private StateBuilder _reqIn = new StateBuilder();

        public CoordinatesPage2()
        {
            InitializeComponent();
            setSourceType(Controls2.CoordsSlot, Zalsatra.Core.Data.DataSource.GDataSource.DataContentsTypes.Coords, ExportSourceInfo.BindingMode.Default);
            SetChecked(Controls2.Control1Flag, true);
            SetChecked(Controls2.Control2Flag, true);
            setContentText(Controls2.Edit1Value, AppHost.GetSession().getCoordsSettings().value1.ToString());
            setContentText(Controls2.Edit2Value, AppHost.GetSession().getCoordsSettings().value2.ToString());
        }//method

        /// <summary>
        /// InitializeComponent
        /// </summary>
        [DebuggerNonUserCode()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "6.0.10.0")]
        public void InitializeComponent()
        {
            if (_contentLoaded)
            {
                return;
            }
            _contentLoaded = true;
            Uri resourceLocater = new Uri(ResourceLookup.LookupString(1405751620), System.UriKind.Relative);
            System.Windows.Application.LoadComponent(this, resourceLocater);
        }

        [DebuggerNonUserCode()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "6.0.10.0")]
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        void IComponentConnector.Connect(int connectionId, object target)
        {
            _contentLoaded = true;
        }

        internal sealed class Controls2 : ControlBindingBase {
            internal static readonly ColumnSlot CoordsSlot = new ColumnSlot(0);
            internal static readonly ColumnSlot ControlSlot = new ColumnSlot(1);
            internal static readonly ColumnSlot EditSlot = new ColumnSlot(2);
            internal static readonly ColumnSlot ButtonSlot = new ColumnSlot(10);
            internal static readonly ControlBinding
                Control1Flag = new ControlBinding(ControlSlot, UiControlId.Control1),
                Edit1Value = new ControlBinding(ControlSlot, UiControlId.Edit),
                Control2Flag = new ControlBinding(EditSlot, UiControlId.Control1),
                Edit2Value = new ControlBinding(EditSlot, UiControlId.Edit),
                ProcessButton = new ControlBinding(ButtonSlot, UiControlId.BtnProcess);
        }

        private static readonly BindingSet dependencyKeysHost_ = new BindingSet(
            new CommandDescriptor[] {
                new CommandDescriptor(Controls2.Control1Flag,   Catalog.checkBoxKind(),   ToolTipHelper.BindingMode.USE_NONE),
                new CommandDescriptor(Controls2.Edit1Value,     Catalog.editKind(),       ToolTipHelper.BindingMode.USE_NONE),
                new CommandDescriptor(Controls2.Control2Flag,   Catalog.checkBoxKind(),   ToolTipHelper.BindingMode.USE_NONE),
                new CommandDescriptor(Controls2.Edit2Value,     Catalog.editKind(),       ToolTipHelper.BindingMode.USE_NONE),
                new CommandDescriptor(Controls2.ProcessButton,  Catalog.buttonKind(),     ToolTipHelper.BindingMode.USE_NONE),
            }
        ).withDefault(Controls2.CoordsSlot, Catalog.coordsKind());

        public override string GetDisplayName()
        {
            return _displayName;
        }//method

        public override string GetCategoryName()
        {
            return _categoryName;
        }//method

        public override bool Initialize(int outputGDataID)
        {
            getGDataIDList().setAt(0, AppHelpers.FindDefaultSource(Zalsatra.Core.Data.DataSource.GDataSource.DataContentsTypes.Coords));

            SetChecked(Controls2.Control1Flag, true);
            SetChecked(Controls2.Control2Flag, true);

            setContentText(Controls2.Edit1Value, ResourceLookup.LookupString(1405704642));
            setContentText(Controls2.Edit2Value, ResourceLookup.LookupString(1405704642));

            RefreshState();
            return true;
        }//method

        public override BindingSet GetBindings()
        {
            return dependencyKeysHost_;
        }//method

        internal override void OnStateChanged(CommandArgs msg)
        {
            if (msg.GetKey() == CommandId.SUSPENDED)
            {
                RefreshState();
            }
            if (msg.GetKey() == CommandId.GDATA_UPDATED)
            {
                RefreshState();
            }
        }//method

        public void RefreshState()
        {
            clearNotification(Controls2.ProcessButton);

            if (getDataItem(Controls2.CoordsSlot) == null)
            {
                refreshNotification(Controls2.ProcessButton, Strings.getFileDoesntExist());
            }
            if (!IsChecked(Controls2.Control1Flag) && !IsChecked(Controls2.Control2Flag))
            {
                refreshNotification(Controls2.ProcessButton, Strings.getUnnamed());
            }

            setEnabled(Controls2.Edit1Value, IsChecked(Controls2.Control1Flag));
            setEnabled(Controls2.Edit2Value, IsChecked(Controls2.Control2Flag));
        }//method

        internal override bool TryBuildOutput(CommandArgs msg)
        {
            _reqIn.setupGDataID(getGDataIDList()[0]);

            _reqIn.setBitFlag(StateBuilder.StateFlags.EMPTY);
            if (isAllConfirmed())
            {
                _reqIn.setBitFlag(_reqIn.getBitFlag() | StateBuilder.StateFlags.CONFIRMED_ALL);
            }

            if (IsChecked(Controls2.Control1Flag))
            {
                if (!tryGetUserInputSelected(Controls2.Edit1Value, out int dataType, msg.GetFlags()))
                {
                    return false;
                }
                _reqIn.setType(dataType);
                _reqIn.setBitFlag(_reqIn.getBitFlag() | StateBuilder.StateFlags.GDM_EDITTED);
            }

            if (IsChecked(Controls2.Control2Flag))
            {
                if (!tryGetUserInputSelected(Controls2.Edit2Value, out int value, msg.GetFlags()))
                {
                    return false;
                }
                _reqIn.setValid(value);
                _reqIn.setBitFlag(_reqIn.getBitFlag() | StateBuilder.StateFlags.GDM_VALIDATED);
            }

            return true;
        }//method

        internal override ResultCode Finish(CommandArgs msg)
        {
            _reqIn.generate();
            return ResultCode.SUCCESS_AND_WAIT;
        }//method
    }//class
}//namespace
