/*
 * Imports a measurement or coordinate file into a data source, writes a protocol of the import and
 * reports progress. Import loads the parser object and the options into the shared DocumentState,
 * then runs RunJob synchronously. RunJob opens the file, gets or opens the data source and a
 * transaction, writes the protocol header, and hands off to ReadLines or ReadWholeFile. The parser
 * passes each record to AcceptPoint, which normalises and checks it with ProcessPointRecord,
 * stores it with AddDataObject and resets the filter for the next record. ShowMessages turns each
 * parse status into protocol lines, a user prompt or a stop, and a fatal stop sets the cache's
 * height-range flag. RunJob then drops the data source and hands the file to the plugin registry
 * instead of finishing and reporting.
 */
using System;
using System.IO;
using System.Windows.Input;
using Zalsatra.Core.BaseTypes;
using Zalsatra.Core.Data.DataSource;
using Zalsatra.Core.Io;

public sealed partial class MeasurementImporter2 : ProgressWorker
{
    /// <summary>
    /// Target data source. A caller may set it with SetDataSource before Import so RunJob imports
    /// into it; otherwise RunJob opens one. It is null after a failed or aborted import that opened
    /// its own source.
    /// </summary>
    GDataSource _gDataSource;
    /// <summary>
    /// Handle opened in RunJob, used by the header writers to print the source file name. It is
    /// disposed when RunJob's using block ends, but the field keeps the reference.
    /// </summary>
    FileHandle _gInputStream = null;
    /// <summary>
    /// Format descriptor. It supplies the parser type, contents type, flags, data kind and column
    /// style, and only the constructors assign it.
    /// </summary>
    readonly ArchiveEntry _mImportObjInfo = null;
    GPathName _gPathName;
    /// <summary>
    /// State shared with the parser and every helper. It holds the file, progress dialog, data key,
    /// options, flags, statistics cache, transaction scope and protocol recorder.
    /// </summary>
    readonly DocumentState _mImportData = new DocumentState();
    /// <summary>
    /// IsSkippableLine skips a line whose first character appears anywhere in this string.
    /// </summary>
    readonly string NoCharacters = "0376543456";
    /// <summary>
    /// Parser object. It is called for the acceptance check, for line parsing or whole-file
    /// reading, and, in repository mode, to create the data source itself.
    /// </summary>
    IRepository _mIDataImport;

    #region Constructors

    /// <summary>
    /// Constructor for importing from an instance of a known import class.
    /// </summary>
    /// <param name="importObj">Description of the import class</param>
    public MeasurementImporter2(ArchiveEntry importObj)
    {
        // Only stores the descriptor; Import creates the parser from it.
        _mImportObjInfo = importObj;
    }

    /// <summary>
    /// Constructor for importing from a registered import entry.
    /// </summary>
    /// <param name="DataSources">Catalog to search for the import entry.</param>
    /// <param name="Menu_Id">Id to match to the binding of the entry</param>
    public MeasurementImporter2(ExporterCatalog DataSources, UniqueId Menu_Id)
    {
        // Finds the catalog entry bound to Menu_Id. When several entries match, the last one wins
        // and each later match is logged. Example: if entries 1 and 4 match, the log is written at
        // entry 4 and idx ends as 4.
        int idx = -1;

        for (int ss = 0; ss < DataSources.GetEntries().Count; ss++)
        {
            if (DataSources.GetEntries()[ss].GetBinding() == Menu_Id)
            {
                if (idx >= 0)
                {
                    Logger.Log("@@Two import data sources are registered for with the same menu ID. ID: @{0}", Menu_Id, null, Logger.LogOptions.None);
                }
                idx = ss;
            }
        }
        _mImportObjInfo = DataSources.GetEntries()[idx] as ArchiveEntry;

        // Creates a parser from the entry's value type. Import replaces it with a fresh instance
        // on each call.
        _mIDataImport = Activator.CreateInstance(_mImportObjInfo.GetValueType()) as IRepository;
    }

    #endregion

    #region Public Properties

    /// <summary>
    /// Return the GDataSource linked to this import
    /// </summary>
    /// <returns></returns>
    public GDataSource GetDataSource()
    {
        return _gDataSource;
    }

    /// <summary>
    /// Set the GDataSource link for this import
    /// </summary>
    /// <param name="value"></param>
    public void SetDataSource(GDataSource value)
    {
        // A non-null value set before Import makes RunJob use this source. RunJob then leaves
        // openedHere false, so it never closes this source itself.
        _gDataSource = value;
    }

    #endregion

    #region Public Functions

    /// <summary>
    /// Reset the statistics collected during the import.
    /// </summary>
    public void ResetState()
    {
        // Replaces the accumulator that holds the import statistics and the finalised and
        // height-range flags checked by ReadLines, RunJob and Import. Use it before reusing this
        // instance for another file.
        _mImportData.SetCache(new MeasurementAccumulator());
    }

    /// <summary>
    /// Import data from the given path/file name.
    /// </summary>
    /// <param name="pathName">File to import data from</param>
    /// <param name="fileData">Description of the file contents.</param>
    /// <param name="importUnitsInfo">Import flags</param>
    /// <param name="importOptions">Import options - for access to the database contents.</param>
    /// <returns></returns>
    public GDataSource Import(GPathName pathName, DataKey fileData,
        DataSourceManager.SourceFlags importUnitsInfo, DataSourceManager.SourceOptions importOptions)
    {
        // RunJob reads the path from this field, so it must be set before RunJob is called.
        _gPathName = pathName;

        // The dialog lives only for this call; step 152 clears the state's reference to it before
        // disposal.
        using (ProgressDialog impStatus = new ProgressDialog(null))
        {
            try
            {
                // A new parser is built on each import from the descriptor's type. Without a
                // descriptor, the default provider is used.
                if (_mImportObjInfo != null)
                {
                    _mIDataImport = Activator.CreateInstance(_mImportObjInfo.GetValueType()) as IRepository;
                }
                else
                {
                    _mIDataImport = new DefaultSettingsProvider();
                }

                // Copies the user's line limit and continue-on-error count into the parser's
                // defaults, so setting changes take effect on the next import.
                _mIDataImport.GetDefaults().GetDisplaySettings().SetMaxFileLines(AppHost.GetUserSettings().GetImportSettings().MaximumNumberOfFileLines);
                _mIDataImport.GetDefaults().GetDisplaySettings().SetContinueOnErrorCount(AppHost.GetUserSettings().GetImportSettings().ContinueOnErrorCount);

                // The progress dialog and data key are stored in the shared state so RunJob and
                // ReadLines can reach them.
                _mImportData.SetProgress(impStatus);
                _mImportData.SetDataKey(fileData);

                // Contents type 0 means not given, so the descriptor's type is used.
                // ImportWithContents passes an explicit type, which is then kept.
                if (_mImportData.GetDataKey().GetContentsType() == 0)
                {
                    _mImportData.GetDataKey().SetContentsType(_mImportObjInfo.GetContentsType());
                }

                SetStatusText(string.Format(MessageResources2.ImportingFrom(), pathName));

                impStatus.SetTitle(GetStatusText());
                // The 0–100 range is temporary. RunJob resets the maximum to the file length, and
                // ReadLines sets positions as byte offsets.
                impStatus.SetRange(0L, 100L);
                impStatus.SetPosition(0L); // Reset the point number we are dealing with
                impStatus.SetStatusKind(StatusTypes.StatusKind.Generic);

                _mImportData.SetOptions(importOptions);
                _mImportData.SetFlags(importUnitsInfo);

                // RunJob runs in-line here. A null result, from a failed data-source open, does
                // not count as closed.
                ImportState thisView = RunJob() as ImportState;

                // Close means the parser rejected the file, the data kind was unknown or a fatal
                // stop occurred. Import then returns null without saving the cache file.
                if ((thisView != null)
                    && (thisView.GetContext() == ContextValue.Close))
                {
                    return null;
                }

                // In replace mode (Append clear), a data source still set is detached from the
                // active document while the height-range flag is clear.
                if (((importOptions & DataSourceManager.SourceOptions.Append) == 0) && (GetDataSource() != null))
                {
                    if (!_mImportData.GetCache().IsHeightRangeSet())
                    {
                        AppHost.GetActiveDocument().DetachDataSource(GetDataSource());
                    }
                }

                // Clears the reference before the using block disposes the dialog.
                _mImportData.SetProgress(null);
            }
            catch (Exception e) when (!AppState.DisabledFeatures.Enabled)
            {
                // Reached only while the disabled-features switch is off; otherwise the exception
                // propagates. The data source is cleared so the caller receives null.
                SetDataSource(null);
                AppHost.ShowErrorForPath(LogLevel3.Normal, LocalizedStrings.ResourceString126(), pathName, e, MessageOptions.None);
            }
        }

        // For coordinate sources, a cache data file is saved that links the source, the import's
        // root element, its status and the recorder.
        if (GetDataSource() != null)
        {
            if (GetDataSource().IsCoordinates())
            {
                CacheDataFile saveInfo = new CacheDataFile();

                saveInfo.SetPrimarySource(GetDataSource());

                saveInfo.SetParent(_mImportData.GetRootElement());
                saveInfo.SetContent(_mImportData.GetRootElement().GetStatus());
                saveInfo.SetReference(_mImportData.GetRecorder());

                saveInfo.Save();
            }
        }

        // Null here means the import failed, was aborted or never obtained a data source.
        return GetDataSource();
    }

    public GDataSource ImportWithContents(GPathName pathName,
        GDataSource.DataContentsTypes importFormat,
        DataSourceManager.SourceFlags importUnitsInfo, DataSourceManager.SourceOptions importOptions)
    {
        // A fresh key with an explicit contents type stops Import from taking the descriptor's
        // type.
        DataKey memData = new DataKey();

        memData.SetContentsType(importFormat);

        return Import(pathName, memData, importUnitsInfo, importOptions);
    }

    /// <summary>
    /// Rebuild the indexes and calculate the stations after a successful import.
    /// </summary>
    public void FinishImport()
    {
        // RunJob calls this after a committed import with no fatal stop.
        if (GetDataSource() != null)
        {
            GetDataSource().GetIndexes().Rebuild();

            // For polar sources, orientation points are marked using the settings' marking filter
            // with its enabled flag switched off.
            if (GetDataSource().IsPolar())
            {
                StationCalculator calculator = new StationCalculator();
                calculator.SetPrimarySource(GetDataSource());

                NumberingContext numbering = AppHost.GetUserSettings().GetMeasDataSettings().BuildMarkingFilter();
                numbering.SetIsEnabled(false);

                calculator.MarkOrientationPoints(numbering);
            }

            // Only sources that are CacheableSource are flagged as changed. Other sources are left
            // as they are.
            if (_mImportData.GetCache().IsCoordinateRangeSet())
            {
                CacheableSource cacheable = GetDataSource() as CacheableSource;
                if (cacheable != null)
                {
                    cacheable.SetChanged(true);
                }
            }
        }
    }

    /// <summary>
    /// Write the summary of the import and show the report.
    /// </summary>
    public void ReportImportResults()
    {
        if (GetDataSource() != null)
        {
            // The summary is written only for descriptors with the summary-format flag, the same
            // condition PrepareContents uses for the header.
            if ((_mImportObjInfo.GetFlags() & FieldDescriptor.ColumnFlags.UseSummaryFormat) != 0)
            {
                // Coordinates are matched exactly, while measurements are tested by the MeasClass
                // bit. A contents type combining Coords with other bits therefore gets no
                // coordinate summary.
                if (_mImportObjInfo.GetContentsType() == GDataSource.DataContentsTypes.Coords)
                {
                    WriteCoordinateSummary(_mImportData.GetCache());
                }

                // Units information
                if ((_mImportObjInfo.GetContentsType() & GDataSource.DataContentsTypes.MeasClass) != 0)
                {
                    WriteMeasurementSummary(_mImportData.GetCache());
                }

                // The recorder is upserted before the report is shown. The NoReport option
                // suppresses only the display.
                ItemRegistry.Upsert(_mImportData.GetRecorder());

                if ((_mImportData.GetOptions() & DataSourceManager.SourceOptions.NoReport) == 0)
                {
                    ReportManager.ShowReportManagerForSource(_mImportData.GetRecorder());
                }
            }
        }
    }

    public override void OnJobCompleted(object l = null)
    {
        // A result that is not an ImportState reaches the overload as null.
        ImportState state = l as ImportState;
        OnJobCompleted(state);
    }

    public override object RunJob()
    {
        // The state starts with context None and no result. Import treats any state other than
        // Close as a completed run.
        ImportState state = new ImportState();
        state.SetContext(ContextValue.None);
        state.ResultDataSource = null;

        // True only when this run opened the data source. Only then is it closed on rejection,
        // abort, fatal stop or exception, so a caller-supplied source stays open.
        bool openedHere = false;

        try
        {
            // The handle is stored in both the local and the field, so helpers reach it through
            // _mImportData and the header writers through the field.
            using (FileHandle inputFile = _gInputStream = new FileHandle(_gPathName))
            {
                // If the file cannot be opened, the state is returned with context None, and
                // Import carries on as if the run had completed.
                if (!_gInputStream.Open(FileAccess.Read, FileMode.Open, FileHandle.LogWriterMode.Default))
                {
                    return state;
                }

                long fileLength = _gInputStream.GetLength();
                // Progress is measured in bytes: the maximum is the file length, and ReadLines
                // sets each position from the file offset.
                SetTotalSteps(fileLength);

                if (_mImportData.GetProgress() != null)
                {
                    _mImportData.GetProgress().SetMaximum(fileLength);
                }

                _mImportData.SetFile(_gInputStream);
                _mImportData.SetSelection(_mImportObjInfo);
                _mImportData.SetImporter(this);

                // In repository mode the parser builds the data source from the state. No
                // transaction, reading, finishing or report steps run in this branch.
                if (_mImportObjInfo.GetDataKind() == ImportMode.Repository)
                {
                    SetDataSource(_mIDataImport.CreateItem(_mImportData) as GDataSource);
                }
                else
                {
                    if (GetDataSource() == null)
                    {
                        // With no caller-supplied source, one is fetched or opened for the key's
                        // contents type and the file's path.
                        SetDataSource(AppHost.GetMessageHub().GetOrOpenDataSource(_mImportData.GetDataKey().GetContentsType(), _mImportData.GetFile().GetPathName(), GDataSource.StorageFormat.None));
                        openedHere = true;
                    }

                    if (GetDataSource() == null)
                    {
                        // Returns null instead of the state, which Import's cast turns into a
                        // non-closed result.
                        return null;
                    }

                    _mImportData.SetDataSource(GetDataSource());
                    // The transaction scope is kept in the shared state. It is committed after
                    // reading, and the finally block always disposes it.
                    _mImportData.SetScope(GetDataSource().BeginTransaction(null));

                    if (GetDataSource().IsMeasContents())
                    {
                        // Measurement sources record the user's scale factor, formatted with a
                        // looked-up format string, as a scale-factor geometry name.
                        _mImportData.GetDataSource().SetGeometryNameInternal(AttributeCatalog.AttributeKind.ScaleFactor,
                            AppHost.GetUserSettings().GetUnitSettings().GetScaleFactor().ToString(CacheDecoder.LookupString(1405739830)));
                    }

                    // The header must be written before parsing so it comes ahead of the per-line
                    // messages in the protocol.
                    PrepareContents();

                    // If the parser rejects the file, a source opened here is closed and unlinked
                    // from the state, and Close tells Import to return null.
                    if (!_mIDataImport.Contains2(_mImportData))
                    {
                        if (openedHere)
                        {
                            AppHost.GetMessageHub().CloseDataSource(GetDataSource());
                            SetDataSource(null);
                            _mImportData.SetDataSource(null);
                        }
                        state.SetContext(ContextValue.Close);
                        return state;
                    }

                    // Line-by-line and whole-file kinds are read here. Any other kind closes a
                    // source opened here, logs the descriptor and returns Close.
                    if (_mImportObjInfo.GetDataKind() == ImportMode.LineByLine)
                    {
                        ReadLines(_mImportData);
                    }
                    else if (_mImportObjInfo.GetDataKind() == ImportMode.WholeFile)
                    {
                        ReadWholeFile(_mImportData);
                    }
                    else
                    {
                        if (openedHere)
                        {
                            AppHost.GetMessageHub().CloseDataSource(GetDataSource());
                            SetDataSource(null);
                        }
                        state.SetContext(ContextValue.Close);
                        Logger.Log(CacheDecoder.LookupString(1405643731), _mImportObjInfo, null, Logger.LogOptions.None);
                        return state;
                    }

                    // The commit runs only after reading has ended normally or by a break. An
                    // exception skips it.
                    _mImportData.GetScope()?.Commit();

                    // The height-range flag is set by a fatal status in ShowMessages. It closes a
                    // source opened here and returns Close; otherwise the result is recorded and
                    // the import finished.
                    if (_mImportData.GetCache().IsHeightRangeSet())
                    {
                        if (openedHere)
                        {
                            AppHost.GetMessageHub().CloseDataSource(GetDataSource());
                            SetDataSource(null);
                        }
                        state.SetContext(ContextValue.Close);
                    }
                    else
                    {
                        state.ResultDataSource = GetDataSource();
                        FinishImport();
                    }

                    // Runs in both branches. ReportImportResults does nothing once the data source
                    // has been cleared.
                    ReportImportResults();
                }
            }
        }
        catch (Exception e) when (!AppState.DisabledFeatures.Enabled)
        {
            // The error is shown against the file path. The filter lets exceptions through while
            // the disabled-features switch is on.
            AppHost.ShowErrorForPath(LogLevel3.Normal, LocalizedStrings.ResourceString126(), _gPathName, e, MessageOptions.None);

            if (GetDataSource() != null)
            {
                if (openedHere)
                {
                    AppHost.GetMessageHub().CloseDataSource(GetDataSource());
                    SetDataSource(null);
                }
            }
        }
        finally
        {
            // Runs whether or not the commit happened, and clears the scope so a later import
            // starts without one.
            _mImportData.GetScope()?.Dispose();
            _mImportData.SetScope(null);
        }

        // After a fatal stop the file is passed on as a text export. The limit is the point count
        // recorded at the stop; for example, a stop at point count 120 gives a limit of 120.
        if (_mImportData.GetCache().IsHeightRangeSet())
        {
            ExportOptions exportOptions = new ExportOptions();
            exportOptions.SetPath(_gPathName);
            exportOptions.SetFormat(Marker.ExportFormat.Text);
            exportOptions.SetLimit(_mImportData.GetCache().GetRecordCount());
            exportOptions.SetFlag(true);
            PluginRegistry.ProcessDocument(exportOptions);
        }

        return state;
    }

    /// <summary>
    /// Called back by the parser for each record through the PointFilter installed by ReadLines and
    /// ReadWholeFile. Returning false reports a Cancel or a failed add.
    /// </summary>
    public bool AcceptPoint(DocumentState iod, MeasurementFilter rd)
    {
        if (rd == null)
        {
            // Without an explicit filter, the settings' primary measurement record is used.
            rd = iod.GetSettings().GetPrimaryMeasData();
        }

        GDataObject pointData;

        if (iod.GetDataKey().GetContentsType() == GDataSource.DataContentsTypes.Coords)
        {
            // Coordinate imports check the point; all other imports check the measurement record.
            pointData = rd.GetPoint();

            // In coordinate imports, a point that is neither fixed nor free is accepted without
            // normalising or storing it.
            if (!rd.GetPoint().IsFixed() && !rd.GetPoint().IsFree())
            {
                return true;
            }
        }
        else
        {
            pointData = rd.GetMeasData();
        }

        // A record with an invalid point id is accepted without storing, and the filter is not
        // reset.
        if (!GPntId.IsValid(pointData.PntId()))
        {
            return true;
        }

        // Cancel returns false, ContinueKeep stores the object, and ContinueSkip stores nothing.
        // Keep and skip both continue to the reset.
        ImportStatus alResult = ProcessPointRecord(iod, rd);

        if (alResult == ImportStatus.Cancel)
        {
            return false;
        }
        else if (alResult == ImportStatus.ContinueKeep)
        {
            if (AddDataObject(iod, pointData, null) == false)
            {
                return false;
            }
        }

        // Clears the record for the next one while keeping the current station.
        ResetMeasurement(rd);

        return true;
    }

    bool IsSkippableLine(string strInput)
    {
        // Empty and whitespace-only lines are checked first, which also makes the strInput[0]
        // below safe.
        if (string.IsNullOrWhiteSpace(strInput))
        {
            return true;
        }

        if (NoCharacters.Contains(strInput[0]))
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Import source data from a generic file line by line
    /// </summary>
    /// <param name="ImportData">Data being imported</param>
    /// <returns></returns>
    public GDataSource ReadLines(DocumentState ImportData)
    {
        // Rewinding makes reading start at the first byte, whatever was read from the file before.
        ImportData.GetFile().Rewind(FileHandle.ReaderOrigin.Start);
        ImportData.GetSettings().SetPointMode(new PointFilter(AcceptPoint));

        // The parser is called three times in sequence: Start with a null line, then Lines for
        // each line, then End with a null line.
        ImportData.GetSettings().SetMode(ReadMode.Start);

        _mIDataImport.ParseLine(null, ImportData);

        ImportData.GetSettings().SetMode(ReadMode.Lines);

        string Inputlinestring;

        // ReadLine returns null at end of file, which ends the loop.
        while ((Inputlinestring = ImportData.GetFile().ReadLine()) != null)
        {
            if (ImportData.GetProgress() != null)
            {
                ImportData.GetProgress().SetPosition(ImportData.GetFile().GetPosition());
            }

            // Every raw line goes to AddPoint before any check, including lines that are later
            // skipped or too long.
            ImportData.GetSettings().AddPoint(Inputlinestring);

            // A line over 2000 characters is reported with its first 80 characters. The loop stops
            // only if the report finalised the import, for example when the user declines to
            // continue. Otherwise the long line is still parsed.
            if (Inputlinestring.Length > 2000)        // Prevent a run away import
            {
                _mImportData.GetSettings().SetImportResult(ImportStatus.LongString);
                _mImportData.GetSettings().SetCurrentLine(Inputlinestring.Substring(0, 80));

                ShowMessages(_mImportData);

                if (_mImportData.GetCache().IsFinalised())
                {
                    break;
                }
            }

            if (IsSkippableLine(Inputlinestring))
            {
                continue;
            }

            // The parser's status is stored as the import result. ShowMessages reads it back
            // through BuildRequest.
            ImportData.GetSettings().AddLine(Inputlinestring);
            ImportData.GetSettings().SetImportResult(_mIDataImport.ParseLine(Inputlinestring, ImportData));

            ShowMessages(_mImportData);

            // Stops when the import has been finalised, by the user or by a fatal status, or when
            // the request level carries the Abort bit.
            if (_mImportData.GetCache().IsFinalised()
                || ((ImportData.GetSettings().BuildRequest().GetLevel() & Severity.Abort) != 0))
            {
                break;
            }
        }

        // The End pass runs after a break as well, so the parser can always flush its last record.
        ImportData.GetSettings().SetMode(ReadMode.End);
        ImportData.GetSettings().AddPoint(null);
        _mIDataImport.ParseLine(null, ImportData);
        ItemRegistry.Upsert(ImportData.GetRecorder());

        // A fatal stop returns null. RunJob does not use this value and checks the flag itself.
        if (ImportData.GetCache().IsHeightRangeSet())
        {
            return null;
        }

        return GetDataSource();
    }

    /// <summary>
    /// Import the whole file at once.
    /// </summary>
    /// <param name="ImportData"></param>
    /// <returns></returns>
    public GDataSource ReadWholeFile(DocumentState ImportData)
    {
        // The parser reads the whole file itself and sends each record to AcceptPoint. This path
        // has no progress updates or per-line ShowMessages calls.
        ImportData.GetFile().Rewind(FileHandle.ReaderOrigin.Start);
        ImportData.GetSettings().SetPointMode(new PointFilter(AcceptPoint));
        _mIDataImport.FindItemByRef(ImportData);

        return GetDataSource();
    }

    /// <summary>
    /// Prepare the filter for the next record, keeping the station.
    /// </summary>
    /// <param name="filter"></param>
    public static void ResetMeasurement(MeasurementFilter filter)
    {
        // A fresh point is created for every record. The station id is carried over from the
        // previous measurement.
        filter.SetPoint(new GPoint(GDataObject.CreationOptions.None));

        GPntId stationId = filter.GetMeasData().GetStation().GetTypedItem();

        GHeight height;
        // The target height carries over to the next record unless the current record is a
        // station. Example: height 1.6 on point 101 gives the next target 1.6, while after a
        // station record the height starts at default.
        if (filter.GetMeasData().IsStationPoint())
        {
            height = default(GHeight);
        }
        else
        {
            height = filter.GetMeasData().GetHeight();
        }

        GMeasData measData = new GMeasData();
        measData.SetHeight(height);
        measData.SetStationId(stationId);
        filter.SetMeasData(measData);

        // Distances are replaced and the filter marked inactive, so no values leak into the next
        // record.
        filter.SetDistances(new DistanceData());
        filter.SetIsActive(false);
    }

    private static string TranslateCode(string code)
    {
        string translated;
        // Returns whatever the code table's lookup leaves in the out value.
        CodeTableRegistry.GetCodeTable().LookupEntry(code, out translated);
        return translated;
    }

    /// <summary>
    /// Normalise and check a point or measurement record before it is stored.
    /// </summary>
    /// <param name="importData"></param>
    /// <param name="filter"></param>
    /// <returns></returns>
    public ImportStatus ProcessPointRecord(DocumentState importData, MeasurementFilter filter)
    {
        // Every processed measurement gets the current time as its modification time, and its code
        // is translated through the code table.
        filter.GetMeasData().SetModifiedAt(DateTime.Now);
        filter.GetMeasData().SetPntCode((GPntCode)TranslateCode(filter.GetMeasData().GetCode().GetCode()));

        // An id without a prefix is rebuilt with the user's number prefix.
        if (!filter.GetMeasData().PntId().GetPrefix().HasValue())
        {
            filter.GetMeasData().SetPntId(new GPntId(filter.GetMeasData().PntId(), AppHost.GetUserSettings().GetPointSettings().GetNumberPrefix()));
        }

        // The branch depends on the data source type. A source that is none of the three keeps the
        // record after only the id and code changes above.
        if (importData.GetDataSource().IsCoordinates())
        {
            var importSettings = AppHost.GetUserSettings().GetImportSettings();

            GPoint point = filter.GetPoint();
            point.SetPntCode((GPntCode)TranslateCode(point.GetCode().GetCode()));

            // Points that are neither fixed, free nor matching the detail filter are skipped.
            if (!point.IsFixed() && !point.IsFree() && !point.MatchesFilter(AttributeFilter.Detail))
            {
                return ImportStatus.ContinueSkip;
            }

            // Only points with an A or B coordinate are swapped, scaled and counted in the
            // statistics. Other points are still kept.
            if (point.HasCoordinateA() || point.HasCoordinateB())
            {
                // Swapping happens only for YX-style descriptors with the SwapXY setting on.
                if (importData.GetSelection().GetStyle() == FieldDescriptor.ColumnStyle.YX && importSettings.SwapXY)
                {
                    GCoordinate firstCoordinate = point.GetCoordinateA();
                    point.SetX(point.GetCoordinateB());
                    point.SetY(firstCoordinate);
                }

                // A scale within 1e-8 of zero is ignored rather than applied, so zero means
                // unscaled. Example: X 1000 with XScale 0.001 becomes 1. After a swap, coordinate
                // A holds the former B value.
                if (point.HasCoordinateA() && !MathUtil.IsNearZero(importSettings.XScale, 1e-08))
                {
                    point.SetXValue((double)point.GetCoordinateA() * importSettings.XScale);
                }

                if (point.HasCoordinateB() && !MathUtil.IsNearZero(importSettings.YScale, 1e-08))
                {
                    point.SetYValue((double)point.GetCoordinateB() * importSettings.YScale);
                }

                // Z is scaled as X and Y are, when the point has a Z value (coordinate C).
                if (point.HasCoordinateC() && !MathUtil.IsNearZero(importSettings.ZScale, 1e-08))
                {
                    point.SetZValue((double)point.GetCoordinateC() * importSettings.ZScale);
                }

                importData.GetCache().RecordPoint(point);
            }
        }
        else if (importData.GetDataSource().IsPolarOnly())
        {
            var importSettings = AppHost.GetUserSettings().GetImportSettings();

            GMeasData meas = filter.GetMeasData();
            meas.SetPntCode((GPntCode)TranslateCode(meas.GetCode().GetCode()));

            // A zero distance is cleared so it counts as absent in all later checks.
            if (meas.HasDistance() && MathUtil.IsNearZero((double)meas.GetDistance(), 1e-08))
            {
                meas.ClearDistance();
            }

            // Records imported while the user's scale is not applied are marked as not
            // scale-corrected.
            if (!AppHost.GetUserSettings().GetUnitSettings().IsScaleApplied())
            {
                meas.AddAttribute(DataObjectAttributes.ScaleNotCorrected);
            }

            // A zero height difference is cleared only when there is no distance.
            if (!meas.HasDistance() && meas.HasHeightDifference() && MathUtil.IsNearZero((double)meas.GetHeightDifference(), 1e-08))
            {
                meas.ClearHeightDifference();
            }

            // Zenith is in radians. Above π the reading is on the second face; for example, 4.0 is
            // above 3.1416 and gets the Face attribute.
            if (meas.HasZenith() && (double)meas.GetZenith() > Math.PI)
            {
                meas.AddAttribute(DataObjectAttributes.Face);
            }

            // With no zenith, a missing or zero height is filled with the default target height,
            // but only if that default is ready.
            if (!meas.HasZenith())
            {
                if (!meas.HasHeight() || MathUtil.IsNearZero((double)meas.GetHeight(), 1e-08))
                {
                    if (importSettings.DefaultTargetHeight.IsReady())
                    {
                        meas.SetHeight(importSettings.DefaultTargetHeight);
                    }
                }
            }

            // A non-station record still without height gets the default even when it is not
            // ready.
            if (!meas.IsStationPoint() && !meas.HasHeight())
            {
                meas.SetHeight(importSettings.DefaultTargetHeight);
            }

            // A zero target height is cleared unless the AllowZeroHeight setting is on. Station
            // records keep theirs.
            if (meas.HasHeight() && !importSettings.AllowZeroHeight && MathUtil.IsNearZero((double)meas.GetHeight(), 1e-08) && !meas.IsStationPoint())
            {
                meas.ClearHeight();
            }

            // Slope distances get the Slope attribute. They add to the statistic that triggers the
            // summary's slope warning, either always when CountSlopeDistances is on, or otherwise
            // only when the distance cannot be resolved.
            if (meas.HasDistance() && filter.GetDistanceType() == GMeasData.DistanceKind.DST_SLOPE)
            {
                filter.GetMeasData().SetDistance(new GDistance(filter.GetMeasData().GetDistance(), GDistance.DistAttributes.Slope));

                if (importSettings.CountSlopeDistances)
                {
                    FieldPositions stats = importData.GetCache().GetMeasurementStats();
                    int slopeCount = stats.GetAngleColumn();
                    stats.SetAngleColumn(slopeCount + 1);
                }
                else if (!GeometryOps.TryResolveDistance(meas))
                {
                    FieldPositions stats = importData.GetCache().GetMeasurementStats();
                    int slopeCount = stats.GetAngleColumn();
                    stats.SetAngleColumn(slopeCount + 1);
                }
            }

            // The report step runs before any skip below, and its result is not checked.
            StoreMeasurement(importData, filter.GetDistances(), meas, importData.GetRecorder());

            // A station record has its observations cleared and becomes its own station, which
            // ResetMeasurement then carries to later records.
            if (meas.IsStationPoint())
            {
                meas.SetOrientation(false);
                meas.SetAttribute(DataObjectAttributes.Face, false);
                meas.ClearHorizontalAngle();
                meas.ClearZenith();
                meas.ClearDistance();
                meas.ClearHeightDifference();
                meas.SetStationId(meas.PntId().GetTypedItem());
            }

            // Codes containing any configured orientation code mark the record as an orientation.
            if (CodeTableRegistry.GetCodeTable().ContainsAnyPart(meas.GetCode(), AppHost.GetUserSettings().GetCodeSettings().OrientationCodes))
            {
                meas.AddAttribute(DataObjectAttributes.Orientation);
            }

            // A target without a horizontal angle is skipped, though the report step above has
            // already run for it.
            if (!meas.IsStationPoint() && !meas.HasHorizontalAngle())
            {
                return ImportStatus.ContinueSkip;
            }

            if (meas.IsStationPoint() || meas.HasHorizontalAngle())
            {
                // Cancel is returned only when the height formula cannot be evaluated; range
                // warnings do not cancel.
                if (!CheckMeasurement(importData.GetSettings(), filter))
                {
                    return ImportStatus.Cancel;
                }
            }

            importData.GetCache().RecordMeasurement(meas, importData.GetSettings().GetPrimaryMeasData());
        }
        else if (importData.GetDataSource().IsLevellingOnly())
        {
            GMeasData levelling = filter.GetMeasData();
            levelling.SetPntCode((GPntCode)TranslateCode(levelling.GetCode().GetCode()));

            // Levelling records drop a zero distance, and only records with a back, forward or
            // side reading are checked, counted and kept.
            if (levelling.HasDistance() && MathUtil.IsNearZero((double)levelling.GetDistance(), 1e-08))
            {
                levelling.ClearDistance();
            }

            if (levelling.HasLevellingBack() || levelling.HasLevellingForward() || levelling.HasLevellingSide())
            {
                // While the X-column statistic is still zero, the levelling record is marked as a
                // station.
                if (importData.GetCache().GetMeasurementStats().GetXColumn() == 0)
                {
                    levelling.AddAttribute(DataObjectAttributes.Station);
                }

                if (!CheckMeasurement(importData.GetSettings(), filter))
                {
                    return ImportStatus.Cancel;
                }

                importData.GetCache().RecordMeasurement(levelling, importData.GetSettings().GetPrimaryMeasData());
            }
            else
            {
                return ImportStatus.ContinueSkip;
            }
        }

        return ImportStatus.ContinueKeep;
    }

    /// <summary>
    /// Write warnings for values out of the usual range.
    /// </summary>
    private bool CheckMeasurement(global::ImportState settings, MeasurementFilter filter)
    {
        // Writes a protocol warning for each value outside its range. It returns false only when
        // the height formula cannot be evaluated.
        GMeasData meas = filter.GetMeasData();
        string strLine = string.Format(CacheDecoder.LookupString(1405701978), settings.GetPointCount());
        ValueFormatter formatter = _mImportData.GetRecorder().GetTranslator();

        if (meas.HasDistance())
        {
            // Distances outside 0.1 to 10000 are warned; for example, 0.05 gets a warning.
            if ((double)meas.GetDistance() < 0.1 || (double)meas.GetDistance() > 10000d)
            {
                string strStation = formatter.Format(meas.GetStation(), ValueFormatter.FormatOptions.Short);
                string strTarget = formatter.Format(meas.PntId(), ValueFormatter.FormatOptions.Short);
                string strValue = formatter.Format(meas.GetDistance());
                _mImportData.GetRecorder().WriteRaw(string.Format(ImportMessages.DistanceOutOfRange(), strLine, strStation, strTarget, strValue), ActionMode.None);
            }
        }

        if (meas.HasHorizontalAngle())
        {
            // Horizontal angles must lie in [0, 2π).
            if ((double)meas.GetHorizontalAngle() < 0d || (double)meas.GetHorizontalAngle() >= 2 * Math.PI)
            {
                string strStation = formatter.Format(meas.GetStation(), ValueFormatter.FormatOptions.Short);
                string strTarget = formatter.Format(meas.PntId(), ValueFormatter.FormatOptions.Short);
                string strValue = formatter.Format(meas.GetHorizontalAngle());
                _mImportData.GetRecorder().WriteRaw(string.Format(ImportMessages.HorizontalAngleOutOfRange(), strLine, strStation, strTarget, strValue), ActionMode.None);
            }
        }

        if (meas.HasZenith())
        {
            GAngle zenith = meas.GetZenith();
            // Second-face zeniths are folded onto the first face before checking. Example: 5.0 rad
            // becomes 2π−5.0 ≈ 1.283 rad ≈ 81.7 gon, which is inside 50–150 gon.
            if ((double)zenith > Math.PI)
            {
                zenith = (GAngle)(2 * Math.PI) - zenith;
            }

            if ((double)zenith < (double)GAngle.FromGon(50d) || (double)zenith > (double)GAngle.FromGon(150d))
            {
                string strStation = formatter.Format(meas.GetStation(), ValueFormatter.FormatOptions.Short);
                string strTarget = formatter.Format(meas.PntId(), ValueFormatter.FormatOptions.Short);
                string strValue = formatter.Format(meas.GetZenith());
                _mImportData.GetRecorder().WriteRaw(string.Format(ImportMessages.ZenithOutOfRange(), strLine, strStation, strTarget, strValue), ActionMode.None);
            }
        }

        // The configured formula is evaluated on the record and must yield 1 within 1e-8. Any
        // other result writes a height warning.
        string heightFormula = AppHost.GetUserSettings().GetImportSettings().HeightCheckFormula;

        if (meas.HasHeight() && !string.IsNullOrEmpty(heightFormula))
        {
            FormulaEvaluator evaluator = new FormulaEvaluator();
            double result;

            if (!evaluator.EvaluateMeasData(heightFormula, meas, out result))
            {
                // An unevaluable formula shows an error and makes ProcessPointRecord return
                // Cancel.
                AppHost.ShowErrorMessage(LogLevel3.Normal, LocalizedStrings.ResourceString114(), heightFormula, null, MessageOptions.None);
                return false;
            }

            if (!MathUtil.IsWithinTolerance(result, 1d, 1e-08))
            {
                string strStation = formatter.Format(meas.GetStation(), ValueFormatter.FormatOptions.Short);
                string strTarget = formatter.Format(meas.PntId(), ValueFormatter.FormatOptions.Short);
                string strValue = formatter.Format(meas.GetHeight());
                _mImportData.GetRecorder().WriteRaw(string.Format(ImportMessages.HeightCheckFailed(), strLine, strStation, strTarget, strValue), ActionMode.None);
            }
        }

        return true;
    }

    public static bool AddDataObject(DocumentState importData, GDataObject dataObject, IScope scope)
    {
        // Every add is marked imported and new. Unless duplicates are allowed, existing objects
        // are checked and replaced.
        GDataSource.SourceKind kind = GDataSource.SourceKind.Imported | GDataSource.SourceKind.AddNew;

        if ((importData.GetFlags() & DataSourceManager.SourceFlags.AllowDuplicates) == 0)
        {
            kind |= GDataSource.SourceKind.CheckDuplicates | GDataSource.SourceKind.ReplaceExisting;
        }

        // A valid modification date adds KeepDate. Objects without one are added without that
        // flag.
        if (GDataObject.IsValidDate(dataObject.GetModifiedAt()))
        {
            kind |= GDataSource.SourceKind.KeepDate;
        }

        if (!importData.GetDataSource().AddObject(dataObject, scope, kind, importData.GetLayout()))
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Write the header of the import to the protocol.
    /// </summary>
    public void PrepareContents()
    {
        // Header counterpart of ReportImportResults, with the same flag and contents-type tests.
        if (GetDataSource() != null && (_mImportObjInfo.GetFlags() & FieldDescriptor.ColumnFlags.UseSummaryFormat) != 0)
        {
            if (_mImportObjInfo.GetContentsType() == GDataSource.DataContentsTypes.Coords)
            {
                WriteCoordinateHeader();
            }

            if ((_mImportObjInfo.GetContentsType() & GDataSource.DataContentsTypes.MeasClass) != 0)
            {
                WriteMeasurementHeader();
            }
        }
    }

    /// <summary>
    /// Print import comments to the Interface.
    /// </summary>
    /// <param name="impStatus"></param>
    public static void ShowMessages(DocumentState impStatus)
    {
        // The level bits are tested independently, so one status can write a line, prompt the user
        // and stop the import.
        ConfigEntry2 impMessage = impStatus.GetSettings().BuildRequest();

        // Non-fatal message
        if ((impMessage.GetLevel() & Severity.Error) != 0)
        {
            // The line label uses the settings' point count in a looked-up format.
            string strLines = string.Format(CacheDecoder.LookupString(1405701978), impStatus.GetSettings().GetPointCount());

            string strMessage;

            if ((impMessage.GetLevel() & Severity.InvalidCode) != 0)
            {
                string strPrevious = impStatus.GetSettings().GetPreviousLine();
                string strDirection = CacheDecoder.LookupString(1405709650);

                // The default direction text is replaced by the data-type description when the
                // type is set.
                if (impStatus.GetSettings().GetDataType() != DataType.Unset)
                {
                    strDirection = PointRecorder.GetDescription(impStatus.GetSettings().GetDataType());
                }

                strMessage = string.Format(ResourceStrings8.InvalidCodeMessage(), strLines, strDirection,
                                           impStatus.GetSettings().BuildRequest().GetLabel(), strPrevious, impStatus.GetSettings().GetCurrentLine());
            }
            else
            {
                // Other errors print the line label, the request label and the current line.
                strMessage = string.Format(ResourceStrings8.ImportLineMessage(), strLines,
                                           impStatus.GetSettings().BuildRequest().GetLabel(), impStatus.GetSettings().GetCurrentLine());
            }

            impStatus.GetRecorder().WriteRaw(strMessage, ActionMode.None);
        }

        // Ask the user whether to go on
        if ((impMessage.GetLevel() & Severity.AskUser) != 0 && !impStatus.IsDirty())
        {
            // The prompt is shown only while the state is not dirty. The override cursor is
            // cleared first so the dialog shows the normal cursor.
            Mouse.OverrideCursor = null;

            App.Views.ImportErrorDialog errorDialog = new App.Views.ImportErrorDialog(impStatus);
            bool? dialogResult = errorDialog.ShowDialog();

            // A false result finalises the import so reading stops. True or null continues.
            if (dialogResult == false)
            {
                impStatus.GetCache().SetFinalised(true);
            }
        }

        // Fatal error, stop the import
        if ((impMessage.GetLevel() & Severity.Fatal) != 0)
        {
            // A fatal status sets the height-range flag, which RunJob treats as a stop. It also
            // stores the point count as the record limit for the export in RunJob.
            impStatus.GetCache().SetHeightRangeSet(true);
            impStatus.GetCache().SetRecordCount(impStatus.GetSettings().GetPointCount());
            impStatus.GetCache().SetFinalised(true);
        }
    }

    private void WriteCoordinateHeader()
    {
        PointRecorder recorder = _mImportData.GetRecorder();
        // Writes a section title, a table with the source file and data source, then one blank
        // line.
        recorder.WriteWithFlags(ResourceStrings8.CoordinateImportTitle(), ActionMode.SectionTitle);

        TextTable headerTable = new TextTable();
        headerTable.AddEntry(ResourceStrings8.SourceFileLabel(), recorder.GetTranslator().Format(_gInputStream), DataType.Unset, CellFlags.None);
        headerTable.AddEntry(ResourceStrings8.DataSourceLabel(), recorder.GetTranslator().Format(GetDataSource()), DataType.Unset, CellFlags.None);

        recorder.ApplyLayout(headerTable, FormatOptions.None);
        recorder.WriteBlankLines(1);
    }

    /// <summary>
    /// Write the coordinate statistics of the import.
    /// </summary>
    /// <param name="stats"></param>
    private void WriteCoordinateSummary(MeasurementAccumulator stats)
    {
        PointRecorder recorder = _mImportData.GetRecorder();
        ValueFormatter formatter = recorder.GetTranslator();
        // One looked-up format string is shared by every pair and range row.
        string strFormat = CacheDecoder.LookupString(1405643533);

        recorder.WriteBlankLines(1);
        recorder.WriteRaw(ResourceStrings8.ImportSummaryTitle(), ActionMode.Heading);

        var coordinateStats = stats.GetCoordinateStats();

        TextTable declGrid = new TextTable();
        declGrid.AddEntry(ResourceStrings8.PointCountLabel(), coordinateStats.GetTotal().ToString(), DataType.Unset, CellFlags.None);
        declGrid.AddEntry(ResourceStrings8.PassLabel(), stats.GetPassIndex().ToString(), DataType.Unset, CellFlags.None);

        // The duplicate row appears only when the count is above zero.
        if (coordinateStats.GetEmptyRowCount() > 0)
        {
            declGrid.AddEntry(ResourceStrings8.DuplicateCountLabel(), coordinateStats.GetEmptyRowCount().ToString(), DataType.Unset, CellFlags.None);
        }

        declGrid.AddEntry(ResourceStrings8.FixedPointsLabel(), string.Format(strFormat, coordinateStats.GetWithHeight(), coordinateStats.GetWithoutHeight()), DataType.Unset, CellFlags.None);
        declGrid.AddEntry(ResourceStrings8.DetailPointsLabel(), string.Format(strFormat, coordinateStats.GetCoded(), coordinateStats.GetUncoded()), DataType.Unset, CellFlags.None);

        var ranges = coordinateStats.GetBounds();

        // The point id range is listed only once the minimum id is ready. The X, Y and Z rows
        // appear only when their maximum has a value.
        if (ranges.GetMinId().IsReady())
        {
            declGrid.AddEntry(ResourceStrings8.PointIdRangeLabel(), string.Format(strFormat,
                formatter.Format(ranges.GetMinId(), ValueFormatter.FormatOptions.Short).Trim(),
                formatter.Format(ranges.GetMaxId(), ValueFormatter.FormatOptions.Short).Trim()), DataType.Unset, CellFlags.None);
        }

        if (ranges.GetMaxX().HasValue())
        {
            declGrid.AddEntry(ResourceStrings8.XRangeLabel(), string.Format(strFormat, formatter.Format(ranges.GetMinX()), formatter.Format(ranges.GetMaxX())), DataType.X, CellFlags.None);
        }

        if (ranges.GetMaxY().HasValue())
        {
            declGrid.AddEntry(ResourceStrings8.YRangeLabel(), string.Format(strFormat, formatter.Format(ranges.GetMinY()), formatter.Format(ranges.GetMaxY())), DataType.Y, CellFlags.None);
        }

        if (ranges.GetMaxZ().HasValue())
        {
            declGrid.AddEntry(ResourceStrings8.ZRangeLabel(), string.Format(strFormat, formatter.Format(ranges.GetMinZ()), formatter.Format(ranges.GetMaxZ())), DataType.Z, CellFlags.None);
        }

        recorder.ApplyLayout(declGrid, FormatOptions.None);
        recorder.WriteBlankLines(1);
    }

    private void WriteMeasurementHeader()
    {
        PointRecorder recorder = _mImportData.GetRecorder();
        recorder.WriteWithFlags(ResourceStrings8.MeasurementImportTitle(), ActionMode.SectionTitle);

        double scaleFactor = AppHost.GetUserSettings().GetUnitSettings().GetScaleFactor();

        TextTable headerTable = new TextTable();
        headerTable.AddEntry(ResourceStrings8.MeasSourceFileLabel(), recorder.GetTranslator().Format(_gInputStream), DataType.Unset, CellFlags.None);
        headerTable.AddEntry(ResourceStrings8.MeasDataSourceLabel(), recorder.GetTranslator().Format(GetDataSource()), DataType.Unset, CellFlags.None);
        // The factor is shown together with (factor−1)·100000; for example, 1.0001 shows 10.
        headerTable.AddEntry(ResourceStrings8.ScaleFactorLabel(), string.Format(ResourceStrings8.ScaleFactorFormat(), scaleFactor, (scaleFactor - 1d) * 100000d), DataType.Unset, CellFlags.None);

        recorder.ApplyLayout(headerTable, FormatOptions.None);

        // Factors outside 0.9995–1.00015 are warned; for example, 0.9994 is out of range.
        if (scaleFactor < 0.9995 || scaleFactor > 1.00015)
        {
            recorder.WriteRaw(ResourceStrings8.ScaleFactorOutOfRange(), ActionMode.Warning);
        }

        // A factor of exactly 1 gets its own warning that no scale factor has been set.
        if (scaleFactor == 1d)
        {
            recorder.WriteRaw(ResourceStrings8.ScaleFactorNotSet(), ActionMode.Warning);
        }

        // A non-empty MLS input path is echoed in a warning line.
        if (!string.IsNullOrWhiteSpace(AppHost.GetUserSettings().GetImportSettings().MLSInputPath))
        {
            recorder.WriteRaw(ResourceStrings8.MlsInputPathPrefix() + AppHost.GetUserSettings().GetImportSettings().MLSInputPath, ActionMode.Warning);
        }

        recorder.WriteBlankLines(1);
    }

    /// <summary>
    /// Write the measurement statistics of the import.
    /// </summary>
    /// <param name="stats"></param>
    private void WriteMeasurementSummary(MeasurementAccumulator stats)
    {
        PointRecorder recorder = _mImportData.GetRecorder();
        ValueFormatter formatter = recorder.GetTranslator();
        FieldPositions measStats = stats.GetMeasurementStats();

        // This statistic counts the slope distances from ProcessPointRecord. Any count above zero
        // writes the slope distance warning.
        if (measStats.GetAngleColumn() > 0)
        {
            recorder.WriteRaw(ResourceStrings8.SlopeDistanceWarning(), ActionMode.None);
        }

        recorder.WriteBlankLines(1);
        recorder.WriteRaw(ResourceStrings8.ImportSummaryTitle(), ActionMode.Heading);

        string strFormat = CacheDecoder.LookupString(1405682840);
        string strPairFormat = CacheDecoder.LookupString(1405643549);
        string strRangeFormat = CacheDecoder.LookupString(1405643533);

        // The column rows are always written. The id, distance, height and angle range rows appear
        // only when their minimum is ready.
        TextTable measGrid = new TextTable();
        measGrid.AddEntry(ResourceStrings8.XColumnLabel(), string.Format(strFormat, measStats.GetXColumn()), DataType.Unset, CellFlags.None);
        measGrid.AddEntry(ResourceStrings8.YColumnLabel(), string.Format(strFormat, measStats.GetYColumn()), DataType.Unset, CellFlags.None);
        measGrid.AddEntry(ResourceStrings8.ZColumnLabel(), string.Format(strFormat, measStats.GetZColumn()), DataType.Unset, CellFlags.None);
        measGrid.AddEntry(ResourceStrings8.CodeColumnLabel(), string.Format(strFormat, measStats.GetCodeColumn()), DataType.Unset, CellFlags.None);
        measGrid.AddEntry(ResourceStrings8.DateColumnLabel(), string.Format(strFormat, measStats.GetDateColumn()), DataType.Unset, CellFlags.None);
        measGrid.AddEntry(ResourceStrings8.TimeColumnLabel(), string.Format(strFormat, measStats.GetTimeColumn()), DataType.Unset, CellFlags.None);
        measGrid.AddEntry(ResourceStrings8.InstrumentObserverLabel(), string.Format(strPairFormat, measStats.GetInstrumentColumn(), measStats.GetObserverColumn()), DataType.Unset, CellFlags.None);
        measGrid.AddEntry(ResourceStrings8.HeightDistanceLabel(), string.Format(strPairFormat, measStats.GetHeightColumn(), measStats.GetDistanceColumn()), DataType.Unset, CellFlags.None);

        var ranges = measStats.GetColumnMap();

        if (ranges.GetMinId().IsReady())
        {
            measGrid.AddEntry(ResourceStrings8.MeasPointIdRangeLabel(), string.Format(strRangeFormat,
                formatter.Format(ranges.GetMinId(), ValueFormatter.FormatOptions.Short).Trim(),
                formatter.Format(ranges.GetMaxId(), ValueFormatter.FormatOptions.Short).Trim()), DataType.Unset, CellFlags.None);
        }

        if (ranges.GetMinDistance().IsReady())
        {
            measGrid.AddEntry(ResourceStrings8.DistanceRangeLabel(), string.Format(strRangeFormat, formatter.Format(ranges.GetMinDistance()), formatter.Format(ranges.GetMaxDistance())), DataType.Unset, CellFlags.None);
        }

        if (ranges.GetMinHeight().IsReady())
        {
            measGrid.AddEntry(ResourceStrings8.HeightRangeLabel(), string.Format(strRangeFormat, formatter.Format(ranges.GetMinHeight()), formatter.Format(ranges.GetMaxHeight())), DataType.Unset, CellFlags.None);
        }

        if (ranges.GetMinAngle().IsReady())
        {
            measGrid.AddEntry(ResourceStrings8.AngleRangeLabel(), string.Format(strRangeFormat, formatter.Format(ranges.GetMinAngle()), formatter.Format(ranges.GetMaxAngle())), DataType.Unset, CellFlags.None);
        }

        recorder.ApplyLayout(measGrid, FormatOptions.None);
        recorder.WriteBlankLines(1);
    }

    public static bool StoreMeasurement(DocumentState importData, DistanceData distanceData, GMeasData measData, PointRecorder recorder)
    {
        // Without distance data, the step is logged and reports false; ProcessPointRecord does not
        // check the result.
        if (distanceData == null)
        {
            Logger.Log(CacheDecoder.LookupString(1405643631));
            return false;
        }

        return GeometryValidator.WriteMeasurementReport(distanceData, measData, importData.GetRootElement(), recorder);
    }

    #endregion

    /// <summary>
    /// RunJob's result. A Close context tells Import to return null, and ResultDataSource is set
    /// only on a successful non-repository import.
    /// </summary>
    private sealed class ImportState : ContextHolder
    {
        public GDataSource ResultDataSource;
    }

    /// <summary>
    /// The global:: qualifier reaches the top-level ImportState, because the nested ImportState in
    /// this class has the same name.
    /// </summary>
    public delegate ImportStatus ReadLineHandler(string line, ViewBase3 view, global::ImportState state, PointFilter filter);

    /// <summary>
    /// The signature AcceptPoint matches. A null filter makes it use the settings' primary
    /// measurement record.
    /// </summary>
    public delegate bool PointFilter(DocumentState importData, MeasurementFilter filter = null);

    public delegate GDataSource DataSourceFactory(ViewBase3 view);

    public delegate ImportStatus LineProcessor(ViewBase3 view, global::ImportState state, PointFilter filter);

}
