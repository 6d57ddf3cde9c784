/*
 * Reads a polar measurement file one line per call into the primary measurement data of the import
 * settings. A small state machine in `state` carries over between calls, so lines must arrive in
 * file order. Each line first loses its code and height suffixes and is split into fields. The
 * parser then waits for a station-start marker, reads a station row (point, mode, signal height),
 * or reads an observation row (point, mode, distance, signal height, Hz, then V or dh). An int
 * array maps each expected column to a field index, and RemoveColumn shifts that map when an
 * optional column is absent. GetItems describes the one format handled, built once into a static
 * list.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Zalsatra.Core.Data.DataSource;
using Zalsatra.Core.BaseTypes;

/// <summary>
/// Грома - разбор строк полярных измерений по колонкам
/// </summary>
public sealed partial class MeasurementCommandParser : FieldParserBase, IRepository
{
	/// <summary>
	/// Грома - описания форматов, обрабатываемых разборщиком
	/// </summary>
	private static List<ArchiveEntry> items;

	/// <summary>
	/// Never set in the constructor, so it starts at Row_Unknown, the enum's first member, and the
	/// first line read is taken as a station row.
	/// </summary>
	private ParserState state;

	/// <summary>
	/// Read once from the user's angle and distance mode settings; every station row resets
	/// currentMode to it.
	/// </summary>
	private MeasureModes.MeasureMode defaultMode;

	/// <summary>
	/// Mode given by the current station row; observation rows start from it but override it only
	/// in their local copy.
	/// </summary>
	private MeasureModes.MeasureMode currentMode;

	/// <summary>
	/// Reused for every line: ParseLine re-splits into it and removes a trailing code field from
	/// its field list in place.
	/// </summary>
	private TextParser parser = new TextParser();

	public static readonly UniqueId emptyTemplate = new UniqueId();


	/// <summary>
	/// The constructor reads the user's measure options once to fix defaultMode for this instance.
	/// </summary>
	public MeasurementCommandParser() : base()
	{
		defaultMode = MeasureModes.FromSettings(AppHost.GetUserSettings().GetMeasureOptions().AngleMode, AppHost.GetUserSettings().GetMeasureOptions().DistanceMode);
	}


	/// <summary>
	/// Грома - описания форматов, обрабатываемых разборщиком
	/// </summary>
	/// <returns></returns>
	public List<ArchiveEntry> GetItems()
	{
		// Built on the first call and kept in the static field, so all instances share and return
		// the same list.
		if (MeasurementCommandParser.items == null)
		{
			List<ArchiveEntry> list = new List<ArchiveEntry>();
			// The single entry describes polar contents with polar and custom column flags, two
			// file extensions, index 12010, and is enabled.
			ArchiveEntry entry = new ArchiveEntry();
			entry.SetContentsType(GDataSource.DataContentsTypes.Polar);
			entry.SetFlags(FieldDescriptor.ColumnFlags.Polar | FieldDescriptor.ColumnFlags.Custom);
			entry.SetDataKind(MeasurementImporter2.ImportMode.Polar);
			entry.SetSegments(new FileExtension[] { (FileExtension)CacheDecoder.LookupString(1405722547), (FileExtension)CacheDecoder.LookupString(1405719927) });
			entry.SetPrefix(ResourceStrings.ResourceText116());
			entry.SetBinding(emptyTemplate);
			entry.SetContent(CacheDecoder.LookupString(1405644272));
			entry.SetIndex(12010);
			entry.SetEnabled(true);
			list.Add(entry);
			MeasurementCommandParser.items = list;
		}
		return items;
	}

	#region Грома - частные методы разбора файла

	/// <summary>
	/// Грома - обработка приставки высоты
	/// </summary>
	/// <param name="fileLine"></param>
	/// <param name="py"></param>
	/// <returns></returns>
	private bool ParseHeightSuffix(string fileLine, DocumentState py)
	{
		// Returns false for an empty line or a field that fails strict distance parsing, and then
		// stores nothing. If splitting yields no fields, nothing is stored but true is still
		// returned.
		if (String.IsNullOrEmpty(fileLine))
			return false;

		TextParser splitter = new TextParser();
		splitter.SetWhitespace(CacheDecoder.LookupString(1405701908));
		splitter.SplitFields(fileLine);
		if (splitter.GetFields().Count > 0)
		{
			// Stays at its default when there is no second field, so DistanceData then gets the
			// default as its second value.
			GDistance ii = default(GDistance);
			GDistance h0;
			if (!this.TryParseDistanceOut(splitter.GetFields()[0], out h0, py, ValueFormatter.ParseOptions.Strict))
				return false;

			if (splitter.GetFields().Count > 1)
			{
				if (!this.TryParseDistanceOut(splitter.GetFields()[1], out ii, py, ValueFormatter.ParseOptions.Strict))
					return false;

				if (splitter.GetFields().Count > 2)
					py.GetSettings().GetPrimaryMeasData().GetMeasData().SetCode((GPntCode)splitter.GetFields()[2]);
			}

			// For the fields ["1.5", "1.6", "K1"], the first two are parsed as distances and "K1"
			// becomes the point code. The code is set before the distances are stored.
			py.GetSettings().GetPrimaryMeasData().SetDistances(new DistanceData(h0, ii, null));
		}
		return true;
	}


	/// <summary>
	/// Грома - обработка целевой точки
	/// </summary>
	/// <param name="fileLine"></param>
	/// <param name="py"></param>
	/// <returns></returns>
	private MeasurementImporter2.ImportStatus ParseTargetPoint(string fileLine, DocumentState py)
	{
		// An empty line gives Empty. A line ending with the station marker sets the station flag,
		// and that marker is dropped by removing the last character before the point id is read.
		if (String.IsNullOrEmpty(fileLine))
			return MeasurementImporter2.ImportStatus.Empty;

		if (fileLine.EndsWith(CacheDecoder.LookupString(1405707029), StringComparison.Ordinal))
		{
			py.GetSettings().GetPrimaryMeasData().GetMeasData().SetStation(true);
			fileLine = fileLine.Substring(0, fileLine.Length - 1);
		}

		if (!this.ReadPointId(fileLine, py, ValueFormatter.ParseOptions.Strict))
			return MeasurementImporter2.ImportStatus.ParseError;
		return MeasurementImporter2.ImportStatus.Ok;
	}


	/// <summary>
	/// Грома - значение в колонке является признаком режима измерения?
	/// </summary>
	/// <param name="values"></param>
	/// <param name="columnMap"></param>
	/// <param name="labelIndex"></param>
	/// <returns></returns>
	private static bool IsModeLabel(TextParser values, int[] columnMap, int labelIndex)
	{
		// An out-of-range label is logged and gives false, and so does an excluded column (-1).
		// The field count is not checked here: every caller calls HasColumn for the same label
		// first.
		if (labelIndex < 0 || labelIndex >= columnMap.Length)
		{
			Logger.Log(CacheDecoder.LookupString(1405644252));
			return false;
		}

		if (columnMap[labelIndex] < 0)
			return false;

		string c0 = values.GetFields()[columnMap[labelIndex]];

		if (String.IsNullOrWhiteSpace(c0))
			return false;
		if (c0.Length != 1)
			return false;
		if (c0[0] < '0' || c0[0] > '6')
			return false;
		return true;
	}


	/// <summary>
	/// Грома - строка является признаком режима измерения?
	/// </summary>
	/// <param name="c0"></param>
	/// <returns></returns>
	private static bool IsModeLabel(string c0)
	{
		// A mode label is a single character from '0' to '6'. Blank text, longer text and any
		// other character all fail.
		if (String.IsNullOrWhiteSpace(c0))
			return false;
		if (c0.Length != 1)
			return false;
		if (c0[0] < '0' || c0[0] > '6')
			return false;
		return true;
	}


	/// <summary>
	/// Грома - режим измерения по признаку
	/// </summary>
	/// <param name="c0"></param>
	/// <returns></returns>
	private MeasureModes.MeasureMode ParseMode(string c0)
	{
		// For "3", IsModeLabel passes and the result is (MeasureMode)3; for anything that is not a
		// mode label it is Unknown.
		if (!IsModeLabel(c0))
			return MeasureModes.MeasureMode.Unknown;

		int model_index;
		if (int.TryParse(c0, out model_index))
			return (MeasureModes.MeasureMode)model_index;
		return MeasureModes.MeasureMode.Unknown;
	}

	/// <summary>
	/// Грома - значение колонки
	/// </summary>
	/// <param name="values"></param>
	/// <param name="columnMap"></param>
	/// <param name="labelIndex"></param>
	/// <returns></returns>
	private static string GetColumnValue(TextParser values, int[] columnMap, int labelIndex)
	{
		// Each of the three failures (label outside the map, excluded column, field missing from
		// this line) is logged and gives null.
		if (labelIndex < 0 || labelIndex >= columnMap.Length)
		{
			Logger.Log(CacheDecoder.LookupString(1405644082));
			return null;
		}

		if (columnMap[labelIndex] < 0)
		{
			Logger.Log(CacheDecoder.LookupString(1405644128));
			return null;
		}

		if (columnMap[labelIndex] >= values.FieldCount())
		{
			Logger.Log(CacheDecoder.LookupString(1405644120));
			return null;
		}

		return values.GetFields()[columnMap[labelIndex]];
	}


	/// <summary>
	/// Грома - исключить колонку, сдвинув индексы следующих
	/// </summary>
	/// <param name="columnMap"></param>
	/// <param name="deadLebelIndex"></param>
	private static void RemoveColumn(int[] columnMap, int deadLebelIndex)
	{
		// Marks the label as absent and moves each later mapped label one field earlier. For
		// {0,1,2,3,4,5} with label 1 removed, the map becomes {0,-1,1,2,3,4}.
		columnMap[deadLebelIndex] = -1;
		for (int i = deadLebelIndex + 1; i < columnMap.Length; i++)
			if (columnMap[i] >= 0)
				columnMap[i]--;
	}


	/// <summary>
	/// Грома - число колонок, содержащих данные, начиная с указанной
	/// </summary>
	/// <param name="values"></param>
	/// <param name="columnMap"></param>
	/// <param name="lastPositiveLabelIndex"></param>
	/// <returns></returns>
	private static int CountColumns(TextParser values, int[] columnMap, int lastPositiveLabelIndex)
	{
		// Counts the labels from the given one onward whose mapped field exists in the current
		// line.
		int colsCount = 0;
		for (int i = lastPositiveLabelIndex; i < columnMap.Length; i++)
		{
			if (columnMap[i] >= 0 && columnMap[i] < values.FieldCount())
				colsCount++;
		}

		return colsCount;
	}


	/// <summary>
	/// Грома - возвращает false, если колонка исключена или отсутствует в строке
	/// </summary>
	/// <param name="values"></param>
	/// <param name="columnMap"></param>
	/// <param name="labelIndex"></param>
	/// <returns></returns>
	private static bool HasColumn(TextParser values, int[] columnMap, int labelIndex)
	{
		// labelIndex is not range-checked here; callers pass constant labels within the map.
		return columnMap[labelIndex] >= 0 && values.FieldCount() > columnMap[labelIndex];
	}

	/// <summary>
	/// Грома - существуют ли буквенные символы
	/// </summary>
	/// <param name="s"></param>
	/// <returns></returns>
	private static bool HasLetters(string s)
	{
		// True if any character is a Unicode letter; used to spot a trailing point code.
		return s.Any(Char.IsLetter);
	}
	#endregion Грома - частные методы разбора файла

	#region Методы FieldParserBase

	/// <summary>
	/// Грома - разбор строки файла
	/// </summary>
	public override MeasurementImporter2.ImportStatus ParseLine(string s, DocumentState py)
	{
		// Everything parsed below is written into the primary measurement data of these import
		// settings.
		ImportState json = py.GetSettings();

		// A null line returns Ok and leaves the state unchanged.
		if (s == null)
			return MeasurementImporter2.ImportStatus.Ok;

		// пропуск начальных строк файла
		if (AppHost.GetUserSettings().GetMeasureOptions().SkipLines > 0 && AppHost.GetUserSettings().GetMeasureOptions().SkipLines < 20 && json.GetLineCount() <= AppHost.GetUserSettings().GetMeasureOptions().SkipLines)
			return MeasurementImporter2.ImportStatus.Ok;

		// Everything after the code marker becomes the point code, and the line keeps only the
		// text before it. For a marker at index 10, the code starts at index 11 and the first 10
		// characters remain.
		int pos = s.IndexOf(CacheDecoder.LookupString(1405699399), StringComparison.Ordinal);
		if (pos >= 0)
		{
			// обрабатываем приставку кода точки
			json.GetPrimaryMeasData().GetMeasData().SetCode((GPntCode)s.Substring(pos + 1));
			s = s.Substring(0, pos + 0);
		}

		// Runs after the code cut, so the height suffix no longer contains the code. Its result is
		// ignored, so bad heights do not reject the line.
		pos = s.IndexOf(CacheDecoder.LookupString(1405701916), StringComparison.Ordinal);
		if (pos >= 0)
		{
			// обрабатываем приставку высот
			this.ParseHeightSuffix(s.Substring(pos + 1), py);
			s = s.Substring(0, pos + 0);
		}

		s = s.Trim();
		#region Грома - Разбор файла

		// Разделить строку файла на элементы
		this.parser.SetWhitespace(CacheDecoder.LookupString(1405701908));
		this.parser.SplitFields(s);
		// With more than three fields, a last field containing any letter is taken as the code and
		// removed. For example, five fields ending in "K12" leave four fields for the column maps.
		if (this.parser.FieldCount() > 3 && HasLetters(this.parser.GetFields()[this.parser.FieldCount() - 1]))
		{
			json.GetPrimaryMeasData().GetMeasData().SetCode((GPntCode)this.parser.GetFields()[this.parser.FieldCount() - 1]);
			this.parser.GetFields().RemoveAt(this.parser.FieldCount() - 1);
		}

		// Lines are ignored until one starts with the station-start marker. That marker line is
		// itself ignored, and the next line is parsed as a station row.
		if (this.state == ParserState.Table_Free)
		{
			if (s.StartsWith(CacheDecoder.LookupString(1405701933), StringComparison.Ordinal))
				this.state = ParserState.Row_Unknown;

			// игнорировать строки до начала станции
			return MeasurementImporter2.ImportStatus.Ignored;
		}

		// Expecting a station row: the mode and the measurement data are reset first. A line
		// starting with the section-end marker ends the section instead.
		if (this.state == ParserState.Row_Unknown)
		{
			this.currentMode = this.defaultMode;
			json.GetPrimaryMeasData().GetMeasData().Reset();
			if (s.StartsWith(CacheDecoder.LookupString(1405643952), StringComparison.Ordinal))
				return MeasurementImporter2.ImportStatus.SectionEnd;

			// Station row labels: 0 the leading marker field, 1 the station point, 2 the mode, 3
			// the signal height.
			int[] fixedPVSColumns = new int[] { 0, 1, 2, 3 };

			// PVS
			if (HasColumn(this.parser, fixedPVSColumns, 0) && GetColumnValue(this.parser, fixedPVSColumns, 0) != CacheDecoder.LookupString(1405699136))
			{
				// A first field different from the expected value means this is not a station row.
				// The parser drops back to waiting for a station-start marker.
				this.state = ParserState.Table_Free;
				return MeasurementImporter2.ImportStatus.Skipped;
			}
			// Without a point field the line counts only as a step.
			if (!HasColumn(this.parser, fixedPVSColumns, 1))
				return MeasurementImporter2.ImportStatus.OnlyStep;
			// Target Point
			if (!this.ReadPointId(GetColumnValue(this.parser, fixedPVSColumns, 1), py, ValueFormatter.ParseOptions.Strict))
				return MeasurementImporter2.ImportStatus.ParseError;
			// HORIZONTAL measure type
			if (HasColumn(this.parser, fixedPVSColumns, 2) && !IsModeLabel(this.parser, fixedPVSColumns, 2))
				RemoveColumn(fixedPVSColumns, 2);
			// If field 2 was not a mode label, label 2 was removed and the map is {0,1,-1,2}, so
			// that field is then read as the signal height.
			if (HasColumn(this.parser, fixedPVSColumns, 2))
				this.currentMode = this.ParseMode(GetColumnValue(this.parser, fixedPVSColumns, 2));
			// Signal height
			if (HasColumn(this.parser, fixedPVSColumns, 3) && !this.TryParseSignalHeightToJob(GetColumnValue(this.parser, fixedPVSColumns, 3), py, ValueFormatter.ParseOptions.Lenient))
				return MeasurementImporter2.ImportStatus.ParseError;

			// Later lines are read as observation rows. The station flag is set before the
			// point-mode callback, and a false result from the callback means the row is not
			// saved.
			this.state = ParserState.Table_Aligned;
			json.GetPrimaryMeasData().GetMeasData().SetStation(true);
			if (!json.GetPointMode()(py, null))
				return MeasurementImporter2.ImportStatus.DoNotSave_DuplicateOrAuto;
		}
		else
		{
			// Столбцы в конфигурации
			int[] baseColumns = new int[] { 0, 1, 2, 3, 4, 5 };
			// This marker switches to Table_Hidden and returns Ok without parsing; the rows that
			// follow get no orientation flag.
			if (s.StartsWith(CacheDecoder.LookupString(1405701925), StringComparison.Ordinal))
			{
				this.state = ParserState.Table_Hidden;
				return MeasurementImporter2.ImportStatus.Ok;
			}
			// A station-start marker inside a table makes the next line a station row.
			if (s.StartsWith(CacheDecoder.LookupString(1405701933), StringComparison.Ordinal))
			{
				this.state = ParserState.Row_Unknown;
				return MeasurementImporter2.ImportStatus.Ok;
			}
			// A mode field on this row changes only this local copy; currentMode keeps the
			// station's mode.
			MeasureModes.MeasureMode model = this.currentMode;

			#region Грома - разбор столбцов
			// Observation labels: 0 point, 1 mode, 2 distance, 3 signal height, 4 Hz, 5 V or dh.
			if (!HasColumn(this.parser, baseColumns, 0))
				return MeasurementImporter2.ImportStatus.OnlyStep;
			// Point
			if (!this.ReadPointId(GetColumnValue(this.parser, baseColumns, 0), py, ValueFormatter.ParseOptions.Strict))
				return MeasurementImporter2.ImportStatus.ParseError;
			// HORIZONTAL measure type
			if (HasColumn(this.parser, baseColumns, 1) && !IsModeLabel(this.parser, baseColumns, 1))
				RemoveColumn(baseColumns, 1);
			// If there is no mode field, the later labels shift down. For fields "P7 123.4 45.0
			// 90.0" the map becomes {0,-1,1,2,3,4}.
			if (HasColumn(this.parser, baseColumns, 1))
				model = this.ParseMode(GetColumnValue(this.parser, baseColumns, 1));
			// Distance - mandatory
			if (!HasColumn(this.parser, baseColumns, 2))
				return MeasurementImporter2.ImportStatus.OnlyStep;
			// The distance is mandatory: without it the line is only a step, and a bad value gives
			// ParseError.
			if (!this.TryParseDistanceToJob(GetColumnValue(this.parser, baseColumns, 2), py, ValueFormatter.ParseOptions.Lenient))
				return MeasurementImporter2.ImportStatus.ParseError;
			// Signal height - optional
			if (CountColumns(this.parser, baseColumns, 3) < 3)
				RemoveColumn(baseColumns, 3);
			// Signal height is removed when fewer than three of labels 3–5 have fields. For the
			// four fields above, labels 3 and 4 map inside the line but 5 does not, giving a count
			// of 2. The map becomes {0,-1,1,-1,2,3}, so Hz is field 2 and V is field 3.
			if (HasColumn(this.parser, baseColumns, 3) && !this.TryParseSignalHeightToJob(GetColumnValue(this.parser, baseColumns, 3), py, ValueFormatter.ParseOptions.Lenient))
				return MeasurementImporter2.ImportStatus.ParseError;
			// Hz - mandatory
			if (!HasColumn(this.parser, baseColumns, 4))
				return MeasurementImporter2.ImportStatus.OnlyStep;
			// Hz is mandatory like the distance.
			if (!this.TryParseHzAngleToJob(GetColumnValue(this.parser, baseColumns, 4), py, ValueFormatter.ParseOptions.Lenient))
				return MeasurementImporter2.ImportStatus.ParseError;
			// V / dh - optional
			if (HasColumn(this.parser, baseColumns, 5))
			{
				// In HorizontalWithDh mode the last column is a height difference; otherwise it is
				// read as a zenith angle.
				if (model == MeasureModes.MeasureMode.HorizontalWithDh)
				{
					if (!this.TryParseHeightDifferenceToJob(GetColumnValue(this.parser, baseColumns, 5), py, ValueFormatter.ParseOptions.Lenient))
						return MeasurementImporter2.ImportStatus.ParseError;
				}
				else if (!this.TryParseZAngleToJob(GetColumnValue(this.parser, baseColumns, 5), py, ValueFormatter.ParseOptions.Lenient))
					return MeasurementImporter2.ImportStatus.ParseError;
			}
			#endregion Грома - разбор столбцов

			// Set only after every mandatory column has parsed.
			json.GetPrimaryMeasData().SetIsActive(true);

			#region Грома - данные о высоте инструмента
			// This block runs only when the instrument height is known.
			if (json.GetPrimaryMeasData().GetMeasData().HasInstrumentHeight())
			{
				// With angle counting on, the angle counter is incremented and the distance type
				// follows the mode: horizontal or slope.
				if (AppHost.GetUserSettings().GetMeasureOptions().CountAngles)
				{
					FieldPositions positions = py.GetCache().GetMeasurementStats();
					positions.SetAngleColumn(positions.GetAngleColumn() + 1);
					// тип измерения
					if (MeasureModes.IsHorizontal(model))
						json.GetPrimaryMeasData().SetDistanceType(GMeasData.DistanceKind.DST_HORIZONTAL);
					else
						json.GetPrimaryMeasData().SetDistanceType(GMeasData.DistanceKind.DST_SLOPE);
				}
				else
				{
					// Without angle counting, a horizontal mode bumps the code counter. Otherwise
					// the Z counter is bumped and dh is computed, and the distance type is always
					// horizontal.
					if (MeasureModes.IsHorizontal(model))
					{
						FieldPositions positions = py.GetCache().GetMeasurementStats();
						positions.SetCodeColumn(positions.GetCodeColumn() + 1);
					}
					else
					{
						FieldPositions zLevelOptionsLite = py.GetCache().GetMeasurementStats();
						zLevelOptionsLite.SetZColumn(zLevelOptionsLite.GetZColumn() + 1);
						if (!json.GetPrimaryMeasData().GetMeasData().GetSignalHeight().IsReady())
						{
							// Without a signal height, dh cannot be computed: the previous line is
							// cleared and a separate status is returned.
							py.GetSettings().SetPreviousLine(null);
							return MeasurementImporter2.ImportStatus.Measure_In_Another_Direction_in_Another_Series;
						}
						json.GetPrimaryMeasData().GetMeasData().SetHeightDifference(MeasureModes.ComputeHeightDifference(json.GetPrimaryMeasData().GetMeasData().GetInstrumentHeight(), json.GetPrimaryMeasData().GetMeasData().GetSignalHeight(), model));
					}
					// тип измерения
					json.GetPrimaryMeasData().SetDistanceType(GMeasData.DistanceKind.DST_HORIZONTAL);
				}
			}
			#endregion Грома - данные о высоте инструмента

			// The orientation flag is set only on non-station points, and only in Table_Aligned.
			if (!json.GetPrimaryMeasData().GetMeasData().IsStationPoint() && this.state == ParserState.Table_Aligned)
				json.GetPrimaryMeasData().GetMeasData().SetOrientation(true);

			// Same save decision as for station rows.
			if (!json.GetPointMode()(py, null))
				return MeasurementImporter2.ImportStatus.DoNotSave_DuplicateOrAuto;
		}

		#endregion Грома - Разбор файла

		return MeasurementImporter2.ImportStatus.Ok;
	}
	#endregion Методы FieldParserBase

    /// <summary>
    /// Layout of the table being read.
    /// </summary>
    public enum ParserState
    {
        /// <summary>
        /// Next line is read as a station row.
        /// </summary>
        Row_Unknown,
        /// <summary>
        /// Waiting for a station-start marker; lines are ignored.
        /// </summary>
        Table_Free,
        /// <summary>
        /// Observation rows; non-station points get the orientation flag.
        /// </summary>
        Table_Aligned,
        /// <summary>
        /// Observation rows parsed the same way but without the orientation flag.
        /// </summary>
        Table_Hidden,
    }
}
