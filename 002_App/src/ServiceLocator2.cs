/*
 * Hands out one shared IRecordHandler, creating a DiagnosticReporter on the first request unless
 * Provider was assigned beforehand.
 */
using System.Runtime.CompilerServices;

internal static class ServiceLocator2
{
    #region MyRegion

    public static IRecordHandler Provider;

    public static IRecordHandler GetProvider()
    {
        if (Provider == null)
            Provider = new DiagnosticReporter();

        return Provider;
    }
    #endregion
}
