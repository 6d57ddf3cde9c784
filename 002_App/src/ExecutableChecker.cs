using System;
using System.Globalization;

/// <summary>
/// Tests of an update notice against the running program (UpdateChecker.UpdateEntry.IsApplicable).
/// </summary>
public static class ExecutableChecker
{
    /// <summary>
    /// Whether a number is among those a notice's attribute names: a list of numbers and ranges
    /// ("2", "1-3", "2,5,7-9", separated by ',' or ';'); a blank attribute names every number. An
    /// item that is no number or range matches nothing.
    /// </summary>
    public static bool CompNumber(string numbers, int number)
    {
        if (string.IsNullOrWhiteSpace(numbers))
        {
            return true;
        }
        foreach (string item in numbers.Split(new[] { ',', ';' }, StringSplitOptions.RemoveEmptyEntries))
        {
            string text = item.Trim();
            if (text.Length == 0)
            {
                continue;
            }
            int dash = text.IndexOf('-', 1);
            if (dash > 0)
            {
                if (int.TryParse(text.Substring(0, dash), NumberStyles.Integer, CultureInfo.InvariantCulture, out int first)
                    && int.TryParse(text.Substring(dash + 1), NumberStyles.Integer, CultureInfo.InvariantCulture, out int last)
                    && number >= first && number <= last)
                {
                    return true;
                }
            }
            else if (int.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out int value) && value == number)
            {
                return true;
            }
        }
        return false;
    }
}
