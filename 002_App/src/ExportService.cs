/*
 * Exports a document's records to a file through a validator object that renders each record as
 * text. A constructor creates that validator from the type named by the document's binding view.
 * RunExport then checks that no data source holds the file, sets up a ViewContext, and either lets
 * the validator do the whole file or drives it record by record. In record mode a document Begin,
 * the records and a document End are rendered in that order, with the records written flat or
 * nested under stations. The ViewContext's format and palette are shared state, set just before
 * each validator call.
 */
using System;
using System.IO;
using System.Windows.Input;

using Zalsatra.Core.BaseTypes;
using Zalsatra.Core.Data.DataSource;
using Zalsatra.Core.Data.Index;

public sealed class ExportService
{
    /// <summary>
    /// Validator that renders records. It stays null when the second constructor finds no value
    /// type, or when the created object does not implement IPointValidator.
    /// </summary>
    private IPointValidator mProcessor;

    /// <summary>
    /// Takes the validator type from the document's current view without touching the filter index.
    /// A view that is not a BindingDescriptor makes the next line throw a NullReferenceException.
    /// </summary>
    public ExportService(ContentDocument _Document)
    {
        BindingDescriptor binding = _Document.GetView() as BindingDescriptor;
        // Activator.CreateInstance needs a public parameterless constructor on that type. The as
        // cast leaves the processor null if the instance is not an IPointValidator.
        SetProcessor(Activator.CreateInstance(binding.GetValueType2()) as IPointValidator);
    }

    /// <summary>
    /// Picks the code-group entry whose binding equals _BindingId and sets the document's filter
    /// index to it before the view is read.
    /// </summary>
    public ExportService(ContentDocument _Document, UniqueId _BindingId)
    {
        // Stays -1 when no entry matches, and that -1 is passed to SetFilterIndex unchanged.
        int index = -1;
        for (int i = 0; i < _Document.GetCodeGroup().GetEntries().Count; i++)
        {
            if (_Document.GetCodeGroup().GetEntries()[i].GetBinding() == _BindingId)
            {
                // A second match is logged but not fatal, and the loop goes on, so the last match
                // wins: for matches at entries 1 and 4, index ends as 4.
                if (index >= 0)
                {
                    Logger.Log(CacheDecoder.LookupString(1405716608), _BindingId, null, Logger.LogOptions.None);
                }
                index = i;
            }
        }
        _Document.SetFilterIndex(index);
        BindingDescriptor binding = _Document.GetView() as BindingDescriptor;
        // With no value type the constructor logs and returns, leaving the processor null.
        if (binding.GetValueType2() == null)
        {
            Logger.Log(CacheDecoder.LookupString(1405716724), _BindingId, null, Logger.LogOptions.None);
            return;
        }
        SetProcessor(Activator.CreateInstance(binding.GetValueType2()) as IPointValidator);
    }

    public IPointValidator GetProcessor()
    {
        return mProcessor;
    }

    public void SetProcessor(IPointValidator _Processor)
    {
        mProcessor = _Processor;
    }

    /// <summary>
    /// Only GPoint entities in Standard column style are changed; the copy that ProcessObject
    /// made is modified before it is formatted.
    /// </summary>
    private static void NormalizePoint(ViewContext _Context, GDataObject _Entity)
    {
        GPoint pt = _Entity as GPoint;
        if (pt == null)
            return;
        if (_Context.GetData().GetStyle() == FieldDescriptor.ColumnStyle.Standard)
        {
            // Unless the prefix is kept, the point id is rebuilt around its current id with a new
            // GNumPrefix.
            if (!AppHost.GetUserSettings().GetExportSettings().KeepNumberPrefix)
                pt.SetPntId(new GPntId(pt.PntId(), new GNumPrefix()));
            // Coordinate reduction, the Z measure mode and the code handling below all run only
            // when NormalizeCoordinates is set.
            if (AppHost.GetUserSettings().GetExportSettings().NormalizeCoordinates)
            {
                // Each axis is reduced only if the point has it, so absent coordinates get no
                // value here.
                if (pt.HasCoordinateA())
                    pt.SetXValue((double)AppHost.GetUserSettings().GetCoordinateOptions().ReduceCoordinate(pt.GetCoordinateA()));
                if (pt.HasCoordinateB())
                    pt.SetYValue((double)AppHost.GetUserSettings().GetCoordinateOptions().ReduceCoordinate(pt.GetCoordinateB()));
                if (pt.HasCoordinateC())
                    pt.SetZValue((double)AppHost.GetUserSettings().GetCoordinateOptions().ReduceCoordinate(pt.GetCoordinateC()));
                // The mode is applied after the reductions, so AlwaysZero overrides a reduced Z.
                // Reset clears the coordinate flag instead of writing a value, and modes without a
                // case leave Z as reduced.
                switch (AppHost.GetUserSettings().GetExportSettings().MeasureMode)
                {
                    case InstrumentSettings.MeasureMode.AlwaysZero:
                        pt.SetZValue(0d);
                        break;
                    case InstrumentSettings.MeasureMode.ZeroIfMissing:
                        // ZeroIfMissing sets Z to 0 only for points that have no Z value.
                        if (!pt.HasCoordinateC())
                            pt.SetZValue(0d);
                        break;
                    case InstrumentSettings.MeasureMode.Reset:
                        pt.ResetCoordinateFlag();
                        break;
                }
                // When codes are not converted, the copy's point code is set to null.
                if (AppHost.GetUserSettings().GetExportSettings().ConvertCodes)
                    pt.SetPntCode((GPntCode)AppHost.GetUiState().GetCodeName(pt.GetCode()));
                else
                    pt.SetPntCode(null);
            }
        }
    }

    /// <summary>
    /// Writes each record of the layout's data source in cursor order, wrapping runs of measurement
    /// records in sections and writing every other record with the Plain format. It returns false
    /// on a null record, a failed write or a failed ProcessObject.
    /// </summary>
    public bool WriteFlatRecords(ViewContext _Context, FileHandle _File)
    {
        GDataSourceCursor cursor = new GDataSourceCursor(_Context.GetLayout().GetDataSource(), GDataSourceCursor.eOptions.eOptions_none, null);
        // With the Selected container flag, the cursor skips unselected records.
        if ((_Context.GetLayout().GetContainer() & ContentBox.Selected) != 0)
        {
            cursor.AddSearchFlags(GDataSourceCursor.SearchFlags.SkipUnselected);
        }
        // Unknown stands for no open section: Detail has the value of None.
        AttributeFilter section = AttributeFilter.Unknown;
        Logger.WriteLog(CacheDecoder.LookupString(1405716538) + _File.ToString(), null);
        while (cursor.Next())
        {
            GDataObject entity = cursor.Get();
            // A null record ends the export as a failure rather than being skipped.
            if (entity == null)
                return false;
            string error;
            if (entity is GMeasData)
            {
                // Station takes precedence over Orientation, and a measurement matching neither
                // counts as Detail.
                AttributeFilter group = entity.MatchesFilter(AttributeFilter.Station) ? AttributeFilter.Station : entity.MatchesFilter(AttributeFilter.Orientation) ? AttributeFilter.Orientation : AttributeFilter.Detail;
                // A section changes only when the group changes. For Station, Detail, Detail,
                // Orientation the calls are: Begin Station and Item; End, Begin Detail and two
                // Items; End, Begin Orientation and Item.
                if (group != section)
                {
                    if (section != AttributeFilter.Unknown)
                    {
                        // End runs before SetFormat, so it still carries the closing section's
                        // format. Section markers pass a null entity to the validator.
                        _Context.SetPalette(CursorPhase.End);
                        GetProcessor().TryValidate(_Context, null, out error);
                        if (!WriteMessage(_File, error))
                            return false;
                    }
                    if (entity.MatchesFilter(AttributeFilter.Station))
                        _Context.SetFormat(Format.Station);
                    else if (entity.MatchesFilter(AttributeFilter.Orientation))
                        _Context.SetFormat(Format.Orientation);
                    else
                        _Context.SetFormat(Format.Detail);
                    _Context.SetPalette(CursorPhase.Begin);
                    GetProcessor().TryValidate(_Context, null, out error);
                    // Only the text from TryValidate is written here; null or empty text writes
                    // nothing.
                    if (!WriteMessage(_File, error))
                        return false;
                    section = group;
                }
            }
            else
            {
                // Non-measurement records leave the section variable as it is, so a later
                // measurement of the same group does not reopen it.
                _Context.SetFormat(Format.Plain);
            }
            _Context.SetPalette(CursorPhase.Item);
            if (!ProcessObject(_Context, entity, out error))
            {
                Logger.WriteLog(CacheDecoder.LookupString(1405716487), null);
                return false;
            }
            // Unlike WriteMessage, this also writes an empty string; only null is skipped.
            if (error != null && !_File.Write(error))
                return false;
            // Progress advances once per written record of any kind.
            if (_Context.GetProgress() != null)
                _Context.GetProgress().Step(cursor);
        }
        Logger.WriteLog(CacheDecoder.LookupString(1405716584), null);
        return true;
    }

    /// <summary>
    /// Succeeds without writing for null or empty text, and fails only when a write of non-empty
    /// text fails.
    /// </summary>
    private static bool WriteMessage(FileHandle _File, string _Message)
    {
        if (!string.IsNullOrEmpty(_Message) && !_File.Write(_Message))
            return false;
        return true;
    }

    /// <summary>
    /// Normalizes and formats the entity, a point through a copy made for the export, then asks
    /// the writer to render it; _Error carries the rendered text.
    /// </summary>
    public bool ProcessObject(ViewContext _Context, GDataObject _Entity, out string _Error)
    {
        // Entities that are not points are passed on without a copy.
        if (_Entity is GPoint point)
            _Entity = new GPoint(point);
        NormalizePoint(_Context, _Entity);
        // Formatting is skipped when the view data has no format.
        if (_Context.GetData().GetFormat() != null)
        {
            FieldFormatter.Apply(_Entity, _Context.GetData().GetFormat(), _Context.GetLayout().GetOptions(), GetProcessor().GetRule());
        }
        if (!GetProcessor().TryValidate(_Context, _Entity, out _Error))
            return false;
        return true;
    }

    /// <summary>
    /// Writes nested blocks per station: the station's Begin and Item, an Orientation block of its
    /// orientations, its details, then the station's End. Records before the first station are
    /// never written, and progress steps only on details.
    /// </summary>
    public bool WriteGroupedRecords(ViewContext _Context, FileHandle _File)
    {
        GDataSourceCursor cursor = new GDataSourceCursor(_Context.GetLayout().GetDataSource(), GDataSourceCursor.eOptions.eOptions_none, null);
        AttributeFilter section = AttributeFilter.None;
        while (cursor.Next())
        {
            string error = null;
            GDataObject station = cursor.Get();
            if (station == null)
                break;
            // Skips forward to the next station. If none is left, the export ends successfully
            // with what has been written so far.
            while (!cursor.IsAtEnd() && !cursor.Current().MatchesFilter(AttributeFilter.Station))
                cursor.Next();
            if (cursor.IsAtEnd())
                break;
            station = cursor.Get();
            if (station == null)
                break;
            // With the Selected flag, an unselected station gets no Begin or Item, but its
            // orientations, details and End are still processed. A selected station record is
            // rendered twice, under Begin and under Item.
            if (station.IsSelected || (_Context.GetLayout().GetContainer() & ContentBox.Selected) == 0)
            {
                _Context.SetFormat(Format.Station);
                _Context.SetPalette(CursorPhase.Begin);
                if (!ProcessObject(_Context, station, out error))
                    return false;
                if (!WriteMessage(_File, error))
                    return false;
                _Context.SetPalette(CursorPhase.Item);
                if (!ProcessObject(_Context, station, out error))
                    return false;
                if (!WriteMessage(_File, error))
                    return false;
            }
            section = AttributeFilter.Station;
            // The clone scans ahead so the outer cursor stays on the station. The next outer Next
            // starts after the station, and the skip loop then finds the following station.
            GDataSourceCursor orientations = cursor.Clone();
            while (orientations.Next())
            {
                if (orientations.Current().MatchesFilter(AttributeFilter.Station))
                    break;
                if ((_Context.GetLayout().GetContainer() & ContentBox.Selected) == 0 || orientations.Current().IsSelected)
                {
                    if (orientations.Current().MatchesFilter(AttributeFilter.Orientation))
                    {
                        GDataObject orientation = orientations.Get();
                        if (orientation == null)
                            return false;
                        // The Orientation block header is rendered with the first orientation
                        // record itself, and that record is then rendered again as an Item.
                        if (section != AttributeFilter.Orientation)
                        {
                            _Context.SetFormat(Format.Orientation);
                            _Context.SetPalette(CursorPhase.Begin);
                            if (!ProcessObject(_Context, orientation, out error))
                                return false;
                            if (!WriteMessage(_File, error))
                                return false;
                            section = AttributeFilter.Orientation;
                        }
                        _Context.SetPalette(CursorPhase.Item);
                        if (!ProcessObject(_Context, orientation, out error))
                            return false;
                        if (!WriteMessage(_File, error))
                            return false;
                    }
                }
            }
            // The block is closed only if at least one orientation was written, and section then
            // goes back to None.
            if (section == AttributeFilter.Orientation)
            {
                _Context.SetPalette(CursorPhase.End);
                _Context.SetFormat(Format.Orientation);
                if (!GetProcessor().TryValidate(_Context, null, out error))
                    return false;
                if (!WriteMessage(_File, error))
                    return false;
                section = AttributeFilter.None;
            }
            // A second clone rescans the same records from the station, this time skipping
            // orientations.
            GDataSourceCursor details = cursor.Clone();
            while (details.Next())
            {
                if (details.Current().MatchesFilter(AttributeFilter.Station))
                    break;
                if (!details.Current().MatchesFilter(AttributeFilter.Orientation))
                {
                    if ((_Context.GetLayout().GetContainer() & ContentBox.Selected) == 0 || details.Current().IsSelected)
                    {
                        GDataObject detail = details.Get();
                        if (detail == null)
                            return false;
                        // Whether the Detail Begin is written depends on the station matching the
                        // current section value. That value is Station when no orientation block
                        // was written and None after one was closed, and this loop does not change
                        // it.
                        if (!station.MatchesFilter(section))
                        {
                            _Context.SetPalette(CursorPhase.Begin);
                            _Context.SetFormat(Format.Detail);
                            if (!GetProcessor().TryValidate(_Context, null, out error))
                                return false;
                            if (!WriteMessage(_File, error))
                                return false;
                        }
                        _Context.SetPalette(CursorPhase.Item);
                        if (!ProcessObject(_Context, detail, out error))
                            return false;
                        if (!WriteMessage(_File, error))
                            return false;
                        if (_Context.GetProgress() != null)
                            _Context.GetProgress().Step(details);
                    }
                }
            }
            if (section == AttributeFilter.Detail)
            {
                _Context.SetPalette(CursorPhase.End);
                _Context.SetFormat(Format.Detail);
                if (!GetProcessor().TryValidate(_Context, null, out error))
                    return false;
                if (!WriteMessage(_File, error))
                    return false;
                section = AttributeFilter.None;
            }
            // The station's End is rendered with the station record as its entity, unlike the null
            // entity used for the other End markers.
            _Context.SetFormat(Format.Station);
            _Context.SetPalette(CursorPhase.End);
            if (!ProcessObject(_Context, station, out error))
                return false;
            if (!WriteMessage(_File, error))
                return false;
        }
        return true;
    }

    /// <summary>
    /// Appended and Grouped sources need the file opened with FileMode.Open before writing; every
    /// other category returns false.
    /// </summary>
    private static bool RequiresOpenFile(FileCategory _Category)
    {
        if (_Category == FileCategory.Appended)
            return true;
        if (_Category == FileCategory.Grouped)
            return true;
        return false;
    }

    /// <summary>
    /// Fails at once when a data source is open at the document's file path; otherwise
    /// returns whether the export finished.
    /// </summary>
    public bool RunExport(ContentDocument _Document)
    {
        if (AppHost.GetMessageHub().FindDataSource(_Document.GetFilePath()) != null)
        {
            AppHost.ShowErrorMessage(LogLevel3.Error, LocalizedStrings.ResourceString093(), _Document.GetFilePath().AsPath(), null, MessageOptions.Persistent);
            return false;
        }
        // Only the finished PerFile, PerObject or unknown-granularity paths assign it. Early
        // returns inside the using blocks return false directly, and the dialog and file are still
        // disposed.
        bool bResult = false;
        using (FileHandle file = new FileHandle(_Document.GetFilePath()))
        {
            // The scope only sets the record count used for the progress range; the cursors apply
            // selection themselves from the container flag.
            DataScope scope = DataScope.All;
            if ((_Document.GetContainer() & ContentBox.Selected) != 0)
                scope = DataScope.Selected;
            ViewContext context = new ViewContext();
            context.SetLayout(_Document);
            context.SetData(_Document.ToPlainView());
            // The item count is stored as the sort index, which later becomes the upper bound of
            // the progress range.
            context.GetLayout().SetSortIndex(_Document.GetDataSource().CountItems(scope));
            context.SetDataSource(_Document.GetDataSource());
            using (ProgressDialog dialog = new ProgressDialog(MessageResources2.ExportTitle(), _Document.GetFilePath()))
            {
                context.SetProgress(dialog);
                // A failed Prepare ends the export before anything is written.
                if (!file.Prepare())
                    return false;
                try
                {
                    Mouse.OverrideCursor = Cursors.Wait;
                    file.SetEncoding(_Document.ToPlainView().GetEncoding());
                    // IsValid must pass before any text is produced.
                    if (!GetProcessor().IsValid(context))
                        return false;
                    if (context.GetProgress() != null)
                    {
                        context.GetProgress().SetTitle(string.Format(MessageResources2.ExportingFormat(), file.GetFileName()));
                        context.GetProgress().SetRange(0L, context.GetLayout().GetSortIndex());
                        context.GetProgress().SetStatusKind(StatusTypes.StatusKind.Generic);
                    }
                    // For PerFile, the validator's CanValidate handles the whole file and its
                    // result becomes the export result; for PerObject, this method writes record
                    // by record.
                    if (GetProcessor().GetMessage().GetGranularity() == ExportGranularity.PerFile)
                    {
                        bResult = GetProcessor().CanValidate(context);
                    }
                    else if (GetProcessor().GetMessage().GetGranularity() == ExportGranularity.PerObject)
                    {
                        // Appended and Grouped sources open the existing file for writing; other
                        // categories skip this Open call.
                        if (RequiresOpenFile(_Document.ToPlainView().GetSource()) && !file.Open(FileAccess.Write, FileMode.Open, FileHandle.LogWriterMode.Default))
                            return false;
                        context.SetFormat(Format.Document);
                        context.SetPalette(CursorPhase.Begin);
                        string error = null;
                        // The document Begin and End wrap all records and are rendered with a null
                        // entity. A TryValidate failure here aborts, unlike the section markers in
                        // the flat writer.
                        if (!GetProcessor().TryValidate(context, null, out error))
                            return false;
                        if (error != null && !file.Write(error))
                            return false;
                        bool written;
                        // Grouped sources use station nesting; every other category uses the flat
                        // writer.
                        if (_Document.ToPlainView().GetSource() == FileCategory.Grouped)
                            written = WriteGroupedRecords(context, file);
                        else
                            written = WriteFlatRecords(context, file);
                        if (!written)
                            return false;
                        context.SetFormat(Format.Document);
                        context.SetPalette(CursorPhase.End);
                        if (!GetProcessor().TryValidate(context, null, out error))
                            return false;
                        if (error != null && !file.Write(error))
                            return false;
                        file.Close();
                        bResult = true;
                    }
                    else
                    {
                        // None, or any other granularity value, is logged with its value and
                        // yields false.
                        Logger.Log(string.Format(CacheDecoder.LookupString(1405716602), GetProcessor().GetMessage().GetGranularity()), GetProcessor(), null, Logger.LogOptions.None);
                        bResult = false;
                    }
                    // Settings are remembered only when the try block reaches its end; early
                    // returns skip this step.
                    if (context.GetLayout().GetOptions().IsRemembered())
                        _Document.GetOptions().Remember(context.GetSettings());
                }
                catch (Exception ex) when (!AppState.DisabledFeatures.Enabled)
                {
                    // This handler runs only while AppState.DisabledFeatures.Enabled is false;
                    // otherwise the exception propagates to the caller.
                    bResult = false;
                    AppHost.ShowErrorForDocument(LogLevel3.Error, LocalizedStrings.ResourceString123(), file, ex, MessageOptions.None);
                }
            }
        }
        return bResult;
    }

    /// <summary>
    /// Selects how RunExport drives the validator. RunExport handles PerObject and PerFile, and
    /// None falls into its logging branch.
    /// </summary>
    public enum ExportGranularity : int
    {
        None = 0,
        PerObject = 1,
        PerFile = 2,
    }
}
