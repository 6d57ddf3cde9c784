using System.Text;

/// <summary>
/// Extending functions for window references.
/// </summary>
public static class HandleExtensions
{
    /// <summary>
    /// Is the handle available?
    /// </summary>
    /// <param name="window">The window.</param>
    /// <returns>True, if it is.</returns>
    public static bool IsAvailable(this IWindowHandleHolder window)
    {
        return FileOps.IsValidHandle(window.GetHandle());
    }

    /// <summary>
    /// Reads the whole name text, enlarging the buffer as needed.
    /// </summary>
    /// <param name="window">The window.</param>
    /// <returns>The text.</returns>
    public static string ReadFullText(this IWindowHandleHolder window)
    {
        // The buffer doubles each pass, giving 255, 510, 1020 and so on until the text fits.
        int capacity = 255;
        int length = 0;
        StringBuilder buffer;
        do
        {
            buffer = new StringBuilder(capacity);
            length = FileOps.GetName(window.GetHandle(), buffer, buffer.Capacity);
            capacity *= 2;
        }
        while (length == buffer.Capacity - 1);

        return buffer.ToString();
    }

    /// <summary>
    /// Reads the text.
    /// </summary>
    /// <param name="window">The window.</param>
    /// <returns>The text, or empty string.</returns>
    public static string ReadText(this IWindowHandleHolder window)
    {
        int length = FileOps.GetWindowTextLength(window.GetHandle());
        if (length > 0)
        {
            // One extra place leaves room for the terminating null character.
            StringBuilder buffer = new StringBuilder(length + 1);
            FileOps.GetWindowText(window.GetHandle(), buffer, buffer.Capacity);
            return buffer.ToString();
        }

        // Zero or a negative length both give an empty string.
        return string.Empty;
    }
}
