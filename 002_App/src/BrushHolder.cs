/*
 * Picks the row brush for a table entry. A point record gets the alarm brush only when
 * highlighting is on in the display settings and the record is visible. A measurement gets the
 * station brush when it is a station point. Every other case leaves the brush null.
 */
using System.Windows.Media;
using Zalsatra.Core.BaseTypes;

public sealed class BrushHolder
{
    private Brush brush;

    public BrushHolder(IFullPointRecord record)
    {
        SetBrush(null);
        if (AppHost.GetUserSettings().GetDisplay().HighlightVisible && record.IsVisible())
        {
            SetBrush(TableLayout.AlarmBrush);
        }
    }

    public BrushHolder(GMeasData measData)
    {
        if (measData.IsStationPoint())
        {
            SetBrush(TableLayout.StationBrush);
            return;
        }
        SetBrush(null);
    }

    public Brush GetBrush()
    {
        return brush;
    }

    public void SetBrush(Brush value)
    {
        brush = value;
    }
}
