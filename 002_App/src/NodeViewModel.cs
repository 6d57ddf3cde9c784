public class NodeViewModel
{
    private RowValueAccessor accessor;

    private bool _selected;

    private bool _visible = true;

    private bool _showHeight = true;

    private bool _showLevel = true;

    private bool _showHorAngle = true;

    private bool _showHCorr = true;

    private bool _showDist = true;

    private bool _showDHeight = true;

    /// <summary>
    /// View mode; when not assigned the default mode is used
    /// </summary>
    private ValueFormatter.FormatOptions viewMode;

    private ValueFormatter formatter;

    public NodeViewModel()
    {
        // The constructor always installs an accessor bound to this instance, so GetHost never
        // returns null unless SetHost is later given null.
        SetHost(new RowValueAccessor(this));
    }

    /// <summary>
    /// See <see cref="SetHost"/>
    /// </summary>
    public RowValueAccessor GetHost()
    {
        return accessor;
    }

    /// <summary>
    /// See <see cref="GetHost"/>
    /// </summary>
    public void SetHost(RowValueAccessor l)
    {
        accessor = l;
    }

    /// <summary>
    /// If the whole view is visible (true), while changing this value effects the text and the graph
    /// </summary>
    public bool AllVisible
    {
        get => _visible;
        set
        {
            // Both setters below run after _visible is set; setting false clears both flags,
            // setting true sets both and leaves the view visible.
            _visible = value;
            TextVisible = value;
            GraphVisible = value;
        }
    }

    /// <summary>
    /// If the text is visible (true), while changing this value effects the visibility of the whole view
    /// </summary>
    public bool TextVisible
    {
        get => _visible && _showHeight;
        set
        {
            // Turning the text on makes the whole view visible again; turning it off hides the
            // view only when the graph is already off.
            if (value)
                _visible = true;
            else if (!_showLevel)
                _visible = false;
            // The text getter also needs _visible, so the text shows only when the view and this
            // flag are both true.
            _showHeight = value;
        }
    }

    /// <summary>
    /// If the graph is visible (true), while changing this value effects the visibility of the whole view
    /// </summary>
    public bool GraphVisible
    {
        get => _visible && _showLevel;
        set
        {
            // Same rule as TextVisible: turning the graph on restores the view, and turning it off
            // hides the view only when the text is already off.
            if (value)
                _visible = true;
            else if (!_showHeight)
                _visible = false;
            _showLevel = value;
        }
    }

    public bool IsSelected
    {
        get => _selected;
        set => _selected = value;
    }

    private bool _editable = true;

    /// <summary>
    /// Whether the row's values may be edited; read-only rows (the run-time info rows of the CSV
    /// dialog) set false. Rows are editable unless set.
    /// </summary>
    public bool IsEditable
    {
        get => _editable;
        set => _editable = value;
    }

    /// <summary>
    /// If the grid is visible
    /// </summary>
    public bool GetGridVisible()
    {
        return _showHorAngle;
    }

    /// <summary>
    /// See <see cref="GetGridVisible"/>
    /// </summary>
    public void SetGridVisible(bool value)
    {
        _showHorAngle = value;
    }

    /// <summary>
    /// If the points are visible
    /// </summary>
    public bool GetPointsVisible()
    {
        return _showHCorr;
    }

    /// <summary>
    /// See <see cref="GetPointsVisible"/>
    /// </summary>
    public void SetPointsVisible(bool value)
    {
        _showHCorr = value;
    }

    /// <summary>
    /// If the lines are visible
    /// </summary>
    public bool GetLinesVisible()
    {
        return _showDist;
    }

    /// <summary>
    /// See <see cref="GetLinesVisible"/>
    /// </summary>
    public void SetLinesVisible(bool value)
    {
        _showDist = value;
    }

    /// <summary>
    /// If the labels are visible
    /// </summary>
    public bool GetLabelsVisible()
    {
        return _showDHeight;
    }

    /// <summary>
    /// See <see cref="GetLabelsVisible"/>
    /// </summary>
    public void SetLabelsVisible(bool value)
    {
        _showDHeight = value;
    }

    /// <summary>
    /// Use EntryCollection.GetDefaultMode() if it is not assigned
    /// </summary>
    public ValueFormatter.FormatOptions GetViewMode()
    {
        // NotAssigned acts as "follow the default", so a later change to the default mode is
        // picked up without resetting this node.
        if (viewMode == ValueFormatter.FormatOptions.NotAssigned)
            return EntryCollection.GetDefaultMode();
        return viewMode;
    }

    /// <summary>
    /// See <see cref="GetViewMode"/>
    /// </summary>
    public void SetViewMode(ValueFormatter.FormatOptions l)
    {
        viewMode = l;
    }

    /// <summary>
    /// Use the formatter of the default factory if it is not assigned
    /// </summary>
    public ValueFormatter GetModel()
    {
        // The default formatter is created on first use and kept, so later changes to the default
        // factory do not reach this node until SetModel is called.
        if (!HasModel())
            formatter = EntryCollection.GetDefaultFactory().GetDefaultA();
        return formatter!;
    }

    /// <summary>
    /// See <see cref="GetModel"/>
    /// </summary>
    public void SetModel(ValueFormatter l)
    {
        formatter = l;
    }

    /// <summary>
    /// If the formatter has been assigned
    /// </summary>
    public bool HasModel()
    {
        return formatter != null;
    }

    /// <summary>
    /// Hidden keeps the element's layout space, unlike Collapsed, so hiding points does not shift
    /// the other columns.
    /// </summary>
    public System.Windows.Visibility PointsVisibility
    {
        get
        {
            if (!GetPointsVisible()) return System.Windows.Visibility.Hidden;
            return System.Windows.Visibility.Visible;
        }
    }

    public System.Windows.Visibility LinesVisibility
    {
        get
        {
            if (!GetLinesVisible()) return System.Windows.Visibility.Hidden;
            return System.Windows.Visibility.Visible;
        }
    }

    public System.Windows.Visibility LabelsVisibility
    {
        get
        {
            if (!GetLabelsVisible()) return System.Windows.Visibility.Hidden;
            return System.Windows.Visibility.Visible;
        }
    }

    /// <summary>
    /// Base rows have no data; subclasses override these readers, and null is turned into empty
    /// text by the formatting helpers.
    /// </summary>
    public virtual object? ReadValue(ColumnKind l)
    {
        return null;
    }

    public virtual object? ReadDefault(ColumnKind l)
    {
        return null;
    }

    public virtual object? ReadValue(int l)
    {
        return null;
    }

    /// <summary>
    /// Text of a coordinate or of a string value
    /// </summary>
    private string PointToString(object? l)
    {
        if (l is Zalsatra.Core.BaseTypes.GCoordinate)
            return GetModel().Format((Zalsatra.Core.BaseTypes.GCoordinate)l);
        // The null test is redundant after the type check; any other non-coordinate value gives
        // empty text.
        if (l is string && (string)l != null)
            return (string)l;
        return string.Empty;
    }

    private string ValueToString(ColumnKind l)
    {
        object? value = ReadValue(l);
        // Distances go through the node's formatter so they follow its units and precision, while
        // other values use their own ToString.
        if (value is Zalsatra.Core.BaseTypes.GDistance)
        {
            Zalsatra.Core.BaseTypes.GDistance dist = (Zalsatra.Core.BaseTypes.GDistance)value;
            return GetModel().Format(dist);
        }

        if (value != null)
            return value.ToString();
        return string.Empty;
    }

}
