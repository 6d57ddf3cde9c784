/*
 * Turns the text lines of a measurement document into points and hands them to the importer.
 * ParseLine is the entry point. It switches a cycle flag on two marker lines. Using the
 * selection's binding, which is one of the three column IDs that GetItems offers, it sends lines
 * outside a cycle to ParseCoordinateLine and lines inside one to ParsePointLine. When a value is
 * bad, both parsers report it through ReportDataTypeError and advance the cache's pass index
 * before returning InvalidSyntax. The cycle flag and the header values persist on the instance
 * between calls, so one instance should receive a document's lines in order.
 */
using Zalsatra.Core.BaseTypes;
using Zalsatra.Core.Data.DataSource;
using System;
using System.Collections.Generic;

/// <summary>
/// Parses coordinate lines of a measurement document.
/// </summary>
public sealed class CoordinateLineParser : FieldParserBase, IRepository
{
	/// <summary>
	/// Data table column profile.
	/// </summary>
	private static List<ArchiveEntry> columns;

	/// <summary>
	/// Second header value.
	/// </summary>
	private double headerSecondValue = 0.0d;

	/// <summary>
	/// First header value.
	/// </summary>
	private double headerFirstValue = 0.0d;

	/// <summary>
	/// Header precision.
	/// </summary>
	private GPntPrec headerPrecision = null;

	/// <summary>
	/// Is in cycle.
	/// </summary>
	private bool inCycle = false;

	/// <summary>
	/// Expression decoder.
	/// </summary>
	private readonly TextParser fieldParser = new TextParser();

	/// <summary>
	/// Assignment decoder.
	/// </summary>
	private readonly TextParser assignmentParser = new TextParser();

	/// <summary>
	/// Empty constructor.
	/// </summary>
	public CoordinateLineParser()
	{
	}

	#region Columns

	/// <summary>
	/// Column ID for the point start mode.
	/// </summary>
	public static readonly UniqueId PointStartMode = new UniqueId();

	/// <summary>
	/// Column ID for the range mode.
	/// </summary>
	public static readonly UniqueId RangeMode = new UniqueId();

	/// <summary>
	/// Column ID for the combined mode.
	/// </summary>
	public static readonly UniqueId CombinedMode = new UniqueId();

	#endregion

	/// <summary>
	/// Creates or gets profile columns.
	/// </summary>
	/// <returns>Profile columns</returns>
	public List<ArchiveEntry> GetItems()
	{
		// The list is built on the first call only. Because it is static, every instance and
		// caller gets the same list object, and a change to it is seen by all of them.
		if(columns == null)
		{
			columns = new List<ArchiveEntry>()
			{
				CreateColumn(ResourceStrings.ResourceText052(), CoordinateLineParser.PointStartMode, CacheDecoder.LookupString(1405647661), 41010),
				CreateColumn(ResourceStrings.ResourceText051(), CoordinateLineParser.RangeMode, CacheDecoder.LookupString(1405647668), 41020),
				CreateColumn(ResourceStrings.ResourceText050(), CoordinateLineParser.CombinedMode, CacheDecoder.LookupString(1405647623), 41030),
			};
		}

		return CoordinateLineParser.columns;
	}

	/// <summary>
	/// Creates one profile column.
	/// </summary>
	/// <param name="prefix">Column prefix</param>
	/// <param name="binding">Column ID</param>
	/// <param name="content">Column content</param>
	/// <param name="index">Column index</param>
	/// <returns>Profile column</returns>
	private static ArchiveEntry CreateColumn(string prefix, UniqueId binding, string content, int index)
	{
		// All columns share this setup: coordinate contents, the output flag, the Must import
		// mode, a single segment, and enabled. They differ only in prefix, binding, content and
		// index, which are 41010, 41020 and 41030 for the three modes.
		var column = new ArchiveEntry();
		column.SetContentsType(GDataSource.DataContentsTypes.Coords);
		column.SetFlags(FieldDescriptor.ColumnFlags.Output);
		column.SetDataKind(MeasurementImporter2.ImportMode.Must);
		column.SetSegments(new FileExtension[]
		{
			(FileExtension)CacheDecoder.LookupString(1405722434),
		});
		column.SetPrefix(prefix);
		column.SetBinding(binding);
		column.SetContent(content);
		column.SetIndex(index);
		column.SetEnabled(true);

		return column;
	}

	/// <summary>
	/// Decodes commands affected in measurement document text.
	/// </summary>
	/// <param name="line">Command</param>
	/// <param name="state">Decoder</param>
	/// <returns>Decode results</returns>
	public MeasurementImporter2.ImportStatus ParseCoordinateLine(string line, DocumentState state)
	{
		// The separators are set again here because ParseLine and both line parsers share
		// fieldParser, so a direct call splits the same way as one made through ParseLine.
		this.fieldParser.SetWhitespace(CacheDecoder.LookupString(1405707080));

		if(string.IsNullOrWhiteSpace(line))
		{
			// A null, empty or whitespace-only line yields the status whose numeric value is zero,
			// not a syntax error.
			return 0;
		}

		line = line.Trim();

		this.fieldParser.SplitFields(line);

		if(this.fieldParser.FieldCount() == 0)
		{
			return MeasurementImporter2.ImportStatus.IncompleteLine;
		}

		string command = this.fieldParser.GetField(0);

		if(command.ToUpper() == CacheDecoder.LookupString(1405647723))
		{
			// A header line needs at least four fields. Fields 2 and 3 become the header values
			// and an optional field 4 sets the header precision. A shorter header line is ignored
			// and returns Nothing.
			if(this.fieldParser.FieldCount() >= 4)
			{
				if(!this.GetDefaults().TryParseDouble(this.fieldParser.GetField(2), out this.headerFirstValue, ValueFormatter.ParseOptions.Standard))
				{
					return MeasurementImporter2.ImportStatus.InvalidSyntax;
				}

				if(!this.GetDefaults().TryParseDouble(this.fieldParser.GetField(3), out this.headerSecondValue, ValueFormatter.ParseOptions.Standard))
				{
					return MeasurementImporter2.ImportStatus.InvalidSyntax;
				}

				if(this.fieldParser.FieldCount() >= 5)
				{
					this.headerPrecision = new GPntPrec(this.fieldParser.GetField(4));
				}
			}
		}
		else if(command.ToUpper() == CacheDecoder.LookupString(1405647740))
		{
			// This command clears both header values only when it has a seventh field that differs
			// from the compared string. With six or fewer fields the header values stay as they
			// are.
			if(this.fieldParser.FieldCount() >= 7 && this.fieldParser.GetField(6).ToUpper() != CacheDecoder.LookupString(1405647733))
			{
				this.headerSecondValue = this.headerFirstValue = 0;
			}
		}
		else if(command.ToUpper() == CacheDecoder.LookupString(1405647693) || line.StartsWith(CacheDecoder.LookupString(1405707080), StringComparison.Ordinal))
		{
			// For the point command, Y and X start at field 2; a line that begins with the
			// separator string has them at field 1. Example: with index 2 the check below needs 4
			// fields, with Y in field 2, X in field 3 and assignments from field 4 on.
			int index = 2;

			if(line.StartsWith(CacheDecoder.LookupString(1405707080), StringComparison.Ordinal))
			{
				index = 1;
			}

			if(this.fieldParser.FieldCount() < index + 2)
			{
				return MeasurementImporter2.ImportStatus.IncompleteLine;
			}

			string yText = this.fieldParser.GetField(index);

			GCoordinate yCoordinate = this.GetDefaults().ParseCoordinate(GCoordinate.CoordinateType.TypeY, yText, ValueFormatter.ParseOptions.Standard);

			if(!yCoordinate.HasValue())
			{
				FieldParserBase.ReportDataTypeError(state, DataType.Y, yText);

				state.GetCache().SetPassIndex(state.GetCache().GetPassIndex() + 1);

				return MeasurementImporter2.ImportStatus.InvalidSyntax;
			}

			var point = new GPoint(GDataObject.CreationOptions.None);
			point.SetYValue((double)yCoordinate);

			index++;

			string xText = this.fieldParser.GetField(index);

			GCoordinate xCoordinate = this.GetDefaults().ParseCoordinate(GCoordinate.CoordinateType.TypeX, xText, ValueFormatter.ParseOptions.Standard);

			if(!xCoordinate.HasValue())
			{
				FieldParserBase.ReportDataTypeError(state, DataType.X, xText);

				state.GetCache().SetPassIndex(state.GetCache().GetPassIndex() + 1);

				return MeasurementImporter2.ImportStatus.InvalidSyntax;
			}

			point.SetXValue((double)xCoordinate);

			index++;

			// The remaining fields are read as key=value assignments, and only the first pair of
			// each field is used. A field that does not parse, or whose key matches none of the
			// three keys, is skipped without error.
			for(int i = index; i < this.fieldParser.FieldCount(); i++)
			{
				if(this.assignmentParser.Parse(this.fieldParser.GetField(i)) && this.assignmentParser.GetPairs().Count > 0)
				{
					string key = this.assignmentParser.GetPairs()[0].GetBaseName().ToUpper();
					string value = this.assignmentParser.GetPairs()[0].GetDetail();

					if(key == CacheDecoder.LookupString(1405699377))
					{
						if(!this.GetDefaults().TryParsePrefix2(value, out GNumPrefix prefix, ValueFormatter.ParseOptions.Standard))
						{
							FieldParserBase.ReportDataTypeError(state, DataType.NumPrefix, value);

							state.GetCache().SetPassIndex(state.GetCache().GetPassIndex() + 1);

							return MeasurementImporter2.ImportStatus.InvalidSyntax;
						}

						// The prefix is combined with the point's current id. A later point-id
						// assignment on the same line replaces the whole id, while a prefix that
						// follows the id adds to it, so field order changes the result.
						point.SetPntId(new GPntId(point.PntId(), prefix));
					}
					else if(key == CacheDecoder.LookupString(1405704695))
					{
						if(!this.GetDefaults().TryParsePointId(value, out GPntId pointId, ValueFormatter.ParseOptions.Standard))
						{
							FieldParserBase.ReportDataTypeError(state, DataType.CompleteNum, value);

							state.GetCache().SetPassIndex(state.GetCache().GetPassIndex() + 1);

							return MeasurementImporter2.ImportStatus.InvalidSyntax;
						}

						point.SetPntId(pointId);
					}
					else if(key == CacheDecoder.LookupString(1405687709))
					{
						if(!this.GetDefaults().TryParsePrecision(value, out GPntPrec precision, ValueFormatter.ParseOptions.Standard))
						{
							FieldParserBase.ReportDataTypeError(state, DataType.Prec, value);

							state.GetCache().SetPassIndex(state.GetCache().GetPassIndex() + 1);

							return MeasurementImporter2.ImportStatus.InvalidSyntax;
						}

						point.SetPrecision(precision);
					}
				}
			}

			// A point whose id is not ready is neither recorded nor added, and the line still
			// returns Nothing.
			if(point.PntId().IsReady())
			{
				// The point is recorded in the cache before AddDataObject runs, so the cache keeps
				// it even when adding fails and ImposibleToComplete is returned.
				state.GetCache().RecordPoint(point);

				if(!MeasurementImporter2.AddDataObject(state, point, null))
				{
					return MeasurementImporter2.ImportStatus.ImposibleToComplete;
				}
			}
		}

		return MeasurementImporter2.ImportStatus.Nothing;
	}

	/// <summary>
	/// Decodes points affected in measurement document text.
	/// </summary>
	/// <param name="line">Command</param>
	/// <param name="state">Decoder</param>
	/// <returns>Decode results</returns>
	public MeasurementImporter2.ImportStatus ParsePointLine(string line, DocumentState state)
	{
		this.fieldParser.SetWhitespace(CacheDecoder.LookupString(1405707080));

		if(string.IsNullOrWhiteSpace(line))
		{
			return 0;
		}

		line = line.Trim();
		this.fieldParser.SplitFields(line);

		// The layout is fixed: id, Y and X in fields 0 to 2, then an optional Z and an optional
		// precision.
		if(this.fieldParser.FieldCount() < 3)
		{
			return MeasurementImporter2.ImportStatus.IncompleteLine;
		}

		var point = new GPoint(GDataObject.CreationOptions.None);

		if(!this.GetDefaults().TryParsePointId(this.fieldParser.GetField(0), out GPntId pointId, ValueFormatter.ParseOptions.Standard))
		{
			FieldParserBase.ReportDataTypeError(state, DataType.CompleteNum, this.fieldParser.GetField(0));

			state.GetCache().SetPassIndex(state.GetCache().GetPassIndex() + 1);

			return MeasurementImporter2.ImportStatus.InvalidSyntax;
		}

		point.SetPntId(pointId);

		if(!this.GetDefaults().TryParseDouble(this.fieldParser.GetField(1), out double y, ValueFormatter.ParseOptions.Standard))
		{
			FieldParserBase.ReportDataTypeError(state, DataType.Y, this.fieldParser.GetField(1));

			state.GetCache().SetPassIndex(state.GetCache().GetPassIndex() + 1);

			return MeasurementImporter2.ImportStatus.InvalidSyntax;
		}

		if(!this.GetDefaults().TryParseDouble(this.fieldParser.GetField(2), out double x, ValueFormatter.ParseOptions.Standard))
		{
			FieldParserBase.ReportDataTypeError(state, DataType.X, this.fieldParser.GetField(2));

			state.GetCache().SetPassIndex(state.GetCache().GetPassIndex() + 1);

			return MeasurementImporter2.ImportStatus.InvalidSyntax;
		}

		point.SetYValue(y);
		point.SetXValue(x);

		int index = 3;

		if(this.fieldParser.FieldCount() > index)
		{
			string zText = this.fieldParser.GetField(index);

			// Field 3 counts as Z only if it contains a dot or a comma; otherwise it is taken as
			// the precision. Example: "P1 10.0 20.0 5.5 B" gives Z 5.5 and precision B, while "P1
			// 10.0 20.0 5" sets no Z and uses "5" as the precision.
			if(zText.Contains('.') || zText.Contains(','))
			{
				if(!this.GetDefaults().TryParseDouble(zText, out double z, ValueFormatter.ParseOptions.Standard))
				{
					FieldParserBase.ReportDataTypeError(state, DataType.Z, zText);

					state.GetCache().SetPassIndex(state.GetCache().GetPassIndex() + 1);

					return MeasurementImporter2.ImportStatus.InvalidSyntax;
				}

				point.SetZValue(z);

				index++;
			}
		}

		// At most one further field is used as the precision; any fields after it are ignored.
		if(this.fieldParser.FieldCount() > index)
		{
			point.SetPrecision(new GPntPrec(this.fieldParser.GetField(index)));
			index++;
		}

		if(point.PntId().IsReady())
		{
			state.GetCache().RecordPoint(point);

			if(!MeasurementImporter2.AddDataObject(state, point, null))
			{
				return MeasurementImporter2.ImportStatus.ImposibleToComplete;
			}
		}

		return MeasurementImporter2.ImportStatus.Nothing;
	}

	/// <summary>
	/// Decodes line affected in measurement document.
	/// </summary>
	/// <param name="line">Command</param>
	/// <param name="state">Decoder</param>
	/// <returns>Decode results</returns>
	public override MeasurementImporter2.ImportStatus ParseLine(string line, DocumentState state)
	{
		this.fieldParser.SetWhitespace(CacheDecoder.LookupString(1405707080));

		// A null line returns Nothing and leaves the cycle flag unchanged.
		if(line == null)
		{
			return MeasurementImporter2.ImportStatus.Nothing;
		}

		line = line.Trim();

		// The start marker is matched as a prefix and the end marker against the whole upper-cased
		// line. Both marker lines are consumed here and never reach the line parsers.
		if(line.StartsWith(CacheDecoder.LookupString(1405647686), StringComparison.Ordinal))
		{
			this.inCycle = true;

			return MeasurementImporter2.ImportStatus.Nothing;
		}
		else if(line.ToUpper() == CacheDecoder.LookupString(1405688823))
		{
			this.inCycle = false;

			return MeasurementImporter2.ImportStatus.EndMeasurement;
		}

		// Outside a cycle only PointStartMode and CombinedMode parse lines, and inside a cycle
		// only RangeMode and CombinedMode do. ParseCoordinateLine does not change inCycle, so at
		// most one parser runs per line.
		var result = MeasurementImporter2.ImportStatus.Nothing;

		if(!this.inCycle)
		{
			if(state.GetSelection().GetBinding() == CoordinateLineParser.PointStartMode || state.GetSelection().GetBinding() == CoordinateLineParser.CombinedMode)
			{
				result = this.ParseCoordinateLine(line, state);

				// Only ImposibleToComplete returns early. Any other status from
				// ParseCoordinateLine, including InvalidSyntax, falls through and is returned at
				// the end.
				if(result == MeasurementImporter2.ImportStatus.ImposibleToComplete)
				{
					return result;
				}
			}
		}

		if(this.inCycle)
		{
			if(state.GetSelection().GetBinding() == CoordinateLineParser.RangeMode || state.GetSelection().GetBinding() == CoordinateLineParser.CombinedMode)
			{
				result = this.ParsePointLine(line, state);

				return result;
			}
		}

		return result;
	}
}
