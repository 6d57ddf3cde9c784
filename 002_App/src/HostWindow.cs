/*
 * Shell window that joins a MainView to the application shell: the constructor names the document,
 * sets the title, attaches or creates the view, registers module settings whose closing callback
 * is OnWindowClosing, saves, and shows the view. OnWindowClosing records its result through
 * SetDirty and then closes the view through AppHost.RunOnUiThread.
 */
using System;
using System.Runtime.CompilerServices;

using Zalsatra.Core.BaseTypes;


public sealed class HostWindow : ShellWindow, IDisplayNamed
{
    private App.Views.MainView host;

    public HostWindow(AdjustmentRunner2 runner = null, App.Views.MainView view = null)
        : base(view)
    {
        base.DocumentName(CacheDecoder.LookupString(1405801386));
        base.SetBaseTitle(App.Views.LocalizedStrings8.LocalizedText001);
        // Only a view created here is tied to this shell and kept out of the taskbar; a passed-in
        // view is used as given.
        if (view == null)
        {
            view = new App.Views.MainView();
            view.SetShell(this);
            view.ShowInTaskbar = false;
        }
        // Must come before the uses of host below, which read this field.
        SetHost(view);

        // OnWindowClosing is handed over as the callback that later receives the success flag.
        SetSettings(new ModuleInfo(ModuleId.MODULE_NET, (int)PrecisionSettings.DefaultPrecision, new BoolChangedHandler(OnWindowClosing)));
        base.SaveDocument();
        if (runner != null)
        {
            host.SetAdjustmentRunner(runner);
        }
        host.Show();
    }

    public App.Views.MainView GetHost()
    {
        return this.host;
    }

    public void SetHost(App.Views.MainView value)
    {

        this.host = value;

    }

    public void CloseHost()
    {
        GetHost().CloseView();
    }

    public void OnWindowClosing(bool success)
    {
        SetDirty(success);
        AppHost.RunOnUiThread(new Action(CloseHost));
    }

}
