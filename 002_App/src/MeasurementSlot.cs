using Zalsatra.Core.BaseTypes;

/// <summary>
/// One measurement of a point in a face (or the result) of a station measurement
/// (PointMeasurementState): empty until a measurement is set.
/// </summary>
public sealed class MeasurementSlot
{
	private GMeasData measurement;

	public GMeasData GetMeasurement()
	{
		return this.measurement;
	}

	public void SetMeasurement(GMeasData value)
	{
		this.measurement = value;
	}

	/// <summary>
	/// Gives the slot the point id of the measurement it stands for; an empty slot gets a new
	/// measurement for it first, which the caller then fills.
	/// </summary>
	public void SetPoint(GPntId id)
	{
		if (this.measurement == null)
		{
			this.measurement = new GMeasData();
		}
		this.measurement.SetPointId(id);
	}

	public bool HasMeasurement()
	{
		return this.measurement != null;
	}

	public bool HasZenithAngle()
	{
		return HasMeasurement() && this.measurement.HasZenithAngle();
	}

	/// <summary>
	/// The readings of the measurement, as the program shows values: horizontal angle, zenith
	/// angle and distance that are measured, separated by blanks.
	/// </summary>
	public string GetReadingText()
	{
		ValueFormatter formatter = GeometryFactory.GetFormatter();
		System.Collections.Generic.List<string> parts = new System.Collections.Generic.List<string>();
		if (this.measurement.HasHorizontalAngle())
		{
			parts.Add(formatter.Format(this.measurement.GetHorizontalAngle()));
		}
		if (this.measurement.HasZenithAngle())
		{
			parts.Add(formatter.Format(this.measurement.GetZenithAngle()));
		}
		if (this.measurement.HasDistance())
		{
			parts.Add(formatter.Format(this.measurement.GetDistance()));
		}
		return string.Join(" ", parts);
	}
}
