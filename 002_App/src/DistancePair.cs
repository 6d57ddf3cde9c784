/*
 * Holds two distances and three plain numbers for an anchor point constraint; most members only
 * read or write a field. GetValidDistance picks the first distance that reports itself
 * significant, trying the first before the second. If neither is significant, it logs both anchor
 * points and returns default(GDistance). GetDefaultDistance returns the second distance without
 * checking it.
 */
using Zalsatra.Core.BaseTypes;

/// <summary>
/// Pair of distances with three values
/// </summary>
public sealed class DistancePair : AnchorPointConstraint
{
    private GDistance _firstDistance;
    private GDistance _secondDistance;
    private double _primaryValue;
    private double _secondaryValue;
    private double _tertiaryValue;

    public GDistance GetFirstDistance()
    {
        return _firstDistance;
    }

    public void SetFirstDistance( GDistance distance )
    {
        _firstDistance = distance;
    }

    public GDistance GetSecondDistance()
    {
        return _secondDistance;
    }

    public void SetSecondDistance( GDistance distance )
    {
        _secondDistance = distance;
    }

    /// <summary>
    /// First significant distance, else an empty one
    /// </summary>
    public GDistance GetValidDistance()
    {
        GDistance distance = GetFirstDistance();
        if( distance.IsSignificant() )
        {
            return GetFirstDistance();
        }
        distance = GetSecondDistance();
        if( distance.IsSignificant() )
        {
            return GetSecondDistance();
        }
        // Both anchor points are read with ?., so a missing one becomes null. String concatenation
        // treats that null as empty text, so the message is still built.
        Logger.Log( CacheDecoder.LookupString( 1405702353 ), GetAnchorPoint()?.ToString() + CacheDecoder.LookupString( 1405707029 ) + GetSourceAnchorPoint()?.ToString(), null, null, Logger.LogOptions.None );
        // Callers get default(GDistance) only after both distances failed IsSignificant and the
        // log entry above was written.
        distance = default( GDistance );
        return distance;
    }

    public double GetPrimaryValue()
    {
        return _primaryValue;
    }

    public void SetPrimaryValue( double value )
    {
        _primaryValue = value;
    }

    public double GetSecondaryValue()
    {
        return _secondaryValue;
    }

    public void SetSecondaryValue( double value )
    {
        _secondaryValue = value;
    }

    public double GetTertiaryValue()
    {
        return _tertiaryValue;
    }

    public void SetTertiaryValue( double value )
    {
        _tertiaryValue = value;
    }

    public GDistance GetDefaultDistance()
    {
        // Unlike GetValidDistance, this never falls back to the first distance and never logs.
        return GetSecondDistance();
    }
}
