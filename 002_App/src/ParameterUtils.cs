/*
 * Maps a ParameterFlags bitmask onto the Enabled bit of table columns, one column per
 * BindingScope, and reads the bits back into a mask. It also copies those Enabled bits to and from
 * a ComponentBase, keyed by column group and scope, and reports each column's binding as assigned
 * or not. The rest moves WPF keyboard focus, first along a page's own column order, then by
 * ordinary tab traversal.
 */
using App.Views;
using System.Linq;
using System.Windows.Input;

public static class ParameterUtils
{
    /// <summary>
    /// Acts only on the first column whose binding scope matches; if no column has that scope,
    /// nothing changes.
    /// </summary>
    static void SetEnable(ColumnDefinition3[] cols, BindingScope type, bool enable)
    {
        var col = cols.FirstOrDefault(l => l.GetBinding().Scope() == type);
        if (col != null)
        {
            // A column in a required group stays enabled even when its flag is off: enable false
            // on such a column still sets Enabled.
            if (enable || col.Group.IsRequired())
                col.SetKind(col.GetKind() | ColumnDefinition3.ColumnKind.Enabled);
            else
                col.SetKind(col.GetKind() & ~ColumnDefinition3.ColumnKind.Enabled);
        }
    }

    public static void ApplyDisplayFlags(ItemArrayHolder items, ParameterFlags colCode)
    {
        var cols = items.GetItems();

        SetEnable(cols, BindingScope.Prefix, (colCode & ParameterFlags.Prefix) != 0);
        SetEnable(cols, BindingScope.Num, (colCode & ParameterFlags.Num) != 0);

        SetEnable(cols, BindingScope.X, (colCode & ParameterFlags.X) != 0);
        SetEnable(cols, BindingScope.Y, (colCode & ParameterFlags.Y) != 0);
        SetEnable(cols, BindingScope.Z, (colCode & ParameterFlags.Z) != 0);

        SetEnable(cols, BindingScope.Code, (colCode & ParameterFlags.Code) != 0);
        SetEnable(cols, BindingScope.Type, (colCode & ParameterFlags.Type) != 0);

        SetEnable(cols, BindingScope.Prec, (colCode & ParameterFlags.Prec) != 0);

        SetEnable(cols, BindingScope.Origin, (colCode & ParameterFlags.Origin) != 0);

        SetEnable(cols, BindingScope.HzAngle, (colCode & ParameterFlags.HzAngle) != 0);
        SetEnable(cols, BindingScope.ZAngle, (colCode & ParameterFlags.ZAngle) != 0);

        SetEnable(cols, BindingScope.Dist, (colCode & ParameterFlags.Dist) != 0);
        SetEnable(cols, BindingScope.HeightDifference, (colCode & ParameterFlags.HeighDiff) != 0);
        SetEnable(cols, BindingScope.SignalHeight, (colCode & ParameterFlags.SignalHeight) != 0);

        // OffsetRad and OffsetPerp have no flags of their own; they follow the Y and X bits.
        SetEnable(cols, BindingScope.OffsetRad, (colCode & ParameterFlags.Y) != 0);
        SetEnable(cols, BindingScope.OffsetPerp, (colCode & ParameterFlags.X) != 0);

        //livellazione
        SetEnable(cols, BindingScope.LevellingBack, (colCode & ParameterFlags.LevellingBack) != 0);
        SetEnable(cols, BindingScope.LevellingFwd, (colCode & ParameterFlags.LevellingFwd) != 0);
        SetEnable(cols, BindingScope.LevellingSide, (colCode & ParameterFlags.LevellingSide) != 0);
    }

    /// <summary>
    /// Sets or clears the given bit from the matching column's Enabled state; if no column has that
    /// scope, the bit keeps its current value.
    /// </summary>
    static void GetEnabled(ColumnDefinition3[] cols, BindingScope type, ParameterFlags flag, ref ParameterFlags colCode)
    {
        var col = cols.FirstOrDefault(l => l.GetBinding().Scope() == type);
        if (col != null)
        {
            if ((col.GetKind() & ColumnDefinition3.ColumnKind.Enabled) != 0)
                colCode |= flag;
            else
                colCode &= ~flag;
        }
    }

    /// <summary>
    /// Starts from Null, so a bit whose column is missing stays clear unless another column mapped
    /// to it sets it.
    /// </summary>
    public static ParameterFlags GetDisplayFlags(ItemArrayHolder items)
    {
        var colCode = ParameterFlags.Null;
        var cols = items.GetItems();

        GetEnabled(cols, BindingScope.Prefix, ParameterFlags.Prefix, ref colCode);
        GetEnabled(cols, BindingScope.Num, ParameterFlags.Num, ref colCode);

        GetEnabled(cols, BindingScope.X, ParameterFlags.X, ref colCode);
        GetEnabled(cols, BindingScope.Y, ParameterFlags.Y, ref colCode);
        GetEnabled(cols, BindingScope.Z, ParameterFlags.Z, ref colCode);

        GetEnabled(cols, BindingScope.Code, ParameterFlags.Code, ref colCode);
        GetEnabled(cols, BindingScope.Type, ParameterFlags.Type, ref colCode);

        GetEnabled(cols, BindingScope.Prec, ParameterFlags.Prec, ref colCode);

        GetEnabled(cols, BindingScope.Origin, ParameterFlags.Origin, ref colCode);

        GetEnabled(cols, BindingScope.HzAngle, ParameterFlags.HzAngle, ref colCode);
        GetEnabled(cols, BindingScope.ZAngle, ParameterFlags.ZAngle, ref colCode);

        GetEnabled(cols, BindingScope.Dist, ParameterFlags.Dist, ref colCode);
        GetEnabled(cols, BindingScope.HeightDifference, ParameterFlags.HeighDiff, ref colCode);
        GetEnabled(cols, BindingScope.SignalHeight, ParameterFlags.SignalHeight, ref colCode);

        // Runs after the Y column, so whenever both columns exist, the OffsetRad column's state
        // decides the Y bit.
        GetEnabled(cols, BindingScope.OffsetRad, ParameterFlags.Y, ref colCode);

        //livellazione
        GetEnabled(cols, BindingScope.LevellingBack, ParameterFlags.LevellingBack, ref colCode);
        GetEnabled(cols, BindingScope.LevellingFwd, ParameterFlags.LevellingFwd, ref colCode);
        GetEnabled(cols, BindingScope.LevellingSide, ParameterFlags.LevellingSide, ref colCode);

        return colCode;
    }

    /// <summary>
    /// Returns false when the focused element is not a UIElement, including when nothing has focus.
    /// </summary>
    public static bool MoveFocus(System.Windows.Input.FocusNavigationDirection direction)
    {
        var request = new TraversalRequest(direction);
        var keyboardFocus = System.Windows.Input.Keyboard.FocusedElement as System.Windows.UIElement;
        if (keyboardFocus != null)
        {
            return keyboardFocus.MoveFocus(request);
        }

        return false;
    }

    /// <summary>
    /// Finds the focused column in the page's navigation sequences and focuses the next one; for
    /// example, with sequence [A, B, C] and focus inside B, column C receives focus.
    /// </summary>
    public static bool TryNavigateToNextField()
    {
        // Any exception ends the attempt with false, so callers fall back to other navigation.
        try
        {
            var kf = System.Windows.Input.Keyboard.FocusedElement as System.Windows.DependencyObject;

            // Works only when the focused element sits in a PageBase window; otherwise the result
            // is false.
            if (System.Windows.Window.GetWindow(kf) is PageBase page)
            {
                if (page.GetPanel().IsEmpty()) return false;

                foreach (var cols in page.GetPanel().GetNavigationColumns())
                {
                    // The last column of each sequence is never checked, so focus inside it finds
                    // no match here and the method returns false.
                    for (int i = 0; i < cols.Length - 1; i++)
                    {
                        var elCol = ServiceHolder2.GetDefaultService().FindElement(page, cols[i].GetName(), cols[i].GetField());
                        if (elCol != null)
                        {
                            // Matches when the column's element contains the focused element, so
                            // focus on a child inside the column still counts.
                            if (ServiceHolder2.GetDefaultService().ContainsElement(elCol, System.Windows.Input.Keyboard.FocusedElement))
                            {
                                return page.FocusColumn(cols[i + 1], false);
                            }
                        }
                        else
                            Logger.Log(CacheDecoder.Lookup(1405726275) + cols[i].ToString());
                    }
                }
            }
        }
        catch
        {

        }
        return false;
    }

    /// <summary>
    /// Il focus si muove alla prossima colonna del record book
    /// </summary>
    public static bool MoveFocusNext()
    {
        // Next follows the tab order from the currently focused element.
        return ParameterUtils.MoveFocus(FocusNavigationDirection.Next);
    }

    public static bool TryMoveFocus()
    {
        // Does nothing while the thread is modal; otherwise page column order is tried first and
        // tab order only if that fails.
        if (!System.Windows.Interop.ComponentDispatcher.IsThreadModal)
        {
            if (TryNavigateToNextField()) return true;
            if (ParameterUtils.MoveFocusNext()) return true;
        }

        return false;
    }

    /// <summary>
    /// Columns in the None group are skipped; every other column pushes its Enabled bit under its
    /// group and binding scope.
    /// </summary>
    public static void PublishFlags(ComponentBase toAsk, ItemArrayHolder items)
    {
        foreach (var col in items.GetItems())
        {
            if (col.Group == ControlGroup.GetNone()) continue;
            toAsk.SetFlag(col.Group, col.GetBinding().Scope(), (col.GetKind() & ColumnDefinition3.ColumnKind.Enabled) != 0);
        }
    }

    /// <summary>
    /// Inverse of PublishFlags: the Enabled bit of each grouped column is overwritten from the
    /// stored flag.
    /// </summary>
    public static void ReadFlagsFromBus(ComponentBase toAsk, ItemArrayHolder items)
    {
        foreach (var col in items.GetItems())
        {
            if (col.Group == ControlGroup.GetNone()) continue;
            if (toAsk.GetFlag(col.Group, col.GetBinding().Scope()))
            {
                col.SetKind(col.GetKind() | ColumnDefinition3.ColumnKind.Enabled);
            }
            else
            {
                col.SetKind(col.GetKind() & ~ColumnDefinition3.ColumnKind.Enabled);
            }
        }
    }

    public static void WriteFlags(ComponentBase toAsk, ItemArrayHolder items, bool? toActive)
    {
        // Flags are read first, so grouped columns reflect the stored state before assignment is
        // reported; None-group columns keep their own Enabled bit.
        ReadFlagsFromBus(toAsk, items);
        foreach (var col in items.GetItems())
        {
            var active = (col.GetKind() & ColumnDefinition3.ColumnKind.Enabled) != 0;
            // A non-null toActive overrides every column, marking all assigned or all unassigned.
            if (toActive.HasValue)
                active = toActive.Value;

            toAsk.SetAssigned(col.GetBinding(), active);
        }
    }
}
