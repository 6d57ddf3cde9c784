/*
 * Turns a fixed-size set of text fields, each tagged with a DataType, into a GPoint. Callers fill
 * slots with SetFieldSlot, call ParseFieldsIntoPoint, and may call ClearFieldSlots before the next
 * record. All parsing goes through one lazily created ValueFormatter. Latitude and longitude parts
 * are gathered separately and combined after every slot is read. Points without an id are numbered
 * from a counter that persists across calls, and the first unparsable field stops the parse and
 * bumps a counter in the DocumentState.
 */
using System.Linq;
using Zalsatra.Core.BaseTypes;

public sealed class PointParser
{
	/// <summary>
	/// Ids are parsed with spaces trimmed and quietly; values add unit handling on top of the same
	/// options.
	/// </summary>
	private const ValueFormatter.ParseOptions IdParseOptions = ValueFormatter.ParseOptions.TrimSpaces | ValueFormatter.ParseOptions.Quiet;
	private const ValueFormatter.ParseOptions ValueParseOptions = IdParseOptions | ValueFormatter.ParseOptions.AllowUnits;

	/// <summary>
	/// Created on first use from a clone of the default formatter, unless one was set earlier.
	/// Every parsing case uses it.
	/// </summary>
	private ValueFormatter m_pointIdSource;
	/// <summary>
	/// Indexed by field position. Null slots are skipped, so positions that were never filled are
	/// ignored.
	/// </summary>
	private readonly FieldSlot[] m_fieldSlots;
	/// <summary>
	/// Next automatic id. It advances only when a point without its own id takes it, so numbering
	/// continues across records.
	/// </summary>
	private GPntId m_nextPointId = new GPntId(1);

	public PointParser(int fieldCount)
	{
		m_fieldSlots = new FieldSlot[fieldCount];
	}

	public ValueFormatter GetPointIdSource()
	{
		if (m_pointIdSource == null)
			m_pointIdSource = GeometryFactory.GetDefaultFormatter().Clone();
		return m_pointIdSource;
	}

	public void SetPointIdSource(ValueFormatter value)
	{
		m_pointIdSource = value;
	}

	/// <summary>
	/// index must lie in 0..fieldCount-1 from the constructor. A later call for the same index
	/// replaces the earlier slot.
	/// </summary>
	public void SetFieldSlot(int index, DataType dataType, string text)
	{
		m_fieldSlots[index] = new FieldSlot(dataType, text);
	}

	public void ClearFieldSlots()
	{
		for (int i = 0; i < m_fieldSlots.Length; i++)
			m_fieldSlots[i] = null;
	}

	/// <summary>
	/// point always receives a new GPoint. On failure it holds only the fields parsed before the
	/// bad one.
	/// </summary>
	public MeasurementImporter2.ImportStatus ParseFieldsIntoPoint(DocumentState state, out GPoint point)
	{
		point = new GPoint(GDataObject.CreationOptions.None);
		AngleAccumulator latitude = new AngleAccumulator();
		AngleAccumulator longitude = new AngleAccumulator();

		foreach (FieldSlot slot in m_fieldSlots.Where(s => s != null))
		{
			// Written before parsing, so after a failed return the settings show the text and type
			// of the field that failed.
			state.GetSettings().SetPreviousLine(slot.GetText());
			state.GetSettings().SetDataType(slot.GetDataType());

			// Data types with no case here are skipped without error.
			switch (slot.GetDataType())
			{
				case DataType.CompleteNum:
				{
					if (!GetPointIdSource().TryParsePointId(slot.GetText(), out GPntId pointId, IdParseOptions))
						return CountInvalidValue(state);
					point.SetPntId(pointId);
					break;
				}
				case DataType.X:
				{
					if (!GetPointIdSource().TryParseCoordinate(GCoordinate.CoordinateType.TypeX, slot.GetText(), out GCoordinate coordinate, ValueParseOptions))
						return CountInvalidValue(state);
					point.SetX(coordinate);
					break;
				}
				case DataType.Y:
				{
					if (!GetPointIdSource().TryParseCoordinate(GCoordinate.CoordinateType.TypeY, slot.GetText(), out GCoordinate coordinate, ValueParseOptions))
						return CountInvalidValue(state);
					point.SetY(coordinate);
					break;
				}
				case DataType.Z:
				{
					if (!GetPointIdSource().TryParseCoordinate(GCoordinate.CoordinateType.TypeZ, slot.GetText(), out GCoordinate coordinate, ValueParseOptions))
						return CountInvalidValue(state);
					point.SetZ(coordinate);
					break;
				}
				case DataType.X2:
				{
					if (!GetPointIdSource().TryParseCoordinate(GCoordinate.CoordinateType.TypeX, slot.GetText(), out GCoordinate coordinate, ValueParseOptions))
						return CountInvalidValue(state);
					point.GetSecondaryGeometry().SetX(coordinate);
					break;
				}
				case DataType.Y2:
				{
					if (!GetPointIdSource().TryParseCoordinate(GCoordinate.CoordinateType.TypeY, slot.GetText(), out GCoordinate coordinate, ValueParseOptions))
						return CountInvalidValue(state);
					point.GetSecondaryGeometry().SetY(coordinate);
					break;
				}
				case DataType.Z2:
				{
					if (!GetPointIdSource().TryParseCoordinate(GCoordinate.CoordinateType.TypeZ, slot.GetText(), out GCoordinate coordinate, ValueParseOptions))
						return CountInvalidValue(state);
					point.GetSecondaryGeometry().SetZ(coordinate);
					break;
				}
				case DataType.B:
				{
					if (!GetPointIdSource().TryParseCoordinate(GCoordinate.CoordinateType.TypeB, slot.GetText(), out GCoordinate coordinate, ValueParseOptions))
						return CountInvalidValue(state);
					point.GetGeographicGeometry().SetB(coordinate);
					break;
				}
				case DataType.B_Deg:
				{
					if (!GetPointIdSource().TryParseDouble(slot.GetText(), out double value, ValueParseOptions))
						return CountInvalidValue(state);
					// Degree, minute and second parts only accumulate here; they are turned into B
					// once, after the loop.
					latitude.Degrees = value;
					break;
				}
				case DataType.B_Min:
				{
					if (!GetPointIdSource().TryParseDouble(slot.GetText(), out double value, ValueParseOptions))
						return CountInvalidValue(state);
					latitude.Minutes = value;
					break;
				}
				case DataType.B_Sec:
				{
					if (!GetPointIdSource().TryParseDouble(slot.GetText(), out double value, ValueParseOptions))
						return CountInvalidValue(state);
					latitude.Seconds = value;
					break;
				}
				case DataType.L:
				{
					if (!GetPointIdSource().TryParseCoordinate(GCoordinate.CoordinateType.TypeL, slot.GetText(), out GCoordinate coordinate, ValueParseOptions))
						return CountInvalidValue(state);
					point.GetGeographicGeometry().SetL(coordinate);
					break;
				}
				case DataType.L_Deg:
				{
					if (!GetPointIdSource().TryParseDouble(slot.GetText(), out double value, ValueParseOptions))
						return CountInvalidValue(state);
					longitude.Degrees = value;
					break;
				}
				case DataType.L_Min:
				{
					if (!GetPointIdSource().TryParseDouble(slot.GetText(), out double value, ValueParseOptions))
						return CountInvalidValue(state);
					longitude.Minutes = value;
					break;
				}
				case DataType.L_Sec:
				{
					if (!GetPointIdSource().TryParseDouble(slot.GetText(), out double value, ValueParseOptions))
						return CountInvalidValue(state);
					longitude.Seconds = value;
					break;
				}
				case DataType.H:
				{
					if (!GetPointIdSource().TryParseCoordinate(GCoordinate.CoordinateType.TypeH, slot.GetText(), out GCoordinate coordinate, ValueParseOptions))
						return CountInvalidValue(state);
					point.GetGeographicGeometry().SetH(coordinate);
					break;
				}
				case DataType.Code:
				{
					// Each Code field is joined onto the code collected so far, so several code
					// fields build one code.
					point.SetPntCode(CodeTableRegistry.GetCodeTable().JoinCode(point.GetCode(), slot.GetText(), JoinMode.Append));
					break;
				}
				case DataType.Note:
				{
					point.AppendNote(slot.GetText(), CacheDecoder.LookupString(1405707080));
					break;
				}
				case DataType.Type:
				{
					if (!GetPointIdSource().TryParseType(slot.GetText(), out GPntType pointType, ValueParseOptions))
						return CountInvalidValue(state);
					point.SetPntType(pointType);
					break;
				}
				case DataType.Prec:
				{
					if (!GetPointIdSource().TryParsePrecision(slot.GetText(), out GPntPrec precision, ValueParseOptions))
						return CountInvalidValue(state);
					point.SetPrecision(precision);
					break;
				}
				case DataType.Prec2:
				{
					if (!GetPointIdSource().TryParsePrecision(slot.GetText(), out GPntPrec precision, ValueParseOptions))
						return CountInvalidValue(state);
					point.GetSecondaryGeometry().SetPrecision(precision);
					break;
				}
				case DataType.Origin:
				{
					if (!GetPointIdSource().TryParseOrigin(slot.GetText(), out GPntOrigin origin, ValueParseOptions))
						return CountInvalidValue(state);
					point.SetOrigin(origin);
					break;
				}
			}
		}

		// Runs only when no field supplied a ready id. With the counter at 1, the first such point
		// gets 1 and the counter moves to 2.
		if (!point.PntId().IsReady())
		{
			point.SetPntId(m_nextPointId.GetTypedItem());
			m_nextPointId = m_nextPointId.Increment(1L, GPntId.IncrementMode.Numeric);
		}

		// Applied after the loop, so a value built from degree parts overrides one set directly by
		// a B field in the same record.
		if (latitude.HasValue())
			point.GetGeographicGeometry().SetB(new GCoordinate(GCoordinate.CoordinateType.TypeB, latitude.GetValue()));

		if (longitude.HasValue())
			point.GetGeographicGeometry().SetL(new GCoordinate(GCoordinate.CoordinateType.TypeL, longitude.GetValue()));

		// The point is rejected when IsComplete, HasPoint and IsGeographicDefined are all false.
		// An automatic id taken above is not returned to the counter.
		if (!point.IsComplete() && !point.HasPoint() && !point.IsGeographicDefined())
			return MeasurementImporter2.ImportStatus.NoCoordinates;

		// Points that have only geographic values are marked with SetGeographicPosition(true).
		if (point.IsGeographicDefined() && !point.IsComplete() && !point.HasPoint())
			point.SetGeographicPosition(true);

		return MeasurementImporter2.ImportStatus.Ok;
	}

	/// <summary>
	/// Counts one invalid value by raising the cache's pass index by one. It then yields
	/// InvalidValue for the caller to return.
	/// </summary>
	private static MeasurementImporter2.ImportStatus CountInvalidValue(DocumentState state)
	{
		MeasurementAccumulator counter = state.GetCache();
		counter.SetPassIndex(counter.GetPassIndex() + 1);
		return MeasurementImporter2.ImportStatus.InvalidValue;
	}
}
