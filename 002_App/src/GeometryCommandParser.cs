/*
 * Reads line-based input from the primary data source, starting with a header block followed by
 * numbered command sections, and turns each section into computed, checked or listed points that
 * go to a report and to storage. ProcessCore resets per-run state, reads the header with
 * DisplayHeader, then calls ProcessCommandLine repeatedly; it reads the command number and hands
 * the rest of the line to one Make... method. Every method reads further lines through
 * GetNextRealInputLine, which moves the shared cursor currentInputLinesLine, and most sections end
 * at a line starting with the looked-up section marker. The point-number prefix, default precision
 * and measure mode from the header shape all later parsing. On failure a section reports the
 * error, and ProcessCommandLine skips ahead to the next marker line.
 */
using System;
using System.Collections.Generic;

using Zalsatra.Core.BaseTypes;
using Zalsatra.Core.Data.DataSource;

/// <summary>
/// ProcessCore installs a PointRecorder as the reference before anything else runs, so every helper
/// that writes through GetReference depends on being called from within ProcessCore.
/// </summary>
internal sealed class GeometryCommandParser : DrawingElement
{
	/// <summary>
	/// Fixed angle that ConvertMeasData subtracts from the zenith in Dimess1 mode and adds to it in
	/// Dimess2 mode before the squared sine is applied.
	/// </summary>
	private const double DimessInclination = 0.004049905629558943;
	/// <summary>
	/// Threshold below which lengths, offsets and coordinates count as zero in the geometry
	/// helpers.
	/// </summary>
	private const double MetricTolerance = 1e-08;

	/// <summary>
	/// Primary input; GetNextRealInputLine casts it to TextEditorDataSource to read lines by index,
	/// and SelectCurrentLine refreshes it to follow the cursor.
	/// </summary>
	private GDataSource ds;
	/// <summary>
	/// When not null, SavePoint adds new points here instead of storing them through the message
	/// hub.
	/// </summary>
	private GDataSource adjJobInputDataCatalogTableDataSource;
	/// <summary>
	/// Index of the next source line to fetch; it is post-incremented on every fetch, blank lines
	/// included, so right after a read it equals the number of lines consumed so far.
	/// </summary>
	private int currentInputLinesLine;
	/// <summary>
	/// Last non-blank line read, already trimmed.
	/// </summary>
	private string currentInputLinesText;
	private MeasureModes.MeasureMode maslopeType;
	/// <summary>
	/// Set to the length of the point-number prefix when the header's third line is read.
	/// </summary>
	private int inputLine = 10;
	private string currentThreeDigitPointNumberPrefix = String.Empty;
	/// <summary>
	/// Number shown right-aligned in each section caption by DisplayCurrentLine; ProcessCore sets
	/// it back to 1.
	/// </summary>
	private int totalLineNumber = 1;
	/// <summary>
	/// Width, in characters, of the rulers and of padded caption lines.
	/// </summary>
	private int lineWidth = 60;
	/// <summary>
	/// Empty point id written into working points before a new id is parsed; ProcessCore gives each
	/// run a fresh instance.
	/// </summary>
	private GPntId defaultHeight = new GPntId();
	/// <summary>
	/// Selection handed to every tool's TryProcess call; the selection parameter passed between
	/// methods is used only for point lookup in TryFindPoint.
	/// </summary>
	private KeyBinding2 currMemberSelection = new KeyBinding2();
	private GPntPrec reductions = new GPntPrec(3);
	/// <summary>
	/// Cloned so parsing and formatting settings belong to this instance alone; inputFormatter
	/// parses fields and outputFormatter renders ids and the data source in the report.
	/// </summary>
	private ValueFormatter inputFormatter = GeometryFactory.GetFormatter().Clone();
	private ValueFormatter outputFormatter = GeometryFactory.GetFormatter().Clone();

	public GeometryCommandParser()
		: base()
	{
	}

	public GDataSource GetDataSource()
	{
		return ds;
	}

	public void SetDataSource(GDataSource p)
	{
		ds = p;
	}

	/// <summary>
	/// Null means new points are stored through the message hub; see SavePoint.
	/// </summary>
	public GDataSource GetSecondaryDataSource()
	{
		return adjJobInputDataCatalogTableDataSource;
	}

	public void SetSecondaryDataSource(GDataSource p)
	{
		adjJobInputDataCatalogTableDataSource = p;
	}

	/// <summary>
	/// Converts a text point number into a GPntId. It pads to at least four characters and fills
	/// from the prefix, then parses. It returns false when parsing fails or the id carries a
	/// suffix, and pid is assigned on every path.
	/// </summary>
	private bool ConvDxfStringToGPntId(string strNumber, out GPntId pid)
	{
		pid = new GPntId();
		int nidx = strNumber.Length;
		// Left-pads with zeros to four characters, so "12" becomes "0012".
		if (nidx < 4)
			strNumber = new string('0', 4 - nidx) + strNumber;
		// With a seven-character prefix, "0012" gets the first three prefix characters put in
		// front, so the result is seven characters long; when the number is at least as long as
		// the prefix, it is left as is.
		if (currentThreeDigitPointNumberPrefix.Length > strNumber.Length)
			strNumber = currentThreeDigitPointNumberPrefix.Substring(0, currentThreeDigitPointNumberPrefix.Length - strNumber.Length) + strNumber;

		if (!inputFormatter.TryParsePointId(strNumber, out pid, ValueFormatter.ParseOptions.AllowAll))
			return false;

		// Ids with a suffix are rejected even when they parse.
		if (pid.HasSuffix())
			return false;

		return true;
	}

	/// <summary>
	/// Reduces the measured distance in mp in place to a horizontal distance according to the mode.
	/// Horizontal mode returns true without a change. A missing zenith or distance, or an
	/// unrecognised mode, returns false and leaves mp untouched.
	/// </summary>
	private bool ConvertMeasData(GMeasData mp, MeasureModes.MeasureMode ms)
	{
		// A negative mode means the row gave none, so the header default applies.
		if (ms < 0)
			ms = maslopeType;
		if (ms == MeasureModes.MeasureMode.Horizontal)
			return true;
		if (!mp.HasZAngle() || !mp.HasDistance())
			return false;
		// A zenith of π or more is mirrored to 2π − z, so the sine below stays non-negative; for
		// example 1.5π becomes 0.5π and gives the same reduction as that face.
		GAngle zenith = (double)mp.GetZAngle() < Math.PI ? mp.GetZAngle() : (GAngle)(2 * Math.PI) - mp.GetZAngle();
		double a;
		switch (ms)
		{
			case MeasureModes.MeasureMode.SlopeStandard:
				// Horizontal distance = slope distance × sin(z); 100.00 at z = π/2 stays 100.00,
				// and at z = π/3 it becomes about 86.60.
				mp.SetDistance((GDistance)((double)mp.GetDistance() * Math.Sin((double)zenith)));
				return true;
			case MeasureModes.MeasureMode.Dimess1:
				// Scales the distance by the squared sine of the zenith minus the fixed
				// inclination.
				a = Math.Sin((double)(zenith - (GAngle)DimessInclination));
				mp.SetDistance((GDistance)((double)mp.GetDistance() * MathUtil.Square(a)));
				return true;
			case MeasureModes.MeasureMode.Dimess2:
				// Same as Dimess1 except that the inclination is added to the zenith.
				a = Math.Sin((double)(zenith + (GAngle)DimessInclination));
				mp.SetDistance((GDistance)((double)mp.GetDistance() * MathUtil.Square(a)));
				return true;
			default:
				return false;
		}
	}

	/// <summary>
	/// Reports a point id that could not be resolved, in the full output format, followed by one
	/// blank line; callers decide whether that aborts the section.
	/// </summary>
	private void PrintWarningOfUsedPos(GPntId strNumber)
	{
		SelectCurrentLine();
		GetReference().WriteRaw(String.Format(Messages.Message139(), outputFormatter.Format(strNumber, ValueFormatter.FormatOptions.Full)), ActionMode.None);
		GetReference().WriteBlankLines(1);
	}

	/// <summary>
	/// Refreshes the data source at the cursor value as it stands; inside GetNextRealInputLine that
	/// value is already one past the line just fetched.
	/// </summary>
	private void SelectCurrentLine()
	{
		GetDataSource().RefreshItems((StorageIndex)currentInputLinesLine);
	}

	/// <summary>
	/// Writes the generic format error to the report and to the host error display, then returns
	/// false so callers can return its result directly.
	/// </summary>
	private bool ReportErrorInInputFormat()
	{
		SelectCurrentLine();
		string strError = Messages.Message127();
		GetReference().WriteRaw(strError, ActionMode.None);
		GetReference().WriteBlankLines(1);
		AppHost.ShowErrorForDataSource(LogLevel3.Error, strError, GetDataSource(), null, MessageOptions.None);
		return false;
	}

	/// <summary>
	/// Like ReportErrorInInputFormat but includes the offending field text; it always returns
	/// false.
	/// </summary>
	private bool ReportWrongSubFieldFormat(string field)
	{
		SelectCurrentLine();
		string strError = String.Format(Messages.Message141(), field);
		GetReference().WriteRaw(strError, ActionMode.None);
		GetReference().WriteBlankLines(1);
		AppHost.ShowErrorForDataSource(LogLevel3.Error, strError, GetDataSource(), null, MessageOptions.None);
		return false;
	}

	/// <summary>
	/// The report text gets a looked-up string in front of it, while the host error display
	/// receives only the formatted message; nothing is returned, so callers return false
	/// themselves.
	/// </summary>
	private void ReportMeasDataHSConditionError(string format, string value)
	{
		SelectCurrentLine();
		string strError = String.Format(format, value);
		GetReference().WriteRaw(CacheDecoder.LookupString(1405702122) + strError, ActionMode.None);
		GetReference().WriteBlankLines(1);
		AppHost.ShowErrorForDataSource(LogLevel3.Error, strError, GetDataSource(), null, MessageOptions.None);
	}

	/// <summary>
	/// Fetches lines from the cursor onward, skipping lines that are empty after trimming, and
	/// returns the first non-blank one trimmed. At the end of input (GetLineText returns null) it
	/// sets text to empty and returns false; the cursor has advanced past every line tried.
	/// </summary>
	private bool GetNextRealInputLine(out string text)
	{
		string line;
		while ((line = (GetDataSource() as TextEditorDataSource).GetLineText(currentInputLinesLine++)) != null)
		{
			SelectCurrentLine();
			line = line.Trim();
			if (!String.IsNullOrEmpty(line))
			{
				currentInputLinesText = line;
				text = line;
				return true;
			}
		}
		text = String.Empty;
		return false;
	}

	/// <summary>
	/// Like the string overload but splits the line into fields and keeps reading until a line
	/// yields at least one field. A trimmed line is never empty, but it can still yield no fields
	/// if it holds only characters configured as whitespace.
	/// </summary>
	private bool GetNextRealInputLine(TextParser parameters)
	{
		do
		{
			if (!GetNextRealInputLine(out string line))
				return false;
			parameters.SplitFields(line);
		}
		while (parameters.FieldCount() < 1);
		return true;
	}

	/// <summary>
	/// Writes a caption with text on the left and the formatted line number on the right, padded to
	/// lineWidth. Blank text is only logged and still written.
	/// </summary>
	private void DisplayCurrentLine(string text)
	{
		if (String.IsNullOrWhiteSpace(text))
			Logger.Log(CacheDecoder.LookupString(1405702141));
		string inputLineFormated = String.Format(Messages.Message142(), totalLineNumber);
		// With width 60, text of 20 characters and a formatted number of 10, 30 spaces are
		// inserted; if the text is too long the gap shrinks to a single space instead of going
		// negative.
		int maxRemainingLength = lineWidth - text.Length - inputLineFormated.Length;
		if (maxRemainingLength < 0)
			maxRemainingLength = 1;
		string inputLineWithSpaces = text + new String(' ', maxRemainingLength) + inputLineFormated;
		GetReference().WriteWithFlags(inputLineWithSpaces, ActionMode.Caption);
	}

	private void DisplayCurrentLine(DrawingElement element)
	{
		DisplayCurrentLine(element.GetText());
	}

	/// <summary>
	/// Only validates: the four known modes pass, and any other value is reported with its integer
	/// value and gives false; maslopeType is never changed here.
	/// </summary>
	private bool ConvMaslopeType(MeasureModes.MeasureMode vt)
	{
		switch (vt)
		{
			case MeasureModes.MeasureMode.Horizontal:
			case MeasureModes.MeasureMode.SlopeStandard:
			case MeasureModes.MeasureMode.Dimess1:
			case MeasureModes.MeasureMode.Dimess2:
				break;
			default:
				{
					ReportMeasDataHSConditionError(Messages.Message129(), ((int)vt).ToString());
					return false;
				}
		}
		return true;
	}

	/// <summary>
	/// Writes the rulers and header and fills a table from the header lines. It reads lines until
	/// one splits into more than one field; that line is the first command line and is left parsed
	/// in parameters for ProcessCommandLine. A false result means ProcessCore runs no commands.
	/// </summary>
	private bool DisplayHeader(TextParser parameters)
	{
		string ruler = new String('-', lineWidth);
		GetReference().WriteRaw(ruler, ActionMode.None);
		string strHeader = Messages.Message140();
		GetReference().WriteRaw(strHeader, ActionMode.None);
		GetReference().WriteRaw(ruler, ActionMode.None);
		TextTable record = new TextTable();
		// The first table entry describes the data source itself, formatted by outputFormatter.
		record.AddEntry(Messages.Message134(), outputFormatter.Format(GetDataSource()), DataType.Unset, CellFlags.None);
		GetReference().WriteRaw(ruler, ActionMode.None);
		while (true)
		{
			if (!GetNextRealInputLine(out string name))
				return false;
			parameters.SplitFields(name);
			// A multi-field line ends the header; single-field lines are header values.
			if (parameters.FieldCount() > 1)
				break;
			switch (currentInputLinesLine)
			{
				case 1:
					record.AddEntry(Messages.Message135(), name, DataType.Unset, CellFlags.None);
					break;
				case 2:
					record.AddEntry(Messages.Message130(), name, DataType.Unset, CellFlags.None);
					break;
				case 3:
					record.AddEntry(Messages.Message137(), name, DataType.Unset, CellFlags.None);
					// The prefix is the header value followed by a looked-up string, and its
					// length becomes inputLine.
					currentThreeDigitPointNumberPrefix = name + CacheDecoder.LookupString(1405702106);
					inputLine = currentThreeDigitPointNumberPrefix.Length;
					break;
				case 4:
					record.AddEntry(Messages.Message133(), name, DataType.Unset, CellFlags.None);
					break;
				case 5:
					{
						record.AddEntry(Messages.Message136(), name, DataType.Unset, CellFlags.None);
						// The first character of the value is cast to the precision class. The new
						// default is also written to the user's reduction settings, and
						// ReductionsChanged is raised so listeners pick it up.
						reductions = (GPntPrec)name[0];
						AppHost.GetUserSettings().GetReductionSettings().DefaultPrecision = reductions;
						EventBus.Raise(NotificationKind.ReductionsChanged, this);
						break;
					}
				case 6:
					record.AddEntry(Messages.Message131(), name, DataType.Unset, CellFlags.None);
					break;
				case 7:
					// A mode that is not an integer aborts the header; an integer outside the four
					// known modes also aborts, after it is stored in maslopeType.
					if (!int.TryParse(name, out int intName))
					{
						ReportWrongSubFieldFormat(name);
						return false;
					}
					maslopeType = (MeasureModes.MeasureMode)intName;
					record.AddEntry(Messages.Message132(), name, DataType.Unset, CellFlags.None);
					if (!ConvMaslopeType(maslopeType))
						return false;
					break;
				default:
					break;
			}
		}
		// The collected table is written only after the loop ends, between the third and fourth
		// rulers.
		GetReference().ApplyLayout(record, FormatOptions.None);
		GetReference().WriteRaw(ruler, ActionMode.None);
		return true;
	}

	/// <summary>
	/// Reads forward until a line starts with the section marker (ordinal comparison) and returns
	/// false if input ends first. The marker line is consumed but not split into parameters, so the
	/// caller's next GetNextRealInputLine yields the line after it.
	/// </summary>
	private bool MoveThroughToNumberLine()
	{
		string str;
		do
		{
			if (!GetNextRealInputLine(out str))
				return false;
		}
		while (!str.StartsWith(CacheDecoder.LookupString(1405701933), StringComparison.Ordinal));
		return true;
	}

	/// <summary>
	/// With no point given, resets reductions1 to the header precision. Otherwise it lowers
	/// reductions1 to the worst of itself, the header precision and the point's precision. It
	/// always returns true.
	/// </summary>
	private bool GetNextPos(ref GPntPrec reductions1, GPoint defaultPos)
	{
		if (defaultPos == null)
			reductions1 = reductions;
		else
		{
			reductions1 = ValidationRules.WorstPrecision(reductions1, reductions);
			reductions1 = ValidationRules.WorstPrecision(reductions1, defaultPos.GetPrecision());
		}
		return true;
	}

	/// <summary>
	/// Lowers the point's own precision to the worse of its current value and the header precision;
	/// always true.
	/// </summary>
	private bool GetNextPos(GPoint pos1)
	{
		pos1.SetPrecision(ValidationRules.WorstPrecision(pos1.GetPrecision(), reductions));
		return true;
	}

	/// <summary>
	/// True when the first field equals the looked-up separator token exactly; sections use such
	/// lines as internal separators.
	/// </summary>
	private static bool IsZerothPolarLine(TextParser parameters)
	{
		if (parameters.FieldCount() > 0 && String.Equals(parameters.GetFields()[0], CacheDecoder.LookupString(1405701925), StringComparison.Ordinal))
			return true;
		return false;
	}

	/// <summary>
	/// Matches the section marker anywhere in the first field, unlike the StartsWith checks used
	/// elsewhere.
	/// </summary>
	private static bool IsStartOfNextInputSection(TextParser parameters)
	{
		if (parameters.FieldCount() > 0 && parameters.GetFields()[0].Contains(CacheDecoder.LookupString(1405701933)))
			return true;
		return false;
	}

	/// <summary>
	/// Places bufferPos at 'along' units in the direction workingPos1→workingPos2 and 'across'
	/// units perpendicular to it, to the left when A is x and B is y. Both inputs at (0,0) and
	/// (10,0) with along 3 and across 2 give (3,2). Returns false when the two points coincide
	/// within tolerance.
	/// </summary>
	private static bool CalculateBufferPoint(GPoint workingPos1, GPoint workingPos2, double along, double across, GPoint bufferPos)
	{
		double vx = (double)workingPos2.GetCoordinateA() - (double)workingPos1.GetCoordinateA();
		double vy = (double)workingPos2.GetCoordinateB() - (double)workingPos1.GetCoordinateB();
		double d = Math.Sqrt(MathUtil.Square(vx) + MathUtil.Square(vy));
		if (MathUtil.IsNearZero(d, MetricTolerance))
			return false;
		// direction
		vx /= d;
		vy /= d;
		// Both new coordinates are computed before either is set, so bufferPos may be the same
		// object as workingPos1, as MakeProjectedPoint's mode 6 relies on.
		double bufferX = (double)workingPos1.GetCoordinateA() + vx * along - vy * across;
		double bufferY = (double)workingPos1.GetCoordinateB() + vx * across + vy * along;
		bufferPos.SetXValue(bufferX);
		bufferPos.SetYValue(bufferY);
		return true;
	}

	/// <summary>
	/// Resolves an id through the message hub using the given selection; a null result means not
	/// found.
	/// </summary>
	private static bool TryFindPoint(GPntId pointId, out GPoint point, KeyBinding2 selection)
	{
		point = AppHost.GetMessageHub().ResolvePoint(pointId, selection, DrawFlags.None);
		return point != null;
	}

	/// <summary>
	/// Orthogonal section in two phases. First, lines of id and local x/y are paired with stored
	/// points to fit an isotropic transform. Then each remaining line up to the section marker
	/// gives a new point in local coordinates, which is transformed by the tool and saved.
	/// </summary>
	private bool MakeOrthogonalPoint(TextParser parameters, KeyBinding2 selectionIn)
	{
		OffsetPointTool currentOrthoAttributes;
		GPoint adjustingPoint;
		bool firstLine = true;
		currentOrthoAttributes = new OffsetPointTool();
		currentOrthoAttributes.SetParent(this);
        currentOrthoAttributes.SetFlags(((ElementHost)currentOrthoAttributes).GetFlags() | ElementFlags.Subtask);
		DisplayCurrentLine(currentOrthoAttributes);
		adjustingPoint = new GPoint(GDataObject.CreationOptions.None);
		while (true)
		{
			// The first pass uses the command line that ProcessCommandLine already parsed, with
			// the command number removed.
			if (!firstLine)
			{
				if (!GetNextRealInputLine(parameters))
					break;
				// A separator line or a line with fewer than three fields ends the reference
				// phase; that line is consumed and not reused as a new point.
				if (IsZerothPolarLine(parameters) || parameters.FieldCount() < 3)
					break;
			}
			firstLine = false;
			adjustingPoint.SetPntId(defaultHeight);
			if (!ConvDxfStringToGPntId(parameters.GetFields()[0], out GPntId mpid))
				return ReportWrongSubFieldFormat(parameters.GetFields()[0]);
			adjustingPoint.SetPntId(mpid);
			if (!inputFormatter.TryParseDistance(parameters.GetFields()[1], out GDistance xG, ValueFormatter.ParseOptions.AllowAll))
				return ReportWrongSubFieldFormat(parameters.GetFields()[1]);
			if (!inputFormatter.TryParseDistance(parameters.GetFields()[2], out GDistance yG, ValueFormatter.ParseOptions.AllowAll))
				return ReportWrongSubFieldFormat(parameters.GetFields()[2]);
			adjustingPoint.SetXValue((double)xG);
			adjustingPoint.SetYValue((double)yG);
			// A reference id that is not stored is only warned about and stays out of the
			// calibration.
			if (TryFindPoint(adjustingPoint.PntId(), out GPoint workingPos, selectionIn))
			{
				adjustingPoint.AddTemporaryAttribute(DataObjectTemporaryAttributes.Modified);
				currentOrthoAttributes.Calibration.UpsertPoint(workingPos, adjustingPoint, -1);
			}
			else
				PrintWarningOfUsedPos(adjustingPoint.PntId());
		}
		if (currentOrthoAttributes.Calibration.GetPointCount() >= 2)
		{
			// For every pair after the first whose local A coordinate is near zero, local X is
			// replaced by the real distance between that pair's point and the first pair's point;
			// a pair whose point lies 25.00 away therefore gets 25.00. Other pairs are only marked
			// Modified.
			for (int ix = 1; ix < currentOrthoAttributes.Calibration.GetPointCount(); ix++)
			{
				if (MathUtil.IsNearZero((double)currentOrthoAttributes.Calibration.points[ix].ReferencePoint.GetCoordinateA(), MetricTolerance))
				{
					GDistance dY = GeometryOps.Distance(currentOrthoAttributes.Calibration.points[ix].Point(), currentOrthoAttributes.Calibration.points[0].Point());
					currentOrthoAttributes.Calibration.points[ix].ReferencePoint.SetXValue((double)dY);
				}
				else
					currentOrthoAttributes.Calibration.points[ix].ReferencePoint.AddTemporaryAttribute(DataObjectTemporaryAttributes.Modified);
			}
			currentOrthoAttributes.Calibration.transformKind = TransformKind.XF_ISOTROPIC;
			currentOrthoAttributes.Prepare();
			// A failed loop-closure check marks the calibration invalid and aborts the section.
			if (!ValidationRules.ValidateLoopClosure(currentOrthoAttributes, CalcOptions.None))
			{
				currentOrthoAttributes.Calibration.SetValidity(false);
				return false;
			}
		}
		// Lines up to the section marker are new points; while the calibration reports no valid
		// transform, they are consumed and skipped.
		while (GetNextRealInputLine(parameters) && !IsStartOfNextInputSection(parameters))
		{
			if (!currentOrthoAttributes.Calibration.IsTransformValid())
				continue;
			if (parameters.FieldCount() < 3)
				return ReportErrorInInputFormat();
			adjustingPoint.SetPntId(defaultHeight);
			if (!ConvDxfStringToGPntId(parameters.GetFields()[0], out GPntId fuid))
				return ReportWrongSubFieldFormat(parameters.GetFields()[0]);
			adjustingPoint.SetPntId(fuid);
			if (!inputFormatter.TryParseDistance(parameters.GetFields()[1], out GDistance xOffset, ValueFormatter.ParseOptions.AllowAll))
				return ReportWrongSubFieldFormat(parameters.GetFields()[1]);
			if (!inputFormatter.TryParseDistance(parameters.GetFields()[2], out GDistance yOffset, ValueFormatter.ParseOptions.AllowAll))
				return ReportWrongSubFieldFormat(parameters.GetFields()[2]);
			adjustingPoint.SetXValue((double)xOffset);
			adjustingPoint.SetYValue((double)yOffset);
			// The same working point object is reused as the origin for every line; only its id
			// and coordinates change.
			currentOrthoAttributes.Origin.Point = adjustingPoint;
			if (!currentOrthoAttributes.TryProcess(currMemberSelection))
			{
				Logger.Log(CacheDecoder.LookupString(1405701950), currentOrthoAttributes, null, Logger.LogOptions.None);
				return false;
			}
			// The computed point is stored only after TryProcess succeeds; a failed store aborts
			// the section.
			if (!SavePoint(currentOrthoAttributes.PendingPoint.Point))
				return false;
		}
		GetReference().WriteBlankLines(1);
		return true;
	}

	/// <summary>
	/// Parses an integer mode and validates it through ConvMaslopeType. A non-integer is reported,
	/// and the mode is set to Unknown.
	/// </summary>
	private bool ConvertMas(string text, out MeasureModes.MeasureMode condition)
	{
		if (!int.TryParse(text, out int value))
		{
			ReportWrongSubFieldFormat(text);
			condition = MeasureModes.MeasureMode.Unknown;
			return false;
		}
		condition = (MeasureModes.MeasureMode)value;
		return ConvMaslopeType(condition);
	}

	/// <summary>
	/// Parses one observation row: point id, an optional single-digit mode, distance, horizontal
	/// direction and an optional zenith. Fields from the first one that starts with the extra-value
	/// marker are not value fields. The raw text after that marker gives up to two distances that
	/// are checked and reported.
	/// </summary>
	private bool ParseMeasData(TextParser parameters, out GMeasData measData)
	{
		measData = new GMeasData();
		MeasureModes.MeasureMode condition = MeasureModes.MeasureMode.Unknown;
		int valueCount = parameters.FieldCount();
		// valueCount stops at the first field starting with the marker, so the zenith is read only
		// if a value field is left before it.
		for (int i = 0; i < parameters.FieldCount(); i++)
		{
			if (parameters.GetFields()[i].StartsWith(CacheDecoder.LookupString(1405701916), StringComparison.Ordinal))
			{
				valueCount = i;
				break;
			}
		}
		int index = 0;
		if (!ConvDxfStringToGPntId(parameters.GetFields()[index], out GPntId pointId))
			return ReportWrongSubFieldFormat(parameters.GetFields()[index]);
		measData.SetPntId(pointId);
		index++;
		// A second field of exactly one digit is taken as the mode, so a distance written as a
		// single digit would be read as a mode instead.
		if (parameters.GetFields()[index].Length == 1 && Char.IsDigit(parameters.GetFields()[index][0]))
		{
			if (!ConvertMas(parameters.GetFields()[index], out condition))
				return false;
			index++;
		}
		if (!inputFormatter.TryParseDistance(parameters.GetFields()[index], out GDistance distance, ValueFormatter.ParseOptions.AllowAll))
			return ReportWrongSubFieldFormat(parameters.GetFields()[index]);
		measData.SetDistance(distance);
		index++;
		if (!inputFormatter.TryParseAngle(parameters.GetFields()[index], out GAngle direction, ValueFormatter.ParseOptions.AllowAll))
			return ReportWrongSubFieldFormat(parameters.GetFields()[index]);
		measData.SetHzAngle(direction);
		index++;
		if (index < valueCount)
		{
			if (!inputFormatter.TryParseAngle(parameters.GetFields()[index], out GAngle zenith, ValueFormatter.ParseOptions.AllowAll))
				return ReportWrongSubFieldFormat(parameters.GetFields()[index]);
			measData.SetZAngle(zenith);
		}
		// The result is not checked; in a non-horizontal mode a row without a zenith keeps its
		// distance unchanged.
		ConvertMeasData(measData, condition);
		// The marker is searched for in the unsplit source without regard to case; a position of 0
		// or not found skips the extra values.
		int extraStart = parameters.GetSource().IndexOf(CacheDecoder.LookupString(1405701916), StringComparison.OrdinalIgnoreCase);
		if (extraStart > 0)
		{
			GDistance firstExtra = default(GDistance);
			GDistance secondExtra = default(GDistance);
			TextParser extraPieces = new TextParser();
			extraPieces.SetWhitespace(CacheDecoder.LookupString(1405701908));
			// Only one character at the marker position is skipped before the rest is split into
			// fields.
			extraPieces.SplitFields(parameters.GetSource().Substring(extraStart + 1));
			if (extraPieces.GetFields().Count > 0)
			{
				if (!inputFormatter.TryParseDistance(extraPieces.GetFields()[0], out firstExtra, ValueFormatter.ParseOptions.AllowAll))
					return ReportWrongSubFieldFormat(extraPieces.GetFields()[0]);
				if (extraPieces.GetFields().Count > 1 && !inputFormatter.TryParseDistance(extraPieces.GetFields()[1], out secondExtra, ValueFormatter.ParseOptions.AllowAll))
					return ReportWrongSubFieldFormat(extraPieces.GetFields()[1]);
				DistanceData distanceData = new DistanceData(firstExtra, secondExtra, default(GHeight?));
				if (!GeometryValidator.WriteMeasurementReport(distanceData, measData, this, GetReference()))
					return false;
				if (distanceData.GetSideOffset().IsReady() && measData.HasDistance())
				{
					// Warns when the side offset is more than half the distance or more than 30;
					// with a distance of 40, an offset of 25 exceeds 20 and triggers the warning.
					if (Math.Abs((double)distanceData.GetSideOffset()) > (double)measData.GetDistance() * 0.5 || Math.Abs((double)distanceData.GetSideOffset()) > 30d)
						GetReference().WriteRaw(Messages.Message126(), ActionMode.Warning);
				}
			}
		}
		return true;
	}

	/// <summary>
	/// Polar section. The first line decides between a free and a known station, and the lines
	/// after it set up the station and its observations. Once the station is oriented, every line
	/// up to the section marker is a point measurement, computed, validated and saved with the
	/// station's precision.
	/// </summary>
	private bool MakePolarPoint(TextParser parameters, KeyBinding2 selectionIn)
	{
		PointCalculationCommand polAttributes;
		StationAdjustment station;
		bool freeStation = false;
		bool readStation = false;
		bool stationKnown = false;
		bool firstLine = true;
		bool sectionDone = false;
		GPntPrec precision = reductions;
		polAttributes = new PointCalculationCommand();
		polAttributes.SetParent(this);
		DisplayCurrentLine(polAttributes);
		station = polAttributes.Input.Observation;
		station.SetParent(polAttributes);
		do
		{
			MeasureErrorState observation = new MeasureErrorState();
			if (firstLine)
			{
				int param_count = parameters.FieldCount();
				firstLine = false;
				// A free station needs more than three fields, or exactly three with a
				// single-digit second field, which is the mode position.
				freeStation = param_count > 3 || param_count == 3 && parameters.GetFields()[1].Length == 1 && Char.IsDigit(parameters.GetFields()[1][0]);
				readStation = true;
			}
			if (readStation)
			{
				readStation = false;
				station.GetStation().SetPntId(defaultHeight);
				if (!ConvDxfStringToGPntId(parameters.GetFields()[0], out GPntId stationId))
					return ReportWrongSubFieldFormat(parameters.GetFields()[0]);
				station.GetStation().SetPntId(stationId);
				// A free station is computed by AdjustmentTool right after its id is read; its
				// point is saved and the setup loop ends at once.
				if (freeStation)
				{
					AdjustmentTool adjustment = new AdjustmentTool();
					adjustment.GetContext2().SetAdjustment(polAttributes.Input.Observation);
					if (!adjustment.TryProcess(currMemberSelection))
						return false;
					// Resets precision to the header value and then lowers it by the station's
					// combined precision.
					GetNextPos(ref precision, null);
					precision = ValidationRules.WorstPrecision(precision, station.GetCombinedPrecision());
					int distanceCount = 0;
					for (int i = 0; i < station.GetObservationCount(); i++)
					{
						if (station.Observations[i].GetMeasData().HasDistance())
							distanceCount++;
					}
					if (distanceCount < 2)
						GetReference().WriteRaw(Messages.Message123(), ActionMode.Warning);
					// Every pair i<j of observations is checked, so four observations give six
					// angles; only the largest matters.
					GAngle maxAngle = (GAngle)0d;
					for (int i = 0; i < station.GetObservationCount(); i++)
					{
						for (int j = i + 1; j < station.GetObservationCount(); j++)
						{
							GAngle angle = GeometryOps.AngleBetweenLines(station.GetStation(), station.Observations[i].Point(), station.GetStation(), station.Observations[j].Point());
							if (angle.IsSet() && (double)angle > (double)maxAngle)
								maxAngle = angle;
						}
					}
					// Warns when even the widest angle between observations is below 20 in the
					// user's angle unit.
					if ((double)maxAngle < (double)GAngle.FromUnit(20d, AppHost.GetUserSettings().GetLineOptions().AngleUnit))
						GetReference().WriteRaw(Messages.Message124(), ActionMode.Warning);
					if (!SavePoint(station.GetStation()))
						return false;
					stationKnown = true;
					sectionDone = true;
					break;
				}
				// A known station must be stored; if not, only a warning is written and
				// stationKnown stays false, so the orientation step below is skipped.
				if (TryFindPoint(station.GetStation().PntId(), out GPoint stationPoint, selectionIn))
				{
					station.SetStation(stationPoint);
					stationKnown = true;
					GetNextPos(ref precision, null);
					GetNextPos(ref precision, station.GetStation());
				}
				else
					PrintWarningOfUsedPos(station.GetStation().PntId());
			}
			else if (parameters.GetFields()[0] == CacheDecoder.LookupString(1405701925))
			{
				// For a known station, the separator line ends the setup part.
				if (!freeStation)
				{
					sectionDone = true;
					break;
				}
				readStation = true;
			}
			else
			{
				// A line with fewer than three fields also ends the setup and is consumed.
				if (parameters.FieldCount() < 3)
				{
					sectionDone = true;
					break;
				}
				observation.GetMeasData().SetPntId(defaultHeight);
				if (!ParseMeasData(parameters, out GMeasData measData))
					return false;
				observation.SetMeasData(measData);
				// Unlike the station, an observation target that cannot be found aborts the
				// section.
				if (!TryFindPoint(observation.GetMeasData().PntId(), out GPoint targetPoint, selectionIn))
				{
					PrintWarningOfUsedPos(observation.GetMeasData().PntId());
					return false;
				}
				observation.SetPoint(targetPoint);
				if (!station.AddObservation(observation))
					return false;
			}
		}
		while (GetNextRealInputLine(parameters));
		// Input that ends before the setup part is finished fails the section.
		if (!sectionDone)
			return false;
		// The station is oriented only if it is known and has at least one observation; columns
		// are set up only when Compute succeeds.
		if (station.GetObservationCount() >= 1 && stationKnown)
		{
			if (polAttributes.Input.Observation.Compute())
				polAttributes.InitializeColumns();
		}
		while (true)
		{
			// Running out of input before the section marker fails the section.
			if (!GetNextRealInputLine(parameters))
				return false;
			if (parameters.GetFields()[0].StartsWith(CacheDecoder.LookupString(1405701933), StringComparison.Ordinal))
				break;
			// If the station was never computed, measurement lines are consumed without output.
			if (station.GetIsComputed())
			{
				if (parameters.FieldCount() < 3)
					return ReportErrorInInputFormat();
				if (!ParseMeasData(parameters, out GMeasData pointMeas))
					return false;
				pointMeas.SetStationId(station.GetStation().PntId());
				polAttributes.Input.Measurement = pointMeas;
				// A measurement that the tool cannot process is skipped without a message.
				if (polAttributes.TryProcess(currMemberSelection))
				{
					GPoint newPoint = polAttributes.Output.ComputedPoint;
					newPoint.SetPrecision(precision);
					if (!ValidationRules.ValidateMeasurement(polAttributes.Input.Observation, newPoint, polAttributes.Input.Measurement, CalcOptions.None))
					{
						// A point that fails validation sets the tool's phase and aborts the
						// section.
						polAttributes.SetPhase(CalcResult.ValidationFailed);
						return false;
					}
					if (!SavePoint(newPoint))
						return false;
				}
			}
		}
		GetReference().WriteBlankLines(1);
		return true;
	}

	/// <summary>
	/// Copies source and shifts it by the vector from→to; with from (0,0), to (10,5) and source
	/// (3,4) the result is at (13,9). Always true.
	/// </summary>
	private static bool TranslatePoint(GPoint from, GPoint to, GPoint source, out GPoint result)
	{
		result = source.GetTypedItem();
		result.SetXValue((double)to.GetCoordinateA() + ((double)source.GetCoordinateA() - (double)from.GetCoordinateA()));
		result.SetYValue((double)to.GetCoordinateB() + ((double)source.GetCoordinateB() - (double)from.GetCoordinateB()));
		return true;
	}

	/// <summary>
	/// Adds the point to the secondary data source when one is set; otherwise it stores the
	/// coordinate through the message hub. Returns that call's result.
	/// </summary>
	private bool SavePoint(GPoint point)
	{
		if (GetSecondaryDataSource() != null)
			return GetSecondaryDataSource().AddObject(point, null, GDataSource.SourceKind.Default, null);
		return AppHost.GetMessageHub().StoreCoordinate(point, null, this, null, null);
	}

	/// <summary>
	/// Section built on a base line. The first two lines give its start and end points, and each
	/// later line gives a new point. The field count selects a mode: 1 projects the point itself as
	/// a check, 2 or 3 project a reference point, and 4 to 6 use a line parallel to the base line.
	/// Lines with five or more fields fail the section.
	/// </summary>
	private bool MakeProjectedPoint(TextParser parameters, KeyBinding2 selection)
	{
		PointProjection projection = new PointProjection();
		projection.SetParent(this);
		DisplayCurrentLine(projection);
		int basePointCount = 0;
		int computedCount = 0;
		bool firstLine = true;
		while (true)
		{
			// The first pass uses the already parsed command line; end of input or an empty line
			// ends the section normally.
			if (!firstLine && (!GetNextRealInputLine(parameters) || parameters.FieldCount() < 1))
				break;
			firstLine = false;
			if (basePointCount < 2)
			{
				if (!ConvDxfStringToGPntId(parameters.GetFields()[0], out GPntId baseId))
					return ReportWrongSubFieldFormat(parameters.GetFields()[0]);
				if (!TryFindPoint(baseId, out GPoint basePoint, selection))
				{
					PrintWarningOfUsedPos(baseId);
					return false;
				}
				// The first found point becomes BasePoint, the second TargetPoint; both must
				// exist.
				if (basePointCount == 0)
					projection.Input.BasePoint = basePoint;
				else
					projection.Input.TargetPoint = basePoint;
				basePointCount++;
				continue;
			}
			if (parameters.GetFields()[0].StartsWith(CacheDecoder.LookupString(1405701933), StringComparison.Ordinal))
				break;
			// Separator lines are skipped in this section.
			if (parameters.GetFields()[0] == CacheDecoder.LookupString(1405701925))
				continue;

			int mode = 0;
			if (!ConvDxfStringToGPntId(parameters.GetFields()[0], out GPntId newId))
				return ReportWrongSubFieldFormat(parameters.GetFields()[0]);
			// Default reference id, used by mode 2, is derived from the new id through GetPointId.
			GPntId referenceId = newId.GetPointId();
			GPoint referencePoint;
			GPntId secondId = null;
			GPoint secondPoint = null;
			GDistance offset = default(GDistance);
			int param_count = parameters.FieldCount();
			// One field: the new id itself is looked up and projected (mode 1).
			if (param_count == 1)
			{
				mode = 1;
				referenceId = newId;
			}
			else if (param_count == 2)
			{
				if (!int.TryParse(parameters.GetFields()[1], out int num))
					return ReportWrongSubFieldFormat(parameters.GetFields()[1]);
				// Two fields: a zero second field gives mode 2; any other integer is read as the
				// reference id (mode 3).
				if (num == 0)
					mode = 2;
				else
				{
					mode = 3;
					if (!ConvDxfStringToGPntId(parameters.GetFields()[1], out referenceId))
						return ReportWrongSubFieldFormat(parameters.GetFields()[1]);
				}
			}
			else if (param_count == 3)
			{
				if (!ConvDxfStringToGPntId(parameters.GetFields()[1], out referenceId))
					return ReportWrongSubFieldFormat(parameters.GetFields()[1]);
				// Three fields: a decimal point in the third marks an offset ("12.50", mode 5);
				// otherwise it is a second point id ("1234", mode 4).
				if (parameters.GetFields()[2].Contains('.'))
				{
					mode = 5;
					secondId = referenceId;
					if (!inputFormatter.TryParseDistance(parameters.GetFields()[2], out offset, ValueFormatter.ParseOptions.AllowAll))
						return ReportWrongSubFieldFormat(parameters.GetFields()[2]);
				}
				else
				{
					mode = 4;
					if (!ConvDxfStringToGPntId(parameters.GetFields()[2], out secondId))
						return ReportWrongSubFieldFormat(parameters.GetFields()[2]);
				}
			}
			else if (param_count == 4)
			{
				// Four fields: reference id, second point id and offset (mode 6).
				mode = 6;
				if (!ConvDxfStringToGPntId(parameters.GetFields()[1], out referenceId))
					return ReportWrongSubFieldFormat(parameters.GetFields()[1]);
				if (!ConvDxfStringToGPntId(parameters.GetFields()[2], out secondId))
					return ReportWrongSubFieldFormat(parameters.GetFields()[2]);
				if (!inputFormatter.TryParseDistance(parameters.GetFields()[3], out offset, ValueFormatter.ParseOptions.AllowAll))
					return ReportWrongSubFieldFormat(parameters.GetFields()[3]);
			}
			if (mode < 1)
				return false;
			if (!TryFindPoint(referenceId, out referencePoint, selection))
			{
				PrintWarningOfUsedPos(referenceId);
				return false;
			}
			GPoint newPoint = new GPoint(GDataObject.CreationOptions.None);
			// With a second point, the new point starts as a copy of the reference, so the helpers
			// below overwrite only its coordinates.
			if (secondId is not null)
			{
				if (!TryFindPoint(secondId, out secondPoint, selection))
				{
					PrintWarningOfUsedPos(secondId);
					return false;
				}
				newPoint = referencePoint.GetTypedItem();
			}
			// FirstStep is set only for the first computed point of the section.
			if (computedCount == 0)
				projection.SetFlags(projection.GetFlags() | ElementFlags.FirstStep);
			else
				projection.SetFlags(projection.GetFlags() & ~ElementFlags.FirstStep);
			projection.Input.ObservedPoint = referencePoint;
			if (!projection.TryProcess(currMemberSelection))
				return false;
			GPoint footPoint = projection.Result.ProjectedPoint;
			// Modes 1 to 3 take the foot of the perpendicular on the base line directly.
			if (mode <= 3)
				newPoint = footPoint;
			else
			{
				// parallelPoint is secondPoint shifted by the base vector, so
				// secondPoint→parallelPoint runs parallel to the base line.
				TranslatePoint(projection.Input.BasePoint, projection.Input.TargetPoint, secondPoint, out GPoint parallelPoint);
				if (mode == 4)
				{
					// Mode 4 intersects that parallel with the perpendicular through the reference
					// point and its foot point.
					if (!GeometryOps.TryIntersectLines(this, currMemberSelection, secondPoint, parallelPoint, referencePoint, footPoint, ref newPoint, CalcOptions.Silent))
						return false;
				}
				else if (mode == 5)
				{
					// In mode 5 secondPoint is the reference, so the new point lies 'offset' units
					// from the reference in the base-line direction.
					if (!CalculateBufferPoint(referencePoint, parallelPoint, (double)offset, 0d, newPoint))
						return false;
				}
				else if (mode == 6)
				{
					if (!GeometryOps.TryIntersectLines(this, currMemberSelection, secondPoint, parallelPoint, referencePoint, footPoint, ref newPoint, CalcOptions.Silent))
						return false;
					// Mode 6 starts from the mode 4 intersection and moves it 'offset' units
					// toward parallelPoint.
					if (!CalculateBufferPoint(newPoint, parallelPoint, (double)offset, 0d, newPoint))
						return false;
				}
			}
			newPoint.SetPntId(newId);
			ViewerCommands.AddPoint(projection.Input.BasePoint, ViewerCommands.LabelAlignment.Reference, ViewerCommands.LabelPlacement.Auto);
			ViewerCommands.AddPoint(projection.Input.TargetPoint, ViewerCommands.LabelAlignment.Reference, ViewerCommands.LabelPlacement.Auto);
			ViewerCommands.AddLine(projection.Input.BasePoint, projection.Input.TargetPoint, ViewerCommands.LabelAlignment.Reference, ViewerCommands.LabelPlacement.Auto);
			ViewerCommands.AddPoint(referencePoint, ViewerCommands.LabelAlignment.Reference, ViewerCommands.LabelPlacement.Auto);
			if (mode >= 4)
				ViewerCommands.AddPoint(secondPoint, ViewerCommands.LabelAlignment.Reference, ViewerCommands.LabelPlacement.Auto);
			ViewerCommands.AddPoint(newPoint, ViewerCommands.LabelAlignment.Result, ViewerCommands.LabelPlacement.Auto);
			// shift is how far the new point lies from the reference point; the saving rules below
			// use it.
			GDistance shift = GeometryOps.Distance(referencePoint, newPoint);
			GDistance baseLength = GeometryOps.Distance(projection.Input.BasePoint, projection.Input.TargetPoint);
			computedCount++;
			// Mode 1 is a check: the foot point is saved only if it lies within twice a tolerance
			// chosen by precision. Precision 2 gives 0.14 × 2 = 0.28, so a shift of 0.20 is saved
			// and 0.30 is not, without a message.
			if (mode == 1)
			{
				double tolerance;
				if (reductions == new GPntPrec(1))
					tolerance = 0.07;
				else if (reductions == new GPntPrec(2))
					tolerance = 0.14;
				else if (reductions == new GPntPrec(4))
					tolerance = 0.34;
				else if (reductions == new GPntPrec(5))
					tolerance = 0.85;
				else
					tolerance = 0.24;
				tolerance *= 2d;
				if ((double)shift <= tolerance && !SavePoint(newPoint))
					return false;
				continue;
			}
			if (mode == 2 || mode == 3)
			{
				// Modes 2 and 3 save only when the shift is no longer than the base line;
				// otherwise a message is written, and a failed store here does not abort.
				if ((double)shift <= (double)baseLength)
					SavePoint(newPoint);
				else
					GetReference().WriteRaw(Messages.Message125(), ActionMode.None);
			}
			else if (!SavePoint(newPoint))
				return false;
		}
		GetReference().WriteBlankLines(1);
		return true;
	}

	/// <summary>
	/// Maps the coincidence enum to the integers 0 to 3 used in input lines; an unexpected value is
	/// logged and treated as 0.
	/// </summary>
	private static int CoincidenceIndex(GeometryOps.PointCoincidence coincidence)
	{
		switch (coincidence)
		{
			case GeometryOps.PointCoincidence.None:
				return 0;
			case GeometryOps.PointCoincidence.First:
				return 1;
			case GeometryOps.PointCoincidence.Second:
				return 2;
			case GeometryOps.PointCoincidence.Both:
				return 3;
			default:
				Logger.Log(CacheDecoder.LookupString(1405701997));
				return 0;
		}
	}

	/// <summary>
	/// The first four lines give the points of the two lines, starting with the already parsed
	/// command line. Each later line up to the section marker names a new point; the same four
	/// points are intersected again and the result is saved under that id. An optional second field
	/// saves the point only if it matches the coincidence status.
	/// </summary>
	private bool MakeLineIntersection(TextParser parameters, KeyBinding2 selection)
	{
		DimensionTool tool = new DimensionTool();
		tool.SetParent(this);
		DisplayCurrentLine(tool);
		int pointCount = 0;
		while (true)
		{
			if (pointCount < 4)
			{
				if (!ConvDxfStringToGPntId(parameters.GetFields()[0], out GPntId lineId))
					return ReportWrongSubFieldFormat(parameters.GetFields()[0]);
				if (!TryFindPoint(lineId, out tool.Input.Points[pointCount], selection))
				{
					PrintWarningOfUsedPos(lineId);
					return false;
				}
				pointCount++;
				// If input ends or an empty line appears while points are being collected, the
				// section ends normally without any intersection.
				if (!GetNextRealInputLine(parameters) || parameters.FieldCount() < 1)
					break;
				continue;
			}
			// Separator lines skip straight to reading the next line.
			if (parameters.GetFields()[0] != CacheDecoder.LookupString(1405701925))
			{
				int param_count = parameters.FieldCount();
				if (parameters.GetFields()[0].StartsWith(CacheDecoder.LookupString(1405701933), StringComparison.Ordinal))
					break;
				if (param_count < 1)
					return ReportErrorInInputFormat();
				if (!ConvDxfStringToGPntId(parameters.GetFields()[0], out GPntId newId))
					return ReportWrongSubFieldFormat(parameters.GetFields()[0]);
				int coincidence = -1;
				// A coincidence of −1, the default when no second field is given, saves the
				// intersection regardless of status; a failed store here does not abort.
				if (param_count > 1 && !int.TryParse(parameters.GetFields()[1], out coincidence))
					return ReportWrongSubFieldFormat(parameters.GetFields()[1]);
				if (!tool.TryProcess(currMemberSelection))
					return false;
				GPoint intersection = tool.Output.Origin;
				intersection.SetPntId(newId);
				GetNextPos(intersection);
				if (coincidence < 0 || coincidence == CoincidenceIndex(tool.Output.Status))
					SavePoint(intersection);
				// Warns when the intersection angle is below 20 in the user's angle unit.
				if ((double)tool.Output.Angle < (double)GAngle.FromUnit(20d, AppHost.GetUserSettings().GetLineOptions().AngleUnit))
					GetReference().WriteRaw(Messages.Message124(), ActionMode.Warning);
			}
			// Running out of input before the section marker fails the section.
			if (!GetNextRealInputLine(parameters))
				return false;
		}
		GetReference().WriteBlankLines(1);
		return true;
	}

	/// <summary>
	/// Lists and saves points given directly. Lines with at least three fields are id, Y and X, in
	/// that order, optionally followed by a fourth field. Shorter lines are ignored. The table ends
	/// at the section marker; if input ends first, the section fails before the trailer is written.
	/// </summary>
	private bool MakeCoordinateList(TextParser parameters, KeyBinding2 selection)
	{
		GetReference().WritePointHeader();
		GetReference().WriteRecords(ActionMode.Table);
		do
		{
			if (parameters.FieldCount() >= 3)
			{
				if (!ConvDxfStringToGPntId(parameters.GetFields()[0], out GPntId pointId))
					return ReportWrongSubFieldFormat(parameters.GetFields()[0]);
				if (!inputFormatter.TryParseDouble(parameters.GetFields()[1], out double yValue, ValueFormatter.ParseOptions.AllowAll))
					return ReportWrongSubFieldFormat(parameters.GetFields()[1]);
				if (!inputFormatter.TryParseDouble(parameters.GetFields()[2], out double xValue, ValueFormatter.ParseOptions.AllowAll))
					return ReportWrongSubFieldFormat(parameters.GetFields()[2]);
				GPoint point = new GPoint(GDataObject.CreationOptions.None);
				point.SetPntId(pointId);
				point.SetXValue(xValue);
				point.SetYValue(yValue);
				GetNextPos(point);
				if (parameters.FieldCount() > 3)
				{
					// A fourth field with a decimal point is the height; otherwise its first
					// character sets the precision, replacing the value GetNextPos gave.
					if (parameters.GetFields()[3].Contains('.'))
					{
						if (!inputFormatter.TryParseDouble(parameters.GetFields()[3], out double zValue, ValueFormatter.ParseOptions.AllowAll))
							return ReportWrongSubFieldFormat(parameters.GetFields()[3]);
						point.SetZValue(zValue);
					}
					else
						point.SetPrecision((GPntPrec)parameters.GetFields()[3][0]);
				}
				GetReference().WritePointData(point);
				SavePoint(point);
			}
			if (!GetNextRealInputLine(parameters))
				return false;
		}
		while (!parameters.GetFields()[0].StartsWith(CacheDecoder.LookupString(1405701933), StringComparison.Ordinal));
		GetReference().WriteTrailer(ActionMode.Table);
		GetReference().WriteBlankLines(1);
		return true;
	}

	/// <summary>
	/// Distance-intersection section. Two lines give known points with their distances, and a
	/// separator may follow only after those two. A third line names the new point, and the sign of
	/// its optional second value chooses which known point is taken as A. The section marker must
	/// follow that third line.
	/// </summary>
	private bool MakeDistanceIntersection(TextParser parameters, KeyBinding2 selection)
	{
		PointDistanceStep step = new PointDistanceStep();
		step.SetParent(this);
		DisplayCurrentLine(step);
		int count = 0;
		GDistance[,] distances = new GDistance[3, 2];
		GPoint[] points = new GPoint[3];
		while (true)
		{
			if (parameters.GetFields()[0] == CacheDecoder.LookupString(1405701925))
			{
				if (count != 2)
					return false;
			}
			else
			{
				if (parameters.GetFields()[0].StartsWith(CacheDecoder.LookupString(1405701933), StringComparison.Ordinal))
				{
					if (count == 3)
						break;
					return false;
				}
				if (count >= 3)
					return false;
				if (!ConvDxfStringToGPntId(parameters.GetFields()[0], out GPntId pointId))
					return ReportWrongSubFieldFormat(parameters.GetFields()[0]);
				points[count] = new GPoint(GDataObject.CreationOptions.None);
				points[count].SetPntId(pointId);
				// Both components start at zero, so a missing second value counts as zero.
				distances[count, 1] = (GDistance)0d;
				distances[count, 0] = (GDistance)0d;
				if (!inputFormatter.TryParseDistance(parameters.GetFields()[1], out distances[count, 0], ValueFormatter.ParseOptions.AllowAll))
					return ReportWrongSubFieldFormat(parameters.GetFields()[1]);
				if (parameters.FieldCount() > 2 && !inputFormatter.TryParseDistance(parameters.GetFields()[2], out distances[count, 1], ValueFormatter.ParseOptions.AllowAll))
					return ReportWrongSubFieldFormat(parameters.GetFields()[2]);
				if (count < 2)
				{
					// For the known points the two values are combined as √(a² + b²); 3 and 4 give
					// 5.
					distances[count, 0] = (GDistance)Math.Sqrt(MathUtil.Square((double)distances[count, 0]) + MathUtil.Square((double)distances[count, 1]));
					if (!TryFindPoint(pointId, out points[count], selection))
					{
						PrintWarningOfUsedPos(pointId);
						return false;
					}
				}
				if (count < 3)
					count++;
			}
			if (!GetNextRealInputLine(parameters))
				break;
			if (parameters.FieldCount() < 1)
				return false;
		}
		// A negative second value on the third line keeps the input order; zero or positive swaps
		// the two known points and their distances.
		if ((double)distances[2, 1] < 0d)
		{
			step.input.pointA = points[0];
			step.input.pointB = points[1];
			step.input.distanceA = distances[0, 0];
			step.input.distanceB = distances[1, 0];
		}
		else
		{
			step.input.pointA = points[1];
			step.input.pointB = points[0];
			step.input.distanceA = distances[1, 0];
			step.input.distanceB = distances[0, 0];
		}
		if (!step.TryProcess(currMemberSelection))
			return false;
		GPoint newPoint = step.output.point;
		newPoint.SetPntId(points[2].PntId());
		GetNextPos(newPoint);
		// The store result is not checked; the section still reports success.
		SavePoint(newPoint);
		GetReference().WriteBlankLines(1);
		return true;
	}

	/// <summary>
	/// Backward-intersection section. Lines of id and direction to known points are collected up to
	/// a separator. The line after it gives the station id, and AdjustmentTool computes the
	/// station, which is then saved. Reaching the section marker before the separator fails the
	/// section.
	/// </summary>
	private bool MakeBackIntersection(TextParser parameters, KeyBinding2 selection)
	{
		AdjustmentTool tool = new AdjustmentTool();
		tool.SetParent(this);
		while (true)
		{
			if (parameters.FieldCount() >= 1)
			{
				if (parameters.GetFields()[0] == CacheDecoder.LookupString(1405701925))
					break;
				if (parameters.GetFields()[0].StartsWith(CacheDecoder.LookupString(1405701933), StringComparison.Ordinal))
					return false;
				if (!ConvDxfStringToGPntId(parameters.GetFields()[0], out GPntId pointId))
					return ReportWrongSubFieldFormat(parameters.GetFields()[0]);
				if (!inputFormatter.TryParseAngle(parameters.GetFields()[1], out GAngle direction, ValueFormatter.ParseOptions.AllowAll))
					return ReportWrongSubFieldFormat(parameters.GetFields()[1]);
				MeasureErrorState observation = new MeasureErrorState();
				observation.GetMeasData().SetPntId(pointId);
				observation.GetMeasData().SetHzAngle(direction);
				if (!TryFindPoint(pointId, out GPoint knownPoint, selection))
				{
					PrintWarningOfUsedPos(pointId);
					return false;
				}
				observation.SetPoint(knownPoint);
				tool.GetContext2().GetAdjustment().AddObservation(observation);
			}
			if (!GetNextRealInputLine(parameters))
				break;
		}
		if (!GetNextRealInputLine(parameters))
			return false;
		if (!ConvDxfStringToGPntId(parameters.GetFields()[0], out GPntId stationId))
			return ReportWrongSubFieldFormat(parameters.GetFields()[0]);
		tool.GetContext2().GetAdjustment().GetStation().SetPntId(stationId);
		if (!tool.TryProcess(currMemberSelection))
			return false;
		GPoint result = tool.GetResult().GetPoint();
		GetNextPos(result);
		SavePoint(result);
		// Its result is ignored; the section still returns true, and ProcessCommandLine reads the
		// line after the marker as the next command.
		MoveThroughToNumberLine();
		return true;
	}

	/// <summary>
	/// Builds a chain of distance checks. A single-field line sets the start point, and a two-field
	/// line adds a row from the current start to that end point with the measured distance. The end
	/// point then becomes the new start. Points that are not stored are warned about; an unknown
	/// end point adds no row and leaves the start unchanged.
	/// </summary>
	private bool MakeCheckDists(TextParser parameters, KeyBinding2 selection)
	{
		DistanceCheck check = new DistanceCheck();
		check.SetParent(this);
		DisplayCurrentLine(check);
		GPoint startPoint = null;
		while (true)
		{
			if (parameters.FieldCount() >= 1)
			{
				// A separator or section-marker line ends the chain; end of input also ends it
				// normally.
				if (parameters.GetFields()[0] == CacheDecoder.LookupString(1405701925) || parameters.GetFields()[0].StartsWith(CacheDecoder.LookupString(1405701933), StringComparison.Ordinal))
					break;
				bool onlyPoint = parameters.FieldCount() < 2;
				GPoint endPoint = null;
				if (onlyPoint)
				{
					if (!ConvDxfStringToGPntId(parameters.GetFields()[0], out GPntId startId))
						return ReportWrongSubFieldFormat(parameters.GetFields()[0]);
					if (!TryFindPoint(startId, out startPoint, selection))
						PrintWarningOfUsedPos(startId);
				}
				else
				{
					if (!ConvDxfStringToGPntId(parameters.GetFields()[0], out GPntId endId))
						return ReportWrongSubFieldFormat(parameters.GetFields()[0]);
					if (!inputFormatter.TryParseDistance(parameters.GetFields()[1], out GDistance measured, ValueFormatter.ParseOptions.AllowAll))
						return ReportWrongSubFieldFormat(parameters.GetFields()[1]);
					if (!TryFindPoint(endId, out endPoint, selection))
						PrintWarningOfUsedPos(endId);
					else
					{
						DistanceCheck.DistanceRow row = new DistanceCheck.DistanceRow();
						row.SetPoint(startPoint);
						row.EndPoint = endPoint;
						row.MeasuredDistance = measured;
						check.Rows.InsertEntry(row, -1);
						startPoint = endPoint;
					}
				}
			}
			if (!GetNextRealInputLine(parameters))
				break;
		}
		// The mode is set only after all rows are added; the method returns true unless a field
		// failed to parse.
		check.Mode = DistanceCheck.CheckMode.Distances;
		return true;
	}

	/// <summary>
	/// Walks forward from from+1 toward 'to', wrapping past the end to index 0, and adds the
	/// Distance of every second vertex visited. With from 0 and to 5, it visits 1 to 4 and adds
	/// vertices 2 and 4. When from+1 equals to, it returns 0.
	/// </summary>
	private static double SumAlternateDistances(List<RoofVertex> vertices, int from, int to)
	{
		double sum = 0d;
		int step = 0;
		for (int i = from + 1; i != to; i++)
		{
			if (i > vertices.Count - 1)
				i = 0;
			if (i == to)
				break;
			step++;
			if (step == 2)
			{
				sum = (double)((GDistance)sum + vertices[i].Distance);
				step = 0;
			}
		}
		return sum;
	}

	/// <summary>
	/// Returns copies of start and end shifted perpendicular by startOffset. When the end offset
	/// differs from the start offset by more than skippedLength, the end is first rotated about the
	/// start by atan2(difference, length), which keeps the length. For length 10 and difference 1,
	/// the rotation is about 0.0997 rad, and the end moves about 0.995 sideways.
	/// </summary>
	private bool OffsetLine(GPoint start, GPoint end, GDistance startOffset, GDistance endOffset, double skippedLength, out GPoint offsetStart, out GPoint offsetEnd)
	{
		offsetStart = start.GetTypedItem();
		offsetEnd = end.GetTypedItem();
		// No offset at either end, or a point without an A coordinate, returns the unshifted
		// copies as success.
		if (MathUtil.IsNearZero((double)startOffset, MetricTolerance) && MathUtil.IsNearZero((double)endOffset, MetricTolerance))
			return true;
		if (!start.HasCoordinateA())
			return true;
		if (!end.HasCoordinateA())
			return true;
		double offsetDifference = (double)(endOffset - startOffset - (GDistance)skippedLength);
		if (!MathUtil.IsNearZero(offsetDifference, MetricTolerance))
		{
			if (!GeometryOps.TryBearingAndDistance(start, end, out GAngle bearing, out GDistance length, CalcOptions.None))
				return false;
			double rotation = Math.Atan2(offsetDifference, (double)length);
			bearing += (GAngle)rotation;
			bearing = bearing.Normalize();
			GMeasData measData = new GMeasData();
			measData.SetDistance(length);
			measData.SetHzAngle((GAngle)0d);
			offsetEnd = PointCalculationCommand.ComputePoint(this, offsetStart, (GHeight)0d, bearing, measData, CalcOptions.Silent);
			if (offsetEnd == null)
				return false;
		}
		if (!GeometryOps.OffsetPerpendicular(offsetStart, offsetEnd, startOffset, CalcOptions.None))
			return false;
		return true;
	}

	/// <summary>
	/// Computes where a corner vertex moves when the adjacent segments are offset. result starts as
	/// a copy of current. If current is not fixed, it is placed by intersecting circles around
	/// previous and next with the adjacent segment lengths. One-sided offsets move it with
	/// CalculateBufferPoint. Otherwise both adjacent lines are offset and intersected, with
	/// extension allowed.
	/// </summary>
	private bool ComputeAdjustedCorner(KeyBinding2 selection, GPoint previous, GPoint current, GPoint next, out GPoint result, double previousStart, double previousEnd, double nextStart, double nextEnd, int previousIndex, int currentIndex, int nextIndex, List<RoofVertex> vertices)
	{
		result = current.GetTypedItem();
		// All four offsets zero leaves the corner where it is.
		if (MathUtil.IsNearZero(previousStart, MetricTolerance) && MathUtil.IsNearZero(previousEnd, MetricTolerance) && MathUtil.IsNearZero(nextStart, MetricTolerance) && MathUtil.IsNearZero(nextEnd, MetricTolerance))
			return true;
		if (!current.IsFixed())
		{
			double previousDistance;
			// Circle radii come from the incoming distance of previousIndex and of currentIndex;
			// either missing fails.
			if (vertices[previousIndex].Distance.IsReady())
				previousDistance = (double)vertices[previousIndex].Distance;
			else
				return false;
			double nextDistance;
			if (vertices[currentIndex].Distance.IsReady())
				nextDistance = (double)vertices[currentIndex].Distance;
			else
				return false;
			return GeometryOps.TryCircleCircleIntersection(this, currMemberSelection, previous, next, (GDistance)previousDistance, (GDistance)nextDistance, result, CalcOptions.None);
		}
		// Only the next side is offset: the corner moves perpendicular to current→next, or along
		// current→previous when next has no coordinates. CalculateBufferPoint's result is not
		// checked.
		if (MathUtil.IsNearZero(previousStart, MetricTolerance) && MathUtil.IsNearZero(previousEnd, MetricTolerance))
		{
			if (!previous.IsFixed())
			{
				CalculateBufferPoint(current, next, 0d, nextStart, result);
				return true;
			}
			if (!next.HasCoordinateA())
			{
				CalculateBufferPoint(current, previous, nextStart, 0d, result);
				return true;
			}
		}
		// Only the previous side is offset: the corner moves perpendicular to current→previous
		// (sign reversed) or along current→next.
		if (MathUtil.IsNearZero(nextStart, MetricTolerance) && MathUtil.IsNearZero(nextEnd, MetricTolerance))
		{
			if (!previous.IsFixed())
			{
				CalculateBufferPoint(current, previous, 0d, -previousEnd, result);
				return true;
			}
			if (!next.IsFixed())
			{
				CalculateBufferPoint(current, next, previousEnd, 0d, result);
				return true;
			}
		}
		if (!previous.HasCoordinateA())
			return true;
		if (!next.HasCoordinateA())
			return true;
		// Vertices between the corner and each neighbour add their alternate lengths to the offset
		// difference used by OffsetLine.
		double skippedLength = SumAlternateDistances(vertices, previousIndex, currentIndex);
		GPoint[] previousLine = new GPoint[2];
		GPoint[] nextLine = new GPoint[2];
		// The previous line is built from current toward previous, so its offsets are negated to
		// stay on the same side as the next line.
		if (!OffsetLine(current, previous, (GDistance)(-previousStart), (GDistance)(-previousEnd), skippedLength, out previousLine[0], out previousLine[1]))
			return false;
		skippedLength = SumAlternateDistances(vertices, currentIndex, nextIndex);
		if (!OffsetLine(current, next, (GDistance)nextStart, (GDistance)nextEnd, skippedLength, out nextLine[0], out nextLine[1]))
			return false;
		if (!GeometryOps.TryIntersectLines(this, currMemberSelection, previousLine[0], previousLine[1], nextLine[0], nextLine[1], ref result, CalcOptions.AllowExtension))
			return false;
		return true;
	}

	/// <summary>
	/// Wraps as in a closed ring whose last vertex repeats the first: with 5 vertices, 0 and −1 map
	/// to 4 and 5 maps to 1, so index 0 is never returned.
	/// </summary>
	private static int WrapIndex(List<RoofVertex> vertices, int index)
	{
		if (index <= 0)
			index = vertices.Count - 1;
		if (index >= vertices.Count)
			index = 1;
		return index;
	}

	/// <summary>
	/// A vertex has an offset if its own geometry is fixed with a non-zero B, or if the next vertex
	/// (wrapped) has a non-zero B.
	/// </summary>
	private static bool HasOffset(List<RoofVertex> vertices, int index)
	{
		if (vertices[index].Geometry.IsFixed() && !MathUtil.IsNearZero((double)vertices[index].Geometry.GetCoordinateB(), MetricTolerance))
			return true;
		index = WrapIndex(vertices, index + 1);
		if (!MathUtil.IsNearZero((double)vertices[index].Geometry.GetCoordinateB(), MetricTolerance))
			return true;
		return false;
	}

	/// <summary>
	/// Steps from start in the given direction, with wrap-around, until a vertex that has an offset
	/// or a fixed point, or until it returns to start. Returning to start gives −1. Stepping below
	/// 0 wraps to Count−2 in a closed ring, skipping the repeated last vertex, and to Count−1
	/// otherwise.
	/// </summary>
	private int FindNeighbour(List<RoofVertex> vertices, int start, int direction)
	{
		int index = start;
		do
		{
			index += direction;
			if (index < 0)
				index = IsClosed(vertices) ? vertices.Count - 2 : vertices.Count - 1;
			else if (index >= vertices.Count)
				index = 0;
		}
		while (!HasOffset(vertices, index) && (index != start && (vertices[index].Point == null || !vertices[index].Point.IsFixed())));
		if (index == start)
			return -1;
		return index;
	}

	/// <summary>
	/// A ring is closed when its first and last vertices carry equal point ids; fewer than two
	/// vertices is never closed.
	/// </summary>
	private bool IsClosed(List<RoofVertex> vertices)
	{
		if (vertices.Count < 2)
			return false;
		return object.Equals(vertices[0].Point.PntId(), vertices[vertices.Count - 1].Point.PntId());
	}

	/// <summary>
	/// Fills AdjustedPoint for every vertex, first with a copy of its stored point or of its
	/// original point. For the roof kinds, missing segment lengths are measured from the points. If
	/// any vertex geometry is fixed, each corner in range is recomputed with ComputeAdjustedCorner.
	/// Fewer than two vertices, an unmeasurable length or a corner failure returns false.
	/// </summary>
	private bool AdjustRoofVertices(List<RoofVertex> vertices, MeasureModes.GeometryCommandKind kind)
	{
		for (int i = 0; i < vertices.Count; i++)
		{
			if (vertices[i].Point != null)
				vertices[i].AdjustedPoint = vertices[i].Point.GetTypedItem();
			else
				vertices[i].AdjustedPoint = vertices[i].OriginalPoint.GetTypedItem();
		}
		if (vertices.Count < 2)
			return false;
		if (kind == MeasureModes.GeometryCommandKind.RoofOverlaps || kind == MeasureModes.GeometryCommandKind.RoofOverlapsWithAdjustment)
		{
			for (int i = 1; i < vertices.Count; i++)
			{
				if (!vertices[i].Distance.IsSignificant())
				{
					// A length still insignificant after measuring fails the whole adjustment.
					vertices[i].Distance = GeometryOps.Distance(vertices[i - 1].Point, vertices[i].Point);
					if (!vertices[i].Distance.IsSignificant())
						return false;
				}
			}
		}
		bool closed = IsClosed(vertices);
		bool hasOffsets = false;
		for (int i = 0; i < vertices.Count; i++)
		{
			if (vertices[i].Geometry.IsFixed())
			{
				hasOffsets = true;
				break;
			}
		}
		// Without any fixed vertex geometry, the copies stand as the adjusted points.
		if (!hasOffsets)
			return true;
		// A closed ring adjusts every corner from 0 to Count−2, since the last repeats the first;
		// an open chain leaves its first and last vertices unchanged.
		int first = closed ? 0 : 1;
		int last = vertices.Count - 2;
		for (int current = first; current <= last; current++)
		{
			// A vertex without a fixed point and without an offset is only marked Modified and
			// keeps its copy.
			if (vertices[current].Point == null || !vertices[current].Point.IsFixed())
			{
				if (!HasOffset(vertices, current))
				{
					vertices[current].AdjustedPoint.AddTemporaryAttribute(DataObjectTemporaryAttributes.Modified);
					continue;
				}
			}
			int previous = FindNeighbour(vertices, current, -1);
			int next = FindNeighbour(vertices, current, 1);
			if (previous < 0 || next < 0)
				return false;
			// For current 0 in a closed ring, WrapIndex gives Count−1, the repeated closing
			// vertex.
			int previousStartIndex = WrapIndex(vertices, current);
			int previousEndIndex;
			if (HasOffset(vertices, previousStartIndex))
				previousEndIndex = previousStartIndex;
			else
				previousEndIndex = WrapIndex(vertices, previous + 1);
			int nextStartIndex = WrapIndex(vertices, current + 1);
			int nextEndIndex = WrapIndex(vertices, next);
			double previousStart = (double)vertices[previousStartIndex].Geometry.GetCoordinateB();
			double previousEnd = (double)vertices[previousEndIndex].Geometry.GetCoordinateA();
			double nextStart = (double)vertices[nextStartIndex].Geometry.GetCoordinateA();
			double nextEnd = (double)vertices[nextEndIndex].Geometry.GetCoordinateB();
			if (!ComputeAdjustedCorner(currMemberSelection, vertices[previous].Point, vertices[current].Point, vertices[next].Point, out vertices[current].AdjustedPoint, previousStart, previousEnd, nextStart, nextEnd, previous, current, next, vertices))
				return false;
		}
		// The closing vertex copies the first adjusted point so the ring stays closed.
		if (closed)
			vertices[vertices.Count - 1].AdjustedPoint = vertices[0].AdjustedPoint.GetTypedItem();
		return true;
	}

	/// <summary>
	/// Reads vertex lines up to a separator, the section marker or end of input. The first line is
	/// only an id. Each later line is id plus length, or id, offset, length and an optional end
	/// offset. With more than two vertices, the roof kinds adjust and list the corners. The
	/// traverse part runs when points are missing, and always for the other kind.
	/// </summary>
	private bool MakeRoofOverlaps(TextParser parameters, KeyBinding2 selection, MeasureModes.GeometryCommandKind kind)
	{
		List<RoofVertex> vertices;
		bool missingPoints = false;
		bool firstLine = true;
		GPntPrec precision = default(GPntPrec);
		if (kind == MeasureModes.GeometryCommandKind.RoofOverlaps)
			DisplayCurrentLine(Messages.Message190());
		else
			DisplayCurrentLine(Messages.Message069());
		vertices = new List<RoofVertex>();
		while (true)
		{
			if (parameters.FieldCount() >= 1)
			{
				if (parameters.GetFields()[0] == CacheDecoder.LookupString(1405701925) || parameters.GetFields()[0].StartsWith(CacheDecoder.LookupString(1405701933), StringComparison.Ordinal))
					break;
				if (!ConvDxfStringToGPntId(parameters.GetFields()[0], out GPntId pointId))
					return ReportWrongSubFieldFormat(parameters.GetFields()[0]);
				bool missing = false;
				RoofVertex vertex = new RoofVertex();
				vertex.OriginalPoint.SetPntId(pointId);
				// Found points lower the section precision; unfound ones are flagged but kept,
				// with only their id.
				if (TryFindPoint(pointId, out vertex.Point, selection))
					GetNextPos(ref precision, vertex.Point);
				else
					missing = missingPoints = true;
				if (!firstLine)
				{
					// After the first line, an id alone fails the section.
					if (parameters.FieldCount() < 2)
						return false;
					if (parameters.FieldCount() > 2)
					{
						if (!inputFormatter.TryParseDistance(parameters.GetFields()[1], out GDistance offset, ValueFormatter.ParseOptions.AllowAll))
							return ReportWrongSubFieldFormat(parameters.GetFields()[1]);
						// A single offset applies to both ends of the segment unless a fourth
						// field gives a separate end offset.
						vertex.Geometry.SetXValue((double)offset);
						vertex.Geometry.SetYValue((double)offset);
						if (!inputFormatter.TryParseDistance(parameters.GetFields()[2], out GDistance length, ValueFormatter.ParseOptions.AllowAll))
							return ReportWrongSubFieldFormat(parameters.GetFields()[2]);
						vertex.Distance = length;
						// A point that is not stored must come with a significant length.
						if (missing && !vertex.Distance.IsSignificant())
						{
							PrintWarningOfUsedPos(pointId);
							return false;
						}
						if (parameters.FieldCount() > 3)
						{
							if (!inputFormatter.TryParseDistance(parameters.GetFields()[3], out GDistance endOffset, ValueFormatter.ParseOptions.AllowAll))
								return ReportWrongSubFieldFormat(parameters.GetFields()[3]);
							vertex.Geometry.SetYValue((double)endOffset);
						}
					}
					else
					{
						if (!inputFormatter.TryParseDistance(parameters.GetFields()[1], out GDistance length, ValueFormatter.ParseOptions.AllowAll))
							return ReportWrongSubFieldFormat(parameters.GetFields()[1]);
						vertex.Distance = length;
					}
				}
				vertices.Add(vertex);
				firstLine = false;
			}
			if (!GetNextRealInputLine(parameters))
				break;
		}
		// With two or fewer vertices nothing is computed and the section still succeeds.
		if (vertices.Count > 2)
		{
			// The first vertex's original point becomes a copy of its stored point moved to (0,0);
			// the traverse below uses it as a reference.
			vertices[0].OriginalPoint = vertices[0].Point.GetTypedItem();
			vertices[0].OriginalPoint.SetXValue(0d);
			vertices[0].OriginalPoint.SetYValue(0d);
			bool adjusted = AdjustRoofVertices(vertices, kind);
			if (kind == MeasureModes.GeometryCommandKind.RoofOverlaps || kind == MeasureModes.GeometryCommandKind.RoofOverlapsWithAdjustment)
			{
				// An adjustment failure aborts only when every point was found; with missing
				// points the traverse still runs.
				if (!adjusted && !missingPoints)
					return false;
				int firstInput, firstAdjusted, lastAdjusted, lastInput;
				// Closed: both tables list rows 0 to Count−2. Open: input rows 1 to Count−1 and
				// adjusted rows 1 to Count−2; with 5 vertices that is rows 1–4 and 1–3.
				if (IsClosed(vertices))
				{
					firstInput = 0;
					firstAdjusted = 0;
					lastInput = lastAdjusted = vertices.Count - 2;
				}
				else
				{
					lastInput = vertices.Count - 1;
					lastAdjusted = vertices.Count - 2;
					firstInput = 1;
					firstAdjusted = 1;
				}
				GetReference().WriteWithFlags(Messages.Message191(), ActionMode.Caption);
				GetReference().WritePointHeader();
				GetReference().WriteRecords(ActionMode.Table);
				for (int i = firstInput; i <= lastInput; i++)
				{
					if (vertices[i].Point != null)
						GetReference().WritePointData(vertices[i].Point);
				}
				GetReference().WriteTrailer(ActionMode.Table);
				GetReference().WriteWithFlags(Messages.Message192(), ActionMode.Caption);
				GetReference().WritePointHeader();
				GetReference().WriteRecords(ActionMode.Table);
				for (int i = firstAdjusted; i <= lastAdjusted; i++)
				{
					if (vertices[i].AdjustedPoint != null)
						GetReference().WritePointData(vertices[i].AdjustedPoint);
					// Adjusted points are saved only when no point was missing.
					if (!missingPoints && !SavePoint(vertices[i].AdjustedPoint))
						return false;
				}
				GetReference().WriteTrailer(ActionMode.Table);
				if (!missingPoints)
					return true;
			}
			// Each vertex becomes a traverse point with its stored point, or a copy of its
			// original point with the position cleared. The original point is its reference and
			// the vertex length its distance.
			TraverseAdjustment traverse = new TraverseAdjustment();
			traverse.SetParent(this);
			for (int i = 0; i < vertices.Count; i++)
			{
				TraverseAdjustment.TraversePoint traversePoint = new TraverseAdjustment.TraversePoint();
				traversePoint.SetPoint(vertices[i].Point);
				traversePoint.ReferencePoint = vertices[i].OriginalPoint;
				if (traversePoint.Point() == null)
				{
					traversePoint.SetPoint(vertices[i].OriginalPoint.GetTypedItem());
					traversePoint.Point().GetPrimaryGeometry().ClearPosition();
				}
				traversePoint.SetDistance(vertices[i].Distance);
				traverse.Points.InsertEntry(traversePoint, -1);
			}
			if (!traverse.TryProcess(currMemberSelection))
				return false;
			for (int i = 0; i < traverse.Points.GetCount(); i++)
			{
				// In a closed ring the last traverse point repeats the first and is not saved
				// again.
				if (IsClosed(vertices) && i == traverse.Points.GetCount() - 1)
					break;
				traverse.Points.GetPoint(i).GetPoint().SetPrecision(precision);
				if (!SavePoint(traverse.Points.GetPoint(i).GetPoint()))
					return false;
			}
		}
		return true;
	}

	/// <summary>
	/// Takes a parsed line whose first field is an integer command number. A non-integer first
	/// field skips to the next section marker. Any section that fails, and EndOfFile or an unknown
	/// command, also skips to the next marker. The return value says whether another line was read,
	/// and that line is the next command line.
	/// </summary>
	private bool ProcessCommandLine(TextParser parameters, KeyBinding2 selection)
	{
		if (parameters.FieldCount() < 1)
			return false;
		if (!int.TryParse(parameters.GetFields()[0], out int commandNumber))
			return MoveThroughToNumberLine();
		SelectCurrentLine();
		AppState.Reset();
		parameters.RemoveFirstEntry();
		bool done = false;
		MeasureModes.GeometryCommandKind kind = (MeasureModes.GeometryCommandKind)commandNumber;
		switch (kind)
		{
			case MeasureModes.GeometryCommandKind.Orthogonal:
				done = MakeOrthogonalPoint(parameters, selection);
				break;
			case MeasureModes.GeometryCommandKind.Polar:
				done = MakePolarPoint(parameters, selection);
				break;
			case MeasureModes.GeometryCommandKind.ProjectToLine:
				done = MakeProjectedPoint(parameters, selection);
				break;
			case MeasureModes.GeometryCommandKind.LineIntersection:
				done = MakeLineIntersection(parameters, selection);
				break;
			case MeasureModes.GeometryCommandKind.ConstrDist:
			// Both kinds are handled by MakeRoofOverlaps, which tells them apart by kind.
			case MeasureModes.GeometryCommandKind.RoofOverlaps:
				done = MakeRoofOverlaps(parameters, selection, kind);
				break;
			case MeasureModes.GeometryCommandKind.DistIntersection:
				done = MakeDistanceIntersection(parameters, selection);
				break;
			case MeasureModes.GeometryCommandKind.BackIntersection:
				done = MakeBackIntersection(parameters, selection);
				break;
			case MeasureModes.GeometryCommandKind.CheckDists:
				done = MakeCheckDists(parameters, selection);
				break;
			case MeasureModes.GeometryCommandKind.SupplementalCoordinateList:
				done = MakeCoordinateList(parameters, selection);
				break;
			case MeasureModes.GeometryCommandKind.EndOfFile:
				break;
			default:
				SelectCurrentLine();
				// Unknown commands are reported with the cursor position and the numeric kind,
				// then skipped.
				string message = String.Format(Messages.Message128(), currentInputLinesLine, kind);
				ReportMeasDataHSConditionError(message, String.Empty);
				break;
		}
		if (!done)
			MoveThroughToNumberLine();
		return GetNextRealInputLine(parameters);
	}

	protected override bool ProcessCore(KeyBinding2 selectedMembers)
	{
		SetReference(new PointRecorder(this));
		maslopeType = MeasureModes.MeasureMode.Unknown;
		totalLineNumber = 1;
		defaultHeight = new GPntId();
		currentInputLinesLine = 0;
		TextParser parameters = new TextParser();
		parameters.SetWhitespace(CacheDecoder.LookupString(1405701908));
		AppState.Reset();
		bool headerRead = DisplayHeader(parameters);
		while (headerRead && ProcessCommandLine(parameters, selectedMembers))
		{
			if (selectedMembers.IsEnabled())
				break;
		}
		AppState.Reset();
		SetPhase(CalcResult.Done);
		ReportManager.ShowReportManagerForSource(GetReference());
		return true;
	}

	/// <summary>
	/// Per-vertex state for roof and construction sections: the stored point (null when not found),
	/// a carrier of its id, the length from the previous vertex, and start and end offsets in
	/// Geometry's A and B. AdjustedPoint holds the computed position.
	/// </summary>
	private sealed class RoofVertex
	{
		public GPoint Point;
		public GPoint AdjustedPoint;
		public GDistance Distance;
		public GPoint OriginalPoint = new GPoint(GDataObject.CreationOptions.None);
		public GPntGeometry Geometry = new GPntGeometry(GPntGeometry.CreationFlags.Empty);

		public RoofVertex()
		{
		}
	}
}
