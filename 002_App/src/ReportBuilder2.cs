/*
 * Helpers for writing a report into a PointRecorder. They cover unit conversions between metres,
 * millimetres, centimetres, gon, scaled gon and radians; column setup with kind, order and
 * alignment; and cells formatted with looked-up format strings. Instance methods read their
 * options from the ConfigLoader, and the summary and detail blocks are written only when the
 * loader reports that it is not savable. WriteTitle also raises the same text as an error message.
 */
using Zalsatra.Core.BaseTypes;
using Zalsatra.Core.Io;
using System;

internal class ReportBuilder2
{
    private ConfigLoader dataSet;
    internal SurveyDataSet document;
    internal PointRecorder writer;

    public ReportBuilder2(SurveyDataSet document, ConfigLoader dataSet, PointRecorder writer)
    {
        this.document = document;
        SetDataSet(dataSet);
        this.writer = writer;
    }

    public ConfigLoader GetDataSet()
    {
        return dataSet;
    }

    public void SetDataSet(ConfigLoader value)
    {
        dataSet = value;
    }

    /// <summary>
    /// True when the Enabled flag of the loader's context is set.
    /// </summary>
    internal bool IsFlagged()
    {
        return GetDataSet().GetContext().Enabled;
    }

    public static double MetresToMillimetres(double value)
    {
        return value * 1000d;
    }

    public static double MillimetresToMetres(double value)
    {
        return value / 1000d;
    }

    /// <summary>
    /// 200 gon make π radians, so 100 gon gives π/2.
    /// </summary>
    public static double GonToRadians(double value)
    {
        return value / 200d * Math.PI;
    }

    public static double RadiansToGon(double value)
    {
        return value * 200d / Math.PI;
    }

    public static double MillimetresToCentimetres(double value)
    {
        return value / 10d;
    }

    public static double CentimetresToMillimetres(double value)
    {
        return value * 10d;
    }

    /// <summary>
    /// Scaled gon are ten-thousandths of a gon: 1,000,000 gives 100 gon, which is π/2.
    /// </summary>
    public static double ScaledGonToRadians(double value)
    {
        return GonToRadians(value / 10000d);
    }

    public static double RadiansToScaledGon(double value)
    {
        return RadiansToGon(value) * 10000d;
    }

    /// <summary>
    /// Multiplies by 10 and reads the result as scaled gon: 100,000 becomes 1,000,000, which is
    /// π/2.
    /// </summary>
    public static double RoundTripScaled(double value)
    {
        return ScaledGonToRadians(CentimetresToMillimetres(value));
    }

    /// <summary>
    /// Writes a blank line, the emphasised error heading and the text, then shows the same text in
    /// an error message.
    /// </summary>
    internal void WriteTitle(string text)
    {
        writer.WriteBlankLines(1);
        writer.WriteRaw(ErrorMessages.GetErrorTitle(), ActionMode.Emphasis);
        writer.WriteRaw(text, ActionMode.None);
        AppHost.ShowErrorMessage(LogLevel3.Error, text, null, null, MessageOptions.None);
    }

    /// <summary>
    /// Sets up a left-aligned text column with order 8. WriteTypedCell does the same with a chosen
    /// kind; the wide variant uses order 7, and the header and label variants use 6.
    /// </summary>
    internal static void FormatTextRow(PointRecorder recorder, Enum column)
    {
        recorder.SetFieldKind(column, ColumnKind.Text, null);
        recorder.SetFieldOrder(column, 8, null);
        recorder.SetFieldAlign(column, ColumnFormat2.Left, null);
    }

    /// <summary>
    /// Uses the same looked-up format string as FormatNumber and WriteValueCell, so these cells
    /// share one number format.
    /// </summary>
    internal static void WriteDistanceCell(PointRecorder recorder, Enum column, GDistance distance)
    {
        recorder.SetValue(column, distance.GetValue().ToString(CacheDecoder.LookupString(1405707371)));
    }

    internal static void WriteTypedCell(PointRecorder recorder, Enum column, ColumnKind kind)
    {
        recorder.SetFieldKind(column, kind, null);
        recorder.SetFieldOrder(column, 8, null);
        recorder.SetFieldAlign(column, ColumnFormat2.Left, null);
    }

    public static string FormatNumber(double value)
    {
        return value.ToString(CacheDecoder.LookupString(1405707371));
    }

    internal static void WriteNumberCell(PointRecorder recorder, Enum column, double value)
    {
        recorder.SetValue(column, FormatNumber(value));
    }

    internal void WriteWideTextCell(PointRecorder recorder, Enum column)
    {
        recorder.SetFieldKind(column, ColumnKind.Text, null);
        recorder.SetFieldOrder(column, 7, null);
        recorder.SetFieldAlign(column, ColumnFormat2.Left, null);
    }

    /// <summary>
    /// Converts radians to scaled gon inline, as RadiansToScaledGon does: π/2 gives 1,000,000.
    /// </summary>
    internal void WriteAngleCell(PointRecorder recorder, Enum column, double value)
    {
        value = value * 200d / Math.PI * 10000d;
        recorder.SetValue(column, value.ToString(CacheDecoder.LookupString(1405707371)));
    }

    internal void WriteHeaderCell(PointRecorder recorder, Enum column)
    {
        recorder.SetFieldKind(column, ColumnKind.Text, null);
        recorder.SetFieldOrder(column, 6, null);
        recorder.SetFieldAlign(column, ColumnFormat2.Left, null);
    }

    /// <summary>
    /// Uses a different looked-up format from the other number cells.
    /// </summary>
    internal void WriteDecimalCell(PointRecorder recorder, Enum column, double value)
    {
        recorder.SetValue(column, value.ToString(CacheDecoder.LookupString(1405701953)));
    }

    internal void WriteLabelCell(PointRecorder recorder, Enum column)
    {
        recorder.SetFieldKind(column, ColumnKind.Text, null);
        recorder.SetFieldOrder(column, 6, null);
        recorder.SetFieldAlign(column, ColumnFormat2.Left, null);
    }

    internal void WriteValueCell(PointRecorder recorder, Enum column, double value)
    {
        recorder.SetValue(column, value.ToString(CacheDecoder.LookupString(1405707371)));
    }

    /// <summary>
    /// Saves only while the host is running; otherwise the matrix is left unsaved and nothing is
    /// reported.
    /// </summary>
    internal static void AddMessage(Matrix matrix, string path)
    {
        if (AppHost.GetIsRunning())
        {
            matrix.Save(new FilePath(path));
        }
    }

    /// <summary>
    /// Writes a three-row table of the header title, author and note, then a blank line; skipped
    /// when the loader is savable.
    /// </summary>
    internal void WriteResultSummary()
    {
        if (!GetDataSet().GetSavable())
        {
            TextTable table = new TextTable();
            table.AddEntry(ResourceStrings3.GetResourceText058(), GetDataSet().GetOptions().headerTitle, DataType.Unset, CellFlags.None);
            table.AddEntry(ResourceStrings3.GetResourceText057(), GetDataSet().GetOptions().headerAuthor, DataType.Unset, CellFlags.None);
            table.AddEntry(ResourceStrings3.GetResourceText059(), GetDataSet().GetOptions().headerNote, DataType.Unset, CellFlags.None);
            writer.ApplyLayout(table, FormatOptions.None);
            writer.WriteBlankLines(1);
        }
    }

    /// <summary>
    /// Writes four lines: Alpha and Beta formatted with AdjustmentRunner2.LookupKeyOne, and the two
    /// auxiliary distances with the shared number format, B before A.
    /// </summary>
    internal void WriteDetails()
    {
        if (!GetDataSet().GetSavable())
        {
            writer.WriteRaw(string.Format(ResourceStrings3.GetResourceText089(), GetDataSet().GetOptions().Alpha.ToString(AdjustmentRunner2.LookupKeyOne)), ActionMode.None);
            writer.WriteRaw(string.Format(ResourceStrings3.GetResourceText096(), GetDataSet().GetOptions().auxDistanceB.ToString(CacheDecoder.LookupString(1405707371))), ActionMode.None);
            writer.WriteRaw(string.Format(ResourceStrings3.GetResourceText093(), GetDataSet().GetOptions().auxDistanceA.ToString(CacheDecoder.LookupString(1405707371))), ActionMode.None);
            writer.WriteRaw(string.Format(ResourceStrings3.GetResourceText090(), GetDataSet().GetOptions().Beta.ToString(AdjustmentRunner2.LookupKeyOne)), ActionMode.None);
        }
    }
}
