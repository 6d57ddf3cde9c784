/*
 * Imports points from text lines. ParseLine gets each line and treats the first one as a header
 * that can swap the X and Y columns. It skips one marker line and passes the rest to ParsePnt.
 * ParsePnt splits the line with the shared TextParser, checks the id and both coordinates, and
 * reads an optional height, precision and code. Lines that fail are reported and counted but do
 * not stop the import; only a rejected AddDataObject returns Failed.
 */
using System.Collections.Generic;
using Zalsatra.Core.Data.DataSource;
using Zalsatra.Core.BaseTypes;

public sealed class LiveDataProvider : FieldParserBase, IRepository
{
	#region Definitions

	/// <summary>
	/// Static, so every instance shares the one list that the first GetItems call builds.
	/// </summary>
	private static List<ArchiveEntry> sm_VlcDefs;
	/// <summary>
	/// Set from the header line; when true, X is read from field 1 and Y from field 2.
	/// </summary>
	private bool m_blnUseSave;
	/// <summary>
	/// Reused for every line: each SplitFields call replaces the fields of the line before, so
	/// fields must be read right after splitting.
	/// </summary>
	private readonly TextParser m_font = new TextParser();

	public static readonly UniqueId defaultOptions = new UniqueId();

	public List<ArchiveEntry> GetItems()
	{
		if (sm_VlcDefs == null)
		{
			List<ArchiveEntry> defs = new List<ArchiveEntry>();
			ArchiveEntry def = new ArchiveEntry();
			def.SetContentsType(GDataSource.DataContentsTypes.Coords);
			def.SetFlags(FieldDescriptor.ColumnFlags.Required);
			def.SetDataKind(MeasurementImporter2.ImportMode.Points);
			def.SetSegments(new FileExtension[] { (FileExtension)CacheDecoder.Lookup(1405720304) });
			def.SetPrefix(ResourceStrings.ResourceText031());
			def.SetBinding(defaultOptions);
			def.SetContent(CacheDecoder.Lookup(1405720267));
			def.SetIndex(42010);
			def.SetAsterisk(true);
			defs.Add(def);
			sm_VlcDefs = defs;
		}
		return sm_VlcDefs;
	}
	#endregion


	/// <returns>null when the line holds no valid point</returns>
	private GPoint ParsePnt(DocumentState pArg,
							ColumnDescriptor pLine,
							ArchiveEntry pEntry,
							MeasurementAccumulator pAcc)
	{
		GPntId pntId;
		GCoordinate coordX, coordY, coordZ;
		int pnti, count;
		string pntIdStr, coordXStr, coordYStr, haStr;

		ValueFormatter cd = GeometryFactory.GetInputFormatter();
		GPoint retPnt = new GPoint(GDataObject.CreationOptions.None);

		m_font.SplitFields((string)pLine);

		int xIndex = 2;
		int yIndex = 1;
		if (m_blnUseSave)
		{
			xIndex = 1;
			yIndex = 2;
		}

		int argc = m_font.FieldCount();

		// An empty line is counted as an empty row and not reported as an error.
		if (argc == 0)
		{
			if (pAcc != null)
			{
				CoordinateCounters counters = pAcc.GetCoordinateStats();
				count = counters.GetEmptyRowCount();
				counters.SetEmptyRowCount(count + 1);
			}
			return null;
		}
		// Fewer than three fields cannot hold an id, an X and a Y, so the line is reported and
		// counted as a failed pass.
		if (argc < 3)
		{
			ReportFormatError(pArg, ResourceStrings8.InputFormatError());
			if (pAcc != null)
			{
				count = pAcc.GetPassIndex();
				pAcc.SetPassIndex(count + 1);
			}
			return null;
		}

		pntIdStr = m_font.GetField(0);
		if (!cd.TryParsePointId(pntIdStr, out pntId, ValueFormatter.ParseOptions.Lenient))
		{
			ReportDataTypeError(pArg, DataType.CompleteNum, pntIdStr);
			if (pAcc != null)
			{
				count = pAcc.GetPassIndex();
				pAcc.SetPassIndex(count + 1);
			}
			return null;
		}

		retPnt.SetPntId(pntId);

		coordXStr = m_font.GetField(xIndex);
		coordX = cd.ParseCoordinate(GCoordinate.CoordinateType.TypeX, coordXStr, ValueFormatter.ParseOptions.Strict);
		if (!coordX.HasValue())
		{
			ReportDataTypeError(pArg, DataType.X, coordXStr);
			if (pAcc != null)
			{
				count = pAcc.GetPassIndex();
				pAcc.SetPassIndex(count + 1);
			}
			return null;
		}
		retPnt.SetXValue((double)coordX);

		coordYStr = m_font.GetField(yIndex);
		coordY = cd.ParseCoordinate(GCoordinate.CoordinateType.TypeY, coordYStr, ValueFormatter.ParseOptions.Strict);
		if (!coordY.HasValue())
		{
			ReportDataTypeError(pArg, DataType.Y, coordYStr);
			if (pAcc != null)
			{
				count = pAcc.GetPassIndex();
				pAcc.SetPassIndex(count + 1);
			}
			return null;
		}
		retPnt.SetYValue((double)coordY);

		// Field 3 is taken as height only if it holds a '.' or ',' and parses. A plain "12" stays
		// for the loop below, where its length of 2 makes it the code.
		pnti = 3;
		if (pnti < argc)
		{
			haStr = m_font.GetField(pnti);
			if (haStr.Contains('.') || haStr.Contains(','))
			{
				coordZ = cd.ParseCoordinate(GCoordinate.CoordinateType.TypeZ, haStr, ValueFormatter.ParseOptions.Lenient);
				if (coordZ.HasValue())
				{
					retPnt.SetZValue((double)coordZ);
					pnti++;
				}
			}
		}
		// For fields "P1 100.0 200.0 12.5 4 7 TREE", Y is 100.0, X is 200.0 and Z is 12.5.
		// Precision comes from '4', and '7' becomes the code because precision is already set.
		// TREE is never read.
		while (pnti < argc)
		{
			haStr = m_font.GetField(pnti);
			if ((haStr.Length == 1) &&
				(haStr[0] >= '0' && haStr[0] <= '9') &&
				!retPnt.GetPrecision().HasValue())
			{
				retPnt.SetPrecision((GPntPrec)haStr[0]);
				pnti++;
				continue;
			}

			retPnt.SetPntCode((GPntCode)m_font.GetField(pnti));
			break;
		}
		return retPnt;
	}//end ParsePnt()


	public override MeasurementImporter2.ImportStatus ParseLine(string pLine, DocumentState pArg)
	{
		// The whitespace set is applied on every call, before any line is split.
		m_font.SetWhitespace(CacheDecoder.Lookup(1405707080));
		if (pLine == null)
		{
			return MeasurementImporter2.ImportStatus.Ok;
		}
		// The first line is only a header: it decides the column order and yields no point.
		if (pArg.GetSettings().GetLineCount() == 1)
		{
			// Each file's header sets the flag anew, so it does not carry over from an earlier
			// file this instance parsed.
			m_blnUseSave = false;
			m_font.SplitFields(pLine);
			if (m_font.FieldCount() >= 2 &&
				m_font.GetField(1).ToUpper() == CacheDecoder.Lookup(1405709862))
			{
				m_blnUseSave = true;
			}
			return MeasurementImporter2.ImportStatus.Ok;
		}

		if (pLine == CacheDecoder.Lookup(1405701925))
		{
			return MeasurementImporter2.ImportStatus.Ok;
		}
		// A null point means the line was empty or invalid and was already counted, so Ok lets the
		// import go on.
		GPoint tmpPnt = ParsePnt(pArg, (ColumnDescriptor)pLine, pArg.GetSelection(), pArg.GetCache());
		if (tmpPnt == null)
		{
			return MeasurementImporter2.ImportStatus.Ok;
		}

		// The point is recorded in the cache before AddDataObject runs, so it stays recorded even
		// when adding fails.
		pArg.GetCache().RecordPoint(tmpPnt);

		if (!MeasurementImporter2.AddDataObject(pArg, tmpPnt, null))
		{
			return MeasurementImporter2.ImportStatus.Failed;
		}
		return MeasurementImporter2.ImportStatus.Ok;
	}
}
