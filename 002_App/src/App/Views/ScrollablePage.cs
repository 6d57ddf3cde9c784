using System;
using System.Windows;
using System.Windows.Controls;
using System.CodeDom.Compiler;

namespace App.Views
{
    public sealed partial class ScrollablePage : PointListViewModel
    {
        public delegate void PageCallback();

        string title = null;
        public string GetTitle2()
        {
            return title;
        }
        public void SetTitle(string value)
        {
            title = value;
        }
        BaseParameterControl pageModel = null;
        public BaseParameterControl GetPageModel()
        {
            if (pageModel == null)
            {
                pageModel = new BaseParameterControl();
            }
            return pageModel;
        }
        public void SetPageModel(BaseParameterControl model)
        {
            pageModel = model;
            UpdateContent();
        }
        System.Windows.Controls.ScrollViewer scrollViewer = null;
        System.Windows.FrameworkElement contentElement = null;
        void UpdateContent()
        {
            scrollViewer = new System.Windows.Controls.ScrollViewer();
            scrollViewer.HorizontalScrollBarVisibility = ScrollBarVisibility.Auto;
            scrollViewer.VerticalScrollBarVisibility = ScrollBarVisibility.Auto;
            contentElement = GetPageModel().GetVisualElement();
            scrollViewer.Content = contentElement;
            this.Content = scrollViewer;
        }

        public ScrollablePage() : base(ListViewMode.Grid)
        {
            InitializeComponent();
            this.SizeChanged += OnSizeChanged;
            UpdateContent();
        }


        public void OnSizeChanged(object sender, SizeChangedEventArgs e)
        {
            scrollViewer.Width = this.ActualWidth;
            scrollViewer.Height = this.ActualHeight;
        }
        [GeneratedCodeAttribute("PresentationBuildTasks", "6.0.10.0")]
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        internal System.Delegate CreateEventDelegate(System.Type delegateType, string handler)
        {
            return System.Delegate.CreateDelegate(delegateType, this, handler);
        }
    }
}
