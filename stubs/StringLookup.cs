// Stand-in for the hidden-string accessor of the Views set: the first commit reads its texts
// and resource names through StringLookup by number, and the store behind it is not part of it.
// Nothing is decoded here and no text is put in place of the hidden one: each key gives back
// its own digits, so the same key always gives the same token.
using System.Globalization;

public static class StringLookup
{
    public static string lih(int key) => key.ToString(CultureInfo.InvariantCulture);

    public static string Get(int key) => key.ToString(CultureInfo.InvariantCulture);

    public static string GetString(int key) => key.ToString(CultureInfo.InvariantCulture);
}
