using App.Views;
using Zalsatra.Core.Io;
using System.Windows;
using System.Windows.Input;

/// <summary>
/// Holds a window's display name, dirty and attached flags, and builds the title shown in its owner
/// window.
/// </summary>
public class ShellWindow : IDisplayNamed
{
    private string displayName;
    private bool dirty;
    private bool attached;
    private string baseTitle;
    private ModuleInfo settings;

    public string GetDisplayName() => this.displayName;
    public void DocumentName(string name) => this.displayName = name;
    /// <summary>
    /// Reports dirty whenever DeviceSettings is enabled, even if the local flag was never set.
    /// </summary>
    public bool IsDirty() => DeviceSettings.GetIsEnabled() || this.dirty;
    public void SetDirty(bool value) => this.dirty = value;
    public bool IsAttached() => this.attached;
    public void SetAttached(bool value) => this.attached = value;
    public string BaseTitle() => this.baseTitle;
    public void SetBaseTitle(string value) => this.baseTitle = value;
    public ModuleInfo GetSettings() => this.settings;
    public void SetSettings(ModuleInfo value) => this.settings = value;
    public virtual bool Matches(string text) => true;
    public virtual bool CanClose() => true;

    /// <summary>
    /// A null owner leaves the shell detached; otherwise the owner's dispatchers are initialised
    /// here.
    /// </summary>
    public ShellWindow(Window owner)
    {
        if (owner is null)
        {
            this.SetAttached(false);
        }
        else
        {
            this.SetAttached(true);
            AppHost.InitializeDispatchers(owner);
        }
    }

    /// <summary>
    /// Does nothing when window is null, so callers need not check first.
    /// </summary>
    public void UpdateTitle(Window window, GPathName path)
    {
        if (window is not null)
        {
            string title = string.Empty;
            // The prefix is added only while activation is needed; the base title always follows it.
            if (PrinterHelper.NeedsActivation())
            {
                title = CacheDecoder.LookupString(1405730528);
            }
            title += this.BaseTitle();
            if (this.IsDirty())
            {
                title += CacheDecoder.LookupString(1405730553) + LocalizedStrings3.GetText48();
            }
            // The path is appended only when IsValid accepts it, so a rejected or null path leaves
            // the title without it.
            if (GPathCommonBase.IsValid(path))
            {
                title = title + CacheDecoder.LookupString(1405728105) + path?.ToString() + CacheDecoder.LookupString(1405708516);
            }
            window.Title = title;
        }
    }

    /// <summary>
    /// Attached shells end the session through AppHost; detached ones hand the settings to TryUnlock
    /// instead.
    /// </summary>
    public void SaveDocument()
    {
        if (this.IsAttached())
        {
            AppHost.HandleSessionEnd(this.GetSettings());
        }
        else
        {
            PrinterHelper.TryUnlock(this.GetSettings());
        }
    }

    public void RequestClose()
    {
        // Unsubscribe runs before either branch, for attached and detached shells alike.
        EventBus.Unsubscribe(this);
        if (this.IsAttached())
        {
            PrinterHelper.ReleaseLicense(this.GetSettings());
        }
        else
        {
            ElementRegistry.TryRemove(this);
        }
    }

    /// <summary>
    /// Registers the command and its key gesture on the window together, so the shortcut and the
    /// handler stay paired.
    /// </summary>
    protected void BindCommand(Window window, RoutedCommand command, ExecutedRoutedEventHandler executed, CanExecuteRoutedEventHandler canExecute, Key key, ModifierKeys modifiers)
    {
        CommandBinding commandBinding = new CommandBinding(command, executed, canExecute);
        InputBinding inputBinding = new InputBinding(command, new KeyGesture(key, modifiers));
        window.CommandBindings.Add(commandBinding);
        window.InputBindings.Add(inputBinding);
    }
}
