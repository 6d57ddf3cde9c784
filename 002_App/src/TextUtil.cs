/*
 * Appends text from index start to its end; a start equal to text.Length appends nothing.
 */
using System.Text;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Auto, CharSet = CharSet.Auto)]
internal static class TextUtil
{
    internal static System.Text.StringBuilder AppendTail(System.Text.StringBuilder builder, string text, int start)
    {
        return builder.Append(text, start, text.Length - start);
    }
}
