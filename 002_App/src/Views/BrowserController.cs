using System;
using System.Windows.Controls;
using Zalsatra.Core.Io;

namespace Views
{
    /// <summary>
    /// The browser part of PathBrowserWindow (its markup hosts one; no file of the first commit
    /// holds the class): shows a folder's files or a file in a WebBrowser.
    /// </summary>
    public sealed class BrowserController : UserControl
    {
        private readonly PathBrowser browser;

        public BrowserController()
        {
            WebBrowser view = new WebBrowser();
            Content = view;
            browser = new PathBrowser(view);
        }

        public PathBrowser GetBrowser()
        {
            return browser;
        }
    }

    /// <summary>
    /// Opens a path (folder or file) in the hosted WebBrowser.
    /// </summary>
    public sealed class PathBrowser
    {
        private readonly WebBrowser view;

        public PathBrowser(WebBrowser view)
        {
            this.view = view;
        }

        public void OpenPath(GPathName path)
        {
            view.Navigate(new Uri(path.GetFullPath()));
        }
    }
}
