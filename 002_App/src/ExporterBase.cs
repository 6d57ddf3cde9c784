/// <summary>
/// Base of the exporters that ExportService drives as IPointValidator writers: a per-object exporter
/// (CoordinateExporter) writes one text per object in TryValidate, a per-file exporter (ReportExporter)
/// writes the whole file in CanValidate. Each keeps its own value formatter (its rule), which IsValid
/// may replace before the export starts.
/// </summary>
public abstract class ExporterBase
{
    /// <summary>
    /// Which side a text keeps when FitToWidth pads it: AlignLeft pads on the right, AlignRight on
    /// the left.
    /// </summary>
    public enum PadMode
    {
        AlignLeft = 0,
        AlignRight
    }

    private ValueFormatter rule;

    /// <summary>
    /// The value formatter of this exporter; made from the program's format settings on first use.
    /// </summary>
    public ValueFormatter GetRule()
    {
        if (rule == null)
        {
            rule = new ValueFormatter(AppHost.GetFormatSettings());
        }
        return rule;
    }

    public void SetFormatter(ValueFormatter value)
    {
        rule = value;
    }

    /// <summary>
    /// Prepares the exporter before the export starts; an exporter that needs nothing prepared is
    /// ready at once.
    /// </summary>
    public virtual bool IsValid(ViewContext context)
    {
        return true;
    }

    /// <summary>
    /// Writes the whole file (per-file exporters override it). An exporter can write for a context
    /// that carries an export binding.
    /// </summary>
    public virtual bool CanValidate(ViewContext context)
    {
        return context != null && context.GetData() != null;
    }

    /// <summary>
    /// Writes the text of one object (per-object exporters override it); a per-file exporter writes
    /// no text for an object and lets the export go on.
    /// </summary>
    public virtual bool TryValidate(ViewContext context, IPointData data, out string text)
    {
        text = null;
        return true;
    }

    /// <summary>
    /// Brings a text to exactly width characters: a longer text keeps its first width characters, a
    /// shorter one is padded with blanks on the side the mode leaves free (a null text counts as
    /// empty). For example "AB" to 4 gives "AB  " with AlignLeft and "  AB" with AlignRight.
    /// </summary>
    public static void FitToWidth(ref string text, int width, PadMode mode)
    {
        if (text == null)
        {
            text = string.Empty;
        }
        if (text.Length > width)
        {
            text = text.Substring(0, width);
        }
        text = mode == PadMode.AlignLeft ? text.PadRight(width) : text.PadLeft(width);
    }
}
