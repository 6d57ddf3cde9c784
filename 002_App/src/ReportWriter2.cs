/*
 * Implements IRecordSet as a file logger. StartRecord creates and opens the file, and ClearRecord
 * closes it, so the file is open only between those calls. CanEdit and CanDelete write the pair's
 * point names, plus the item value for deletes, and permit every request.
 */
using System.IO;

public sealed class ReportWriter2 : IRecordSet
{
    private MapView view;
    private FileHandle file = new FileHandle (CacheDecoder.LookupString (1405975232));

    public ReportWriter2 (MapView view)
    {
        this.view = view;
    }

    public MapView GetRecord ()
        => view;

    /// <summary>
    /// A fixed 210, whatever the view holds.
    /// </summary>
    public double GetPanelWidth ()
        => 210d;

    public void StartRecord (BorderDrawer drawer)
    {
        // The file is created first so that it exists when it is opened with FileMode.Open.
        file.Create ();
        file.Open (FileAccess.Write, FileMode.Open, FileHandle.LogWriterMode.Default);
    }

    public void ClearRecord ()
        => file.Close ();

    public bool CanEdit (MapView mapView, PointPair2 pair)
    {
        file.WriteLine (CacheDecoder.LookupString (1405975076) + pair.GetFirst ().GetPoint ().GetName () +
                        CacheDecoder.LookupString (1405730553) + pair.GetSecond ().GetPoint ().GetName ());
        return true;
    }

    public bool CanDelete (MapView mapView, ItemInfo item)
    {
        file.WriteLine (CacheDecoder.LookupString (1405975102) + item.GetFirst ().GetPoint ().GetName () +
                        CacheDecoder.LookupString (1405730553) + item.GetSecond ().GetPoint ().GetName () +
                        CacheDecoder.LookupString (1405973780) + item.GetValue () +
                        CacheDecoder.LookupString (1405706470));
        // Only logs; the delete is never refused.
        return true;
    }
}
