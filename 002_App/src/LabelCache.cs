/// <summary>
/// Builds an array of seven resource strings on the first call and returns that same array
/// afterwards, so every caller shares it and sees any change to its elements.
/// </summary>
internal static class LabelCache
{
    private static string[] names;
    internal static string[] GetNames()
    {
        if (names == null)
        {
            names = new string[7];
            names[0] = ResourceStrings8.abaa();
            names[1] = ResourceStrings8.aazs();
            names[2] = ResourceStrings8.aazt();
            names[3] = ResourceStrings8.aazz();
            names[4] = ResourceStrings8.aazv();
            names[5] = ResourceStrings8.aazu();
            names[6] = ResourceStrings8.aazy();
        }
        return names;
    }
}
