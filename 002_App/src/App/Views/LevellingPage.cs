/*
 * Edits which levelling observation types a DataTypeFilter admits, with one check box each for
 * back sight, forward sight, side sight and distance. LoadFromModel copies a filter's flags into
 * the boxes, and ApplySettings writes the boxes back into the host's selection filter and then
 * asks the host to refresh. A content-changed notification reloads the boxes from the host's
 * current filter, while HandleLevellingAction resets them from a freshly built Levelling filter.
 * The binding set is built on the first GetBindings call and kept in a static field, so every
 * instance shares it.
 */
using System;
using Zalsatra.Core.Data.DataSource;
using Zalsatra.Core.BaseTypes;

namespace App.Views
{
    /// <summary>
    /// 设置水准数据类型
    /// </summary>
    public sealed partial class LevellingPage : DataTypeEditor
    {
        #region 静态

        /// <summary>
        /// 界面编辑控件
        /// </summary>
        internal sealed class LevellingKeys : KeyHolderBase
        {
            /// <summary>
            /// 后视
            /// </summary>
            internal static ControlBinding LevellingBackKey = new ControlBinding(DataTypeEditor.ColumnKeys.group, ControlNames.LevellingBack);

            /// <summary>
            /// 前视
            /// </summary>
            internal static ControlBinding LevellingFwdKey = new ControlBinding(DataTypeEditor.ColumnKeys.group, ControlNames.LevellingFwd);

            /// <summary>
            /// 侧视
            /// </summary>
            internal static ControlBinding LevellingSideKey = new ControlBinding(DataTypeEditor.ColumnKeys.group, ControlNames.LevellingSide);

            /// <summary>
            /// 距离
            /// </summary>
            internal static ControlBinding DistanceKey = new ControlBinding(DataTypeEditor.ColumnKeys.group, ControlNames.Dist);
        }
        #endregion

        private readonly String identifier;

        private readonly String title = CacheDecoder.LookupString(1405805377);

        #region 绑定

        /// <summary>
        /// Because this field is static, the first GetBindings call on any LevellingPage builds the
        /// set and all later pages reuse it.
        /// </summary>
        private static BindingSet bindings;

        /// <summary>
        /// 构建界面
        /// </summary>
        public LevellingPage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 构建界面并设置数据视图
        /// </summary>
        /// <param name="view">数据视图</param>
        public LevellingPage(global::DataSourceView view) : this()
        {
            // Chaining to this() runs InitializeComponent first, so the controls are created
            // before the view is attached with SetHost.
            SetHost(view);
        }

        /// <summary>
        /// 查看标题
        /// </summary>
        /// <returns>标题</returns>
        [global::System.Runtime.CompilerServices.SpecialNameAttribute]
        public override String GetTitle()
        {
            return title;
        }

        /// <summary>
        /// 查看软件标识码
        /// </summary>
        /// <returns>软件标识码</returns>
        [global::System.Runtime.CompilerServices.SpecialNameAttribute]
        public override String GetIdentifier()
        {
            return identifier;
        }

        /// <summary>
        /// 按水准数据类型重置界面
        /// </summary>
        /// <param name="action">操作标识</param>
        /// <returns>总是 true</returns>
        public override bool HandleLevellingAction(int action)
        {
            // The action code is not read. The boxes are reset from a new filter built for
            // Levelling content, not from the host's filter, and this method does not touch the
            // host.
            DataTypeFilter filter = new DataTypeFilter(GDataSource.DataContentsTypes.Levelling);
            LoadFromModel(filter);
            return true;
        }

        /// <summary>
        /// 查看界面绑定
        /// </summary>
        /// <returns>界面绑定</returns>
        [global::System.Runtime.CompilerServices.SpecialNameAttribute]
        public override BindingSet GetBindings()
        {
            // The field is null only until the first call has built the set.
            if (bindings == null)
            {
                CommandDescriptor[] descriptors = new CommandDescriptor[]
                {
                    new CommandDescriptor(LevellingKeys.LevellingBackKey, ResourceStrings6.LevellingBackText(), ToolTipHelper.BindingMode.Default),
                    new CommandDescriptor(LevellingKeys.LevellingFwdKey, ResourceStrings6.LevellingFwdText(), ToolTipHelper.BindingMode.Default),
                    new CommandDescriptor(LevellingKeys.LevellingSideKey, ResourceStrings6.LevellingSideText(), ToolTipHelper.BindingMode.Default),

                    new CommandDescriptor(LevellingKeys.DistanceKey, ResourceStrings6.DistanceText(), ToolTipHelper.BindingMode.Default),

                };

                // The columns from GetColumns are combined with the four levelling descriptors
                // above to form one binding set.
                bindings = new BindingSet(GetColumns(), descriptors);
            }
            return bindings;
        }
        #endregion

        /// <summary>
        /// 更新匹配参数
        /// </summary>
        internal void LoadFromModel(DataTypeFilter filter)
        {
            // Field visibility is applied first, and then each box mirrors whether the filter
            // allows its type. For example, a filter that allows only LevelBack and Distance
            // leaves the back-sight and distance boxes checked and clears the forward and side
            // boxes.
            ApplyFieldVisibility(this, filter);
            SetChecked(LevellingKeys.LevellingBackKey, filter.IsTypeAllowed(DataType.LevelBack));
            SetChecked(LevellingKeys.LevellingFwdKey, filter.IsTypeAllowed(DataType.LevelFwd));
            SetChecked(LevellingKeys.LevellingSideKey, filter.IsTypeAllowed(DataType.LevelSide));
            SetChecked(LevellingKeys.DistanceKey, filter.IsTypeAllowed(DataType.Distance));
        }

        /// <inheritdoc/>
        internal override void HandleNotification(BuildNode args)
        {
            // Only ContentChanged is handled, and only when a host is attached. Other event kinds,
            // or a missing host, leave the boxes as they are.
            if (args.GetKey() == EventKind.ContentChanged && GetHost() != null)
            {
                // The host is cast with as, so it is expected to be a DataSourceViewModel that can
                // supply its selection filter.
                DataTypeFilter filter = (GetHost() as DataSourceViewModel).GetSelectionModel();
                LoadFromModel(filter);
            }
        }

        /// <inheritdoc/>
        internal override bool ApplySettings(BuildNode args)
        {
            // Without a host nothing is saved, yet the method still returns true.
            if (GetHost() != null)
            {
                DataTypeFilter filter = (GetHost() as DataSourceViewModel).GetSelectionModel();
                // Field selections are saved before the type flags, matching the order
                // LoadFromModel uses when it reads them back.
                SaveFieldSelections(this, filter);
                // 将属性给传递进去
                filter.SetTypeFlag(DataType.LevelBack, IsChecked(LevellingKeys.LevellingBackKey));
                filter.SetTypeFlag(DataType.LevelFwd, IsChecked(LevellingKeys.LevellingFwdKey));
                filter.SetTypeFlag(DataType.LevelSide, IsChecked(LevellingKeys.LevellingSideKey));
                filter.SetTypeFlag(DataType.Distance, IsChecked(LevellingKeys.DistanceKey));
                // The flags are written into the host's own filter object, so RefreshStatus is
                // called only after all four are set, letting the host see the complete selection.
                GetHost().RefreshStatus();
            }
            return true;
        }
    }
}
