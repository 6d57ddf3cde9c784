/// <summary>
/// The state of the project tree that AppHost keeps (AppHost.GetTreeState): whether the tree is
/// shown (HostRouter.SetActive). Its callers' other questions (busy, loaded, access and permission
/// checks, the nodes) are not answered here yet.
/// </summary>
public sealed class TreeState
{
    private bool visible;

    public bool IsVisible() => visible;

    public void SetVisible(bool value) => visible = value;
}
