/*
 * Keeps a list of registered windows and a list of layout records stored by name. It uses them to
 * reuse a registered window of the same type, to save and reapply window bounds by layout name,
 * and to close windows once each agrees. Windows join the list only through AddWindow. OpenWindow
 * does not register the window it creates.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

public sealed class WindowManager
{
    private List<ComponentBase> windows = new List<ComponentBase>();
    private List<PageCounter> layouts = new List<PageCounter>();

    public PageCounter FindLayout(string layoutName)
    {
        return layouts.Where(x => x.Label() == layoutName).FirstOrDefault();
    }

    /// <summary>
    /// A match needs a registered window whose runtime type equals windowType exactly; subclasses
    /// do not match. Otherwise a new window is created with the parameterless constructor and
    /// shown.
    /// </summary>
    public ComponentBase OpenWindow(Type windowType)
    {
        ComponentBase window = FindWindow(windowType);
        if (window == null)
        {
            window = Activator.CreateInstance(windowType) as ComponentBase;
            window.Show();
        }
        else
        {
            window.Focus();
        }
        return window;
    }

    public void AddLayout(PageCounter layout)
    {
        layouts.Add(layout);
    }

    public void AddWindow(ComponentBase window)
    {
        windows.Add(window);
    }

    public void RemoveWindow(ComponentBase window)
    {
        windows.Remove(window);
    }

    public ComponentBase FindWindow(Type windowType)
    {
        return windows.Where(x => x.GetType() == windowType).FirstOrDefault();
    }

    /// <summary>
    /// The first save for a layout name only creates the record with that label and returns without
    /// storing bounds. Bounds are stored from the next call on.
    /// </summary>
    public void SaveLayout(ComponentBase window)
    {
        PageCounter layout = FindLayout(window.GetLayoutName());
        if (layout == null)
        {
            layout = new PageCounter();
            layout.SetLabel(window.GetLayoutName());
            AddLayout(layout);
            return;
        }
        layout.SetBounds(new Rect(window.Left, window.Top, window.Width, window.Height));
    }

    public bool AreAllWindowsClosable()
    {
        // Iterates a copy, so the loop is unaffected if CanClose changes the list.
        ComponentBase[] snapshot = new ComponentBase[windows.Count];
        windows.CopyTo(snapshot);
        foreach (ComponentBase window in snapshot)
        {
            if (!window.CanClose())
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// Stops at the first window whose CanClose returns false, and windows before it are already
    /// closed by then. Exceptions from Close are discarded and the loop goes on. Iterating a copy
    /// keeps removals during Close from breaking the loop.
    /// </summary>
    public bool CloseAll()
    {
        ComponentBase[] snapshot = new ComponentBase[windows.Count];
        windows.CopyTo(snapshot);
        foreach (ComponentBase window in snapshot)
        {
            if (!window.CanClose())
            {
                return false;
            }
            try
            {
                window.Close();
            }
            catch
            {
            }
        }
        return true;
    }

    public void RestoreLayout(ComponentBase window)
    {
        PageCounter layout = FindLayout(window.GetLayoutName());
        if (layout == null)
        {
            SaveLayout(window);
            return;
        }
        // Saved bounds are applied only when both X and Y are above zero. A layout at the left or
        // top screen edge therefore keeps the window's default placement.
        if (layout.Bounds().X > 0d)
        {
            if (layout.Bounds().Y > 0d)
            {
                window.WindowStartupLocation = WindowStartupLocation.Manual;
                window.Left = layout.Bounds().X;
                window.Top = layout.Bounds().Y;
                window.Width = layout.Bounds().Width;
                window.Height = layout.Bounds().Height;
            }
        }
        // Each restore of an existing record increments its page count and appends the formatted
        // label to the title. A restore with no record only creates the record and leaves the
        // title unchanged.
        layout.IncrementPage();
        window.Title += layout.FormatPageLabel();
    }
}
