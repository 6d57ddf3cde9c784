using Zalsatra.Core.BaseTypes;

/// <summary>
/// Collects the degree, minute and second parts of a geographic angle read from separate fields
/// (PointParser: B_Deg/B_Min/B_Sec, L_Deg/L_Min/L_Sec), in any order. A part left empty counts as
/// zero; the angle is the parts summed into decimal degrees (47° 30' 36" gives 47.51), as the
/// record form does it (CoordinateFormHandler).
/// </summary>
public sealed class AngleAccumulator
{
	private double? degrees;
	private double? minutes;
	private double? seconds;

	public double Degrees
	{
		get { return degrees.GetValueOrDefault(); }
		set { degrees = value; }
	}

	public double Minutes
	{
		get { return minutes.GetValueOrDefault(); }
		set { minutes = value; }
	}

	public double Seconds
	{
		get { return seconds.GetValueOrDefault(); }
		set { seconds = value; }
	}

	/// <summary>True once any of the three parts is set.</summary>
	public bool HasValue()
	{
		return degrees.HasValue || minutes.HasValue || seconds.HasValue;
	}

	/// <summary>The angle of the summed parts, in the unit a geographic coordinate keeps.</summary>
	public double GetValue()
	{
		return (double)GAngle.FromDegrees(Degrees + Minutes / 60.0 + Seconds / 60.0 / 60.0);
	}
}
