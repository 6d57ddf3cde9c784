/// <summary>
/// Turns one edge/link pair from a traversal into a status line on the tree state and returns
/// AddStatusLine's result. A link whose primary target is None yields a summary of the user's polar
/// settings, and NewLine yields a fixed line. An erase-flagged link whose deciding endpoint is
/// unselected is skipped by returning true. Otherwise the start point's id and coordinates, plus
/// the end point's when end metadata exists, form one message whose prefix depends on whether the
/// end is an orientation point.
/// </summary>
public sealed class DistanceInfoCommand : TraverseWalkerBase
{
    public DistanceInfoCommand()
    {
    }

    public override bool ProcessRecordPair(EdgeRecord edge, NodeLink link)
    {
        DisplayFlags flags = DisplayFlags.Full;
        if (link.GetPrimary() == LinkTarget.None)
        {
            // The three polar values each fill one format string, in the order Value1, Value2,
            // Value3, and OptionEnabled picks one of two looked-up endings.
            string settingsText = CacheDecoder.LookupString(1405687838) + string.Format(CacheDecoder.LookupString(1405687911), AppHost.GetUserSettings().GetPolarSettings().Value1) + string.Format(CacheDecoder.LookupString(1405687880), AppHost.GetUserSettings().GetPolarSettings().Value2) + string.Format(CacheDecoder.LookupString(1405687888), AppHost.GetUserSettings().GetPolarSettings().Value3) + CacheDecoder.LookupString(1405689785) + (AppHost.GetUserSettings().GetPolarSettings().OptionEnabled ? CacheDecoder.LookupString(1405699136) : CacheDecoder.LookupString(1405707109));
            return AppHost.GetTreeState().AddStatusLine(settingsText);
        }

        if (link.GetPrimary() == LinkTarget.NewLine)
        {
            return AppHost.GetTreeState().AddStatusLine(CacheDecoder.LookupString(1405689730));
        }

        if ((link.GetSecondary() & LinkHandle.Erase) != 0)
        {
            // Without an end point the start's selection decides; otherwise only the end's does,
            // so an erase link with a selected end is reported even if its start is unselected.
            if (edge.GetEnd() == null)
            {
                if (!edge.GetStart().IsSelected)
                {
                    return true;
                }
            }
            else if (!edge.GetEnd().IsSelected)
            {
                return true;
            }
        }

        ValueFormatter formatter = GeometryFactory.GetFormatter();
        string startId = formatter.Format(AppHost.GetMeasurementConverter().CreatePntId(edge.GetStart().GetId(), flags), ValueFormatter.FormatOptions.Full);
        string startA = formatter.Format(edge.GetStartMeta().GetCoordinateA());
        string startB = formatter.Format(edge.GetStartMeta().GetCoordinateB());
        string startText = CacheDecoder.LookupString(1405689832) + startId + CacheDecoder.LookupString(1405689848) + startB + CacheDecoder.LookupString(1405689807) + startA;
        string message;
        if (edge.GetEndMeta() == null)
        {
            message = CacheDecoder.LookupString(1405689821) + startText;
        }
        else
        {
            // This branch also reads GetEnd, so an edge that has end metadata must also have an
            // end point.
            string endId = GeometryFactory.GetFormatter().Format(AppHost.GetMeasurementConverter().CreatePntId(edge.GetEnd().GetId(), flags), ValueFormatter.FormatOptions.Full);
            string endA = formatter.Format(edge.GetEndMeta().GetCoordinateA());
            string endB = formatter.Format(edge.GetEndMeta().GetCoordinateB());
            string endText = CacheDecoder.LookupString(1405689644) + endId + CacheDecoder.LookupString(1405689635) + endB + CacheDecoder.LookupString(1405689649) + endA;
            if (edge.GetEnd().IsOrientationPoint())
            {
                message = CacheDecoder.LookupString(1405689606) + startText + CacheDecoder.LookupString(1405707037) + endText;
            }
            else
            {
                message = CacheDecoder.LookupString(1405689617) + startText + CacheDecoder.LookupString(1405707037) + endText;
            }
        }

        return AppHost.GetTreeState().AddStatusLine(message);
    }
}
