using System;
using System.Collections;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Media;

/// <summary>
/// The program's DataBinder (ServiceHolder2.GetDefaultService): reads and writes the values of the
/// WPF controls of the field forms and pages. Each member does the plainest thing its call sites
/// ask of a control: text editors, text boxes, combo boxes and text blocks for text, item controls
/// for lists, selectors for the chosen entry, toggle buttons and range controls for values.
/// </summary>
public sealed class ApplicationService : DataBinder
{
    public ApplicationService()
    {
    }

    public override bool AreEqual(object first, object second)
    {
        return object.Equals(first, second);
    }

    /// <summary>The element of the group inside the owner (the first one, whatever its kind).</summary>
    internal override object Resolve(object owner, ControlGroup group, App.Views.ElementTemplate template)
    {
        return App.Views.DialogHelper.FindElementOfType(owner, template != null ? template.GetType() : typeof(FrameworkElement), group);
    }

    /// <summary>The element of exactly that control type and group inside the owner.</summary>
    internal override object Resolve(object owner, ControlGroup group, Type type)
    {
        return App.Views.DialogHelper.FindElementOfType(owner, type, group);
    }

    /// <summary>The element tagged with the group and column slot inside the owner (DialogHelper's tags).</summary>
    public override object CreateControl(object owner, ControlGroup group, GColumn column)
    {
        return App.Views.DialogHelper.FindElementByGroup(owner, group, column);
    }

    public override string GetText(object target)
    {
        switch (target)
        {
            case ICSharpCode.AvalonEdit.TextEditor editor:
                return editor.Text;
            case TextBox textBox:
                return textBox.Text;
            case ComboBox comboBox:
                return comboBox.Text;
            case TextBlock textBlock:
                return textBlock.Text;
            case PasswordBox passwordBox:
                return passwordBox.Password;
            case ContentControl content:
                return content.Content?.ToString();
            default:
                return null;
        }
    }

    public override void SetText(object target, string value)
    {
        switch (target)
        {
            case ICSharpCode.AvalonEdit.TextEditor editor:
                editor.Text = value;
                break;
            case TextBox textBox:
                textBox.Text = value;
                break;
            case ComboBox comboBox:
                comboBox.Text = value;
                break;
            case TextBlock textBlock:
                textBlock.Text = value;
                break;
            case PasswordBox passwordBox:
                passwordBox.Password = value;
                break;
            case ContentControl content:
                content.Content = value;
                break;
        }
    }

    /// <summary>
    /// Applies a text style to a text element (StatusBarPresenter): the font weight and colour bits of
    /// the style, as FieldFormWindow.ApplyTextStyle does for its text boxes. The size is left to the
    /// caller (the presenter doubles Big bold texts itself).
    /// </summary>
    public override void Populate(object target, DataItem item, DataContext context)
    {
        FontWeight? weight = null;
        if ((item & DataItem.FontFormat) == DataItem.FontNormal)
        {
            weight = FontWeights.Normal;
        }
        else if ((item & DataItem.FontFormat) == DataItem.FontBold)
        {
            weight = FontWeights.Bold;
        }
        Brush brush = null;
        if ((item & DataItem.ValueColor) == DataItem.ValueBlack)
        {
            brush = Brushes.Black;
        }
        else if ((item & DataItem.ValueColor) == DataItem.ValueRed)
        {
            brush = Brushes.Red;
        }
        else if ((item & DataItem.ValueColor) == DataItem.ValueGreen)
        {
            brush = Brushes.Green;
        }
        if (target is TextBlock textBlock)
        {
            if (weight.HasValue)
            {
                textBlock.FontWeight = weight.Value;
            }
            if (brush != null)
            {
                textBlock.Foreground = brush;
            }
        }
        else if (target is Control control)
        {
            if (weight.HasValue)
            {
                control.FontWeight = weight.Value;
            }
            if (brush != null)
            {
                control.Foreground = brush;
            }
        }
    }

    /// <summary>
    /// Hooks the handler to the bound control of the component: a text change (ContentsChanged) or a
    /// selection change (SelectionChanged). The handler gets the binding and a ChangeArgs whose value
    /// is the control. False when the component has no such control.
    /// </summary>
    public override bool TryBind(ComponentBase component, ControlBinding binding, ChangeKind kind, DataBinder.BindingHandler handler)
    {
        if (component == null || binding == null || handler == null)
        {
            return false;
        }
        FrameworkElement element = component.ResolveElement(binding);
        if (element == null)
        {
            return false;
        }
        if (kind == ChangeKind.SelectionChanged && element is Selector selector)
        {
            selector.SelectionChanged += (sender, e) => handler(binding, CreateArgs(selector));
            return true;
        }
        if (kind == ChangeKind.ContentsChanged && element is TextBoxBase textBox)
        {
            textBox.TextChanged += (sender, e) => handler(binding, CreateArgs(textBox));
            return true;
        }
        if (kind == ChangeKind.ContentsChanged && element is ComboBox comboBox)
        {
            comboBox.SelectionChanged += (sender, e) => handler(binding, CreateArgs(comboBox));
            return true;
        }
        return false;
    }

    private static ChangeArgs CreateArgs(object control)
    {
        ChangeArgs args = new ChangeArgs();
        args.SetValue(control);
        return args;
    }

    public override void SetLabel(object target, string label)
    {
        switch (target)
        {
            case HeaderedContentControl headered:
                headered.Header = label;
                break;
            case HeaderedItemsControl headeredItems:
                headeredItems.Header = label;
                break;
            case TextBlock textBlock:
                textBlock.Text = label;
                break;
            case ContentControl content:
                content.Content = label;
                break;
        }
    }

    public override void SetItems(object target, IEnumerable items)
    {
        if (target is ItemsControl list)
        {
            list.ItemsSource = items;
        }
    }

    /// <summary>Empties a list (its items or its source) or a text field.</summary>
    public override void Clear(object target)
    {
        if (target is ItemsControl list)
        {
            if (list.ItemsSource != null)
            {
                list.ItemsSource = null;
            }
            else
            {
                list.Items.Clear();
            }
            return;
        }
        SetText(target, string.Empty);
    }

    /// <summary>The number of entries of a list, else the length of the text.</summary>
    public override int GetLength(object target)
    {
        if (target is ItemsControl list)
        {
            return list.Items.Count;
        }
        return GetText(target)?.Length ?? 0;
    }

    /// <summary>Puts the text at the index of a list (appended when the index is past the end).</summary>
    public override void SetIndexed(object target, string value, int index)
    {
        if (target is ItemsControl list && list.ItemsSource == null)
        {
            if (index >= 0 && index < list.Items.Count)
            {
                list.Items[index] = value;
            }
            else
            {
                list.Items.Add(value);
            }
        }
    }

    /// <summary>
    /// Every caller uses it to add an entry to a list or combo box (GeometryListPanel after Clear,
    /// ReductionToolbar's precision box, SelectionDialog): the item is appended and its index returned
    /// (-1 when the target is no list).
    /// </summary>
    public override int Compare(object first, object second)
    {
        if (first is ItemsControl list && list.ItemsSource == null)
        {
            return list.Items.Add(second);
        }
        return -1;
    }

    /// <summary>Selects the entry at the index (GeometryListPanel: the active source's entry).</summary>
    public override void Assign(object target, int value)
    {
        if (target is Selector selector)
        {
            selector.SelectedIndex = value;
        }
        else if (target is RangeBase range)
        {
            range.Value = value;
        }
    }

    public override void Assign(object target, string value)
    {
        SetText(target, value);
    }

    public override void Assign(object target, object value)
    {
        switch (target)
        {
            case Selector selector:
                selector.SelectedItem = value;
                break;
            case ToggleButton toggle:
                toggle.IsChecked = value as bool?;
                break;
            case RangeBase range:
                if (value != null)
                {
                    range.Value = Convert.ToDouble(value, System.Globalization.CultureInfo.InvariantCulture);
                }
                break;
            default:
                SetText(target, value?.ToString());
                break;
        }
    }

    public override int GetSize(object target)
    {
        return target is ItemsControl list ? list.Items.Count : 0;
    }

    /// <summary>The chosen entry of a list.</summary>
    public override object GetItem(object target)
    {
        return target is Selector selector ? selector.SelectedItem : null;
    }

    public override IList GetList(object target)
    {
        return target is ItemsControl list ? list.Items : null;
    }

    /// <summary>The control's value: the check state, the number, the chosen entry or the text.</summary>
    public override object GetValue(object target)
    {
        switch (target)
        {
            case ToggleButton toggle:
                return toggle.IsChecked;
            case RangeBase range:
                return range.Value;
            case Selector selector:
                return selector.SelectedItem;
            default:
                return GetText(target);
        }
    }

    public override object GetAt(object target, int index)
    {
        if (target is ItemsControl list && index >= 0 && index < list.Items.Count)
        {
            return list.Items[index];
        }
        return null;
    }

    /// <summary>
    /// Marks the entry at the index of a multi-selection list as chosen or not; on any other
    /// selector the entry becomes the chosen one when the flag is set.
    /// </summary>
    public override void AssignFlag(object target, int value, bool flag)
    {
        if (target is ListBox listBox && listBox.SelectionMode != System.Windows.Controls.SelectionMode.Single)
        {
            if (value < 0 || value >= listBox.Items.Count)
            {
                return;
            }
            object item = listBox.Items[value];
            if (flag && !listBox.SelectedItems.Contains(item))
            {
                listBox.SelectedItems.Add(item);
            }
            else if (!flag)
            {
                listBox.SelectedItems.Remove(item);
            }
        }
        else if (target is Selector selector && flag)
        {
            selector.SelectedIndex = value;
        }
    }

    /// <summary>Takes the element out of the panel or content control that holds it.</summary>
    public override void Remove(object target)
    {
        FrameworkElement element = target as FrameworkElement;
        if (element == null)
        {
            return;
        }
        switch (element.Parent)
        {
            case Panel panel:
                panel.Children.Remove(element);
                break;
            case ContentControl content:
                content.Content = null;
                break;
            case ItemsControl list:
                list.Items.Remove(element);
                break;
        }
    }

    /// <summary>
    /// Loads the editor's text again from what it is bound to (ReportManagerPage after the shown
    /// document changed); an unbound editor keeps its text.
    /// </summary>
    public override void ReloadEditor(object target)
    {
        if (target is TextBox textBox)
        {
            BindingOperations.GetBindingExpression(textBox, TextBox.TextProperty)?.UpdateTarget();
        }
        else if (target is FrameworkElement element)
        {
            element.GetBindingExpression(FrameworkElement.DataContextProperty)?.UpdateTarget();
        }
    }
}
