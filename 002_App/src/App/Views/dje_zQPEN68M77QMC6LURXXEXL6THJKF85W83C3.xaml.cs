/*
 * A dialog page that edits a project's tab icon settings: three icon-name text fields, a
 * default/custom choice and seven display switches. Values flow from the Project of an
 * AlignmentCalculator into the controls through InitDialog. That happens either at construction
 * with a supplied calculator or in TryLoadSettings, which first loads a fresh calculator from a
 * path. SaveToModel later copies the control values back into whichever calculator _f holds at
 * that moment. The static map _L pairs each ControlBindings key with its label string.
 */
namespace App.Views
{
    public sealed class dje_zQPEN68M77QMC6LURXXEXL6THJKF85W83C3_ejd : DialogPageBase, System.Windows.Markup.IComponentConnector
    {
        /// <summary>
        /// GetResourceKey returns this prefix as is, and nothing in the class changes it.
        /// </summary>
        string _icon_path = "icons/tab/";
        string _icon_ext;
        
        /// <summary>
        /// InitializeComponent checks this flag so the markup is loaded only once per instance,
        /// even if it is called again.
        /// </summary>
        bool _contentLoaded;
        /// <summary>
        /// Starts as a new calculator, so _f is set even when only the parameterless constructor
        /// runs. InitDialog replaces it through SetCalculator.
        /// </summary>
        AlignmentCalculator _f = new AlignmentCalculator();
        public dje_zQPEN68M77QMC6LURXXEXL6THJKF85W83C3_ejd()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Chaining to this() runs InitializeComponent first, so the controls exist before
        /// InitDialog writes values into them.
        /// </summary>
        internal dje_zQPEN68M77QMC6LURXXEXL6THJKF85W83C3_ejd(AlignmentCalculator f) : this()
        {
           
            this.InitDialog(f);
        }

        /// <summary>
        /// InitDialog reads the calculator through this accessor, while SaveToModel reads _f
        /// directly; both reach the same field.
        /// </summary>
        private AlignmentCalculator GetCalculator()
        {
            return _f;
        }
        private void SetCalculator(AlignmentCalculator value)
        {
            _f = value;
        }

        /// <summary>
        /// This stores f first, because every following read goes through GetCalculator(). Each call
        /// copies one project value into a control: three icon-name fields, the default/custom pair
        /// and seven display switches.
        /// </summary>
        private void InitDialog(AlignmentCalculator f)
        {
            this.SetCalculator(f);
            this.set_string(ControlBindings.Edit1Binding, this.GetCalculator().Project.get_idpj_vm().icon_tab);
            this.set_string(ControlBindings.Edit2Binding, this.GetCalculator().Project.get_idpj_vm().icon_tab_list);
            this.set_string(ControlBindings.Edit3Binding, this.GetCalculator().Project.get_idpj_vm().icon_tab_doc);
            // The two flags form a complementary pair: with is_default true, Button1Flag is
            // checked and Button2Flag cleared, and with false the reverse.
            this.set_check(ControlBindings.Button1Flag, new bool?(this.GetCalculator().Project.get_idpj_vm().is_default));
            this.set_check(ControlBindings.Button2Flag, new bool?(!this.GetCalculator().Project.get_idpj_vm().is_default));
            this.set_check(ControlBindings.Button1Option, new bool?(this.GetCalculator().Project.get_prj_config_for_read_and_write().show_with_no_icons_by_TAB));
            this.set_check(ControlBindings.Button2Option, new bool?(this.GetCalculator().Project.get_prj_config_for_read_and_write().show_with_empty_icons_by_TAB));
            this.set_check(ControlBindings.Button4Option, new bool?(this.GetCalculator().Project.get_prj_config_for_read_and_write().show_with_no_icons_by_df_TAB));
            this.set_check(ControlBindings.Button5Option, new bool?(this.GetCalculator().Project.get_prj_config_for_read_and_write().show_with_empty_icons_by_df_TAB));
            this.set_check(ControlBindings.Button3Option, new bool?(this.GetCalculator().Project.get_prj_config_for_read_and_write().show_with_empty_icons_by_dl));
            this.set_check(ControlBindings.Button6Option, new bool?(this.GetCalculator().Project.get_prj_config_for_read_and_write().show_with_no_icons_by_df_list));
            this.set_check(ControlBindings.Button7Option, new bool?(this.GetCalculator().Project.get_prj_config_for_read_and_write().show_with_no_icons_by_list));
        }

        /// <summary>
        /// Static, so every instance shares one map of twelve entries: three text fields, two flags
        /// and seven options, each paired with its label string.
        /// </summary>
        private static readonly BindingSet _L = new BindingSet(new CommandDescriptor[] {
        new CommandDescriptor(ControlBindings.Edit1Binding, ResourceStrings6.TabIconLabel(), ToolTipHelper.BindingMode.Default),
        new CommandDescriptor(ControlBindings.Edit2Binding, ResourceStrings6.TabListIconLabel(), ToolTipHelper.BindingMode.Default),
        new CommandDescriptor(ControlBindings.Edit3Binding, ResourceStrings6.TabDocIconLabel(), ToolTipHelper.BindingMode.Default),
        new CommandDescriptor(ControlBindings.Button1Flag, ResourceStrings6.DefaultIconsLabel(), ToolTipHelper.BindingMode.Default),
        new CommandDescriptor(ControlBindings.Button2Flag, ResourceStrings6.CustomIconsLabel(), ToolTipHelper.BindingMode.Default),
        new CommandDescriptor(ControlBindings.Button1Option, ResourceStrings6.NoTabIconsLabel(), ToolTipHelper.BindingMode.Default),
        new CommandDescriptor(ControlBindings.Button2Option, ResourceStrings6.EmptyTabIconsLabel(), ToolTipHelper.BindingMode.Default),
        new CommandDescriptor(ControlBindings.Button3Option, ResourceStrings6.EmptyDlIconsLabel(), ToolTipHelper.BindingMode.Default),
        new CommandDescriptor(ControlBindings.Button4Option, ResourceStrings6.NoDfTabIconsLabel(), ToolTipHelper.BindingMode.Default),
        new CommandDescriptor(ControlBindings.Button5Option, ResourceStrings6.EmptyDfTabIconsLabel(), ToolTipHelper.BindingMode.Default),
        new CommandDescriptor(ControlBindings.Button6Option, ResourceStrings6.NoDfListIconsLabel(), ToolTipHelper.BindingMode.Default),
        new CommandDescriptor(ControlBindings.Button7Option, ResourceStrings6.NoListIconsLabel(), ToolTipHelper.BindingMode.Default)
        });

        public override string GetResourceKey()
        {
            return _icon_path;
        }

        public override string GetSecondaryResourceKey()
        {
            return _icon_ext;
        }

        /// <summary>
        /// Loads into a separate calculator first, so a failed load leaves the current _f and the
        /// control values untouched. The argument e is not read.
        /// </summary>
        public override bool TryLoadSettings(int e)
        {
            AlignmentCalculator f = new AlignmentCalculator();
            if (f.LoadFromPath(AppHelpers.GetSecondaryKey().obj_sy(new PathSegment("T0002"))) == false)
            {
                // On failure it logs a stored message and returns false without touching any
                // control.
                Logger.Log(CacheDecoder.LookupString(1405805975));
                return false;
            }
            // Only after a successful load does InitDialog replace _f and refresh every control
            // from the new project.
            this.InitDialog(f);
            return true;
        }

        public override BindingSet GetBindingMap()
        {
            return _L;
        }

        internal override bool SaveToModel(BuildNode v)
        {
            // Each icon name is stored with surrounding whitespace trimmed, so a value of "  tab
            // " is saved as "tab".
            this._f.Project.get_idpj_vm().icon_tab = this.get_string(ControlBindings.Edit1Binding, ValueFormatter.ParseOptions.Trim, null);
            this._f.Project.get_idpj_vm().icon_tab_list = this.get_string(ControlBindings.Edit2Binding, ValueFormatter.ParseOptions.Trim, null);
            this._f.Project.get_idpj_vm().icon_tab_doc = this.get_string(ControlBindings.Edit3Binding, ValueFormatter.ParseOptions.Trim, null);
            // Only Button1Flag is read back, because the custom flag is always the inverse of
            // is_default when loaded. Checking Button1Flag saves true, and otherwise false.
            this._f.Project.get_idpj_vm().is_default = this.get_check(ControlBindings.Button1Flag);
            // save_idpj_vm follows the four assignments above, so it sees the new icon names and
            // default flag. The display switches below go to the project config object after that
            // call.
            this._f.Project.save_idpj_vm();
            // Each switch is read from the option control it was loaded from in InitDialog. The
            // order differs, but the pairs are the same.
            this._f.Project.get_prj_config_for_read_and_write().show_with_no_icons_by_TAB = this.get_check(ControlBindings.Button1Option);
            this._f.Project.get_prj_config_for_read_and_write().show_with_empty_icons_by_TAB = this.get_check(ControlBindings.Button2Option);
            this._f.Project.get_prj_config_for_read_and_write().show_with_no_icons_by_list = this.get_check(ControlBindings.Button7Option);
            this._f.Project.get_prj_config_for_read_and_write().show_with_empty_icons_by_dl = this.get_check(ControlBindings.Button3Option);
            this._f.Project.get_prj_config_for_read_and_write().show_with_no_icons_by_df_TAB = this.get_check(ControlBindings.Button4Option);
            this._f.Project.get_prj_config_for_read_and_write().show_with_empty_icons_by_df_TAB = this.get_check(ControlBindings.Button5Option);
            this._f.Project.get_prj_config_for_read_and_write().show_with_no_icons_by_df_list = this.get_check(ControlBindings.Button6Option);
            return true;
        }

        /// <summary>
        /// Every apply on this page ends with ApplyAndClose, whatever BuildNode is passed.
        /// </summary>
        internal override ResultCode GetApplyResult(BuildNode v)
        {
            return ResultCode.ApplyAndClose;
        }
        /// <summary>
        /// Sets _contentLoaded before loading the XAML by its relative component URI, so a repeated
        /// call returns at once.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "6.0.10.0")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public void InitializeComponent()
        {
            if (_contentLoaded)
            {
                return;
            }
            _contentLoaded = true;
            System.Uri resourceLocater = new System.Uri("/GOEasy-13;component/dje_zqpen68m77qmc6lurxxexl6thjkf85w83c3.xaml", System.UriKind.Relative);
            System.Windows.Application.LoadComponent(this, resourceLocater);
        }
        
        /// <summary>
        /// Wires up no named elements. It only marks the content as loaded.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "6.0.10.0")]
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
        void global::System.Windows.Markup.IComponentConnector.Connect(int connectionId, object target)
        {
            this._contentLoaded = true;
        }
        
        /// <summary>
        /// Each key is a control group plus a scope. The group keeps apart keys that share a scope.
        /// </summary>
        internal sealed class ControlBindings : KeyHolderBase
        {
            internal static readonly ControlGroup TextBoxGroup = new ControlGroup(0);
            internal static readonly ControlGroup ButtonPairGroup = new ControlGroup(1);
            internal static readonly ControlGroup ButtonGroup = new ControlGroup(2);
            internal static readonly ControlGroup ExtraGroup = new ControlGroup(20);

            public static ControlBinding Edit1Binding = new ControlBinding(TextBoxGroup, BindingScope.Edit1);
            public static ControlBinding Edit2Binding = new ControlBinding(TextBoxGroup, BindingScope.Edit2);
            public static ControlBinding Edit3Binding = new ControlBinding(TextBoxGroup, BindingScope.Edit3);

            /// <summary>
            /// Button1Flag and Button1Option share BindingScope.Button1, and only ButtonPairGroup
            /// versus ButtonGroup tells them apart.
            /// </summary>
            public static ControlBinding Button1Flag = new ControlBinding(ButtonPairGroup, BindingScope.Button1);
            public static ControlBinding Button2Flag = new ControlBinding(ButtonPairGroup, BindingScope.Button2);

            public static ControlBinding Button1Option = new ControlBinding(ButtonGroup, BindingScope.Button1);
            public static ControlBinding Button2Option = new ControlBinding(ButtonGroup, BindingScope.Button2);
            public static ControlBinding Button3Option = new ControlBinding(ButtonGroup, BindingScope.Button3);
            public static ControlBinding Button4Option = new ControlBinding(ButtonGroup, BindingScope.Button4);
            public static ControlBinding Button5Option = new ControlBinding(ButtonGroup, BindingScope.Button5);
            public static ControlBinding Button6Option = new ControlBinding(ButtonGroup, BindingScope.Button6);
            public static ControlBinding Button7Option = new ControlBinding(ButtonGroup, BindingScope.Button7);
        }
    }
}
