/*
 * Collects up to four measured values from a GMeasData into separate CoordinateSnapshot objects.
 * Each snapshot is marked valid only when the source reports that value. The class also carries a
 * completion flag that callers set.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Threading;
using ClosedXML.Excel;
using Zalsatra.Core.BaseTypes;

public sealed class MeasurementSet2
{
    #region Fields

    /// <summary>
    /// No constructor sets this, so it stays false until SetIsComplete is called.
    /// </summary>
    private bool m_IsMeasSelected = false;

    /// <summary>
    /// Every snapshot is created up front, so the getters never return null, even when the source
    /// lacked that value.
    /// </summary>
    private readonly CoordinateSnapshot m_Distance = new CoordinateSnapshot();
    private readonly CoordinateSnapshot m_HzDirection = new CoordinateSnapshot();
    private readonly CoordinateSnapshot m_VDirection = new CoordinateSnapshot();
    private readonly CoordinateSnapshot m_Slope = new CoordinateSnapshot();

    #endregion

    #region Constructors

    public MeasurementSet2()
    {
    }

    /// <summary>
    /// Values go in by getter: distance to GetAngleTrack (m_Distance), Hz direction to
    /// GetHeightTrack (m_HzDirection), V direction to GetDistanceTrack (m_VDirection) and slope
    /// distance to GetCoordinateTrack (m_Slope).
    /// </summary>
    public MeasurementSet2(GMeasData measData)
    {
        if (measData.IsDistancePresent())
        {
            GetAngleTrack().SetHeading((double)measData.GetDistance());
            GetAngleTrack().SetIsValid(true);
        }

        if (measData.HasHzAngle())
        {
            GetHeightTrack().SetHeading((double)measData.GetHzDirection());
            GetHeightTrack().SetIsValid(true);
        }

        if (measData.HasZAngle())
        {
            GetDistanceTrack().SetHeading((double)measData.GetVDirection());
            GetDistanceTrack().SetIsValid(true);
        }

        if (measData.IsSlopePresent())
        {
            GetCoordinateTrack().SetHeading((double)measData.GetSlopeDistance());
            GetCoordinateTrack().SetIsValid(true);
        }
    }

    #endregion

    #region Get functions

    public bool GetIsComplete()
    {
        return m_IsMeasSelected;
    }

    public CoordinateSnapshot GetAngleTrack()
    {
        return m_Distance;
    }

    public CoordinateSnapshot GetHeightTrack()
    {
        return m_HzDirection;
    }

    public CoordinateSnapshot GetDistanceTrack()
    {
        return m_VDirection;
    }

    public CoordinateSnapshot GetCoordinateTrack()
    {
        return m_Slope;
    }

    #endregion

    #region Set functions

    public void SetIsComplete(bool pMeasSelected)
    {
        m_IsMeasSelected = pMeasSelected;
    }
    #endregion
}
