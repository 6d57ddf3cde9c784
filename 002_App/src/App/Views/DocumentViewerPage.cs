/*
 * Hosts the print preview: the page gives two ways to read and replace what its Viewer control
 * shows, either as a DataSourceView report through Viewer.Document or as a WPF
 * IDocumentPaginatorSource through the DocumentViewerBase property. The dialog hooks return fixed
 * results, so applying settings always succeeds and Execute always asks for the window to be
 * opened.
 */
using Zalsatra.Core.Data.DataSource;
using System;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;

namespace App.Views
{
    /// <summary>
    /// 打印预览
    /// </summary>
    public sealed partial class DocumentViewerPage : ViewerPageBase
    {
        /// <summary>
        /// The title text is fetched from CacheDecoder once per page instance and GetTitle returns
        /// it unchanged.
        /// </summary>
        private readonly String title = CacheDecoder.LookupString(1405753364);

        private static readonly ControlGroup ReportGroup = new ControlGroup(0);

        #region 绑定

        /// <summary>
        /// 查看标题
        /// </summary>
        /// <returns>标题</returns>
        [global::System.Runtime.CompilerServices.SpecialNameAttribute]
        public override String GetTitle()
        {
            return title;
        }
        #endregion

        /// <summary>
        /// 构建界面接口
        /// </summary>
        public DocumentViewerPage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 界面绑定的报表
        /// </summary>
        /// <returns>报表</returns>
        public global::DataSourceView GetDocumentData()
        {
            // Returns the report view given to SetDocumentData, as read from Viewer.Document.
            return Viewer.Document;
        }

        /// <summary>
        /// 设置自定义的报表，用于显示在预览窗口进行预览
        /// </summary>
        /// <param name="view">报表数据视图</param>
        public void SetDocumentData(global::DataSourceView view)
        {
            // Swaps in the report view that the preview window displays.
            Viewer.Document = view;
        }

        /// <summary>
        /// 获取要进行预览的文档
        /// </summary>
        /// <returns>文档</returns>
        public IDocumentPaginatorSource GetDocumentSource()
        {
            // The cast selects the Document property that WPF declares on DocumentViewerBase,
            // typed as IDocumentPaginatorSource, rather than the Document used by the report get
            // and set pair.
            return ((DocumentViewerBase)Viewer).Document;
        }

        /// <summary>
        /// 设置要进行预览的文档
        /// </summary>
        /// <param name="source">文档</param>
        public void SetDocumentSource(IDocumentPaginatorSource source)
        {
            ((DocumentViewerBase)Viewer).Document = source;
        }

        #region 配置

        /// <inheritdoc/>
        internal override void HandleNotification(BuildNode args)
        {
            EventKind kind = args.GetKey();
        }

        /// <inheritdoc/>
        internal override bool ApplySettings(BuildNode args)
        {
            // This page has nothing to check or save, so applying always reports success.
            return true;
        }

        /// <inheritdoc/>
        internal override ResultCode Execute(BuildNode args)
        {
            // Returns OpenWindow whatever args holds.
            return ResultCode.OpenWindow;
        }
        #endregion
    }
}
