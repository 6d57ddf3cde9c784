// Stand-in for the program's hidden-string store: the first commit reads its texts through
// CacheDecoder and StringLookup by number, and the store behind them is not part of it.
// Nothing is decoded here and no text is put in place of the hidden one: each key gives
// back its own digits, so the same key always gives the same token.
using System.Globalization;

public static class CacheDecoder
{
    public static string LookupString(int key) => key.ToString(CultureInfo.InvariantCulture);

    public static string Lookup(int key) => key.ToString(CultureInfo.InvariantCulture);
}
