/*
 * Starts a separate viewer program from the application's base folder. Its command line is built
 * from column labels, a record id, an optional mode value and option flags. The launch runs inside
 * an ExecutionScope and blocks until the viewer exits, and it counts as success only when the exit
 * code is 1. LaunchViewer is the short form with no mode, text or flags.
 */
using Zalsatra.Core.BaseTypes;
using Zalsatra.Core.Io;
using System.Text;
using App.Views;

public static partial class ViewerLauncher
{
    /// <summary>
    /// Converts the string id to GDbId and passes no mode, text or flags.
    /// </summary>
    internal static bool LaunchViewer(ColumnLabels labels, string id)
    {
        return RunViewerCommand(labels, (GDbId)id, ViewerMode.None, string.Empty, ViewerFlags.None);
    }

    internal static bool RunViewerCommand(ColumnLabels labels, GDbId id, ViewerMode mode, string text, ViewerFlags flags)
    {
        using (new ExecutionScope())
        {
            GPathName viewerPath = AppHost.GetCommands().GetBaseFolder().Combine(new PathSegment(CacheDecoder.LookupString(1405684701)));
            // The starting text acts as the first option's text, so the escaped placeholder is
            // appended directly after it.
            StringBuilder arguments = new StringBuilder(CacheDecoder.LookupString(1405684520));
            // Each value is appended directly after its option text and then closed with a quote.
            // The value is escaped first, so a quote or backslash in it stays inside its argument.
            arguments.Append(RecordEditor.EscapeArgument(labels.GetPlaceholder())).Append('"');
            arguments.Append(CacheDecoder.LookupString(1405684542)).Append(RecordEditor.EscapeArgument(labels.GetCaption())).Append('"');
            arguments.Append(CacheDecoder.LookupString(1405684492)).Append(RecordEditor.EscapeArgument(labels.GetFooter())).Append('"');
            arguments.Append(CacheDecoder.LookupString(1405684509)).Append(RecordEditor.EscapeArgument(labels.GetLegend())).Append('"');
            arguments.Append(CacheDecoder.LookupString(1405684498)).Append(RecordEditor.EscapeArgument(labels.GetPrefix())).Append('"');
            arguments.Append(CacheDecoder.LookupString(1405684579)).Append(RecordEditor.EscapeArgument(labels.GetSource())).Append('"');
            arguments.Append(CacheDecoder.LookupString(1405684555)).Append(RecordEditor.EscapeArgument(labels.GetFormat().GetName())).Append('"');
            arguments.Append(CacheDecoder.LookupString(1405684564)).Append(RecordEditor.EscapeArgument((string)id)).Append('"');
            // At most one mode option is added, with text as its value; None adds nothing.
            if (mode != ViewerMode.None)
            {
                switch (mode)
                {
                    case ViewerMode.Owner:
                        arguments.Append(CacheDecoder.LookupString(1405684390)).Append(RecordEditor.EscapeArgument(text)).Append('"');
                        break;
                    case ViewerMode.Building:
                        arguments.Append(CacheDecoder.LookupString(1405684403)).Append(RecordEditor.EscapeArgument(text)).Append('"');
                        break;
                    case ViewerMode.Point:
                        arguments.Append(CacheDecoder.LookupString(1405684376)).Append(RecordEditor.EscapeArgument(text)).Append('"');
                        break;
                    case ViewerMode.Parcel:
                        arguments.Append(CacheDecoder.LookupString(1405684449)).Append(RecordEditor.EscapeArgument(text)).Append('"');
                        break;
                    case ViewerMode.Sheet:
                        arguments.Append(CacheDecoder.LookupString(1405684426)).Append(RecordEditor.EscapeArgument(text)).Append('"');
                        break;
                    case ViewerMode.Area:
                        arguments.Append(CacheDecoder.LookupString(1405684435)).Append(RecordEditor.EscapeArgument(text)).Append('"');
                        break;
                    case ViewerMode.Layer:
                        arguments.Append(CacheDecoder.LookupString(1405684283)).Append(RecordEditor.EscapeArgument(text)).Append('"');
                        break;
                    case ViewerMode.File:
                        // File mode builds its value differently: the text goes through PathName,
                        // its trailing separator is trimmed, and the result is wrapped in quotes.
                        arguments.Append(CacheDecoder.LookupString(1405684225)).Append("\"" + PathUtil.TrimSeparator(new PathName(text).ToString()) + "\"");
                        break;
                    default:
                        // An unknown mode is logged and adds no option, and the launch still goes
                        // ahead.
                        Logger.Log(CacheDecoder.LookupString(1405684333));
                        break;
                }
            }
            // Each flag adds its own switch independently, with no value and no closing quote.
            if ((flags & ViewerFlags.ReadOnly) != 0)
            {
                arguments.Append(CacheDecoder.LookupString(1405684292));
            }
            if ((flags & ViewerFlags.Modal) != 0)
            {
                arguments.Append(CacheDecoder.LookupString(1405684315));
            }
            if ((flags & ViewerFlags.Minimized) != 0)
            {
                arguments.Append(CacheDecoder.LookupString(1405684133));
            }
            if ((flags & ViewerFlags.Silent) != 0)
            {
                arguments.Append(CacheDecoder.LookupString(1405684150));
            }
            // Waits for the viewer to exit; any exit code other than 1, including 0, gives false.
            return ProcessLauncher.RunProcess(viewerPath, arguments.ToString(), LaunchFlags.WaitForExit) == 1;
        }
    }
}
