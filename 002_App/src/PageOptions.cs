using System;

/// <summary>
/// Options of a page: PageFlags tells what kind of page it is and how it is laid out.
/// </summary>
public static class PageOptions
{
    [Flags]
    public enum PageFlags
    {
        None = 0,
        Traverse = 1,
        subGrid = 2,
        Layout_Cancel = 4
    }
}
