public partial class BuildNode : KeyBinding2
{
    /// <summary>
    /// The kind of control event a node stands for.
    /// </summary>
    public enum NodeKind
    {
        None,
        Accept,
        Activated,
        Button,
        ButtonClick,
        CheckChanged,
        Cleared,
        ComboBox,
        DataSource,
        DoubleClick,
        ItemChecked,
        List,
        Number,
        Updated,
        Validate,
        ValueChanged,
    }

    private object tag;
    private ControlBinding source;
    private ControlGroup target;
    private object value;

    private BuildNode.NodeKind kind;

    private int index = -1;

    public BuildNode() { }

    public BuildNode(EventKind key) : base(key) { }

    public BuildNode(EventKind key, Modifiers2 modifiers) : base(key, modifiers) { }

    public BuildNode(EventKind key, object tag)
    {
        SetKey(key);
        SetTag(tag);
    }

    public object GetTag()
    {
        return tag;
    }

    public void SetTag(object a)
    {
        tag = a;
    }

    public ControlBinding GetSource()
    {
        return source;
    }

    public void SetSource(ControlBinding a)
    {
        source = a;
    }

    internal ControlGroup GetTarget()
    {
        return target;
    }

    internal void SetTarget(ControlGroup a)
    {
        target = a;
    }

    public object GetValue()
    {
        return value;
    }

    public void SetValue(object a)
    {
        value = a;
    }

    public int GetIndex()
    {
        return index;
    }

    public void SetIndex(int a)
    {
        index = a;
    }

    public BuildNode.NodeKind GetKind()
    {
        return kind;
    }

    public void SetKind(BuildNode.NodeKind a)
    {
        kind = a;
    }

    public ValueFormatter.ParseOptions GetFlags()
    {
        ValueFormatter.ParseOptions flags = ValueFormatter.ParseOptions.Standard;
        if (GetModifier() == Modifiers2.None)
        {
            flags |= ValueFormatter.ParseOptions.KeyOnly;
        }
        return flags;
    }

    public static implicit operator BuildNode(EventKind s)
    {
        return new BuildNode(s);
    }
}
