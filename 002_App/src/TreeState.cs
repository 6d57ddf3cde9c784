using System;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// The state of the project tree that AppHost keeps (AppHost.GetTreeState): whether the tree is
/// shown (HostRouter.SetActive), whether it is busy, the access granted on the project, and the
/// export document nodes.
/// </summary>
public sealed class TreeState
{
    private bool visible;

    public bool IsVisible() => visible;

    public void SetVisible(bool value) => visible = value;

    private List<DocumentNode> nodes;

    /// <summary>
    /// The export documents of the program, one node per IExportOperations type that can be created
    /// without arguments (SettingsDialog's export list); built on first use, ordered by type name.
    /// </summary>
    public List<DocumentNode> GetNodes()
    {
        if (nodes == null)
        {
            nodes = typeof(TreeState).Assembly.GetTypes()
                .Where(type => type.IsClass && !type.IsAbstract && typeof(IExportOperations).IsAssignableFrom(type)
                    && type.GetConstructor(Type.EmptyTypes) != null)
                .OrderBy(type => type.FullName, StringComparer.Ordinal)
                .Select(type => new DocumentNode(type))
                .ToList();
        }
        return nodes;
    }

    /// <summary>The export documents (EntryEditorPage's first one): the same list as GetNodes.</summary>
    public List<DocumentNode> GetDocuments()
    {
        return GetNodes();
    }

    private bool busy;

    /// <summary>True while the tree is being worked on (a kept flag; nothing sets it yet).</summary>
    public bool IsBusy() => busy;

    public void SetBusy(bool value) => busy = value;

    private IFlagSettings.PermissionKind granted = IFlagSettings.PermissionKind.Manage;

    /// <summary>
    /// Whether the project may be used with that access (Shared &lt; Exclusive &lt; Manage): the asked
    /// kind is at most the granted one. No source holds a lock or rights system, so the granted
    /// access is kept here and starts at Manage (a single user owns the project).
    /// </summary>
    public bool CheckAccess(IFlagSettings.PermissionKind kind) => kind <= granted;

    /// <summary>The same test for a right (ElementSearch: Manage before changing the project).</summary>
    public bool CheckPermission(IFlagSettings.PermissionKind kind) => CheckAccess(kind);

    public IFlagSettings.PermissionKind GetGrantedAccess() => granted;

    public void SetGrantedAccess(IFlagSettings.PermissionKind value) => granted = value;

    /// <summary>
    /// Writes one status line of a walk over the measurements (DistanceInfoCommand: the settings
    /// header, a new-line mark, one line per edge) into the user messages log; true when it is
    /// written, so the walk goes on.
    /// </summary>
    public bool AddStatusLine(string text)
    {
        Logger.AddMessage(text);
        return true;
    }
}
