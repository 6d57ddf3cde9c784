using System;

public static partial class ViewerLauncher
{
    /// <summary>
    /// What the external viewer is started for: the record kinds that RunViewerCommand passes with
    /// their text (Owner to File), and the actions callers ask for by name.
    /// </summary>
    public enum ViewerMode
    {
        None,
        Owner,
        Building,
        Point,
        Parcel,
        Sheet,
        Area,
        Layer,
        File,
        Attach,
        Detach,
        Delete,
        Move,
        Import,
        Export,
        License,
    }

    /// <summary>
    /// Options of the viewer's command line; they combine.
    /// </summary>
    [Flags]
    public enum ViewerFlags
    {
        None = 0,
        ReadOnly = 1,
        Modal = 2,
        Minimized = 4,
        Silent = 8,
        Batch = 16,
    }
}
