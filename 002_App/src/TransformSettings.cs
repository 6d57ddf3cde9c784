/// <summary>
/// The transformation options of the user settings (ProjectSettings.GetTransformSettings) that
/// TransformEditorWindow reads and writes: the last transformation kind used and option 5.
/// Internal, as TransformKind is.
/// </summary>
[Setting(Section = "TransformSettings")]
internal sealed class TransformSettings : ConfigurableItem
{
    private TransformKind transformKind;
    private bool applyOption5;

    [Setting(Key = "TransformKind")]
    public TransformKind TransformKind
    {
        get { return transformKind; }
        set { transformKind = value; }
    }

    [Setting(Key = "ApplyOption5")]
    public bool ApplyOption5
    {
        get { return applyOption5; }
        set { applyOption5 = value; }
    }
}
