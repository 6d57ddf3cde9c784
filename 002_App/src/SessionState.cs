/// <summary>
/// Holds session settings: drag-drop mode flags, build options, task settings, and enabled and
/// visible switches, with options and settings starting as fresh instances. CanEdit returns true
/// when both bits of 24 (8 and 16) are set, or when bit 1 is set; for example, flags of 8 alone
/// give false, while 25 gives true.
/// </summary>
public sealed class SessionState
{
    /// <summary>
    /// SessionState 클래스의 새 인스턴스를 초기화합니다.
    /// </summary>
    public SessionState()
    {

    }

    DragDropHelper.ModeFlags flags = default(DragDropHelper.ModeFlags);
    public DragDropHelper.ModeFlags GetFlags() { return flags; }
    public void SetFlags(DragDropHelper.ModeFlags value) { flags = value; }
    BuildNode options = new BuildNode();
    public BuildNode GetOptions() { return options; }
    public void SetOptions(BuildNode value) { options = value; }
    TaskSettings layers = new TaskSettings();
    public TaskSettings GetLayers() { return layers; }
    public void SetLayers(TaskSettings value) { layers = value; }
    bool isEnabled = false;
    public bool GetIsEnabled() { return isEnabled; }
    public void SetIsEnabled(bool value) { isEnabled = value; }
    bool isVisible = false;
    public bool GetIsVisible() { return isVisible; }
    public void SetIsVisible(bool value) { isVisible = value; }

    public bool CanEdit()
    {
        if ((GetFlags() & (DragDropHelper.ModeFlags)24) == (DragDropHelper.ModeFlags)24) return true;
        if ((GetFlags() & (DragDropHelper.ModeFlags)1) == (DragDropHelper.ModeFlags)1) return true;
        return false;
    }
}
