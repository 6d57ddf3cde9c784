using System;
using System.Globalization;
using Zalsatra.Core.Data.DataSource;

// The kinds of dialog page of this version: each is a PageBase (controls by binding, source slots,
// the hooks and their order) under the name its pages and their XAML give it.
namespace App.Views
{
    /// <summary>
    /// A page that works on one data source (slot 0) (its number fields and selection are PageBase's).
    /// </summary>
    public abstract class DataSourcePageBase : PageBase
    {
    }

    /// <summary>
    /// A settings dialog page.
    /// </summary>
    public abstract class SettingsDialogBase : PageBase
    {
    }

    /// <summary>
    /// A dialog window that shows a view of the program's data.
    /// </summary>
    public abstract class ViewWindowBase : PageBase
    {
    }

    /// <summary>
    /// A page of a multi-page dialog.
    /// </summary>
    public abstract class DialogPage : PageBase
    {
    }

    /// <summary>
    /// A panel of offset measurements.
    /// </summary>
    public abstract class OffsetPanelBase : PageBase
    {
    }

    /// <summary>
    /// A page of attributes of observations.
    /// </summary>
    public abstract class AttributePageBase : PageBase
    {
    }

    /// <summary>
    /// A page that picks points.
    /// </summary>
    public abstract class PointPageBase : PageBase
    {
    }

    /// <summary>
    /// A search dialog.
    /// </summary>
    public abstract class SearchDialogBase : PageBase
    {
    }

    /// <summary>
    /// A dialog panel.
    /// </summary>
    public abstract class DialogPanel : PageBase
    {
    }

    /// <summary>
    /// An input control placed inside a window (a view with a text box).
    /// </summary>
    public abstract class InputControlBase : ViewBase
    {
    }
}

/// <summary>
/// A window of several pages.
/// </summary>
public abstract class WindowBase : PageBase
{
}
