/*
 * Picks the web proxy from the user's connection mode: System uses the OS proxy, Manual builds a
 * WebProxy from the configured address, and any other mode means no proxy. GetProxyAddress derives
 * a matching address string by the same mode checks. ResetStartupFlags clears two startup options
 * only while GlobalState is active.
 */
using System;
using System.Net;

public static class ProxySettings
{
    public static IWebProxy? GetProxy2 ()
    {
        if (AppHost.GetUserSettings ().GetConnectionSettings ().Mode == ProxyTypes.ProxyMode.System)
            return GetSystemProxy ();

        IWebProxy? proxy;
        if (AppHost.GetUserSettings ().GetConnectionSettings ().Mode == ProxyTypes.ProxyMode.Manual)
        {
            try
            {
                // WebProxy rejects a malformed address with an exception; the catch shows the
                // address in an error message and falls back to null, so callers get no proxy
                // instead of a thrown error.
                proxy = new WebProxy (AppHost.GetUserSettings ().GetConnectionSettings ().Address);
            }
            catch (Exception e)
            {
                AppHost.ShowErrorMessage (LogLevel3.Error,
                                          string.Format (LocalizedStrings.ResourceString158 (), AppHost.GetUserSettings ().GetConnectionSettings ().Address),
                                          null, e, MessageOptions.None);
                proxy = null;
            }
        }
        else
            return null;

        return proxy;
    }

    public static IWebProxy GetSystemProxy ()
        => WebRequest.GetSystemWebProxy ();

    public static string GetProxyAddress ()
    {
        if (AppHost.GetUserSettings ().GetConnectionSettings ().Mode == ProxyTypes.ProxyMode.System)
        {
            // The ?. guard turns a missing system proxy into a null uri, which becomes an empty
            // string below.
            var uri = GetSystemProxy ()?.GetProxy (new Uri (CacheDecoder.LookupString (1405778464)));
            if (uri == null)
                return string.Empty;

            return uri.ToString ();
        }

        if (AppHost.GetUserSettings ().GetConnectionSettings ().Mode == ProxyTypes.ProxyMode.Manual)
            return AppHost.GetUserSettings ().GetConnectionSettings ().Address;

        return string.Empty;
    }

    public static void ResetStartupFlags ()
    {
        if (GlobalState.IsActive ())
        {
            AppHost.GetUserSettings ().GetStartupSettings ().ShowStartPage = false;
            AppHost.GetUserSettings ().GetStartupSettings ().AutoUpdate = false;
        }

        // Runs whether or not GlobalState is active.
        Registrar.GetOrCreate (typeof (ContentDownloader));
    }
}
