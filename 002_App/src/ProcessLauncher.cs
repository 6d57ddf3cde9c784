/*
 * Starts external programs and reports 1 on success or -1 after any exception; on an exception the
 * error is also shown to the user and logged silently. LaunchFlags select a hidden window, a start
 * through the shell with a looked-up verb, waiting for exit, and whether the Process object is
 * closed. The path overload passes the path string through. OpenUrl starts a looked-up program,
 * with the URI appended to a looked-up argument prefix.
 */
using System;
using System.Diagnostics;
using Zalsatra.Core.Io;

#pragma warning disable CS1591
public static class ProcessLauncher
{
    public static int RunProcess(string fileName, string arguments, LaunchFlags flags)
    {
        try
        {
            using (Process process = new Process())
            {
                ProcessWindowStyle windowStyle;
                if ((flags & LaunchFlags.Hidden) != 0)
                {
                    windowStyle = ProcessWindowStyle.Hidden;
                }
                else
                {
                    windowStyle = ProcessWindowStyle.Normal;
                }

                process.StartInfo.FileName = fileName;
                process.StartInfo.Arguments = arguments;
                process.StartInfo.WindowStyle = windowStyle;
                if ((flags & LaunchFlags.Elevated) != 0)
                {
                    process.StartInfo.Verb = CacheDecoder.LookupString(1405714937);
                    process.StartInfo.UseShellExecute = true;
                }

                process.Start();
                // Without WaitForExit the method returns as soon as the program has started; the
                // result never carries the program's exit code.
                if ((flags & LaunchFlags.WaitForExit) != 0)
                {
                    process.WaitForExit();
                }
                if ((flags & LaunchFlags.KeepOpen) == 0)
                {
                    // Close frees the Process object's resources; the started program keeps
                    // running.
                    process.Close();
                }
            }
        }
        catch (Exception ex)
        {
            AppHost.ShowErrorMessage(LogLevel3.Error, LocalizedStrings.ResourceString195(), fileName, ex, MessageOptions.None);
            Logger.Log(CacheDecoder.LookupString(1405714893), fileName, ex, Logger.LogOptions.Silent);
            return -1;
        }
        return 1;
    }

    public static int RunProcess(GPathName path, string arguments, LaunchFlags flags)
    {
        return RunProcess(path.GetPathString(), arguments, flags);
    }

    public static void OpenUrl(Uri uri)
    {
        // Exceptions from this start are not caught here and reach the caller.
        Process.Start(new ProcessStartInfo(CacheDecoder.LookupString(1405714902), CacheDecoder.LookupString(1405714728) + uri.AbsoluteUri) { CreateNoWindow = true });
    }
} // of class 'ProcessLauncher'
