/*
 * Fills a spreadsheet with point or measurement records, computes heights along a levelling line,
 * and defines small record and holder types. Importer must have IsValid succeed before any
 * TryValidate call, because IsValid creates the writer, the editor and the field context that
 * TryValidate uses. IsValid gets a template path (from the field or from a dialog), copies the
 * template to the layout path and scans the selected cells for marker texts. It then inserts one
 * row per expected record below the marker row. Each later TryValidate call fills the current row
 * from one item and moves down a row, and the End phase removes the leftover row. HeightProfile
 * sums back and fore readings over its segments and spreads the misclosure evenly over the back
 * readings.
 */
using System;
using System.IO;
using System.Windows.Input;
using App.Views;
using Zalsatra.Core.BaseTypes;
using Zalsatra.Core.Data.DataSource;
using Zalsatra.Core.Io;

/// <summary>
/// Keeps state across calls: SourcePath survives between exports, while writer, editor and context
/// are rebuilt by each successful pass through IsValid.
/// </summary>
internal sealed class Importer : TextFormatBase, IPointValidator
{
    /// <summary>
    /// Once this path is defined, IsValid skips the file dialog and reuses the path, so only the
    /// first export asks for it.
    /// </summary>
    public GPathName SourcePath;
    /// <summary>
    /// Created by IsValid over the copied output file and released only through CloseDatabase.
    /// </summary>
    private IDataWriter writer;
    /// <summary>
    /// Every cell read and write in LocateFields and TryValidate goes through this editor, which
    /// wraps the current writer.
    /// </summary>
    private EditorCommands editor;

    /// <summary>
    /// IsValid replaces this with the result of LocateFields. GetCurrentState is the row that
    /// TryValidate writes next, and each slot holds the column where a recognised marker was found.
    /// </summary>
    private PipelineContext context = new PipelineContext();
    /// <summary>
    /// Used for identifiers and for the geographic values written by TryValidate.
    /// </summary>
    readonly ValueFormatter formatter = GeometryFactory.CreateFormatter();
    public Importer()
    {
    }

    /// <summary>
    /// The two binding ids are static, so every instance hands the same ids to the two descriptors
    /// built in GetMessage.
    /// </summary>
    private static readonly UniqueId coordsBindingId = new UniqueId();
    private static readonly UniqueId measBindingId = new UniqueId();
    /// <summary>
    /// Shared by all instances; built on the first GetMessage call and returned unchanged
    /// afterwards.
    /// </summary>
    private static FilterBuilder filter = null;
    /// <summary>
    /// Builds the shared filter on first use with two descriptors, one for Coords contents and one
    /// for MeasClass contents. Both use the same style, kind, source, file extension, prefix and
    /// mode, and differ only in binding id, content string and index (4010 versus 4020). Later
    /// calls return the same object, so changes made through it are seen by every caller.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    public FilterBuilder GetMessage()
    {
        if (filter == null)
        {
            FilterBuilder grrrr = new FilterBuilder();
            // The owner granularity is set before any descriptor is added.
            grrrr.SetOwner(ExportService.ExportGranularity.PerObject);
            filter = grrrr;
            FilterBuilder lm = filter;
            BindingDescriptor anotherOne = new BindingDescriptor();
            anotherOne.SetContentsType(GDataSource.DataContentsTypes.Coords);
            anotherOne.SetStyle(FieldDescriptor.ColumnStyle.X);
            anotherOne.SetKind(PluginLoader.LoadMode.X);
            anotherOne.SetSource(FileCategory.Template);
            anotherOne.SetSegments(new FileExtension[] { (FileExtension)CacheDecoder.LookupString(1405717825) });
            anotherOne.SetPrefix(ResourceStrings.ResourceText083());
            anotherOne.SetBinding(coordsBindingId);
            anotherOne.SetContent(CacheDecoder.LookupString(1405717845));
            anotherOne.SetIndex(4010);
            anotherOne.SetMode(Marker.ExportFormat.X);
            lm.AddFilter(anotherOne);

            // This is the same cached builder as lm; the second descriptor is added to it.
            FilterBuilder grrrru = filter;
            BindingDescriptor another1 = new BindingDescriptor();
            another1.SetContentsType(GDataSource.DataContentsTypes.MeasClass);
            another1.SetStyle(FieldDescriptor.ColumnStyle.X);
            another1.SetKind(PluginLoader.LoadMode.X);
            another1.SetSource(FileCategory.Template);
            another1.SetSegments(new FileExtension[] { (FileExtension)CacheDecoder.LookupString(1405717825) });
            another1.SetPrefix(ResourceStrings.ResourceText083());
            another1.SetBinding(measBindingId);
            another1.SetContent(CacheDecoder.LookupString(1405717666));
            another1.SetIndex(4020);
            another1.SetMode(Marker.ExportFormat.X);
            grrrru.AddFilter(another1);
        }
        return filter;
    }

    /// <summary>
    /// Disposes the writer created by IsValid, if any. The editor still refers to that writer, so
    /// TryValidate should not run after this call.
    /// </summary>
    public void CloseDatabase()
    {
        if (writer != null)
        {
            writer.Dispose();
        }
    }

    /// <summary>
    /// Scans every cell of the editor's current selection, rows from top to bottom and columns from
    /// left to right, with both bounds inclusive. It compares each cell's lowercased text with a
    /// fixed set of looked-up strings. Field markers record their row as the output row and their
    /// column in a numbered slot, then blank the cell. Header markers are overwritten with an
    /// attribute of the layout's data source. The method returns a new context rather than changing
    /// this.context, or null when no usable marker row was found.
    /// </summary>
    private PipelineContext LocateFields(ViewContext view)
    {
        PipelineContext fields = new PipelineContext();
        fields.SetPrimarySource(editor.GetSelection());
        // The attribute catalog is read once, before the scan, and is used only by the header
        // markers.
        AttributeCatalog attributes = view.GetLayout().GetDataSource().GetGeometryNames();
        // The bounds are read again on each pass. For example, a selection from row 3, column 1 to
        // row 5, column 4 visits 3 × 4 = 12 cells.
        for (int row = (int)fields.GetPrimarySource().GetTopLeft().Row; row <= (int)fields.GetPrimarySource().GetBottomRight().Row; row = row + 1)
        {
            for (int column = (int)fields.GetPrimarySource().GetTopLeft().GetColumn(); column <= (int)fields.GetPrimarySource().GetBottomRight().GetColumn(); column = column + 1)
            {
                // Lowercasing only the cell text means a marker matches only when the looked-up
                // string equals that lowercased text exactly.
                string text = editor.GetValue((RowIndex)row, (IntValue)column).ToString().ToLower();
                // The checks are independent ifs, not else-ifs, and each field marker overwrites
                // the recorded row. With markers on several rows, the row scanned last (the lowest
                // one) becomes the output row.
                if (text == CacheDecoder.LookupString(1405717640))
                {
                    fields.SetCurrentState((RowIndex)row);
                    fields.SetSlot01((IntValue)column);
                    // Blanking the marker keeps its text out of the row that IsValid later repeats
                    // and that TryValidate fills.
                    editor.SetValue((RowIndex)row, (IntValue)column, string.Empty);
                }
                if (text == CacheDecoder.LookupString(1405717660))
                {
                    fields.SetCurrentState((RowIndex)row);
                    fields.SetSlot02((IntValue)column);
                    editor.SetValue((RowIndex)row, (IntValue)column, string.Empty);
                }
                if (text == CacheDecoder.LookupString(1405717654))
                {
                    fields.SetCurrentState((RowIndex)row);
                    fields.SetSlot03((IntValue)column);
                    editor.SetValue((RowIndex)row, (IntValue)column, string.Empty);
                }
                if (text == CacheDecoder.LookupString(1405717736))
                {
                    fields.SetCurrentState((RowIndex)row);
                    fields.SetSlot04((IntValue)column);
                    editor.SetValue((RowIndex)row, (IntValue)column, string.Empty);
                }
                if (text == CacheDecoder.LookupString(1405717730))
                {
                    fields.SetCurrentState((RowIndex)row);
                    fields.SetSlot05((IntValue)column);
                    editor.SetValue((RowIndex)row, (IntValue)column, string.Empty);
                }
                if (text == CacheDecoder.LookupString(1405717748))
                {
                    fields.SetCurrentState((RowIndex)row);
                    fields.SetSlot06((IntValue)column);
                    editor.SetValue((RowIndex)row, (IntValue)column, string.Empty);
                }
                if (text == CacheDecoder.LookupString(1405717710))
                {
                    fields.SetCurrentState((RowIndex)row);
                    fields.SetSlot07((IntValue)column);
                    editor.SetValue((RowIndex)row, (IntValue)column, string.Empty);
                }
                if (text == CacheDecoder.LookupString(1405717697))
                {
                    fields.SetCurrentState((RowIndex)row);
                    fields.SetSlot08((IntValue)column);
                    editor.SetValue((RowIndex)row, (IntValue)column, string.Empty);
                }
                if (text == CacheDecoder.LookupString(1405717716))
                {
                    fields.SetCurrentState((RowIndex)row);
                    fields.SetSlot09((IntValue)column);
                    editor.SetValue((RowIndex)row, (IntValue)column, string.Empty);
                }
                // Slot numbers do not follow the order of these checks. TryValidate reads each
                // slot back by its number, so a marker's meaning depends on its slot, not on where
                // it is tested here.
                if (text == CacheDecoder.LookupString(1405717551))
                {
                    fields.SetCurrentState((RowIndex)row);
                    fields.SetSlot19((IntValue)column);
                    editor.SetValue((RowIndex)row, (IntValue)column, string.Empty);
                }
                if (text == CacheDecoder.LookupString(1405717537))
                {
                    fields.SetCurrentState((RowIndex)row);
                    fields.SetSlot20((IntValue)column);
                    editor.SetValue((RowIndex)row, (IntValue)column, string.Empty);
                }
                if (text == CacheDecoder.LookupString(1405717563))
                {
                    fields.SetCurrentState((RowIndex)row);
                    fields.SetSlot21((IntValue)column);
                    editor.SetValue((RowIndex)row, (IntValue)column, string.Empty);
                }
                if (text == CacheDecoder.LookupString(1405717517))
                {
                    fields.SetCurrentState((RowIndex)row);
                    fields.SetSlot15((IntValue)column);
                    editor.SetValue((RowIndex)row, (IntValue)column, string.Empty);
                }
                if (text == CacheDecoder.LookupString(1405717507))
                {
                    fields.SetCurrentState((RowIndex)row);
                    fields.SetSlot16((IntValue)column);
                    editor.SetValue((RowIndex)row, (IntValue)column, string.Empty);
                }
                if (text == CacheDecoder.LookupString(1405717521))
                {
                    fields.SetCurrentState((RowIndex)row);
                    fields.SetSlot17((IntValue)column);
                    editor.SetValue((RowIndex)row, (IntValue)column, string.Empty);
                }
                if (text == CacheDecoder.LookupString(1405717607))
                {
                    fields.SetCurrentState((RowIndex)row);
                    fields.SetSlot18((IntValue)column);
                    editor.SetValue((RowIndex)row, (IntValue)column, string.Empty);
                }
                if (text == CacheDecoder.LookupString(1405717621))
                {
                    fields.SetCurrentState((RowIndex)row);
                    fields.SetSlot10((IntValue)column);
                    editor.SetValue((RowIndex)row, (IntValue)column, string.Empty);
                }
                if (text == CacheDecoder.LookupString(1405717578))
                {
                    fields.SetCurrentState((RowIndex)row);
                    fields.SetSlot11((IntValue)column);
                    editor.SetValue((RowIndex)row, (IntValue)column, string.Empty);
                }
                if (text == CacheDecoder.LookupString(1405717592))
                {
                    fields.SetCurrentState((RowIndex)row);
                    fields.SetSlot12((IntValue)column);
                    editor.SetValue((RowIndex)row, (IntValue)column, string.Empty);
                }
                if (text == CacheDecoder.LookupString(1405719469))
                {
                    fields.SetCurrentState((RowIndex)row);
                    fields.SetSlot13((IntValue)column);
                    editor.SetValue((RowIndex)row, (IntValue)column, string.Empty);
                }
                if (text == CacheDecoder.LookupString(1405719458))
                {
                    fields.SetCurrentState((RowIndex)row);
                    fields.SetSlot14((IntValue)column);
                    editor.SetValue((RowIndex)row, (IntValue)column, string.Empty);
                }
                // Header markers are replaced in place by an attribute value and do not set the
                // output row. A selection holding only header markers therefore still makes the
                // method return null.
                if (text == CacheDecoder.LookupString(1405719479))
                {
                    editor.SetValue((RowIndex)row, (IntValue)column, attributes[AttributeCatalog.AttributeKind.CoordinateSystem]);
                }
                if (text == CacheDecoder.LookupString(1405719430))
                {
                    editor.SetValue((RowIndex)row, (IntValue)column, attributes[AttributeCatalog.AttributeKind.HeightSystem]);
                }
                if (text == CacheDecoder.LookupString(1405719445))
                {
                    editor.SetValue((RowIndex)row, (IntValue)column, attributes[AttributeCatalog.AttributeKind.Job]);
                }
                if (text == CacheDecoder.LookupString(1405719529))
                {
                    editor.SetValue((RowIndex)row, (IntValue)column, attributes[AttributeCatalog.AttributeKind.Locality]);
                }
                if (text == CacheDecoder.LookupString(1405719546))
                {
                    editor.SetValue((RowIndex)row, (IntValue)column, attributes[AttributeCatalog.AttributeKind.Description]);
                }
                if (text == CacheDecoder.LookupString(1405719494))
                {
                    editor.SetValue((RowIndex)row, (IntValue)column, attributes[AttributeCatalog.AttributeKind.PrimaryGeometryName]);
                }
                if (text == CacheDecoder.LookupString(1405719510))
                {
                    editor.SetValue((RowIndex)row, (IntValue)column, attributes[AttributeCatalog.AttributeKind.SecondaryGeometryName]);
                }
                if (text == CacheDecoder.LookupString(1405719335))
                {
                    editor.SetValue((RowIndex)row, (IntValue)column, attributes[AttributeCatalog.AttributeKind.Observer]);
                }
                if (text == CacheDecoder.LookupString(1405719344))
                {
                    editor.SetValue((RowIndex)row, (IntValue)column, attributes[AttributeCatalog.AttributeKind.Instrument]);
                }
                if (text == CacheDecoder.LookupString(1405719299))
                {
                    editor.SetValue((RowIndex)row, (IntValue)column, attributes[AttributeCatalog.AttributeKind.Project]);
                }
                if (text == CacheDecoder.LookupString(1405719315))
                {
                    editor.SetValue((RowIndex)row, (IntValue)column, attributes[AttributeCatalog.AttributeKind.ObservedObject]);
                }
                if (text == CacheDecoder.LookupString(1405719394))
                {
                    editor.SetValue((RowIndex)row, (IntValue)column, attributes[AttributeCatalog.AttributeKind.ObservationDate]);
                }
                if (text == CacheDecoder.LookupString(1405719415))
                {
                    editor.SetValue((RowIndex)row, (IntValue)column, attributes[AttributeCatalog.AttributeKind.ObservationTime]);
                }
                if (text == CacheDecoder.LookupString(1405719364))
                {
                    editor.SetValue((RowIndex)row, (IntValue)column, attributes[AttributeCatalog.AttributeKind.ScaleFactor]);
                }
                if (text == CacheDecoder.LookupString(1405719386))
                {
                    editor.SetValue((RowIndex)row, (IntValue)column, attributes[AttributeCatalog.AttributeKind.PrismConstant]);
                }
                if (text == CacheDecoder.LookupString(1405719211))
                {
                    editor.SetValue((RowIndex)row, (IntValue)column, attributes[AttributeCatalog.AttributeKind.Temperature]);
                }
                if (text == CacheDecoder.LookupString(1405719223))
                {
                    editor.SetValue((RowIndex)row, (IntValue)column, attributes[AttributeCatalog.AttributeKind.Pressure]);
                }
                // Slots 22 to 31 are read by TryValidate only for measurement items.
                if (text == CacheDecoder.LookupString(1405719168))
                {
                    fields.SetCurrentState((RowIndex)row);
                    fields.SetSlot22((IntValue)column);
                    editor.SetValue((RowIndex)row, (IntValue)column, string.Empty);
                }
                if (text == CacheDecoder.LookupString(1405719195))
                {
                    fields.SetCurrentState((RowIndex)row);
                    fields.SetSlot23((IntValue)column);
                    editor.SetValue((RowIndex)row, (IntValue)column, string.Empty);
                }
                if (text == CacheDecoder.LookupString(1405719272))
                {
                    fields.SetCurrentState((RowIndex)row);
                    fields.SetSlot24((IntValue)column);
                    editor.SetValue((RowIndex)row, (IntValue)column, string.Empty);
                }
                if (text == CacheDecoder.LookupString(1405719293))
                {
                    fields.SetCurrentState((RowIndex)row);
                    fields.SetSlot25((IntValue)column);
                    editor.SetValue((RowIndex)row, (IntValue)column, string.Empty);
                }
                if (text == CacheDecoder.LookupString(1405719280))
                {
                    fields.SetCurrentState((RowIndex)row);
                    fields.SetSlot26((IntValue)column);
                    editor.SetValue((RowIndex)row, (IntValue)column, string.Empty);
                }
                if (text == CacheDecoder.LookupString(1405719239))
                {
                    fields.SetCurrentState((RowIndex)row);
                    fields.SetSlot27((IntValue)column);
                    editor.SetValue((RowIndex)row, (IntValue)column, string.Empty);
                }
                if (text == CacheDecoder.LookupString(1405719248))
                {
                    fields.SetCurrentState((RowIndex)row);
                    fields.SetSlot28((IntValue)column);
                    editor.SetValue((RowIndex)row, (IntValue)column, string.Empty);
                }
                if (text == CacheDecoder.LookupString(1405719072))
                {
                    fields.SetCurrentState((RowIndex)row);
                    fields.SetSlot29((IntValue)column);
                    editor.SetValue((RowIndex)row, (IntValue)column, string.Empty);
                }
                if (text == CacheDecoder.LookupString(1405719089))
                {
                    fields.SetCurrentState((RowIndex)row);
                    fields.SetSlot30((IntValue)column);
                    editor.SetValue((RowIndex)row, (IntValue)column, string.Empty);
                }
                if (text == CacheDecoder.LookupString(1405719043))
                {
                    fields.SetCurrentState((RowIndex)row);
                    fields.SetSlot31((IntValue)column);
                    editor.SetValue((RowIndex)row, (IntValue)column, string.Empty);
                }
            }
        }
        // Any recorded row that is not positive counts as no marker found, and this includes a
        // field marker sitting in row 0.
        if ((int)fields.GetCurrentState() <= 0)
        {
            return null;
        }
        return fields;
    }

    /// <summary>
    /// Prepares the output file. It returns false if the dialog is not accepted, if the template
    /// file check fails, or if no field marker is found. It returns true once the rows are laid
    /// out.
    /// </summary>
    public override bool IsValid(ViewContext view)
    {
        // The dialog appears only when no template path is set yet. Its starting folder comes from
        // the per-contents-type path kept in the export settings.
        if (!GPathCommonBase.IsDefined(SourcePath))
        {
            TemplateFileDialog dialog = new TemplateFileDialog();
            // Coords contents use the coordinate template setting, and every other contents type
            // uses the measurement template setting.
            if (view.GetData().GetContentsType() == GDataSource.DataContentsTypes.Coords)
            {
                // When no path is stored yet, a default is built under the data folder from fixed
                // segments and saved to the settings, so the dialog opens there.
                if (!GPathCommonBase.IsDefined(AppHost.GetUserSettings().GetExportSettings().GetCoordsTemplatePath()))
                {
                    AppHost.GetUserSettings().GetExportSettings().SetCoordsTemplatePath(AppHost.GetCommands().GetDataFolder().Combine(CacheDecoder.LookupString(1405708095)).Combine(CacheDecoder.LookupString(1405725596)).Combine(CacheDecoder.LookupString(1405689037)).Combine(new PathSegment(CacheDecoder.LookupString(1405719150))));
                }
                dialog.SetInitialPath(AppHost.GetUserSettings().GetExportSettings().GetCoordsTemplatePath());
            }
            else
            {
                if (!GPathCommonBase.IsDefined(AppHost.GetUserSettings().GetExportSettings().GetMeasTemplatePath()))
                {
                    AppHost.GetUserSettings().GetExportSettings().SetMeasTemplatePath(AppHost.GetCommands().GetDataFolder().Combine(CacheDecoder.LookupString(1405708095)).Combine(CacheDecoder.LookupString(1405725596)).Combine(CacheDecoder.LookupString(1405689031)).Combine(new PathSegment(CacheDecoder.LookupString(1405719161))));
                }
                dialog.SetInitialPath(AppHost.GetUserSettings().GetExportSettings().GetMeasTemplatePath());
            }
            // The current override cursor is saved and cleared so the dialog shows the normal
            // pointer. It is put back after the dialog is accepted.
            Cursor overrideCursor = Mouse.OverrideCursor;
            Mouse.OverrideCursor = null;
            var result = dialog.ShowDialog();
            var temp = true;
            // ShowDialog returns a nullable bool. Only a value that is present and true continues,
            // so both false and null end the method with false.
            if ((!(result.GetValueOrDefault() == temp & result.HasValue)))
            {
                return false;
            }
            Mouse.OverrideCursor = overrideCursor;
            // The chosen file becomes SourcePath and is also stored as the setting for the
            // matching contents type. The change tracker is then told that the export settings
            // changed.
            SourcePath = dialog.GetSelectedPath();
            if (view.GetData().GetContentsType() == GDataSource.DataContentsTypes.Coords)
            {
                AppHost.GetUserSettings().GetExportSettings().SetCoordsTemplatePath(SourcePath);
            }
            else
            {
                AppHost.GetUserSettings().GetExportSettings().SetMeasTemplatePath(SourcePath);
            }
            SettingsManager.GetChangeTracker().NotifyChanged(AppHost.GetUserSettings().GetExportSettings(), null);
        }
        // The handle is disposed right after the existence check. If the check fails, nothing is
        // copied and no writer is created.
        using (FileHandle fileHandle = new FileHandle(SourcePath))
        {
            if (!PathUtil.FileExists(fileHandle, FileHandle.FileCheckOptions.Csv))
            {
                return false;
            }
        }
        // File.Copy without an overwrite flag throws an IOException if the layout path already
        // exists. The template itself is never written to, because all edits go to the copy.
        File.Copy(SourcePath.GetFullPath(), view.GetLayout().GetPath().GetFullPath());
        this.writer = new ExcelSheetWriter(view.GetLayout().GetPath().GetFullPath());
        this.editor = new EditorCommands(this.writer);
        // A null context ends the method with false. The writer created just before stays open,
        // and CloseDatabase can still dispose it.
        this.context = this.LocateFields(view);
        if (this.context == null)
        {
            return false;
        }
        // Inserts rowCount rows below the marker row, then calls Replace with the marker row's
        // selected column span as the source and each new row as the target. Example: marker row 7
        // and rowCount 3 give new rows 8, 9 and 10 built from row 7. TryValidate then fills rows
        // 7, 8 and 9 for three items, and the End phase removes row 10.
        int rowCount = view.GetLayout().GetSortIndex();
        this.editor.Insert(this.context.GetCurrentState() + 1, rowCount);
        for (int i = 0; i < rowCount; i = i + 1)
        {
            EditorCommands commands = this.editor;
            GridCell topLeft = this.context.GetPrimarySource().GetTopLeft();
            commands.Replace(new CellRange2(topLeft.GetColumn(), this.context.GetCurrentState(), this.context.GetPrimarySource().GetBottomRight().GetColumn(), this.context.GetCurrentState()), new CellRange2(this.context.GetPrimarySource().GetTopLeft().GetColumn(), this.context.GetCurrentState() + i + 1, this.context.GetPrimarySource().GetBottomRight().GetColumn(), this.context.GetCurrentState() + i + 1));
        }
        return true;
    }

    /// <summary>
    /// Called once per item and once at the End phase. The message is always null and every path
    /// returns true. Each Item call writes only into columns whose marker was found, leaving other
    /// columns as the template left them, and then moves to the next row.
    /// </summary>
    public override bool TryValidate(ViewContext view, IPointData item, out string message)
    {
        message = null;
        // When GetFormat is 0, only the End phase acts and Item calls write nothing. With any
        // other format, End reaches neither branch and simply returns true.
        if ( (view.GetFormat() == 0))
        {
            if ((view.GetPalette() == CursorPhase.End))
            {
                // At End, the current row is the one after the last filled row, which is the
                // single row left over from the layout made in IsValid.
                editor.Remove(this.context.GetCurrentState());
                editor.Clear();
            }
            return true;
        }
        if ((view.GetPalette() == CursorPhase.Item))
        {
            // A slot counts only when LocateFields found its marker. Slots 01 to 03 hold the full
            // identifier, its prefix and its number, and are written for every kind of item.
            if (this.context.GetSlot01().IsValid())
            {
                this.editor.SetValue(this.context.GetCurrentState(), this.context.GetSlot01(), this.formatter.Format(item.GetId(), ValueFormatter.FormatOptions.Complete));
            }
            if (this.context.GetSlot02().IsValid())
            {
                this.editor.SetValue(this.context.GetCurrentState(), this.context.GetSlot02(), this.formatter.Format(item.GetId().GetPrefix()));
            }
            if (this.context.GetSlot03().IsValid())
            {
                this.editor.SetValue(this.context.GetCurrentState(), this.context.GetSlot03(), this.formatter.Format(item.GetId().GetNumber()));
            }
            if (this.context.GetSlot12().IsValid())
            {
                // The code and the type are passed through their own code tables before being
                // written, and slot 14 receives the note as it is.
                this.editor.SetValue(this.context.GetCurrentState(), this.context.GetSlot12(), CodeTableRegistry.GetCodeTable().ComposeCode(item.GetCode().GetKey()));
            }
            if (this.context.GetSlot13().IsValid())
            {
                this.editor.SetValue(this.context.GetCurrentState(), this.context.GetSlot13(), CodeTableRegistry.GetTypeTable().ComposeCode(item.GetType().ToStringOrEmpty()));
            }
            if (this.context.GetSlot14().IsValid())
            {
                this.editor.SetValue(this.context.GetCurrentState(), this.context.GetSlot14(), item.GetNote());
            }
            // For points, slots 04 to 06 take the primary coordinates and slots 07 to 09 the
            // secondary geometry's coordinates. Slots 19 to 21 take geographic values, slots 10
            // and 11 precisions, and slots 15 to 18 extended info indices 0 to 3.
            if (item is GPoint gPoint)
            {
                if (this.context.GetSlot04().IsValid())
                {
                    this.editor.SetCoordinate(this.context.GetCurrentState(), this.context.GetSlot04(), gPoint.GetCoordinateA());
                }
                if (this.context.GetSlot05().IsValid())
                {
                    this.editor.SetCoordinate(this.context.GetCurrentState(), this.context.GetSlot05(), gPoint.GetCoordinateB());
                }
                if (this.context.GetSlot06().IsValid())
                {
                    this.editor.SetCoordinate(this.context.GetCurrentState(), this.context.GetSlot06(), gPoint.GetCoordinateC());
                }
                if (this.context.GetSlot07().IsValid())
                {
                    this.editor.SetCoordinate(this.context.GetCurrentState(), this.context.GetSlot07(), gPoint.GetSecondaryGeometry().GetCoordinateA());
                }
                if (this.context.GetSlot08().IsValid())
                {
                    this.editor.SetCoordinate(this.context.GetCurrentState(), this.context.GetSlot08(), gPoint.GetSecondaryGeometry().GetCoordinateB());
                }
                if (this.context.GetSlot09().IsValid())
                {
                    this.editor.SetCoordinate(this.context.GetCurrentState(), this.context.GetSlot09(), gPoint.GetSecondaryGeometry().GetCoordinateC());
                }
                // The geographic geometry is fetched only when at least one of slots 19 to 21 is
                // in use. If it is not ready, TryGetGeometry on the origin point is tried with the
                // primary geometry, and its bool result is not checked. Each value below is still
                // written only when its Has check passes.
                if (this.context.GetSlot19().IsValid() || (this.context.GetSlot20().IsValid() || this.context.GetSlot21().IsValid()))
                {
                    GPntGeometry gPntGeometry = gPoint.GetGeographicGeometry().GetTypedItem();
                    if (!gPntGeometry.IsReady())
                    {
                        AppHost.GetOriginPoint().TryGetGeometry(gPoint.GetPrimaryGeometry(), out gPntGeometry);
                    }
                    if ((this.context.GetSlot19().IsValid() && gPntGeometry.HasCoordinateD()))
                    {
                        this.editor.SetValue(this.context.GetCurrentState(), this.context.GetSlot19(), this.formatter.Format(gPntGeometry.GetCoordinateD()));
                    }
                    if ((this.context.GetSlot20().IsValid() && gPntGeometry.HasCode()))
                    {
                        this.editor.SetValue(this.context.GetCurrentState(), this.context.GetSlot20(), this.formatter.Format(gPntGeometry.GetCoordinateE()));
                    }
                    if ((this.context.GetSlot21().IsValid() && gPntGeometry.HasNote()))
                    {
                        this.editor.SetValue(this.context.GetCurrentState(), this.context.GetSlot21(), this.formatter.Format(gPntGeometry.GetCoordinateF()));
                    }
                }
                if (this.context.GetSlot10().IsValid())
                {
                    GPntPrec precision = gPoint.GetPrecision();
                    // The primary precision is written only when it has a value, while slot 11
                    // takes the secondary precision's text with no such check.
                    if (precision.HasValue())
                    {
                        this.editor.SetValue(this.context.GetCurrentState(), this.context.GetSlot10(), precision.ToText());
                    }
                }
                if (this.context.GetSlot11().IsValid())
                {
                    this.editor.SetValue(this.context.GetCurrentState(), this.context.GetSlot11(), gPoint.GetSecondaryGeometry().GetPrecision().ToText());
                }
                // Extended info is written as a number only when the point has that index, so a
                // point with entries 0 and 1 leaves slots 17 and 18 untouched.
                if (this.context.GetSlot15().IsValid() && gPoint.HasIndex(0))
                {
                    this.editor.SetNumber(this.context.GetCurrentState(), this.context.GetSlot15(), gPoint.GetExtendedInfo(0).GetValue());
                }
                if (this.context.GetSlot16().IsValid() && gPoint.HasIndex(1))
                {
                    this.editor.SetNumber(this.context.GetCurrentState(), this.context.GetSlot16(), gPoint.GetExtendedInfo(1).GetValue());
                }
                if (this.context.GetSlot17().IsValid() && gPoint.HasIndex(2))
                {
                    this.editor.SetNumber(this.context.GetCurrentState(), this.context.GetSlot17(), gPoint.GetExtendedInfo(2).GetValue());
                }
                if (this.context.GetSlot18().IsValid() && gPoint.HasIndex(3))
                {
                    this.editor.SetNumber(this.context.GetCurrentState(), this.context.GetSlot18(), gPoint.GetExtendedInfo(3).GetValue());
                }
                // Styles are applied with the default column value. When a point is both
                // highlighted and auxiliary, both calls run, bold first and then italic.
                if (gPoint.HasAttribute(DataObjectAttributes.Highlighted))
                {
                    this.editor.SetObject(this.context.GetCurrentState(), IntValue.GetDefault(), FontStyle.Bold);
                }
                if (gPoint.HasAttribute(DataObjectAttributes.Auxiliary))
                {
                    this.editor.SetObject(this.context.GetCurrentState(), IntValue.GetDefault(), FontStyle.Italic);
                }
            }
            else if (item is GMeasData gMeasData)
            {
                if (this.context.GetSlot24().IsValid())
                {
                    this.editor.SetDistance(this.context.GetCurrentState(), this.context.GetSlot24(), gMeasData.GetSlopeDistance());
                }
                if (this.context.GetSlot22().IsValid())
                {
                    this.editor.SetAngle(this.context.GetCurrentState(), this.context.GetSlot22(), gMeasData.GetHorizontalAngle());
                }
                if (this.context.GetSlot23().IsValid())
                {
                    this.editor.SetAngle(this.context.GetCurrentState(), this.context.GetSlot23(), gMeasData.GetZenithAngle());
                }
                if (this.context.GetSlot25().IsValid())
                {
                    this.editor.SetHeight(this.context.GetCurrentState(), this.context.GetSlot25(), gMeasData.GetInstrumentHeight());
                }
                if (this.context.GetSlot26().IsValid())
                {
                    this.editor.SetHeight(this.context.GetCurrentState(), this.context.GetSlot26(), gMeasData.GetTargetHeight());
                }
                if (this.context.GetSlot27().IsValid())
                {
                    this.editor.SetHeight(this.context.GetCurrentState(), this.context.GetSlot27(), gMeasData.GetHeightDifference());
                }
                if (this.context.GetSlot28().IsValid())
                {
                    this.editor.SetHeight(this.context.GetCurrentState(), this.context.GetSlot28(), gMeasData.GetStationHeight());
                }
                if (this.context.GetSlot29().IsValid())
                {
                    this.editor.SetHeight(this.context.GetCurrentState(), this.context.GetSlot29(), gMeasData.GetTargetPointHeight());
                }
                if (this.context.GetSlot30().IsValid())
                {
                    this.editor.SetDistance(this.context.GetCurrentState(), this.context.GetSlot30(), gMeasData.GetHorizontalDistance());
                }
                if (this.context.GetSlot31().IsValid())
                {
                    this.editor.SetDistance(this.context.GetCurrentState(), this.context.GetSlot31(), gMeasData.GetVerticalDistance());
                }
                // Orientation points are marked bold and station points bold and grayed. A
                // measurement that is both gets both calls, in that order.
                if (gMeasData.IsOrientationPoint())
                {
                    this.editor.SetObject(this.context.GetCurrentState(), IntValue.GetDefault(), FontStyle.Bold);
                }
                if (gMeasData.IsStationPoint())
                {
                    this.editor.SetObject(this.context.GetCurrentState(), IntValue.GetDefault(), FontStyle.Bold | FontStyle.Grayed);
                }
            }
            // The row advances on every Item call, whatever the item kind, so items fill
            // consecutive rows in the order they arrive.
            this.context.SetCurrentState(this.context.GetCurrentState() + 1);
        }

        return true;
    }
}

/// <summary>
/// Holds one levelling line: a start height, an optional end height and ordered segments carrying
/// back, fore and side readings. Compute derives each segment's instrument height and point height
/// from these. Distance, first row and last row are only stored here.
/// </summary>
public sealed class HeightProfile
{
    private Zalsatra.Core.BaseTypes.GHeight startHeight;
    private Zalsatra.Core.BaseTypes.GHeight endHeight;
    private Zalsatra.Core.BaseTypes.GDistance distance;

    private RowIndex firstRow;
    private RowIndex lastRow;
    /// <summary>
    /// Compute replaces this object each time it runs, so values read from an earlier Totals result
    /// do not change.
    /// </summary>
    private LevelingTotals totals = new LevelingTotals();
    private ItemList4 segments = new ItemList4();

    public HeightProfile()
    {
    }

    public LevelingTotals Totals()
    {
        return this.totals;
    }

    public void SetTotals(LevelingTotals value)
    {
        this.totals = value;
    }

    public ItemList4 Segments()
    {
        return this.segments;
    }

    public void SetSegments(ItemList4 value)
    {
        this.segments = value;
    }

    public GHeight StartHeight()
    {
        return this.startHeight;
    }

    public void SetStartHeight(GHeight value)
    {
        this.startHeight = value;
    }

    public GHeight EndHeight()
    {
        return this.endHeight;
    }

    public void SetEndHeight(GHeight value)
    {
        this.endHeight = value;
    }

    public GDistance Distance()
    {
        return this.distance;
    }

    public void SetDistance(GDistance value)
    {
        this.distance = value;
    }

    public RowIndex FirstRow()
    {
        return this.firstRow;
    }

    public void SetFirstRow(RowIndex value)
    {
        this.firstRow = value;
    }

    public RowIndex LastRow()
    {
        return this.lastRow;
    }

    public void SetLastRow(RowIndex value)
    {
        this.lastRow = value;
    }

    /// <summary>
    /// Builds a new list in reverse order from each entry's Reversed result and then swaps it in.
    /// For example, [A, B, C] becomes [C′, B′, A′], and the old list object is left unchanged.
    /// </summary>
    public void ReverseSegments()
    {
        ItemList4 reversed = new ItemList4();
        for (int i = this.Segments().Count - 1; i >= 0; i--)
        {
            reversed.Add(this.Segments()[i].Reversed());
        }
        this.SetSegments(reversed);
    }

    /// <summary>
    /// The first pass sums back readings and fore readings and sets HeightDifference to the back
    /// sum minus the fore sum. If the end height is ready, the misclosure is the expected
    /// difference minus that sum, otherwise it is 0. With no back readings the method returns
    /// false. The second pass carries a running height: each instrument height is the height plus
    /// the back reading plus the correction, and the height after it is the instrument height minus
    /// the fore reading. Missing readings count as 0.
    /// </summary>
    public bool Compute(ProjectContext project)
    {
        this.SetTotals(new LevelingTotals());
        GHeight rHeight;
        foreach (ItemEntry current in this.Segments())
        {
            rHeight = current.BackReading();
            if (rHeight.IsReady())
            {
                LevelingTotals backSum = this.Totals();
                // Each back reading adds to both the back sum and the height difference, and each
                // fore reading adds to the fore sum and subtracts from the difference. Example:
                // backs 1.500 and 1.300 with fores 1.200 and 1.700 give a difference of 2.800 −
                // 2.900 = −0.100.
                backSum.SetBackSum((double)((GHeight)backSum.BackSum() + current.BackReading()));
                LevelingTotals backDifference = this.Totals();
                backDifference.SetHeightDifference((double)((GHeight)backDifference.HeightDifference() + current.BackReading()));
                LevelingTotals backCounter = this.Totals();
                int num = backCounter.BackCount();
                backCounter.SetBackCount(num + 1);
            }
            rHeight = current.ForeReading();
            if (rHeight.IsReady())
            {
                LevelingTotals foreSum = this.Totals();
                foreSum.SetForeSum((double)((GHeight)foreSum.ForeSum() + current.ForeReading()));
                LevelingTotals foreDifference = this.Totals();
                foreDifference.SetHeightDifference((double)((GHeight)foreDifference.HeightDifference() - current.ForeReading()));
                LevelingTotals foreCounter = this.Totals();
                int num2 = foreCounter.ForeCount();
                foreCounter.SetForeCount(num2 + 1);
            }
        }
        // With a start height of 100.000 and a difference of −0.100, the computed end height is
        // 99.900.
        this.Totals().SetComputedEndHeight((double)(this.StartHeight() + (GHeight)this.Totals().HeightDifference()));
        rHeight = this.EndHeight();
        if (rHeight.IsReady())
        {
            // With an end height of 99.910, the expected difference is −0.090, so the misclosure
            // is −0.090 − (−0.100) = 0.010.
            this.Totals().SetExpectedDifference((double)(this.EndHeight() - this.StartHeight()));
            this.Totals().SetMisclosure(this.Totals().ExpectedDifference() - this.Totals().HeightDifference());
        }
        else
        {
            this.Totals().SetMisclosure(0.0);
        }
        bool result;
        // This check comes before the division, so the correction is never divided by zero. It
        // also guarantees that at least one segment exists when index 0 is used below. The totals
        // filled so far stay in place when false is returned.
        if (this.Totals().BackCount() == 0)
        {
            result = false;
            return result;
        }
        // The misclosure is split evenly over the back readings. In the example, 0.010 / 2 gives
        // 0.005 per setup.
        this.Totals().SetCorrection(this.Totals().Misclosure() / this.Totals().BackCount());
        double height = (double)this.StartHeight();
        this.Segments()[0].SetStartHeight(this.StartHeight());
        for (int i = 0; i < this.Segments().Count; i++)
        {
            ItemEntry entry = this.Segments()[i];
            rHeight = entry.BackReading();
            double backValue;
            if (!rHeight.IsReady())
            {
                backValue = 0.0;
            }
            else
            {
                rHeight = entry.BackReading();
                backValue = rHeight.GetValue();
            }
            // In the example, the first segment gets an instrument height of 100.000 + 1.500 +
            // 0.005 = 101.505 and a point height of 101.505 − 1.200 = 100.305.
            entry.SetInstrumentHeight((GHeight)(height + backValue));
            rHeight = entry.BackReading();
            if (rHeight.IsReady())
            {
                // Only setups with a ready back reading receive the correction, which matches the
                // BackCount that the misclosure was divided by.
                entry.SetInstrumentHeight(entry.InstrumentHeight() + (GHeight)this.Totals().Correction());
            }
            GHeight instrumentHeight = entry.InstrumentHeight();
            rHeight = entry.ForeReading();
            double foreValue;
            if (!rHeight.IsReady())
            {
                foreValue = 0.0;
            }
            else
            {
                rHeight = entry.ForeReading();
                foreValue = rHeight.GetValue();
            }
            // The running height carries into the next segment. In the example, segment two gets
            // 100.305 + 1.300 + 0.005 = 101.610, and 101.610 − 1.700 = 99.910, which meets the end
            // height.
            height = (double)(instrumentHeight - (GHeight)foreValue);
            rHeight = entry.ForeReading();
            // A fore reading gives the height of its segment's point (the first segment's point
            // is the first one after the start, whose height was set above).
            if (rHeight.IsReady())
            {
                this.Segments()[i].SetPointHeight((GHeight)height);
            }
            rHeight = entry.SideReading();
            // A side reading replaces any point height set from the fore reading, using the
            // running height after the fore reading has been subtracted.
            if (rHeight.IsReady())
            {
                this.Segments()[i].SetPointHeight((GHeight)height - entry.SideReading());
            }
        }
        rHeight = this.EndHeight();
        if (rHeight.IsReady())
        {
            // When an end height is given, the last segment's point height is set to it directly,
            // replacing the computed value.
            this.Segments()[this.Segments().Count - 1].SetPointHeight(this.EndHeight());
        }
        result = true;
        return result;
    }
}


/// <summary>
/// A list row for a cadastre entry. The three custom columns show the number, the cadastre number's
/// value and the label, and all other columns come from the base record.
/// </summary>
public sealed class CadastreRecord : RecordBase2, System.IComparable
{
    private int number;

    private GCadastreNo cadastreNo;
    private string label;
    public CadastreRecord()
    {
    }

    public int Number()
    {
        return this.number;
    }

    public void SetNumber(int value)
    {
        this.number = value;
    }

    public GCadastreNo CadastreNo()
    {
        return this.cadastreNo;
    }

    public void SetCadastreNo(GCadastreNo value)
    {
        this.cadastreNo = value;
    }

    public string Label()
    {
        return this.label;
    }

    public void SetLabel(string value)
    {
        this.label = value;
    }

    /// <summary>
    /// Compares against a GCadastreNo object, not another record. Any other argument, null
    /// included, is logged and answered with 1, which orders this record after it.
    /// </summary>
    public int CompareTo(object other)
    {
        GCadastreNo gCadastreNo;
        if (other is GCadastreNo)
        {
            gCadastreNo = (GCadastreNo)other;
        }
        else
        {
            Logger.Log(CacheDecoder.LookupString(1405769365));
            return 1;
        }
        return this.CadastreNo().CompareTo(gCadastreNo);
    }

    /// <summary>
    /// Custom1 and Custom2 are turned into strings here, while Custom3 returns the label as stored,
    /// which may be null.
    /// </summary>
    public override object GetCellValue(ColumnKind column)
    {
        switch (column)
        {
            case ColumnKind.Custom1:
                return this.Number().ToString();
            case ColumnKind.Custom2:
                return this.CadastreNo().GetValue().ToString();
            case ColumnKind.Custom3:
                return this.Label();
            default:
                return base.GetCellValue(column);
        }
    }
}

/// <summary>
/// Pairs a form window with a control group. Both are set by the constructor and can be replaced
/// through the setters.
/// </summary>
internal sealed class SourcePair
{
    private FieldFormWindow first;

    private ControlGroup second;
    public SourcePair(FieldFormWindow firstValue, ControlGroup secondValue)
    {
        this.SetFirst(firstValue);
        this.SetSecond(secondValue);
    }

    public FieldFormWindow First()
    {
        return this.first;
    }

    public void SetFirst(FieldFormWindow value)
    {
        this.first = value;
    }

    public ControlGroup Second()
    {
        return this.second;
    }

    public void SetSecond(ControlGroup value)
    {
        this.second = value;
    }
}
/// <summary>
/// Gives out one shared record handler. The field is public, so a handler assigned before the first
/// GetService call is the one returned.
/// </summary>
internal static class ServiceLocator
{
    public static IRecordHandler service = null;

    public static bool serviceReady = false;

    /// <summary>
    /// The first call that finds no handler creates a DiagnosticReporter and keeps it, and later
    /// calls return that same instance.
    /// </summary>
    public static IRecordHandler GetService()
    {
        if (ServiceLocator.service == null)
        {
            ServiceLocator.service = new DiagnosticReporter();
        }
        return ServiceLocator.service;
    }
}
