/*
 * Event arguments that carry a map view and pass it unchanged to the base.
 */
#pragma warning disable CS1591
public sealed class ViewEventArgs : ItemEventArgs
{
    public ViewEventArgs(MapView view) : base(view)
    {
    }
} // of class 'ViewEventArgs'
