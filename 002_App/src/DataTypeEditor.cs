/*
 * Keeps a DataTypeFilter and a page's checkboxes in step, one checkbox per data column.
 * ApplyFieldVisibility copies the filter's flags into the controls, and SaveFieldSelections writes
 * the controls back into the filter. ApplyChanges then hands the host's selection model to the
 * host's data source and raises a display-format notification. The host view set through SetHost
 * is shared state: source-dependent columns are only checked when a host with a data source is
 * present. The user's complete-number setting decides whether prefix and number are separate
 * columns or one combined column.
 */
using System.Windows;
using App.Views;
using Zalsatra.Core.BaseTypes;
using Zalsatra.Core.Data.DataSource;

/// <summary>
/// Base of the pages which select the data types to be shown.
/// </summary>
public abstract class DataTypeEditor : PageBase
{
    /// <summary>
    /// Static and shared by every page, with one descriptor per binding in ColumnKeys; the note and
    /// observed labels get the extra source mark because those two columns are checked against the
    /// data source in ApplyFieldVisibility.
    /// </summary>
    internal static CommandDescriptor[] columns = new CommandDescriptor[]
    {
        new CommandDescriptor(ColumnKeys.prefixKey, ResourceStrings6.PrefixLabel(), ToolTipHelper.BindingMode.Default),
        new CommandDescriptor(ColumnKeys.numKey, ResourceStrings6.NumberLabel(), ToolTipHelper.BindingMode.Default),
        new CommandDescriptor(ColumnKeys.typeKey, ResourceStrings6.TypeLabel(), ToolTipHelper.BindingMode.Default),
        new CommandDescriptor(ColumnKeys.precKey, ResourceStrings6.PrecisionLabel(), ToolTipHelper.BindingMode.Default),
        new CommandDescriptor(ColumnKeys.originKey, ResourceStrings6.OriginLabel(), ToolTipHelper.BindingMode.Default),
        new CommandDescriptor(ColumnKeys.codeKey, ResourceStrings6.CodeLabel(), ToolTipHelper.BindingMode.Default),
        new CommandDescriptor(ColumnKeys.noteKey, string.Concat(ResourceStrings6.NoteLabel(), ResourceStrings6.RequiresSourceMark()), ToolTipHelper.BindingMode.Default),
        new CommandDescriptor(ColumnKeys.createdKey, ResourceStrings6.CreatedLabel(), ToolTipHelper.BindingMode.Default),
        new CommandDescriptor(ColumnKeys.modifiedKey, ResourceStrings6.ModifiedLabel(), ToolTipHelper.BindingMode.Default),
        new CommandDescriptor(ColumnKeys.observedKey, string.Concat(ResourceStrings6.ObservedLabel(), ResourceStrings6.RequiresSourceMark()), ToolTipHelper.BindingMode.Default),
        new CommandDescriptor(ColumnKeys.control1Key, ResourceStrings6.FilterLabel(), ToolTipHelper.BindingMode.Default),
    };

    /// <summary>
    /// Null until SetHost is called; ApplyChanges does nothing to the data source while it is null,
    /// and ApplyFieldVisibility then passes a null source to ApplySourceState.
    /// </summary>
    private DataSourceView? host;

    /// <summary>
    /// The constructor.
    /// </summary>
    protected DataTypeEditor()
    {
    }

    /// <summary>
    /// Gets the column descriptors.
    /// </summary>
    /// <returns>The column descriptors.</returns>
    protected CommandDescriptor[] GetColumns()
    {
        // Returns the static array itself, not a copy, so changing an element changes it for every
        // page.
        return columns;
    }

    /// <summary>
    /// Gets the host view.
    /// </summary>
    /// <returns>The host view.</returns>
    public DataSourceView? GetHost()
    {
        return this.host;
    }

    /// <summary>
    /// Sets the host view.
    /// </summary>
    /// <param name="value">Value to set.</param>
    public void SetHost(DataSourceView? value)
    {
        this.host = value;
    }

    /// <summary>
    /// Sets the state of a control according to whether the data source defines the item.
    /// </summary>
    /// <param name="source">The data source.</param>
    /// <param name="filter">The data type filter.</param>
    /// <param name="control">The control.</param>
    /// <param name="dataType">The data type.</param>
    /// <param name="kind">The item kind.</param>
    internal void ApplySourceState(GDataSource? source, DataTypeFilter filter, ControlBinding control, DataType dataType, ItemKind kind)
    {
        // With a null source the control and the filter are both left exactly as they were.
        if (source != null)
        {
            this.EnableControl(control);
            // When the host's data source defines this item kind, the checkbox simply mirrors the
            // filter and stays enabled.
            if (this.GetHost()!.GetDataSource().HasDefinition(kind))
            {
                this.SetChecked(control, filter.IsTypeAllowed(dataType));
                return;
            }

            // The flag is cleared in the filter itself, so the filter stops asking for this type
            // even if the page is never saved; the control is then disabled with the
            // not-in-data-source text as its reason.
            filter.SetTypeFlag(dataType, false);
            this.SetEnabled(control, false);
            this.DisableControl(control, Strings.NotInDataSourceText());
        }
    }

    /// <summary>
    /// Shows the state of the filter in the controls.
    /// </summary>
    /// <param name="component">The component with the controls.</param>
    /// <param name="filter">The data type filter.</param>
    internal void ApplyFieldVisibility(PageBase component, DataTypeFilter filter)
    {
        if (AppHost.GetUserSettings().GetNumbering().UseCompleteNumber)
        {
            // In complete-number mode one checkbox stands for both flags, e.g. CompleteNum false
            // and Num true still shows it checked.
            component.SetChecked(ColumnKeys.numKey, filter.GetTypeFlag(DataType.CompleteNum) || filter.GetTypeFlag(DataType.Num));
        }
        else
        {
            component.SetChecked(ColumnKeys.prefixKey, filter.GetTypeFlag(DataType.NumPrefix));
            component.SetChecked(ColumnKeys.numKey, filter.GetTypeFlag(DataType.Num));
        }

        // Reads the same setting again to show or hide the prefix column, because in
        // complete-number mode the number column already covers the prefix.
        if (AppHost.GetUserSettings().GetNumbering().UseCompleteNumber)
        {
            this.SetVisibility(ColumnKeys.prefixKey, Visibility.Collapsed);
        }
        else
        {
            this.SetVisibility(ColumnKeys.prefixKey, Visibility.Visible);
        }

        // A component need not hold every column, so each optional control is looked up first; any
        // missing control is skipped and its filter flag is not read.
        if (component.FindControl(ColumnKeys.typeKey) != null)
        {
            component.SetChecked(ColumnKeys.typeKey, filter.IsTypeAllowed(DataType.Type));
        }

        if (component.FindControl(ColumnKeys.precKey) != null)
        {
            component.SetChecked(ColumnKeys.precKey, filter.IsTypeAllowed(DataType.Prec));
        }

        if (component.FindControl(ColumnKeys.originKey) != null)
        {
            component.SetChecked(ColumnKeys.originKey, filter.IsTypeAllowed(DataType.Origin));
        }

        if (component.FindControl(ColumnKeys.codeKey) != null)
        {
            component.SetChecked(ColumnKeys.codeKey, filter.IsTypeAllowed(DataType.Code));
        }

        if (component.FindControl(ColumnKeys.noteKey) != null)
        {
            component.SetChecked(ColumnKeys.noteKey, filter.IsTypeAllowed(DataType.Note));
        }

        // The observed control's presence also triggers the source check for the note column,
        // which can override the note state set just above.
        if (component.FindControl(ColumnKeys.observedKey) != null)
        {
            this.ApplySourceState(this.GetHost()?.GetDataSource(), filter, ColumnKeys.observedKey, DataType.DateObserved, ItemKind.DateObserved);
            this.ApplySourceState(this.GetHost()?.GetDataSource(), filter, ColumnKeys.noteKey, DataType.Note, ItemKind.Note);
        }

        if (component.FindControl(ColumnKeys.createdKey) != null)
        {
            component.SetChecked(ColumnKeys.createdKey, filter.IsTypeAllowed(DataType.DateCreated));
        }

        if (component.FindControl(ColumnKeys.modifiedKey) != null)
        {
            component.SetChecked(ColumnKeys.modifiedKey, filter.IsTypeAllowed(DataType.DateModified));
        }

        if (component.FindControl(ColumnKeys.control1Key) != null)
        {
            component.SetChecked(ColumnKeys.control1Key, filter.FilterEnabled());
        }
    }

    /// <summary>
    /// Stores the selections of the controls into the filter.
    /// </summary>
    /// <param name="component">The component with the controls.</param>
    /// <param name="filter">The data type filter.</param>
    internal void SaveFieldSelections(PageBase component, DataTypeFilter filter)
    {
        // Must use the same numbering setting as ApplyFieldVisibility, so that values are read
        // from the same checkboxes they were shown in.
        if (AppHost.GetUserSettings().GetNumbering().UseCompleteNumber)
        {
            // One checkbox drives both flags: checking the number column sets CompleteNum and Num
            // to true, and unchecking sets both to false.
            filter.SetTypeFlag(DataType.CompleteNum, component.IsChecked(ColumnKeys.numKey));
            filter.SetTypeFlag(DataType.Num, component.IsChecked(ColumnKeys.numKey));
        }
        else
        {
            // In split mode prefix and number are saved independently, and CompleteNum is left
            // unchanged.
            filter.SetTypeFlag(DataType.NumPrefix, component.IsChecked(ColumnKeys.prefixKey));
            filter.SetTypeFlag(DataType.Num, component.IsChecked(ColumnKeys.numKey));
        }

        if (component.FindControl(ColumnKeys.typeKey) != null)
        {
            filter.SetTypeFlag(DataType.Type, component.IsChecked(ColumnKeys.typeKey));
        }

        // One precision checkbox writes both Prec and Prec2, while ApplyFieldVisibility shows it
        // from Prec alone.
        if (component.FindControl(ColumnKeys.precKey) != null)
        {
            filter.SetTypeFlag(DataType.Prec, component.IsChecked(ColumnKeys.precKey));
            filter.SetTypeFlag(DataType.Prec2, component.IsChecked(ColumnKeys.precKey));
        }

        if (component.FindControl(ColumnKeys.originKey) != null)
        {
            filter.SetTypeFlag(DataType.Origin, component.IsChecked(ColumnKeys.originKey));
        }

        if (component.FindControl(ColumnKeys.codeKey) != null)
        {
            filter.SetTypeFlag(DataType.Code, component.IsChecked(ColumnKeys.codeKey));
        }

        if (component.FindControl(ColumnKeys.noteKey) != null)
        {
            filter.SetTypeFlag(DataType.Note, component.IsChecked(ColumnKeys.noteKey));
        }

        if (component.FindControl(ColumnKeys.observedKey) != null)
        {
            filter.SetTypeFlag(DataType.DateObserved, component.IsChecked(ColumnKeys.observedKey));
        }

        if (component.FindControl(ColumnKeys.createdKey) != null)
        {
            filter.SetTypeFlag(DataType.DateCreated, component.IsChecked(ColumnKeys.createdKey));
        }

        if (component.FindControl(ColumnKeys.modifiedKey) != null)
        {
            filter.SetTypeFlag(DataType.DateModified, component.IsChecked(ColumnKeys.modifiedKey));
        }

        // This checkbox switches the whole filter on or off rather than setting a single data type
        // flag.
        if (component.FindControl(ColumnKeys.control1Key) != null)
        {
            filter.SetFilterEnabled(this.IsChecked(ColumnKeys.control1Key));
        }
    }

    /// <summary>
    /// Applies the selection to the data source of the host.
    /// </summary>
    /// <param name="node">The build node.</param>
    /// <returns>True: the page may close.</returns>
    internal override bool ApplyChanges(BuildNode node)
    {
        if (this.GetHost() != null)
        {
            // The host is cast to DataSourceViewModel to obtain its selection model, which is
            // passed to the data source through SetContentsDescriptorIfIdle.
            this.GetHost()!.GetDataSource().SetContentsDescriptorIfIdle((this.GetHost() as DataSourceViewModel)!.GetSelectionModel());
            // Raised only after the contents descriptor has been handed over, so listeners
            // reacting to the notification see the new selection.
            EventBus.Raise(NotificationKind.DisplayFormatsChanged, null);
            // The host's status is refreshed last, after the data source and listeners have been
            // updated.
            this.GetHost()!.RefreshStatus();
        }

        // Without a host nothing is applied, yet the page may still close.
        return true;
    }

    /// <summary>
    /// Keys of the controls of the page.
    /// </summary>
    internal sealed class ColumnKeys : KeyHolderBase
    {
        /// <summary>
        /// All eleven bindings share this group 0, so they are told apart only by their control
        /// names.
        /// </summary>
        internal static readonly ControlGroup group = new ControlGroup(0);
        internal static ControlBinding prefixKey = new ControlBinding(group, ControlNames.Prefix);
        internal static ControlBinding numKey = new ControlBinding(group, ControlNames.Num);
        internal static ControlBinding typeKey = new ControlBinding(group, ControlNames.Type);
        internal static ControlBinding precKey = new ControlBinding(group, ControlNames.Prec);
        internal static ControlBinding originKey = new ControlBinding(group, ControlNames.Origin);
        internal static ControlBinding codeKey = new ControlBinding(group, ControlNames.Code);
        internal static ControlBinding noteKey = new ControlBinding(group, ControlNames.Note);
        internal static ControlBinding createdKey = new ControlBinding(group, ControlNames.DateCreated);
        internal static ControlBinding modifiedKey = new ControlBinding(group, ControlNames.DateModified);
        internal static ControlBinding observedKey = new ControlBinding(group, ControlNames.DateObserved);
        internal static readonly ControlBinding control1Key = new ControlBinding(group, ControlNames.Control1);

        /// <summary>
        /// The constructor.
        /// </summary>
        public ColumnKeys()
        {
        }
    }
}
