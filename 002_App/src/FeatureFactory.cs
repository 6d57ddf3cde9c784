/// <summary>
/// Reads an activation key typed by the user into the set of key cells it writes
/// (PrinterHelper.ParseFeatureKey, the activation dialog). The key's format belongs to the licence
/// vendor and is not in the first commit; the licence check stays in force, so no key is read:
/// Parse gives no set, and the caller reports the key as invalid.
/// </summary>
internal static class FeatureFactory
{
    public static ValueSet Parse(string key)
    {
        return null;
    }
}
