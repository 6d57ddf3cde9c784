/*
 * Reads and writes a sectioned project text file for an adjustment runner, with one parser per
 * record type: points, directions, distances and height differences. Each input line is split into
 * key and value pairs by a shared TextParser, then the pairs are matched against keys from
 * CacheDecoder.LookupString and turned into record objects through one lazily built
 * ValueFormatter. SaveProject asks for a path if needed, loads the file into the runner and feeds
 * each parsed record into the runner's network collections. ExportReport writes a header, the
 * settings, and each collection back out in the same key scheme. Both cache their dialog filter
 * list in DefaultItems.
 */
using System;
using System.Collections.Generic;
using Zalsatra.Core.BaseTypes;
using Zalsatra.Core.Io;

internal static class ProjectFileIo
{
	/// <summary>
	/// Filter list for the file dialogs, built once by CreateDefaultItems and then shared by every
	/// dialog this class opens; it stays null until the first call.
	/// </summary>
	public static List<FieldDescriptor> DefaultItems;

	/// <summary>
	/// Lazily created copy of the global formatter that is used by all record parsers; GetFormatter
	/// creates it.
	/// </summary>
	private static ValueFormatter formatter;

	/// <summary>
	/// Builds the filter list on the first call, with a single descriptor that holds one file
	/// extension and a resource-string prefix. Later calls return that same cached list object.
	/// </summary>
	public static List<FieldDescriptor> CreateDefaultItems()
	{
		if (DefaultItems == null)
		{
			List<FieldDescriptor> items = new List<FieldDescriptor>();
			FieldDescriptor descriptor = new FieldDescriptor();
			descriptor.SetSegments(new FileExtension[] { (FileExtension)CacheDecoder.LookupString(1405701239) });
			descriptor.SetPrefix(ResourceStrings.ResourceText086());
			items.Add(descriptor);
			DefaultItems = items;
		}

		return DefaultItems;
	}

	/// <summary>
	/// Clones the global formatter once, so that the changed display settings do not affect the
	/// shared instance. It then fixes angles to gon and lengths to metres, with 6 places for
	/// vertical, error and angle values and 7 for positions. Every parser reads numbers through
	/// these settings.
	/// </summary>
	private static ValueFormatter GetFormatter()
	{
		if (formatter == null)
		{
			formatter = GeometryFactory.GetFormatter().Clone();
			formatter.GetDisplaySettings().AngleFormat = AngleUnit.Gon;
			formatter.GetDisplaySettings().LengthUnit = DistanceUnit.Metres;
			formatter.GetDisplaySettings().SetVerticalValues(6);
			formatter.GetDisplaySettings().SetPreciseErrors(6);
			formatter.GetDisplaySettings().SetAngleValues(6);
			formatter.GetDisplaySettings().SetPositionValues(7);
		}

		return formatter;
	}

	/// <summary>
	/// On a parse failure it shows an error that includes the bad text and returns false, so
	/// callers can reject the whole record. In that case number is left at 0, as int.TryParse
	/// leaves it.
	/// </summary>
	private static bool TryParseInt(string text, out int number)
	{
		if (int.TryParse(text, out number))
			return true;

		AppHost.ShowErrorMessage(LogLevel3.Error, string.Format(LocalizedStrings.ResourceString239(), text), null, null, MessageOptions.None);
		return false;
	}

	/// <summary>
	/// Returns null if the line does not parse or if no point number was assigned. Keys that are
	/// not recognised are ignored, and a repeated key overwrites the earlier value because its
	/// setter is simply called again.
	/// </summary>
	internal static PointRecord4 ParsePointRecord(string line, TextParser parser)
	{
		if (!parser.Parse(line))
			return null;

		PointRecord4 gpoint3dat_Result = new PointRecord4();
		// GetPairs is read again on each pass; the parser instance is shared across lines, so its
		// pairs always reflect the most recent Parse call.
		for (int t = 0; t < parser.GetPairs().Count; t++)
		{
			DisplayName item = parser.GetPairs()[t];
			if (item.GetBaseName() == CacheDecoder.LookupString(1405699596))
				gpoint3dat_Result.Point().SetPntId(GetFormatter().ParsePointId(item.GetDetail(), ValueFormatter.ParseOptions.Default));
			else if (item.GetBaseName() == CacheDecoder.LookupString(1405707203))
				gpoint3dat_Result.Point().SetX(GetFormatter().ParseCoordinate(GCoordinate.CoordinateType.TypeX, item.GetDetail(), ValueFormatter.ParseOptions.Default));
			else if (item.GetBaseName() == CacheDecoder.LookupString(1405699590))
				gpoint3dat_Result.Point().SetY(GetFormatter().ParseCoordinate(GCoordinate.CoordinateType.TypeY, item.GetDetail(), ValueFormatter.ParseOptions.Default));
			else if (item.GetBaseName() == CacheDecoder.LookupString(1405701194))
				gpoint3dat_Result.Point().SetZ(GetFormatter().ParseCoordinate(GCoordinate.CoordinateType.TypeZ, item.GetDetail(), ValueFormatter.ParseOptions.Default));
			else if (item.GetBaseName() == CacheDecoder.LookupString(1405701186))
			{
				// A value that is not an integer rejects the whole record with null, even if the
				// point number was already read. SaveProject then skips that line without failing
				// the load.
				int num;
				if (!TryParseInt(item.GetDetail(), out num))
					return null;

				// Any non-zero integer counts as visible; for example, 2 gives true and 0 gives
				// false.
				gpoint3dat_Result.AllVisible = num != 0;
			}
			else if (item.GetBaseName() == CacheDecoder.LookupString(1405699504))
			{
				int num2;
				if (!TryParseInt(item.GetDetail(), out num2))
					return null;

				// The integer is cast straight to PointType with no range check here.
				gpoint3dat_Result.SetKind((PointType)num2);
			}
			else if (item.GetBaseName() == CacheDecoder.LookupString(1405701206))
			{
				int num3;
				if (!TryParseInt(item.GetDetail(), out num3))
					return null;

				gpoint3dat_Result.SetState((HeightType)num3);
			}
		}

		// The point number is the only required field, so a line that carries only coordinates is
		// dropped.
		if (!gpoint3dat_Result.Point().PntId().IsNumberAssigned())
			return null;

		return gpoint3dat_Result;
	}

	/// <summary>
	/// Parses a direction record. The anchor point is tested with its own if and is not part of the
	/// else-if chain, so that test runs for every pair. The record is kept only if AngleA was set.
	/// </summary>
	private static StationAngles ParseAngleRecord(string line, TextParser parser)
	{
		if (!parser.Parse(line))
			return null;

		StationAngles gangleat_Result = new StationAngles();
		for (int t = 0; t < parser.GetPairs().Count; t++)
		{
			DisplayName item = parser.GetPairs()[t];
			if (item.GetBaseName() == CacheDecoder.LookupString(1405699106))
				gangleat_Result.SetAnchorPoint(GetFormatter().ParsePointId(item.GetDetail(), ValueFormatter.ParseOptions.Default));

			if (item.GetBaseName() == CacheDecoder.LookupString(1405699099))
				gangleat_Result.Point().SetPntId(GetFormatter().ParsePointId(item.GetDetail(), ValueFormatter.ParseOptions.Default));
			else if (item.GetBaseName() == CacheDecoder.LookupString(1405703082))
				gangleat_Result.SetAngleA(GetFormatter().ParseAngle(item.GetDetail(), ValueFormatter.ParseOptions.Default));
			else if (item.GetBaseName() == CacheDecoder.LookupString(1405703102))
				gangleat_Result.SetValueA(GetFormatter().ParseDouble(item.GetDetail(), ValueFormatter.ParseOptions.Default) * Math.PI / 200.0);
			else if (item.GetBaseName() == CacheDecoder.LookupString(1405701186))
			{
				int num;
				if (!TryParseInt(item.GetDetail(), out num))
					return null;

				gangleat_Result.AllVisible = num != 0;
			}
		}

		// A direction line without a parsed AngleA value is discarded as null, whatever other
		// fields it had.
		if (!gangleat_Result.GetAngleA().IsSet())
			return null;

		return gangleat_Result;
	}

	/// <summary>
	/// Works like ParseAngleRecord, but for distances: the same anchor and target keys apply, and
	/// the record is valid only when the first distance is ready.
	/// </summary>
	private static DistancePair ParseDistanceRecord(string line, TextParser parser)
	{
		if (!parser.Parse(line))
			return null;

		DistancePair gdistanceat_Result = new DistancePair();
		for (int t = 0; t < parser.GetPairs().Count; t++)
		{
			DisplayName item = parser.GetPairs()[t];
			if (item.GetBaseName() == CacheDecoder.LookupString(1405699106))
				gdistanceat_Result.SetAnchorPoint(GetFormatter().ParsePointId(item.GetDetail(), ValueFormatter.ParseOptions.Default));

			if (item.GetBaseName() == CacheDecoder.LookupString(1405699099))
				gdistanceat_Result.Point().SetPntId(GetFormatter().ParsePointId(item.GetDetail(), ValueFormatter.ParseOptions.Default));
			else if (item.GetBaseName() == CacheDecoder.LookupString(1405699601))
				gdistanceat_Result.SetFirstDistance(GetFormatter().ParseDistance(item.GetDetail(), ValueFormatter.ParseOptions.Default));
			else if (item.GetBaseName() == CacheDecoder.LookupString(1405703102))
				gdistanceat_Result.SetPrimaryValue((double)GetFormatter().ParseDistance(item.GetDetail(), ValueFormatter.ParseOptions.Default));
			else if (item.GetBaseName() == CacheDecoder.LookupString(1405701186))
			{
				int num;
				if (!TryParseInt(item.GetDetail(), out num))
					return null;

				gdistanceat_Result.AllVisible = num != 0;
			}
		}

		if (!gdistanceat_Result.GetFirstDistance().IsReady())
			return null;

		return gdistanceat_Result;
	}

	/// <summary>
	/// Parses a height-difference record; it returns null unless the first height difference is
	/// ready.
	/// </summary>
	private static AuxiliaryObservation ParseHeightRecord(string line, TextParser parser)
	{
		if (!parser.Parse(line))
			return null;

		AuxiliaryObservation gheightat_Result = new AuxiliaryObservation();
		for (int t = 0; t < parser.GetPairs().Count; t++)
		{
			DisplayName item = parser.GetPairs()[t];
			if (item.GetBaseName() == CacheDecoder.LookupString(1405699106))
				gheightat_Result.SetAnchorPoint(GetFormatter().ParsePointId(item.GetDetail(), ValueFormatter.ParseOptions.Default));

			if (item.GetBaseName() == CacheDecoder.LookupString(1405699099))
				gheightat_Result.Point().SetPntId(GetFormatter().ParsePointId(item.GetDetail(), ValueFormatter.ParseOptions.Default));
			else if (item.GetBaseName() == CacheDecoder.LookupString(1405703094))
				gheightat_Result.SetFirstHeightDifference(GetFormatter().ParseHeight(item.GetDetail(), ValueFormatter.ParseOptions.Default));
			else if (item.GetBaseName() == CacheDecoder.LookupString(1405699601))
				gheightat_Result.SetDistance(GetFormatter().ParseDistance(item.GetDetail(), ValueFormatter.ParseOptions.AllowEmpty));
			else if (item.GetBaseName() == CacheDecoder.LookupString(1405701186))
			{
				int num;
				if (!TryParseInt(item.GetDetail(), out num))
					return null;

				gheightat_Result.AllVisible = num != 0;
			}
		}

		if (!gheightat_Result.GetFirstHeightDifference().IsReady())
			return null;

		return gheightat_Result;
	}

	/// <summary>
	/// Returns null when the user cancels; otherwise it returns the chosen path, filtered by the
	/// shared default items.
	/// </summary>
	internal static GPathName ChooseCalculationFile()
	{
		FileOpenTool dialog = new FileOpenTool(DialogBase.DialogKind.CalculationFile);
		dialog.SetTitle(ErrorMessages.npq());
		if (!dialog.ShowOpenDialog(new CodeGroup(CreateDefaultItems()), null))
			return null;

		return dialog.GetFileName();
	}

	/// <summary>
	/// Loads a project file into the runner. Results are cleared and auto-apply is turned off
	/// first, and the user is prompted when the path is invalid, with cancel returning false.
	/// Auto-apply staying off also means ExportReport will later write the measured values.
	/// </summary>
	internal static bool SaveProject(AdjustmentRunner2 runner, GPathName path)
	{
		runner.ResetFlagsAndResults();
		runner.GetProject().GetOptions().SetAutoApply(false);
		if (!GPathCommonBase.IsValid(path))
		{
			FileOpenTool dialog = new FileOpenTool(DialogBase.DialogKind.CalculationFile);
			dialog.SetTitle(ErrorMessages.npp());
			if (!dialog.ShowOpenDialog(new CodeGroup(CreateDefaultItems()), null))
				return false;

			path = dialog.GetFileName();
		}

		// The reset runs only after a path is known, so cancelling the dialog leaves the network
		// unchanged, apart from the cleared flags and the auto-apply setting.
		runner.Reset();
		using (ExecutionScope scope = new ExecutionScope())
		{
			using (FileHandle pristinefile_Read = new FileHandle(path))
			{
				runner.GetProject().LoadFile(pristinefile_Read);
				// One parser is reused for every line in every section; each Parse call replaces
				// the pairs left by the previous line.
				TextParser parmshelper = new TextParser();
				using (IniFile pristinefileutility = new IniFile(pristinefile_Read))
				{
					if (pristinefileutility.HasSection(CacheDecoder.LookupString(1405703055)))
					{
						string text;
						// Each section is read until ReadNextLine yields null. The sections are
						// handled in a fixed order: points, then directions, then distances, then
						// height differences.
						while ((text = pristinefileutility.ReadNextLine()) != null)
						{
							PointRecord4 g = ParsePointRecord(text, parmshelper);
							// A null record (a bad line) is skipped, but a negative insert result
							// stops the whole load at once with false. Records already added stay
							// in the network, and the source path is not set.
							if (g != null && runner.GetNetwork().GetObservations().UpsertEntry(g, -3) < 0)
								return false;
						}
					}

					if (pristinefileutility.HasSection(CacheDecoder.LookupString(1405703056)))
					{
						string text;
						while ((text = pristinefileutility.ReadNextLine()) != null)
						{
							StationAngles h = ParseAngleRecord(text, parmshelper);
							if (h != null && runner.GetNetwork().GetDirections().InsertSorted(runner, h) < 0)
								return false;
						}
					}

					if (pristinefileutility.HasSection(CacheDecoder.LookupString(1405703147)))
					{
						string text;
						while ((text = pristinefileutility.ReadNextLine()) != null)
						{
							DistancePair g = ParseDistanceRecord(text, parmshelper);
							if (g != null && runner.GetNetwork().GetTargets().AddDistance(runner, g) < 0)
								return false;
						}
					}

					if (pristinefileutility.HasSection(CacheDecoder.LookupString(1405703163)))
					{
						string text;
						while ((text = pristinefileutility.ReadNextLine()) != null)
						{
							AuxiliaryObservation h = ParseHeightRecord(text, parmshelper);
							if (h != null && runner.GetNetwork().GetCodes().AddHeightDifference(runner, h) < 0)
								return false;
						}
					}
				}
			}

			// The source path and cleared output options are set only after every section was read
			// without a failed insert.
			runner.SetSourcePath(path);
			runner.GetProject().GetOptions().outputOptions = OutputOptions.None;
		}

		return true;
	}

	/// <summary>
	/// Returns 0.0 when the item has no ready value, so the caller cannot tell zero apart from
	/// unset.
	/// </summary>
	internal static double GetNumericValue(GNumericItem item)
	{
		if (item.IsReady())
			return item.GetValue();

		return 0.0;
	}

	/// <summary>
	/// Writes the runner's settings and all network collections to path. If the path is invalid,
	/// the user picks one and it must pass a write-access check; cancelling or failing that check
	/// returns false before any file is opened.
	/// </summary>
	internal static bool ExportReport(AdjustmentRunner2 runner, GPathName path)
	{
		if (!GPathCommonBase.IsValid(path))
		{
			SaveDialogHandler popek = new SaveDialogHandler(DialogBase.DialogKind.CalculationFile);
			popek.SetTitle(ErrorMessages.npr());
			if (!popek.SaveFile(new ContentDocument(CreateDefaultItems())))
				return false;

			path = popek.GetFileName();
			if (!PathUtil.CanCreateFile(path, FileHandle.AccessKind.Write))
				return false;
		}

		using (FileHandle pristinefile_Write = new FileHandle(path))
		{
			pristinefile_Write.OpenForWriting();
			// Builds its own formatter with the same settings as GetFormatter, plus IsReadOnly set
			// to false, so that written values round-trip through the parsers.
			ValueFormatter parmshelper = GeometryFactory.GetFormatter().Clone();
			parmshelper.GetDisplaySettings().AngleFormat = AngleUnit.Gon;
			parmshelper.GetDisplaySettings().LengthUnit = DistanceUnit.Metres;
			parmshelper.GetDisplaySettings().SetVerticalValues(6);
			parmshelper.GetDisplaySettings().SetPreciseErrors(6);
			parmshelper.GetDisplaySettings().SetAngleValues(6);
			parmshelper.GetDisplaySettings().SetPositionValues(7);
			parmshelper.GetDisplaySettings().IsReadOnly = false;
			AdjustmentSettings drawParameters = runner.GetProject().GetOptions();
			using (ExecutionScope scope = new ExecutionScope())
			{
				using (IniFile pristinefileutility = new IniFile(path))
				{
					if (!pristinefileutility.Open(System.IO.FileAccess.Write))
						return false;

					FileHeader pristinefileheaderitem_Station = new FileHeader();
					pristinefileheaderitem_Station.SetFileType(CacheDecoder.LookupString(1405703113));
					pristinefileheaderitem_Station.SetFileVersion(CacheDecoder.LookupString(1405703134));
					// The header's CreateTime field gets one of two lookup strings, chosen by
					// whether any height-difference records exist.
					if (runner.GetNetwork().GetCodes().GetCount() > 0)
						pristinefileheaderitem_Station.CreateTime = CacheDecoder.LookupString(1405702956);
					else
						pristinefileheaderitem_Station.CreateTime = CacheDecoder.LookupString(1405702949);
					pristinefileheaderitem_Station.ExportCode = 1;
					if (!RecordFormat.WriteRecordHeader(pristinefileutility, pristinefileheaderitem_Station))
						return false;

					pristinefileutility.WriteLine(string.Empty);
					pristinefileutility.WriteSection(CacheDecoder.LookupString(1405699652));
					pristinefileutility.WriteLine(CacheDecoder.LookupString(1405699675), drawParameters.headerTitle);
					pristinefileutility.WriteLine(CacheDecoder.LookupString(1405702974), drawParameters.headerAuthor);
					pristinefileutility.WriteLine(CacheDecoder.LookupString(1405702961), drawParameters.headerNote);
					pristinefileutility.WriteLine(CacheDecoder.LookupString(1405702917), drawParameters.StdErr.ToString(CacheDecoder.LookupString(1405701953)));
					pristinefileutility.WriteLine(CacheDecoder.LookupString(1405702938), drawParameters.StdDirErr.ToString(CacheDecoder.LookupString(1405707371)));
					pristinefileutility.WriteLine(CacheDecoder.LookupString(1405703018), drawParameters.DirMeasCount.ToString());
					// Both distance-error terms are scaled by 1000 and joined by a separator; for
					// example, 0.003 and 0.002 are written as 3 and 2 in the chosen number format.
					pristinefileutility.WriteLine(CacheDecoder.LookupString(1405703029), (drawParameters.GetDistErrAdd() * 1000.0).ToString(CacheDecoder.LookupString(1405707371)) + CacheDecoder.LookupString(1405707037) + (drawParameters.GetDistErrMult() * 1000.0).ToString(CacheDecoder.LookupString(1405707371)));
					pristinefileutility.WriteLine(CacheDecoder.LookupString(1405702982), drawParameters.StdErrHeight.ToString(CacheDecoder.LookupString(1405701953)));
					pristinefileutility.WriteLine(CacheDecoder.LookupString(1405702997), ((int)drawParameters.WeightType).ToString());
					pristinefileutility.WriteLine(CacheDecoder.LookupString(1405702816), drawParameters.Alpha.ToString(CacheDecoder.LookupString(1405702836)));
					pristinefileutility.WriteLine(CacheDecoder.LookupString(1405702797), drawParameters.Beta.ToString(CacheDecoder.LookupString(1405702836)));
					pristinefileutility.WriteLine(CacheDecoder.LookupString(1405702784), parmshelper.Format(drawParameters.dirErrFrameRad));
					pristinefileutility.WriteLine(CacheDecoder.LookupString(1405702802), parmshelper.Format(drawParameters.DstErrFrame));
					pristinefileutility.WriteLine(CacheDecoder.LookupString(1405702908), parmshelper.Format(drawParameters.HeightErrFrame));
					// Each boolean is written as one of two fixed lookup strings. The same pair is
					// used for every flag in this method.
					pristinefileutility.WriteLine(CacheDecoder.LookupString(1405702857), drawParameters.useDirectionError ? CacheDecoder.LookupString(1405699136) : CacheDecoder.LookupString(1405707109));
					pristinefileutility.WriteLine(CacheDecoder.LookupString(1405702872), drawParameters.useDistanceError ? CacheDecoder.LookupString(1405699136) : CacheDecoder.LookupString(1405707109));
					pristinefileutility.WriteLine(CacheDecoder.LookupString(1405702702), drawParameters.UseDetailPoints ? CacheDecoder.LookupString(1405699136) : CacheDecoder.LookupString(1405707109));
					pristinefileutility.WriteLine(CacheDecoder.LookupString(1405702708), drawParameters.UseWeightsFromObservation ? CacheDecoder.LookupString(1405699136) : CacheDecoder.LookupString(1405707109));
					pristinefileutility.WriteLine(string.Empty);
					pristinefileutility.WriteSection(CacheDecoder.LookupString(1405703055));
					for (int i = 0; i < runner.GetNetwork().GetObservations().GetCount(); i++)
					{
						PointRecord4 gpoint3dat = runner.GetNetwork().GetObservations()[i];
						string text;
						string text2;
						// X and Y are written only for fixed points, and Z only when the point has
						// a C coordinate, so a plain point line holds just its number, type, state
						// and visibility.
						if (gpoint3dat.Point().IsFixed())
							text = CacheDecoder.LookupString(1405702676) + parmshelper.Format(gpoint3dat.Point().GetCoordinateA()) + CacheDecoder.LookupString(1405702766) + parmshelper.Format(gpoint3dat.Point().GetCoordinateB());
						else
							text = string.Empty;

						if (gpoint3dat.Point().HasCoordinateC())
							text2 = CacheDecoder.LookupString(1405702752) + parmshelper.Format(gpoint3dat.Point().GetCoordinateC());
						else
							text2 = string.Empty;

						string text17 = CacheDecoder.LookupString(1405702778) + parmshelper.Format(gpoint3dat.Point().PntId(), ValueFormatter.FormatOptions.Plain) + text + text2 + CacheDecoder.LookupString(1405702733);

						pristinefileutility.WriteLine(text17 + ((int)gpoint3dat.Kind).ToString() + CacheDecoder.LookupString(1405702722) + ((int)gpoint3dat.PointState).ToString() + CacheDecoder.LookupString(1405702736) + (gpoint3dat.AllVisible ? CacheDecoder.LookupString(1405699136) : CacheDecoder.LookupString(1405707109)));
					}

					pristinefileutility.WriteLine(string.Empty);
					// The results section is written only for editable projects. It includes only
					// visible points, and coordinates only when Geometry is not null; missing
					// positions are written as zero through ValueOrZero.
					if (runner.GetProject().GetEditable())
					{
						pristinefileutility.WriteSection(CacheDecoder.LookupString(1405702566));
						foreach (PointRecord4 gpoint3dat2 in runner.GetNetwork().GetObservations().GetEntries())
						{
							if (gpoint3dat2.AllVisible)
							{
								string text3 = string.Empty;
								if (gpoint3dat2.Geometry != null && gpoint3dat2.Geometry.IsFixed())
								{
									string text20 = CacheDecoder.LookupString(1405702537) + gpoint3dat2.RawPosition.ValueOrZero().ToString(CacheDecoder.LookupString(1405707371)) + CacheDecoder.LookupString(1405702556) + gpoint3dat2.AdjustedPosition.ValueOrZero().ToString(CacheDecoder.LookupString(1405707371)) + CacheDecoder.LookupString(1405702551) + gpoint3dat2.PreviousPosition.ValueOrZero().ToString(CacheDecoder.LookupString(1405707371));
									text3 = CacheDecoder.LookupString(1405702676) + parmshelper.Format(gpoint3dat2.Geometry.GetCoordinateA()) + CacheDecoder.LookupString(1405702766) + parmshelper.Format(gpoint3dat2.Geometry.GetCoordinateB()) + text20;
								}

								string text4 = string.Empty;
								if (gpoint3dat2.Geometry != null && gpoint3dat2.Geometry.HasCoordinateC())
								{
									string text22 = CacheDecoder.LookupString(1405702635) + gpoint3dat2.NextPosition.ValueOrZero().ToString(CacheDecoder.LookupString(1405707371));
									text4 = CacheDecoder.LookupString(1405702752) + parmshelper.Format(gpoint3dat2.Geometry.GetCoordinateC()) + text22;
								}

								string text23 = CacheDecoder.LookupString(1405702778) + parmshelper.Format(gpoint3dat2.Point().PntId(), ValueFormatter.FormatOptions.Plain) + text3 + text4 + CacheDecoder.LookupString(1405702733);
								pristinefileutility.WriteLine(text23 + ((int)gpoint3dat2.Kind).ToString() + CacheDecoder.LookupString(1405702722) + ((int)gpoint3dat2.PointState).ToString());
							}
						}

						pristinefileutility.WriteLine(string.Empty);
					}

					// Empty collections produce no section header at all, so a reader's HasSection
					// check sees them as absent.
					if (runner.GetNetwork().GetDirections().GetCount() > 0)
					{
						pristinefileutility.WriteSection(CacheDecoder.LookupString(1405703056));
						for (int i = 0; i < runner.GetNetwork().GetDirections().GetCount(); i++)
						{
							StationAngles gangleat = runner.GetNetwork().GetDirections()[i];
							string text5;
							// With auto-apply on, the measured angle is left out of the line. A
							// file written that way would then fail ParseAngleRecord's AngleA
							// check when read back.
							if (runner.GetProject().GetOptions().GetAutoApply())
								text5 = string.Empty;
							else
								text5 = CacheDecoder.LookupString(1405702654) + parmshelper.Format(gangleat.GetAngleA());

							string text = CacheDecoder.LookupString(1405702604) + parmshelper.Format(gangleat.GetAnchorPoint(), ValueFormatter.FormatOptions.Plain) + CacheDecoder.LookupString(1405702592) + parmshelper.Format(gangleat.Point().PntId(), ValueFormatter.FormatOptions.Plain) + text5 + CacheDecoder.LookupString(1405702613);
							// Converts radians back to gon; for example, π/2 becomes 100.
							pristinefileutility.WriteLine(text + (gangleat.GetValueA() / Math.PI * 200.0).ToString(CacheDecoder.LookupString(1405699406)) + CacheDecoder.LookupString(1405702736) + (gangleat.AllVisible ? CacheDecoder.LookupString(1405699136) : CacheDecoder.LookupString(1405707109)));
						}

						pristinefileutility.WriteLine(string.Empty);
					}

					if (runner.GetNetwork().GetTargets().GetCount() > 0)
					{
						pristinefileutility.WriteSection(CacheDecoder.LookupString(1405703147));
						for (int i = 0; i < runner.GetNetwork().GetTargets().GetCount(); i++)
						{
							DistancePair gdistanceat = runner.GetNetwork().GetTargets()[i];
							string text6;
							if (runner.GetProject().GetOptions().GetAutoApply())
								text6 = string.Empty;
							else
								text6 = CacheDecoder.LookupString(1405702447) + parmshelper.Format(gdistanceat.GetFirstDistance());

							string text = CacheDecoder.LookupString(1405702604) + parmshelper.Format(gdistanceat.GetAnchorPoint(), ValueFormatter.FormatOptions.Plain) + CacheDecoder.LookupString(1405702592) + parmshelper.Format(gdistanceat.Point().PntId(), ValueFormatter.FormatOptions.Plain) + text6 + CacheDecoder.LookupString(1405702613);
							// The primary value is written raw, matching ParseDistanceRecord,
							// which reads it without any conversion.
							pristinefileutility.WriteLine(text + gdistanceat.GetPrimaryValue().ToString(CacheDecoder.LookupString(1405707371)) + CacheDecoder.LookupString(1405702736) + (gdistanceat.AllVisible ? CacheDecoder.LookupString(1405699136) : CacheDecoder.LookupString(1405707109)));
						}
					}

					if (runner.GetNetwork().GetCodes().GetCount() > 0)
					{
						pristinefileutility.WriteSection(CacheDecoder.LookupString(1405703163));
						foreach (AuxiliaryObservation gheightat in runner.GetNetwork().GetCodes().GetEntries())
						{
							string text7;
							if (runner.GetProject().GetOptions().GetAutoApply())
								text7 = string.Empty;
							else
								text7 = CacheDecoder.LookupString(1405702460) + parmshelper.Format(gheightat.GetFirstHeightDifference());

							// The distance is written with the same key that prefixes the first
							// distance in the distance section, which is the key ParseHeightRecord
							// reads with AllowEmpty.
							string text24 = CacheDecoder.LookupString(1405702604) + parmshelper.Format(gheightat.GetAnchorPoint(), ValueFormatter.FormatOptions.Plain) + CacheDecoder.LookupString(1405702592) + parmshelper.Format(gheightat.Point().PntId(), ValueFormatter.FormatOptions.Plain) + text7 + CacheDecoder.LookupString(1405702447) + parmshelper.Format(gheightat.GetDistance()) + CacheDecoder.LookupString(1405702736) + (gheightat.AllVisible ? CacheDecoder.LookupString(1405699136) : CacheDecoder.LookupString(1405707109));
							pristinefileutility.WriteLine(text24);
						}
					}
				}

				// The source path is recorded only after every section was written. An Open or
				// header failure returns false before this point.
				runner.SetSourcePath(path);
				runner.GetProject().GetOptions().outputOptions = OutputOptions.None;
			}

			return true;
		}
	}
}
