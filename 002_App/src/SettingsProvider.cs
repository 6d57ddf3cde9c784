/// <summary>
/// Creates one TypeBinding with the Text value kind on first request and shares it across all
/// instances through a static field. Validate hands the options to
/// FileAccessHelper.ReadFromDataSource and then returns true.
/// </summary>
public sealed class SettingsProvider : Marker, IRecordValidator
{
    private static TypeBinding binding;
    public TypeBinding GetRecord()
    {
        if (binding == null)
        {
            TypeBinding created = new TypeBinding();
            created.SetValueKind(Marker.ExportFormat.Text);
            binding = created;
        }
        return binding;
    }
    public bool Validate(ExportOptions options)
    {
        FileAccessHelper.ReadFromDataSource(options);
        return true;
    }
}
