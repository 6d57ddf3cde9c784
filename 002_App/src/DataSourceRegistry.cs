/*
 * Registers and checks the SqliteDataStore source. GetMessage builds a FilterBuilder once per
 * process, with four filters for coordinate, polar, orthogonal and levelling contents. CanValidate
 * asks a temporary SqliteDataStore whether it accepts the data source of a view. The filter list
 * lives in a static field, so every instance gets the same builder object.
 */
using System;
using Zalsatra.Core.Data.DataSource;

internal sealed class DataSourceRegistry : PointValidatorBase, IPointValidator
{
    /// <summary>
    /// Each filter gets its own identifier, created once when the class is initialised, so a
    /// filter's binding stays the same for the life of the process.
    /// </summary>
    private static readonly UniqueId coordsId = new UniqueId();
    private static readonly UniqueId polarId = new UniqueId();
    private static readonly UniqueId orthogonalId = new UniqueId();
    private static readonly UniqueId levellingId = new UniqueId();

    private static FilterBuilder metadata;

    public FilterBuilder GetMessage()
    {
        // The builder is built on the first call only. Later calls return the cached builder with
        // its four filters.
        if (metadata == null)
        {
            metadata = new FilterBuilder();
            metadata.SetEntityType(typeof(SqliteDataStore));
            metadata.SetOwner(ExportService.ExportGranularity.PerFile);

            BindingDescriptor indigen = new BindingDescriptor();

            // The four blocks differ only in contents type, segment, prefix, binding, content text
            // and index. Text style, native kind, normal category and standard mode are common to
            // all of them.
            indigen.SetContentsType(GDataSource.DataContentsTypes.Coords);
            indigen.SetStyle(FieldDescriptor.ColumnStyle.Text);
            indigen.SetKind(PluginLoader.LoadMode.Native);
            // Coordinates are the only contents bound to the coords content name. The other three
            // filters share the measurement content name and the same prefix text.
            indigen.SetSegments(new FileExtension[] {(FileExtension)SqliteDataStore.GetCoordsContentName()});
            indigen.SetPrefix(ResourceStrings.ResourceText016());
            indigen.SetBinding(coordsId);
            indigen.SetContent(CacheDecoder.LookupString(1405720782));
            // Indices 20010, 20020, 20030 and 20040 give the four filters a fixed order, with room
            // left between them.
            indigen.SetIndex(20010);
            indigen.SetSource(FileCategory.Normal);
            indigen.SetMode(Marker.ExportFormat.Standard);

            metadata.AddFilter(indigen);
            // A new descriptor object is made before each further filter is configured and added.
            indigen = new BindingDescriptor();

            indigen.SetContentsType(GDataSource.DataContentsTypes.Polar);
            indigen.SetStyle(FieldDescriptor.ColumnStyle.Text);
            indigen.SetKind(PluginLoader.LoadMode.Native);
            indigen.SetSegments(new FileExtension[] {(FileExtension)SqliteDataStore.GetMeasContentName()});
            indigen.SetPrefix(ResourceStrings.ResourceText119());
            indigen.SetBinding(polarId);
            indigen.SetContent(CacheDecoder.LookupString(1405720788));
            indigen.SetIndex(20020);
            indigen.SetSource(FileCategory.Normal);
            indigen.SetMode(Marker.ExportFormat.Standard);

            metadata.AddFilter(indigen);
            indigen = new BindingDescriptor();

            indigen.SetContentsType(GDataSource.DataContentsTypes.Orthogonal);
            indigen.SetStyle(FieldDescriptor.ColumnStyle.Text);
            indigen.SetKind(PluginLoader.LoadMode.Native);
            indigen.SetSegments(new FileExtension[] {(FileExtension)SqliteDataStore.GetMeasContentName()});
            indigen.SetPrefix(ResourceStrings.ResourceText119());
            indigen.SetBinding(orthogonalId);
            indigen.SetContent(CacheDecoder.LookupString(1405720632));
            indigen.SetIndex(20030);
            indigen.SetSource(FileCategory.Normal);
            indigen.SetMode(Marker.ExportFormat.Standard);

            metadata.AddFilter(indigen);
            indigen = new BindingDescriptor();

            indigen.SetContentsType(GDataSource.DataContentsTypes.Levelling);
            indigen.SetStyle(FieldDescriptor.ColumnStyle.Text);
            indigen.SetKind(PluginLoader.LoadMode.Native);
            indigen.SetSegments(new FileExtension[] {(FileExtension)SqliteDataStore.GetMeasContentName()});
            indigen.SetPrefix(ResourceStrings.ResourceText119());
            indigen.SetBinding(levellingId);
            indigen.SetContent(CacheDecoder.LookupString(1405720601));
            indigen.SetIndex(20040);
            indigen.SetSource(FileCategory.Normal);
            indigen.SetMode(Marker.ExportFormat.Standard);

            metadata.AddFilter(indigen);
        }

        return metadata;
    }

    public override bool CanValidate(ViewContext newInput)
    {
        // The store is created for each call and disposed in the finally block, so it is released
        // whether TryTransform returns or throws.
        SqliteDataStore logd = new SqliteDataStore();

        try
        {
            // The view's own data source and the view are passed with the child-dialog transfer
            // mode. TryTransform's boolean becomes the result unchanged.
            var result = logd.TryTransform(newInput.GetDataSource(),
                newInput, Conversion.TransferMode.ChildDialog);

            logd.IsOpen();

            return result;
        }
        finally
        {
            logd.Dispose();
        }
    }
}
