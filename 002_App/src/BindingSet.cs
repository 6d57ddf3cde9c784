using System.Collections.Generic;

/// <summary>
/// The command descriptors of a page or window: for each control binding the text shown as its
/// tool tip, and for each control group (a data source selector, a group box) its caption. Built
/// once per page class from its descriptors, then the groups are added one by one.
/// </summary>
public sealed class BindingSet
{
    private readonly List<CommandDescriptor> items = new List<CommandDescriptor>();

    private readonly List<KeyValuePair<ControlGroup, string>> groups = new List<KeyValuePair<ControlGroup, string>>();

    public BindingSet(params CommandDescriptor[] descriptors)
    {
        items.AddRange(descriptors);
    }

    /// <summary>
    /// The descriptors of a list (columns, generated rows) followed by the fixed ones.
    /// </summary>
    public BindingSet(IEnumerable<CommandDescriptor> first, params CommandDescriptor[] rest)
    {
        items.AddRange(first);
        items.AddRange(rest);
    }

    public IList<CommandDescriptor> GetItems()
    {
        return items.AsReadOnly();
    }

    /// <summary>
    /// The descriptor of a binding, or null when the set has none for it.
    /// </summary>
    public CommandDescriptor Find(ControlBinding binding)
    {
        foreach (CommandDescriptor item in items)
        {
            if (item.GetTarget() == binding)
            {
                return item;
            }
        }
        return null;
    }

    /// <summary>
    /// The text of a binding, or null when the set has none for it.
    /// </summary>
    public string GetText(ControlBinding binding)
    {
        CommandDescriptor item = Find(binding);
        return item == null ? null : item.GetLabel();
    }

    /// <summary>
    /// The caption of a group, or null when the set has none for it.
    /// </summary>
    public string GetGroupText(ControlGroup group)
    {
        foreach (KeyValuePair<ControlGroup, string> entry in groups)
        {
            if (entry.Key == group)
            {
                return entry.Value;
            }
        }
        return null;
    }

    /// <summary>
    /// Adds the caption of a group; a group given twice keeps its first caption.
    /// </summary>
    public BindingSet AddGroup(ControlGroup group, string text)
    {
        groups.Add(new KeyValuePair<ControlGroup, string>(group, text));
        return this;
    }

    public BindingSet WithGroup(ControlGroup group, string text) => AddGroup(group, text);

    public BindingSet With(ControlGroup group, string text) => AddGroup(group, text);

    public BindingSet Add(ControlGroup group, string text) => AddGroup(group, text);

    public BindingSet And(ControlGroup group, string text) => AddGroup(group, text);

    public BindingSet Append(ControlGroup group, string text) => AddGroup(group, text);

    public BindingSet AddSource(ControlGroup group, string text) => AddGroup(group, text);

    public BindingSet WithSource(ControlGroup group, string text) => AddGroup(group, text);

    public BindingSet WithSourceGroup(ControlGroup group, string text) => AddGroup(group, text);

    public BindingSet WithRoot(ControlGroup group, string text) => AddGroup(group, text);

    public BindingSet WithSlot(ControlGroup group, string text) => AddGroup(group, text);

    public BindingSet withDefault(ControlGroup group, string text) => AddGroup(group, text);

    public BindingSet WithTitle(ControlGroup group, string text) => AddGroup(group, text);

    public BindingSet WithGroupTitle(ControlGroup group, string text) => AddGroup(group, text);

    public BindingSet WithGroupHint(ControlGroup group, string text) => AddGroup(group, text);

    public BindingSet WithCaption(ControlGroup group, string text) => AddGroup(group, text);

    public BindingSet AddGroupLabel(ControlGroup group, string text) => AddGroup(group, text);

    public BindingSet SetTaskEventTexts(ControlGroup group, string text) => AddGroup(group, text);

    /// <summary>
    /// A form (FieldFormWindow) registers itself once it is initialised: its controls get their
    /// tool tips and captions.
    /// </summary>
    public void RegisterForm(System.Windows.FrameworkElement form)
    {
        Apply(form);
    }

    /// <summary>
    /// Gives each control under root that is tagged with a binding of this set (by its markup,
    /// DialogHelper, or by PageBase.RegisterBinding, Tag) its text as tool tip, and each control
    /// tagged with a group its caption.
    /// </summary>
    public void Apply(System.Windows.DependencyObject root)
    {
        if (root == null)
        {
            return;
        }
        System.Windows.FrameworkElement element = root as System.Windows.FrameworkElement;
        if (element != null)
        {
            ControlBinding binding = element.Tag as ControlBinding ?? App.Views.DialogHelper.GetDialogBinding(element);
            if (binding != null)
            {
                CommandDescriptor item = Find(binding);
                if (item != null)
                {
                    ToolTipHelper.SetToolTip(element, item, item.GetShortcut());
                }
            }
            else if (element.Tag is ControlGroup group)
            {
                string text = GetGroupText(group);
                if (text != null)
                {
                    ToolTipHelper.SetToolTip(element, text, ToolTipHelper.BindingMode.Default);
                }
            }
        }
        foreach (object child in System.Windows.LogicalTreeHelper.GetChildren(root))
        {
            Apply(child as System.Windows.DependencyObject);
        }
    }
}
