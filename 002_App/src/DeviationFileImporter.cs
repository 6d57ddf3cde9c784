/*
 * Compares the coordinates of points listed in a user-chosen INI-style file with the same points
 * in the project, and writes the differences into a report. ImportDeviationFile drives the whole
 * flow. It refuses read-only projects and resolves the file path. It then writes a header that
 * sets the file's label information beside the project's, and sets up the report columns named by
 * DeviationField. Each parsable file line whose point also exists in the project becomes one
 * report row. ReadLabelInfo and WriteLabelInfo only serve that header, and the finished report is
 * handed to the report manager.
 */
using Zalsatra.Core.BaseTypes;
using Zalsatra.Core.Io;

internal sealed class DeviationFileImporter
{
    public DeviationFileImporter()
    {
    }

    /// <summary>
    /// Returns an empty LabelInfo2 when the label section is missing. Otherwise rows that do not
    /// parse are skipped, three recognised keys fill symbol, format and note, and other keys are
    /// ignored. A later duplicate key overwrites an earlier one.
    /// </summary>
    private static LabelInfo2 ReadLabelInfo(IniFile file)
    {
        var info = new LabelInfo2();
        if (file.HasSection(CacheDecoder.LookupString(1405699652)))
        {
            string line;
            while ((line = file.ReadNextLine()) != null)
            {
                ParameterBag values = IniFile.ParseRow(line, string.Empty);
                if (values != null)
                {
                    for (int i = 0; i < values.GetCount(); i++)
                    {
                        if (values.GetKey(i) == CacheDecoder.LookupString(1405699675))
                            info.symbol = values.GetValue(i);
                        else if (values.GetKey(i) == CacheDecoder.LookupString(1405702974))
                            info.format = values.GetValue(i);
                        else if (values.GetKey(i) == CacheDecoder.LookupString(1405702961))
                            info.note = values.GetValue(i);
                    }
                }
            }
        }
        return info;
    }

    /// <summary>
    /// Writes one captioned table of three rows followed by a blank line; the caller must set
    /// info.caption first, since it is not read from the file.
    /// </summary>
    private static void WriteLabelInfo(PointRecorder recorder, LabelInfo2 info)
    {
        var table = new TextTable();
        table.SetCaption(info.caption);
        table.AddEntry(ResourceStrings3.GetResourceText058(), info.symbol, DataType.Unset, CellFlags.None);
        table.AddEntry(ResourceStrings3.GetResourceText057(), info.format, DataType.Unset, CellFlags.None);
        table.AddEntry(ResourceStrings3.GetResourceText059(), info.note, DataType.Unset, CellFlags.None);
        recorder.ApplyLayout(table, FormatOptions.None);
        recorder.WriteBlankLines(1);
    }

    internal static bool ImportDeviationFile(ConfigLoader config, SurveyDataSet data, GPathName path)
    {
        // A read-only project stops the import before any file is opened, and the user sees an
        // error.
        if (!config.GetEditable())
        {
            AppHost.ShowErrorMessage(LogLevel3.Error, ErrorMessages.GetProjectReadOnly(), null, null, MessageOptions.None);
            return false;
        }
        // When the given path does not exist the user is asked to choose a file; if that choice
        // also does not exist, the method returns false without a message.
        if (!GPathCommonBase.Exists(path))
            path = ProjectFileIo.ChooseCalculationFile();
        if (!GPathCommonBase.Exists(path))
            return false;

        using (var handle = new FileHandle(path))
        {
            var parser = new TextParser();
            using (var file = new IniFile(handle))
            {
                LabelInfo2 fileInfo = ReadLabelInfo(file);
                var recorder = new PointRecorder();
                ItemRegistry.Upsert(recorder);
                recorder.BeginRecord(ResourceStrings3.GetResourceText041());
                // File and project label info are written as two tables, one after the other, each
                // with its own caption.
                fileInfo.caption = ResourceStrings3.GetResourceText039();
                WriteLabelInfo(recorder, fileInfo);
                LabelInfo2 projectInfo = config.GetOptions().ToCodeInfo();
                projectInfo.caption = ResourceStrings3.GetResourceText040();
                WriteLabelInfo(recorder, projectInfo);

                // The data section is checked only after the header has been written, so a missing
                // section leaves a started, registered report behind and returns false.
                if (!file.HasSection(CacheDecoder.LookupString(1405702566)))
                {
                    AppHost.ShowErrorMessage(LogLevel3.Error, ErrorMessages.GetMissingSection(), null, null, MessageOptions.None);
                    return false;
                }

                recorder.TryWriteRow((ColumnDescriptor)ResourceStrings3.GetResourceText037(), null);
                recorder.HasField(ResourceStrings3.GetResourceText038(), null);
                // Reference columns (XRef to ZRef) receive values from the file point, and test
                // columns from the project point, as the row loop below fills them.
                recorder.SetFieldKind(DeviationField.PntId, ColumnKind.PntId, null);
                recorder.SetFieldKind(DeviationField.XRef, ColumnKind.Coord_X, null);
                recorder.SetFieldKind(DeviationField.YRef, ColumnKind.Coord_Y, null);
                recorder.SetFieldKind(DeviationField.ZRef, ColumnKind.Coord_Z, null);
                recorder.SetFieldKind(DeviationField.XTest, ColumnKind.Coord_X, null);
                recorder.SetFieldKind(DeviationField.YTest, ColumnKind.Coord_Y, null);
                recorder.SetFieldKind(DeviationField.ZTest, ColumnKind.Coord_Z, null);
                ReportBuilder2.WriteTypedCell(recorder, DeviationField.Dx, ColumnKind.Coord_X_Text);
                ReportBuilder2.WriteTypedCell(recorder, DeviationField.Dy, ColumnKind.Coord_Y_Text);
                ReportBuilder2.FormatTextRow(recorder, DeviationField.Dp);
                ReportBuilder2.WriteTypedCell(recorder, DeviationField.Sigma, ColumnKind.Text);
                ReportBuilder2.WriteTypedCell(recorder, DeviationField.Dz, ColumnKind.Text);
                recorder.WriteRecords(ActionMode.Report);

                string line;
                while ((line = file.ReadNextLine()) != null)
                {
                    PointRecord4 filePoint = ProjectFileIo.ParsePointRecord(line, parser);
                    // No row is written for a line that fails to parse or whose point is not fully
                    // visible. The same applies to a point absent from the project or not fully
                    // visible there.
                    if (filePoint == null || !filePoint.AllVisible)
                        continue;

                    PointRecord4 projectPoint = data.FindObservation(filePoint.PointId, LookupFlags.Coordinates);
                    if (projectPoint == null || !projectPoint.AllVisible)
                        continue;

                    recorder.SetValue(DeviationField.PntId, filePoint.Point().PntId());
                    recorder.SetValue(DeviationField.XRef, filePoint.Point().GetCoordinateA());
                    recorder.SetValue(DeviationField.YRef, filePoint.Point().GetCoordinateB());
                    recorder.SetValue(DeviationField.ZRef, filePoint.Point().GetCoordinateC());
                    recorder.SetValue(DeviationField.XTest, projectPoint.Geometry.GetCoordinateA());
                    recorder.SetValue(DeviationField.YTest, projectPoint.Geometry.GetCoordinateB());
                    recorder.SetValue(DeviationField.ZTest, projectPoint.Geometry.GetCoordinateC());

                    // Planar differences are file minus project, written in thousandths of the
                    // coordinate unit: file X 100.012 and project X 100.000 give dx 0.012, written
                    // as 12. The viewer arc gets the unscaled dx and dy.
                    if (filePoint.Point().IsFixed() && projectPoint.Geometry.IsFixed())
                    {
                        double dx = (double)filePoint.Point().GetCoordinateA() - (double)projectPoint.Geometry.GetCoordinateA();
                        double dy = (double)filePoint.Point().GetCoordinateB() - (double)projectPoint.Geometry.GetCoordinateB();
                        ReportBuilder2.WriteNumberCell(recorder, DeviationField.Dx, dx * 1000d);
                        ReportBuilder2.WriteNumberCell(recorder, DeviationField.Dy, dy * 1000d);

                        if (GeometryOps.TryBearingAndDistance(
                            filePoint.Point().GetActiveGeometry(),
                            projectPoint.Geometry,
                            out GAngle bearing, out GDistance distance, CalcOptions.Planar))
                        {
                            ReportBuilder2.WriteDistanceCell(recorder, DeviationField.Dp, (GDistance)((double)distance * 1000d));
                            // The planar distance is also scaled by 1000. The scaled bearing goes
                            // to Sigma only when the unscaled distance exceeds 0.0001, so
                            // coincident points leave that cell unset.
                            if ((double)distance > 0.0001)
                                ReportBuilder2.WriteDistanceCell(recorder, DeviationField.Sigma, (GDistance)((double)bearing * 63.66197723675813));
                        }
                        ViewerCommands.AddArc(filePoint.Point(), (GNumericItem)dx, (GNumericItem)dy,
                            ViewerCommands.LabelAlignment.Center, ViewerCommands.LabelPlacement.Default);
                    }
                    // Dz is filled only when both points report IsFree(); the Z coordinate columns
                    // themselves are written for every matched point.
                    if (filePoint.Point().IsFree() && projectPoint.Geometry.IsFree())
                    {
                        ReportBuilder2.WriteNumberCell(recorder, DeviationField.Dz,
                            ((double)filePoint.Point().GetCoordinateC() - (double)projectPoint.Geometry.GetCoordinateC()) * 1000d);
                    }
                    // Each matched point produces exactly one flushed row, with any difference
                    // cell left unset when its condition fails.
                    recorder.FlushRecords(null);
                }

                recorder.WriteTrailer(ActionMode.Report);
                ReportManager.ShowReportManagerForSource(recorder);
                return true;
            }
        }
    }

    /// <summary>
    /// Field numbers of the report columns, in the order the columns are declared; the recorder
    /// calls use them to address cells.
    /// </summary>
    private enum DeviationField : int
    {
        PntId = 0,
        XRef = 1,
        YRef = 2,
        ZRef = 3,
        XTest = 4,
        YTest = 5,
        ZTest = 6,
        Dx = 7,
        Dy = 8,
        Dp = 9,
        Sigma = 10,
        Dz = 11,
    }
}
