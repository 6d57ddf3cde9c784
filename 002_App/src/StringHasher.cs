/// <summary>
/// 32-bit FNV-1a hash over the string's UTF-16 chars, XORing each char in and then multiplying;
/// null gives 0, and an empty string gives the offset basis 2166136261.
/// </summary>
internal sealed class StringHasher
{
    internal static uint ComputeFnvHash(string text)
    {
        uint num = default;
        if (text != null)
        {
            num = 2166136261U;
            for (int i = 0; i < text.Length; i++)
            {
                num = (text[i] ^ num) * 16777619U;
            }
        }
        return num;
    }
}
