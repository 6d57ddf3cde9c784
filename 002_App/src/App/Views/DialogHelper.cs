using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using System.Collections.Generic;
using System.Windows.Controls.Primitives;
using System.Windows.Controls.Ribbon;
using System.Windows.Controls;

namespace App.Views {
    public sealed class DialogHelper : DependencyObject {
        /// <summary>
        /// The OK and Cancel row of a dialog built in code, right-aligned: OK is the default button
        /// and confirms the dialog, Cancel closes it.
        /// </summary>
        public static StackPanel CreateOkCancelButtons(Window dialog) {
            Button ok = new Button();
            ok.Content = ResourceStrings6.OkLabel();
            ok.IsDefault = true;
            ok.Click += (sender, e) => dialog.DialogResult = true;
            Button cancel = new Button();
            cancel.Content = ResourceStrings6.CancelLabel();
            cancel.IsCancel = true;

            StackPanel buttons = new StackPanel();
            buttons.Orientation = Orientation.Horizontal;
            buttons.HorizontalAlignment = HorizontalAlignment.Right;
            buttons.Children.Add(ok);
            buttons.Children.Add(cancel);
            return buttons;
        }

        public DialogHelper() {
        }

        /// <summary>
        /// The group id is inherited, so every descendant reports the group of its nearest ancestor
        /// that sets one. Unset elements read -1.
        /// </summary>
        public static readonly DependencyProperty DialogDataTypeProperty = DependencyProperty.RegisterAttached(CacheDecoder.LookupString(1405770961), typeof(DialogElementType), typeof(DialogHelper), new PropertyMetadata(DialogElementType.Neutral));
        public static readonly DependencyProperty DialogGroupIdProperty = DependencyProperty.RegisterAttached(CacheDecoder.LookupString(1405770814), typeof(int), typeof(DialogHelper), new FrameworkPropertyMetadata(-1, FrameworkPropertyMetadataOptions.Inherits));
        public static readonly DependencyProperty DialogDataAttributeProperty = DependencyProperty.RegisterAttached(CacheDecoder.LookupString(1405770762), typeof(ResultFlags), typeof(DialogHelper), new PropertyMetadata(ResultFlags.None));

        /// <summary>
        /// These two are registered as ordinary properties owned by ButtonPage, even though their
        /// accessors accept any DependencyObject.
        /// </summary>
        public static readonly DependencyProperty ButtonTextProperty = DependencyProperty.Register(CacheDecoder.LookupString(1405770860), typeof(string), typeof(ButtonPage));
        public static readonly DependencyProperty ButtonClickProperty = DependencyProperty.Register(CacheDecoder.LookupString(1405770877), typeof(RoutedEventHandler), typeof(ButtonPage));

        /// <summary>
        /// A null element is logged and reported as Any rather than throwing. An unset element
        /// reads as Neutral, not Any.
        /// </summary>
        public static DialogElementType GetDialogDataType(DependencyObject l) {
            if (l == null) {
                Logger.Log(CacheDecoder.LookupString(1405770829));
                return DialogElementType.Any;
            }

            return (DialogElementType)l.GetValue(DialogDataTypeProperty);
        }

        // Find the nearest element in the visual hierarchy whose data type is set
        public static DependencyObject FindDialogAncestor(DependencyObject l) {
            if (l == null) {
                Logger.Log(CacheDecoder.LookupString(1405756347));
                return null;
            }

            // The walk starts with the element itself, so an element with its own type is returned
            // directly. It follows visual parents, not logical ones.
            DependencyObject n = l;
            do {
                if ((DialogElementType)n.GetValue(DialogDataTypeProperty) != DialogElementType.Neutral)
                    return n;
                n = VisualTreeHelper.GetParent(n);
            }
            while (n != null);

            // Property Not Found
            return null;
        }

        // Control setting for DataType property for dialog windows
        public static void SetDialogDataType(DependencyObject l, DialogElementType value) {
            l.SetValue(DialogDataTypeProperty, value);
        }

        // Specify the group identifier for the current element or set of user interface controls
        public static int GetDialogGroupId(DependencyObject l) {
            // The value may come from an ancestor through inheritance. Null is not guarded here.
            return (int)l.GetValue(DialogGroupIdProperty);
        }

        // Control setting for group identifier for dialog windows
        public static void SetDialogGroupId(DependencyObject l, int value) {
            l.SetValue(DialogGroupIdProperty, value);
        }

        public static ResultFlags GetDialogDataAttribute(DependencyObject l) {
            if (l == null) {
                Logger.Log(CacheDecoder.LookupString(1405756385));
                return ResultFlags.None;
            }

            return (ResultFlags)l.GetValue(DialogDataAttributeProperty);
        }

        public static void SetDialogDataAttribute(DependencyObject l, ResultFlags value) {
            l.SetValue(DialogDataAttributeProperty, value);
        }

        /// <summary>
        /// A new ControlGroup is built on every call, so comparisons depend on how ControlGroup
        /// defines equality.
        /// </summary>
        internal static ControlGroup GetDialogGroup(DependencyObject l) {
            return new ControlGroup(GetDialogGroupId(l));
        }

        public static ControlBinding GetDialogBinding(DependencyObject l) {
            if (l == null)
                return null;

            // A binding is returned only when the group differs from GetNone() and the type is not
            // Any. Otherwise, or for null, the result is null.
            ControlGroup r = GetDialogGroup(l);
            if (r != ControlGroup.GetNone()) {
                DialogElementType n = GetDialogDataType(l);
                if (n != DialogElementType.Any)
                    return new ControlBinding(r, n);
            }

            return null;
        }

        public static string GetButtonText(DependencyObject l) {
            return (string)l.GetValue(ButtonTextProperty);
        }

        public static void SetButtonText(DependencyObject l, string value) {
            l.SetValue(ButtonTextProperty, value);
        }

        public static RoutedEventHandler GetButtonClick(DependencyObject l) {
            return (RoutedEventHandler)l.GetValue(ButtonClickProperty);
        }

        public static void SetButtonClick(DependencyObject l, RoutedEventHandler value) {
            l.SetValue(ButtonClickProperty, value);
        }

        internal static ControlGroup FindDialogGroup(object l) {
            // If the argument is not a DependencyObject, GetNone() is returned unchanged.
            ControlGroup n = ControlGroup.GetNone();

            DependencyObject o = l as DependencyObject;

            if (o != null) {
                do {
                    n = GetDialogGroup(o);
                    // The walk stops at the first group for which HasValue() holds. If no visual
                    // ancestor has one, the group read from the last visited element is returned.
                    if (n.HasValue())
                        return n;

                    o = VisualTreeHelper.GetParent(o);
                }
                while (o != null);
            }

            return n;
        }

        internal static IEnumerable<T> FindDescendants<T>(DependencyObject l, ControlGroup m, DialogElementType r) where T : DependencyObject {
            // Only direct logical children are examined; this does not recurse. Children that are
            // not of type T are skipped before any property is read.
            foreach (object n in LogicalTreeHelper.GetChildren(l)) {
                if (!(n is T))
                    continue;

                if (GetDialogDataType(n as T) != r)
                    continue;

                // When IsEmpty() holds for the requested group, it acts as a wildcard and the group
                // test is skipped.
                if (GetDialogGroup(n as T) != m && !m.IsEmpty())
                    continue;

                yield return (T)n;
            }

            yield break;
        }

        public static IEnumerable<T> FindDescendantsByAttribute<T>(DependencyObject l, ResultFlags m) where T : DependencyObject {
            foreach (object n in LogicalTreeHelper.GetChildren(l)) {
                if (!(n is T))
                    continue;

                // The attribute match is decided entirely by MatchesElement on the flags value.
                if (!m.MatchesElement(n as T))
                    continue;

                yield return (T)n;
            }

            yield break;
        }

        public static IEnumerable<ICommandSource> GetCommandSources(DependencyObject l, ICommand m) {
            foreach (object n in LogicalTreeHelper.GetChildren(l)) {
                ICommandSource o = n as ICommandSource;

                // Commands are compared by reference. A matching element is yielded before any of
                // its matching descendants.
                if ((o != null) && (o.Command == m)) {
                    yield return o;
                }

                if (!(n is DependencyObject))
                    continue;

                // The recursion already filters by command, so the check here repeats the same
                // test on the nested results.
                foreach (ICommandSource p in GetCommandSources(n as DependencyObject, m)) {
                    if (p.Command == m)
                        yield return p;
                }
            }

            yield break;
        }

        /// <summary>
        /// t carries the group of the nearest ancestor for which HasValue() held, so an element without
        /// its own group can match through its container. The search is depth-first over the
        /// logical tree, and the first match wins.
        /// </summary>
        internal static FrameworkElement FindDialogElement(object l, DialogElementType m, ControlGroup r, ControlGroup t) {
            if (!(l is DependencyObject))
                return null;

            foreach (object n in LogicalTreeHelper.GetChildren(l as DependencyObject)) {
                DependencyObject o = n as DependencyObject;
                if (o != null) {
                    DialogElementType s = GetDialogDataType(o);
                    ControlGroup p = GetDialogGroup(o);
                    ControlGroup u = p.HasValue() ? p : t;

                    if (s == m) {
                        // The cast throws if an element of the requested type is not a
                        // FrameworkElement.
                        FrameworkElement q = (FrameworkElement)n;
                        if (p == r || u == r)
                            return q;
                    }

                    // Recursion happens even when the type matched but the group did not, so
                    // nested matches are still found.
                    FrameworkElement q2 = FindDialogElement(n, m, r, u);
                    if (q2 != null)
                        return q2;
                }
            }

            return null;
        }

        internal static FrameworkElement FindElementOfType(object l, Type m, ControlGroup r) {
            if (!(l is DependencyObject))
                return null;

            foreach (object n in LogicalTreeHelper.GetChildren(l as DependencyObject)) {
                DependencyObject o = n as DependencyObject;
                if (o != null) {
                    GetDialogDataType(o);

                    // Only the exact runtime type matches; subclasses of m are not returned.
                    if (n.GetType() == m) {
                        FrameworkElement p = (FrameworkElement)n;
                        ControlGroup q = GetDialogGroup(o);
                        if (q == r)
                            return p;
                    }

                    FrameworkElement p2 = FindElementOfType(n, m, r);
                    if (p2 != null)
                        return p2;
                }
            }

            return null;
        }

        internal static FrameworkElement FindElementByGroup(object l, ControlGroup m, DialogElementType r) {
            if (!(l is DependencyObject))
                return null;

            foreach (object n in LogicalTreeHelper.GetChildren(l as DependencyObject)) {
                DependencyObject o = n as DependencyObject;
                if (o != null) {
                    if (GetDialogDataType(o) == r) {
                        // As in FindDescendants, IsEmpty() on the requested group matches any group.
                        if (GetDialogGroup(o) == m || m.IsEmpty())
                            return (FrameworkElement)n;
                    }

                    FrameworkElement p = FindElementByGroup(n, m, r);
                    if (p != null)
                        return p;
                }
            }

            return null;
        }

        /// <summary>
        /// The search starts at the parent, so l itself is never returned even if it is a T. It
        /// follows the visual tree and returns null at the root.
        /// </summary>
        public static T FindAncestor<T>(DependencyObject l) where T : DependencyObject {
            while (true) {
                DependencyObject m = VisualTreeHelper.GetParent(l);

                if (m == null)
                    return null;

                if (m is T)
                    return (T)m;

                l = m;
            }
        }

        // Helper method to set the checked state of a toggle-style button control
        public static void SetCheckedState(ICommandSource l, bool m) {
            // RibbonToggleButton is tested first. Sources that are none of the three handled types
            // are left unchanged.
            RibbonToggleButton r = l as RibbonToggleButton;
            if (r != null)
                r.IsChecked = m;
            else {
                ToggleButton s = l as ToggleButton;
                if (s != null)
                    s.IsChecked = m;
                else {
                    MenuItem t = l as MenuItem;
                    if (t != null)
                        t.IsChecked = m;
                }
            }
        }
    }
}
