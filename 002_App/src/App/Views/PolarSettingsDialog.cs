/*
 * A dialog that edits three numeric polar settings and one on/off option held in the user
 * settings, and that can then run a DistanceInfoCommand over the first bound data source. The
 * constructor binds the root group to Polar data, subscribes to project connect and disconnect
 * events and to extension-module open and close events, and fills the fields from the current
 * settings. Those events and station-selection notifications all end in RefreshState, which
 * decides whether OK is enabled. ApplySettings parses and stores the fields. ValidateAndConfirm
 * builds a confirmation message from the selection and option state and runs the command only if
 * the user agrees.
 */
using Microsoft.Win32;
using System;
using System.Windows.Threading;
using Zalsatra.Core.Data.DataSource;
using System.Windows;
using Zalsatra.Core.BaseTypes;

namespace App.Views
{
    /// <summary>
    /// 设置软件参数
    /// </summary>
    public sealed partial class PolarSettingsDialog : PageBase
    {
        /// <summary>
        /// The title and identifier strings are looked up once per dialog instance and returned as
        /// they are by GetTitle and GetIdentifier.
        /// </summary>
        private readonly String title = CacheDecoder.LookupString(1405752820);

        private readonly String identifier = CacheDecoder.LookupString(1405752797);

        #region 界面

        /// <summary>
        /// 界面编辑控件
        /// </summary>
        internal sealed class PolarKeys : KeyHolderBase
        {
            /// <summary>
            /// BindDataSource attaches the Polar data source to RootGroup, and RefreshState and
            /// HandleNotification test this group for a bound source.
            /// </summary>
            internal static ControlGroup RootGroup = new ControlGroup(0);

            /// <summary>
            /// 文本区域
            /// </summary>
            internal static ControlGroup EditGroup = new ControlGroup(1);

            internal static ControlGroup ButtonGroup = new ControlGroup(20);

            /// <summary>
            /// Edit1
            /// </summary>
            internal static ControlBinding Edit1Key = new ControlBinding(EditGroup, ControlNames.Edit1);

            /// <summary>
            /// Edit2
            /// </summary>
            internal static ControlBinding Edit2Key = new ControlBinding(EditGroup, ControlNames.Edit2);

            /// <summary>
            /// Edit3
            /// </summary>
            internal static ControlBinding Edit3Key = new ControlBinding(EditGroup, ControlNames.Edit3);

            /// <summary>
            /// 按钮1
            /// </summary>
            internal static ControlBinding Button1Key = new ControlBinding(EditGroup, ControlNames.Button1);

            /// <summary>
            /// 确定
            /// </summary>
            internal static ControlBinding OkKey = new ControlBinding(ControlGroup.GetNone(), ControlNames.BtnOk);
        }

        /// <summary>
        /// The set is built once and shared by all instances. Each descriptor pairs a key with its
        /// resource text, and WithRoot labels RootGroup. OkKey sits in the none group rather than
        /// in EditGroup.
        /// </summary>
        private static readonly BindingSet bindings = new BindingSet(new CommandDescriptor[]
        {
            new CommandDescriptor(PolarKeys.Edit1Key, ResourceStrings6.PolarEdit1Text(), ToolTipHelper.BindingMode.Default),
            new CommandDescriptor(PolarKeys.Edit2Key, ResourceStrings6.PolarEdit2Text(), ToolTipHelper.BindingMode.Default),
            new CommandDescriptor(PolarKeys.Edit3Key, ResourceStrings6.PolarEdit3Text(), ToolTipHelper.BindingMode.Default),

            new CommandDescriptor(PolarKeys.Button1Key, ResourceStrings6.PolarButton1Text(), ToolTipHelper.BindingMode.Default),

            new CommandDescriptor(PolarKeys.OkKey, ResourceStrings6.PolarOkText(), ToolTipHelper.BindingMode.Default),

        }).WithRoot(PolarKeys.RootGroup, ResourceStrings6.PolarRootText());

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
        /// 查看界面绑定
        /// </summary>
        /// <returns>界面绑定</returns>
        [global::System.Runtime.CompilerServices.SpecialNameAttribute]
        public override BindingSet GetBindings()
        {
            return bindings;
        }

        #endregion

        /// <summary>
        /// 构建设置软件参数
        /// </summary>
        public PolarSettingsDialog()
        {
            // InitializeComponent runs first so the controls exist before binding, subscribing and
            // filling the fields below.
            InitializeComponent();

            // 调用绑定的方法
            BindDataSource(PolarKeys.RootGroup, GDataSource.DataContentsTypes.Polar, ExportSourceInfo.BindingMode.Default);

            #region 连接状态事件

            // 项目被连接事件
            EventBus.Subscribe(NotificationKind.DatabaseProjectConnected, this, null, OnConnectionChanged, 0);
            // 项目被断开事件
            EventBus.Subscribe(NotificationKind.DatabaseProjectDisconnected, this, null, OnConnectionChanged, 0);
            // 扩展模块加载事件
            EventBus.Subscribe(NotificationKind.ExtensionModuleOpened, this, null, OnConnectionChanged, 0);
            // 扩展模块关闭事件
            EventBus.Subscribe(NotificationKind.ExtensionModuleClosed, this, null, OnConnectionChanged, 0);

            #endregion

            #region 数据加载值

            // 文本区域内容
            SetText(PolarKeys.Edit1Key, AppHost.GetUserSettings().GetPolarSettings().Value1.ToString(CacheDecoder.LookupString(1405702836)));
            // All three values are formatted with the same format string, and the settings object
            // is fetched again for each field.
            SetText(PolarKeys.Edit2Key, AppHost.GetUserSettings().GetPolarSettings().Value2.ToString(CacheDecoder.LookupString(1405702836)));
            SetText(PolarKeys.Edit3Key, AppHost.GetUserSettings().GetPolarSettings().Value3.ToString(CacheDecoder.LookupString(1405702836)));
            // The option box starts from the stored OptionEnabled flag.
            SetChecked(PolarKeys.Button1Key, AppHost.GetUserSettings().GetPolarSettings().OptionEnabled);

            #endregion
        }

        /// <summary>
        /// 连接状态事件
        /// </summary>
        /// <param name="sender">事件触发者</param>
        /// <param name="args">事件参数</param>
        private void OnConnectionChanged(object sender, ChangeArgs args)
        {
            // Any of the four subscribed events, whatever its args, simply rechecks the state of
            // OK.
            RefreshState();
        }

        /// <inheritdoc/>
        public override void RefreshState()
        {
            // OK starts enabled and each failing condition disables it with its own reason, so OK
            // stays enabled only when a station source is bound, a database exists and the tree
            // state is visible. For example, with a station and a database but a hidden tree, only
            // the third check disables it.
            EnableControl(PolarKeys.OkKey);
            if (GetBoundSource(PolarKeys.RootGroup) == null)
            {
                DisableControl(PolarKeys.OkKey, Strings.NoStationSelected());
            }
            // OK is allowed only while DatabaseManager reports a selected database.
            if (!DatabaseManager.HasDatabase())
            {
                DisableControl(PolarKeys.OkKey, Strings.DatabaseNotReady());
            }
            if (!AppHost.GetTreeState().IsVisible())
            {
                DisableControl(PolarKeys.OkKey, Strings.TreeNotLoaded());
            }
        }

        /// <inheritdoc/>
        internal override void HandleNotification(BuildNode args)
        {
            if (args.GetKey() == EventKind.SelectStation)
            {
                bool hasStation = GetBoundSource(PolarKeys.RootGroup) != null;
                // The station state is applied first, then RefreshState rechecks the database
                // and tree conditions as well.
                SetEnabled(PolarKeys.OkKey, hasStation, Strings.NoStationSelected());
                // RefreshState begins by enabling OK again, so the final state comes from its
                // three checks and not from the SetEnabled call above.
                RefreshState();
            }
        }

        /// <inheritdoc/>
        internal override bool ApplySettings(BuildNode args)
        {
            // Fields are parsed and stored one at a time, in order. If Edit2 fails to parse,
            // Value1 has already been written, Value2, Value3 and the option are left as they
            // were, and no change notification is sent.
            double value1;
            if (!TryGetDouble(PolarKeys.Edit1Key, out value1, ValueFormatter.ParseOptions.AllowAll))
            {
                return false;
            }
            AppHost.GetUserSettings().GetPolarSettings().Value1 = value1;
            double value2;
            if (!TryGetDouble(PolarKeys.Edit2Key, out value2, ValueFormatter.ParseOptions.AllowAll))
            {
                return false;
            }
            AppHost.GetUserSettings().GetPolarSettings().Value2 = value2;
            double value3;
            if (!TryGetDouble(PolarKeys.Edit3Key, out value3, ValueFormatter.ParseOptions.AllowAll))
            {
                return false;
            }
            AppHost.GetUserSettings().GetPolarSettings().Value3 = value3;
            // 保存到配置文件
            AppHost.GetUserSettings().GetPolarSettings().OptionEnabled = IsChecked(PolarKeys.Button1Key);
            // Listeners hear about the change to the polar settings only after all three values
            // and the option are stored.
            SettingsManager.GetChangeTracker().NotifyChanged(AppHost.GetUserSettings().GetPolarSettings(), null);
            return true;
        }

        /// <summary>
        /// 确认后执行处理
        /// </summary>
        /// <param name="args">命令参数</param>
        /// <returns>处理结果</returns>
        internal override ResultCode ValidateAndConfirm(BuildNode args)
        {
            // The message is assembled in pieces: an intro, then a selection note or a
            // no-selection note depending on the first data source, the option note only when
            // OptionEnabled is set, and finally the question.
            String message = MessageResources2.ConfirmIntro();
            // Only the first data source is checked here, and the same source is passed to the
            // command below.
            if (GetDataSources()[0].HasSelection())
            {
                message += MessageResources2.SelectionNote();
            } else
            {
                message += MessageResources2.NoSelectionNote();
            }
            if (AppHost.GetUserSettings().GetPolarSettings().OptionEnabled)
            {
                message += MessageResources2.OptionNote();
            }
            message += MessageResources2.ConfirmQuestion();
            // Only a Yes answer runs the command; any other answer skips it.
            if (AppHost.ShowErrorMessage(LogLevel3.Question, message, null, null, MessageOptions.Confirm) == global::DialogResult.Yes)
            {
                // The command walks the first data source with the same args this method received.
                DistanceInfoCommand command = new DistanceInfoCommand();
                command.WalkTraverse(GetDataSources()[0], args);
            }
            // Processed is returned whether or not the user confirmed.
            return ResultCode.Processed;
        }
    }
}
