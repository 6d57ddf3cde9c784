using System.Windows;
using System.Windows.Input;

/// <summary>
/// Base of the element handlers. The default implementations only log the call.
/// </summary>
public abstract class ElementHandlerBase
{
    /// <summary>
    /// The context of the handler.
    /// </summary>
    public EventArgsBase context;

    /// <summary>
    /// The constructor.
    /// </summary>
    /// <param name="context">The context.</param>
    public ElementHandlerBase(EventArgsBase context)
    {
        // Kept public and mutable so subclasses and callers can swap the context.
        this.context = context;
    }

    /// <summary>
    /// Adds the mouse click handler.
    /// </summary>
    /// <param name="handler">The handler.</param>
    public virtual void AddMouseClickHandler(MouseButtonEventHandler handler)
    {
    }

    /// <summary>
    /// Removes the mouse click handler.
    /// </summary>
    /// <param name="handler">The handler.</param>
    public virtual void RemoveMouseClickHandler(MouseButtonEventHandler handler)
    {
    }

    /// <summary>
    /// Adds the loaded handler.
    /// </summary>
    /// <param name="handler">The handler.</param>
    public virtual void AddLoadedHandler(RoutedEventHandler handler)
    {
    }

    /// <summary>
    /// Removes the loaded handler.
    /// </summary>
    /// <param name="handler">The handler.</param>
    public virtual void RemoveLoadedHandler(RoutedEventHandler handler)
    {
    }

    /// <summary>
    /// Creates the view.
    /// </summary>
    /// <param name="args">The arguments.</param>
    /// <returns>Always null.</returns>
    public ISurveyEvents? CreateView(EventArgsBase args)
    {
        // Not virtual, so subclasses cannot replace it; it always logs and returns null.
        Logger.LogObject(this);
        return null;
    }

    /// <summary>
    /// Initializes the handler.
    /// </summary>
    /// <param name="value">The value.</param>
    /// <param name="row">The row.</param>
    public virtual void Initialize(IntValue value, RowIndex row)
    {
    }

    /// <summary>
    /// Processes the row.
    /// </summary>
    /// <param name="value">The value.</param>
    /// <param name="row">The row.</param>
    /// <param name="options">The options.</param>
    /// <param name="lines">The lines.</param>
    public virtual void Process(IntValue value, RowIndex row, ContentKind options, TabSeparatedLines? lines = null)
    {
        // The base only logs, making any call that a subclass did not override visible in the log.
        Logger.LogObject(this);
    }

    /// <summary>
    /// Applies the text to the row.
    /// </summary>
    /// <param name="value">The value.</param>
    /// <param name="row">The row.</param>
    /// <param name="text">The text.</param>
    public virtual void ApplyText(IntValue value, RowIndex row, string text)
    {
        Logger.LogObject(this);
    }

    /// <summary>
    /// Resets the row.
    /// </summary>
    /// <param name="row">The row.</param>
    public virtual void Reset(RowIndex row)
    {
        // No state is touched; a subclass must override this to actually reset a row.
        Logger.LogObject(this);
    }

    /// <summary>
    /// Validates the row.
    /// </summary>
    /// <param name="value">The value.</param>
    /// <param name="row">The row.</param>
    public virtual void Validate(IntValue value, RowIndex row)
    {
        Logger.LogObject(this);
    }

    /// <summary>
    /// Counts the items.
    /// </summary>
    /// <param name="value">The value.</param>
    /// <param name="row">The row.</param>
    /// <returns>The count.</returns>
    public virtual int CountItems(IntValue value, RowIndex row)
    {
        Logger.LogObject(this);
        // Zero items means callers iterating by this count do nothing for unhandled handlers.
        return 0;
    }

    /// <summary>
    /// Gets the text of an item.
    /// </summary>
    /// <param name="value">The value.</param>
    /// <param name="row">The row.</param>
    /// <param name="index">The index of the item.</param>
    /// <returns>The text.</returns>
    public virtual string? GetItemText(IntValue value, RowIndex row, int index)
    {
        Logger.LogObject(this);
        // Callers must be ready for null text from handlers that do not override this.
        return null;
    }

    /// <summary>
    /// Sets the text of an item.
    /// </summary>
    /// <param name="value">The value.</param>
    /// <param name="row">The row.</param>
    /// <param name="text">The text.</param>
    public virtual void SetItemText(IntValue value, RowIndex row, string text)
    {
        Logger.LogObject(this);
    }

    /// <summary>
    /// Binds the cell range.
    /// </summary>
    /// <param name="range">The range.</param>
    /// <param name="options">The options.</param>
    public virtual void Bind(CellRange2 range, CellBinding options)
    {
        // The options are ignored here; only a subclass gives binding any effect.
        Logger.LogObject(this);
    }

    /// <summary>
    /// Starts the handler.
    /// </summary>
    public virtual void Start()
    {
    }

    /// <summary>
    /// Stops the handler.
    /// </summary>
    public virtual void Stop()
    {
    }

    /// <summary>
    /// Updates the cell range.
    /// </summary>
    /// <param name="range">The range.</param>
    /// <param name="scheme">The color scheme.</param>
    public virtual void Update(CellRange2 range, CellColorScheme scheme)
    {
        // The scheme is ignored in the base; this only logs.
        Logger.LogObject(this);
    }
}
