using System;
using System.Collections.Generic;
using System.Windows;

/// <summary>
/// Drag and drop between the program's lists and windows. The list that starts a drag puts its
/// payload on one data object under the formats the drop side reads (SetData: the dragged rows, a
/// point, a measurement, a transfer request, the data source), says which effects it allows
/// (SetAllowedEffects) and starts it (DoDragDrop). A drop target is a whole view (Register) or a
/// hotspot control of a window (Attach), each with the DragDropInfo that tells what it takes: while a
/// drag is over it, it accepts the payload when its info and its handler's CanDrop take it, and the
/// drop goes to the handler's HandleDrop, which ends the drag (OnDrop, EndDrag).
/// </summary>
public static class DragDropHelper
{
    /// <summary>
    /// How a record follows a drag (PointDragTracker, the session state of a list).
    /// </summary>
    [Flags]
    public enum ModeFlags
    {
        None = 0,
        Track = 1
    }

    /// <summary>
    /// Whether a window takes drops into its fields: Locked keeps the fields as they are.
    /// </summary>
    [Flags]
    public enum DropState
    {
        None = 0,
        Locked = 1
    }

    /// <summary>
    /// The drag-and-drop state a page starts in (the pages pass it to their base).
    /// </summary>
    public enum PageState
    {
        None = 0,
        Active,
        DLG,
        Expanded,
        Modeless,
        Point,
        Point2,
        Points,
        DLG_PT2_BLGP
    }

    /// <summary>
    /// What a page takes when something is dropped on it.
    /// </summary>
    public enum DropMode
    {
        None = 0,
        DISPLAY,
        DISPLAY_POINTS,
        Points,
        Target
    }

    /// <summary>
    /// Whether rows can be dragged out of a page.
    /// </summary>
    public enum DragMode
    {
        None = 0,
        Allowed,
        Enabled
    }

    /// <summary>
    /// The kind of record a page takes from a drop.
    /// </summary>
    public enum DropKind
    {
        None = 0,
        Point
    }

    /// <summary>
    /// One drop target: the element under the mouse, its handler and what it takes, and the event
    /// handlers hooked on the element (kept so Detach/Unregister can take them off again).
    /// </summary>
    private sealed class DropTarget
    {
        public UIElement Element;
        public IDragDropHandler Handler;
        public DragDropInfo Info;
        public object Owner;
        public DragEventHandler OnDragOver;
        public DragEventHandler OnDrop;
    }

    private static readonly List<DropTarget> targets = new List<DropTarget>();
    private static readonly MeCollection windowHolders = new MeCollection();
    private static DataObject pendingData;
    private static DragDropEffects allowedEffects = DragDropEffects.Copy;

    /// <summary>
    /// Makes a whole view a drop target: the panel takes the drops, the view (its IDragDropHandler)
    /// handles them.
    /// </summary>
    public static void Register(UIElement view, UIElement panel, DragDropInfo info)
    {
        AddTarget(view as IDragDropHandler, panel, info, view);
    }

    /// <summary>
    /// Takes every drop target the view registered off again (the view is closing).
    /// </summary>
    public static void Unregister(object view)
    {
        for (int i = targets.Count - 1; i >= 0; i--)
        {
            if (ReferenceEquals(targets[i].Owner, view))
            {
                RemoveAt(i);
            }
        }
    }

    /// <summary>
    /// Makes a hotspot control of a window a drop target for the window's handler. A control that
    /// does not exist is passed over.
    /// </summary>
    public static void Attach(IDragDropHandler handler, UIElement view, DragDropInfo info)
    {
        AddTarget(handler, view, info, handler);
    }

    /// <summary>
    /// Takes the hotspot of the given control group off again.
    /// </summary>
    public static void Detach(IDragDropHandler handler, UIElement view, ControlGroup group)
    {
        for (int i = targets.Count - 1; i >= 0; i--)
        {
            DropTarget target = targets[i];
            if (ReferenceEquals(target.Handler, handler) && ReferenceEquals(target.Element, view) && target.Info.GetHost() == group)
            {
                RemoveAt(i);
            }
        }
    }

    /// <summary>
    /// A drag entered the view: its window comes to the front so the drop can be made there.
    /// </summary>
    public static void Activate(DependencyObject view)
    {
        Window window = view == null ? null : Window.GetWindow(view);
        if (window != null)
        {
            window.Activate();
        }
    }

    /// <summary>
    /// The target took the drop: the drag ends here and the pending payload is let go.
    /// </summary>
    public static void OnDrop(object sender, DragEventArgs e)
    {
        EndDrag(sender, e);
    }

    public static void EndDrag(object sender, DragEventArgs e)
    {
        e.Handled = true;
        pendingData = null;
    }

    /// <summary>
    /// Puts one payload of the next drag under its format; a new drag collects its payloads afresh.
    /// </summary>
    public static void SetData(string format, object data)
    {
        if (pendingData == null)
        {
            pendingData = new DataObject();
        }
        pendingData.SetData(format, data);
    }

    public static void SetAllowedEffects(DragDropEffects effects)
    {
        allowedEffects = effects;
    }

    /// <summary>
    /// Starts the drag from the source with the payloads set so far and the allowed effects; the
    /// payloads are let go when it ends. Returns the effect the drop applied.
    /// </summary>
    public static DragDropEffects DoDragDrop(DependencyObject source)
    {
        DataObject data = pendingData ?? new DataObject();
        DragDropEffects effects = allowedEffects;
        pendingData = null;
        allowedEffects = DragDropEffects.Copy;
        return DragDrop.DoDragDrop(source, data, effects);
    }

    /// <summary>
    /// What the payload of a drag can be dropped as, matched against a target's DragDropInfo: the
    /// rows of a list (any "Coords-" format) move onto another list view (MoveTarget), a single point
    /// or measurement fills a point or measurement field, several rows fill a list, and a data
    /// source moves into the source tree (Move) or onto a data-source field (DataSource).
    /// </summary>
    public static BindingMode GetDataEffects(IDataObject data)
    {
        BindingMode effects = BindingMode.None;
        if (data == null)
        {
            return effects;
        }
        foreach (string format in data.GetFormats())
        {
            if (format.StartsWith("Coords-", StringComparison.Ordinal))
            {
                effects |= BindingMode.MoveTarget;
            }
            if (format.StartsWith("Datasource-", StringComparison.Ordinal))
            {
                effects |= BindingMode.Move | BindingMode.DataSource;
            }
        }
        if (data.GetDataPresent("Coords-SinglePoint"))
        {
            effects |= BindingMode.Point;
        }
        if (data.GetDataPresent("Coords-SingleMeas"))
        {
            effects |= BindingMode.Measurement;
        }
        if (data.GetDataPresent("Coords-SingleTuple") || data.GetDataPresent("Coords-MultiMeas") || data.GetDataPresent("Coords-MultiPoint"))
        {
            effects |= BindingMode.List;
        }
        return effects;
    }

    private static void AddTarget(IDragDropHandler handler, UIElement element, DragDropInfo info, object owner)
    {
        if (element == null || info == null)
        {
            return;
        }
        DropTarget target = new DropTarget();
        target.Element = element;
        target.Handler = handler;
        target.Info = info;
        target.Owner = owner;
        target.OnDragOver = (sender, e) =>
        {
            e.Effects = CanTake(target, e) ? e.AllowedEffects : DragDropEffects.None;
            e.Handled = true;
        };
        target.OnDrop = (sender, e) =>
        {
            if (target.Handler != null && CanTake(target, e))
            {
                target.Handler.HandleDrop(sender, e);
            }
        };
        element.AllowDrop = true;
        element.DragEnter += target.OnDragOver;
        element.DragOver += target.OnDragOver;
        element.Drop += target.OnDrop;
        targets.Add(target);
    }

    private static bool CanTake(DropTarget target, DragEventArgs e)
    {
        if (target.Info.HasNoDropFlag() || !target.Info.CanDropData(e.Data))
        {
            return false;
        }
        if (target.Handler == null)
        {
            return true;
        }
        DataObject data = e.Data as DataObject;
        return data != null && target.Handler.CanDrop(new DropContext(), data, target.Info.GetEffects(), target.Element);
    }

    /// <summary>
    /// The holder of an outside window (a list of another program that takes drops) whose title is
    /// the name, compared without case as the commands are; null when none is held
    /// (CommandRouter.AttachHandle hands it the window handle).
    /// </summary>
    public static IWindowHandleHolder FindWindowHolder(string title)
    {
        foreach (IWindowHandleHolder holder in windowHolders)
        {
            if (string.Equals(holder.GetTitle(), title, StringComparison.OrdinalIgnoreCase))
            {
                return holder;
            }
        }
        return null;
    }

    private static void RemoveAt(int index)
    {
        DropTarget target = targets[index];
        target.Element.DragEnter -= target.OnDragOver;
        target.Element.DragOver -= target.OnDragOver;
        target.Element.Drop -= target.OnDrop;
        targets.RemoveAt(index);
    }
}
