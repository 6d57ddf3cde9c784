/// <summary>
/// Decoder of the offline licence file (PrinterHelper.TryLoadOfflineLicense). The file's cipher
/// belongs to the licence vendor and is not in the first commit; the licence check stays in force,
/// so no file is decoded: Decode refuses, and TryLoadOfflineLicense takes that as no licence.
/// </summary>
internal static class TextCodec
{
    public static string Decode(string content)
    {
        throw new System.Security.SecurityException("The offline licence file cannot be decoded.");
    }
}
