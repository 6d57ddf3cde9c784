using System;
using System.Reflection;
using System.Windows;

/// <summary>
/// The program's DDE service: the main window attaches it at start (MainWindow8), which registers
/// a DdeSessionServer under the program's name; it answers the DDE system topic and its own control
/// topic, and leaves with the window. Refresh registers it again when it had left.
/// </summary>
internal static class DdeConstants
{
    /// <summary>
    /// The kind of an imported DDE item (ImportRow).
    /// </summary>
    public enum ItemKind
    {
        None,
    }

    /// <summary>The topic every DDE server answers.</summary>
    public const string SystemTopic = "System";

    /// <summary>The topic on which the program takes control commands.</summary>
    public const string ControlTopic = "Control";

    /// <summary>The control command that hands a point (its text after the command) to the window
    /// that captures the measured values (CommandRouter.Execute, HostRouter.TryDispatch). Its text
    /// is not part of the code (the first commit reads it from a class that stands nowhere): like
    /// the hidden-string stand-ins, it gives its own name.</summary>
    public const string PointCommand = nameof(PointCommand);

    private static DdeSessionServer server;

    public static void Attach(Window owner)
    {
        if (server == null)
        {
            server = new DdeSessionServer(Assembly.GetEntryAssembly()?.GetName().Name ?? AppDomain.CurrentDomain.FriendlyName);
            owner.Closed += (sender, e) =>
            {
                server.Dispose();
                server = null;
            };
        }
        Refresh();
    }

    public static void Refresh()
    {
        if (server != null && !server.IsRegistered)
        {
            server.Register();
        }
    }
}
