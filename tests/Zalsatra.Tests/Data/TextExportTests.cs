using System.Collections.Generic;
using Xunit;
using Zalsatra.Core.BaseTypes;
using Zalsatra.Core.Data.DataSource;
using Zalsatra.Core.Io;

namespace Zalsatra.Tests.Data
{
    // Text export of the coordinates text format (PointTextFormatter, its lines asked by
    // ExportService in the phases RunExport and WriteFlatRecords set) and the clipboard's text form
    // of a point (PointTextFormatter.FormatText). The field separator, the line end, the header and
    // footer and the number pattern of a coordinate are hidden text: the expected lines take them
    // through the same calls the program makes (CacheDecoder's stand-in, the formatter); the tests
    // check which fields are written, in which order, and that the export leaves the point as it is.
    public class TextExportTests
    {
        private readonly ValueFormatter formatter;

        public TextExportTests()
        {
            Zalsatra.Tests.Calc.ProgramStart.Register();
            // The start registers the code-page encodings (AppHost.ApplyCulture); a descriptor
            // takes code page 1250.
            System.Text.Encoding.RegisterProvider(System.Text.CodePagesEncodingProvider.Instance);
            formatter = GeometryFactory.GetFormatter();
        }

        static GPoint Pt(long id, double x, double y)
        {
            GPoint p = new GPoint(GDataObject.CreationOptions.None);
            p.SetPntId(new GPntId(id));
            p.SetXValue(x);
            p.SetYValue(y);
            return p;
        }

        string Line(params string[] fields)
        {
            return string.Join(CacheDecoder.LookupString(1405721312), fields) + CacheDecoder.LookupString(1405699715);
        }

        string Id(GPoint p)
        {
            return formatter.Format((IKeyedItem)p.PntId(), ValueFormatter.FormatOptions.Full);
        }

        static (ExportService, ViewContext) Export(System.Type format = null, UniqueId binding = null)
        {
            BindingDescriptor view = new BindingDescriptor();
            view.SetValueType2(format ?? typeof(PointTextFormatter));
            view.SetStyle(format == null ? FieldDescriptor.ColumnStyle.Delimited : FieldDescriptor.ColumnStyle.Fixed);
            view.SetBinding(binding);
            ContentDocument document = new ContentDocument(new List<FieldDescriptor> { view });
            document.SetFilterIndex(0);
            document.SetTitle("list");
            ExportService export = new ExportService(document);
            // A format makes its own formatter from AppHost.GetFormatSettings() on first use: here
            // it is given the start's one, built from the same default table.
            if (export.GetProcessor() is TextFormatBase text)
                text.SetRule(GeometryFactory.GetFormatter());
            if (export.GetProcessor() is ExporterBase columns)
                columns.SetFormatter(GeometryFactory.GetFormatter());
            ViewContext context = new ViewContext();
            context.SetLayout(document);
            context.SetData(document.ToPlainView());
            return (export, context);
        }

        [Fact]
        public void ExportWritesHeaderPointLineAndFooterInTheServicePhases()
        {
            (ExportService export, ViewContext context) = Export();
            Assert.IsType<PointTextFormatter>(export.GetProcessor());
            string line;

            context.SetFormat(Format.Document);
            context.SetPalette(CursorPhase.Begin);
            Assert.True(export.GetProcessor().TryValidate(context, null, out line));
            Assert.Equal(string.Format(CacheDecoder.LookupString(1405722283), "LIST"), line);

            // A point without height and precision: the line carries Y, X, height 0 and precision 3,
            // and the point itself keeps neither, as the export writes a copy.
            GPoint point = Pt(7, 100.5, 200.25);
            GPoint written = Pt(7, 100.5, 200.25);
            written.SetZValue(0d);
            written.SetPrecision((GPntPrec)'3');
            context.SetFormat(Format.Plain);
            context.SetPalette(CursorPhase.Item);
            Assert.True(export.ProcessObject(context, point, out line));
            Assert.False(point.HasCoordinateC());
            Assert.False(point.GetPrecision().IsPrecisionDigit());
            Assert.Equal(Line("7", formatter.Format(written.GetCoordinateB()), formatter.Format(written.GetCoordinateA()),
                formatter.Format(written.GetCoordinateC()), formatter.Format(written.GetPrecision())), line);

            context.SetFormat(Format.Document);
            context.SetPalette(CursorPhase.End);
            Assert.True(export.GetProcessor().TryValidate(context, null, out line));
            Assert.Equal(CacheDecoder.LookupString(1405722298), line);
        }

        [Fact]
        public void GroupedMeasurementPhasesWriteNoPointLine()
        {
            (ExportService export, ViewContext context) = Export();
            context.SetFormat(Format.Station);
            context.SetPalette(CursorPhase.Item);
            Assert.True(export.ProcessObject(context, Pt(7, 1.0, 2.0), out string line));
            Assert.Null(line);
        }

        [Fact]
        public void FixedColumnExportWritesOnlyFixedPointsAndRefusesOtherRecords()
        {
            (ExportService export, ViewContext context) = Export(typeof(CoordinateExporter), CoordinateExporter.pointFilter);
            context.SetFormat(Format.Plain);
            context.SetPalette(CursorPhase.Item);
            string line;

            GPoint onlyX = new GPoint(GDataObject.CreationOptions.None);
            onlyX.SetXValue(5.0);
            Assert.True(export.ProcessObject(context, onlyX, out line));
            Assert.Null(line);

            GPoint point = Pt(7, 100.5, 200.25);
            Assert.True(export.ProcessObject(context, point, out line));
            Assert.NotNull(line);
            Assert.Equal(0.0, point.GetZValue());

            Assert.False(export.ProcessObject(context, new GMeasData(), out line));
            (ExportService other, ViewContext otherContext) = Export(typeof(CoordinateExporter), new UniqueId());
            otherContext.SetFormat(Format.Plain);
            Assert.False(other.ProcessObject(otherContext, Pt(8, 1.0, 2.0), out line));
        }

        // A writer that notes what the export asks of it: a section phase by format, a record by id;
        // each call's text is that note and a ';'.
        public sealed class PhaseLog : IPointValidator
        {
            public readonly List<string> Calls = new List<string>();
            public ValueFormatter GetRule() { return null; }
            public FilterBuilder GetMessage() { return null; }
            public bool IsValid(ViewContext l) { return true; }
            public bool CanValidate(ViewContext l) { return true; }
            public bool TryValidate(ViewContext l, IPointData m, out string n)
            {
                Calls.Add(m == null ? l.GetFormat() + (l.GetPalette() == CursorPhase.Begin ? " Begin" : " End") : ((GMeasData)m).PntId().ToString());
                n = Calls[Calls.Count - 1] + ";";
                return true;
            }
        }

        [Fact]
        public void FlatExportOfMeasurementsOpensAndClosesASectionAtEachChange()
        {
            GPathName path = Zalsatra.Tests.Core.MeasurementListTests.NewFile();
            GDataSource source = Zalsatra.Tests.Core.MeasurementListTests.NewPolarList(path, 1, 11, 12, 2, 13);
            (ExportService export, ViewContext context) = Export(typeof(PhaseLog));
            context.GetLayout().SetDataSource(source);

            Assert.True(export.WriteFlatRecords(context, new FileHandle(path.GetPath() + ".txt")));

            Assert.Equal(new List<string> { "Station Begin", "1", "Station End", "Detail Begin", "11", "12", "Detail End",
                "Station Begin", "2", "Station End", "Detail Begin", "13" }, ((PhaseLog)export.GetProcessor()).Calls);
        }

        [Fact]
        public void FlatExportWritesTheSectionTextsToTheFile()
        {
            GPathName path = Zalsatra.Tests.Core.MeasurementListTests.NewFile();
            GDataSource source = Zalsatra.Tests.Core.MeasurementListTests.NewPolarList(path, 1, 11, 2);
            (ExportService export, ViewContext context) = Export(typeof(PhaseLog));
            context.GetLayout().SetDataSource(source);

            using (FileHandle file = new FileHandle(path.GetPath() + ".txt"))
                Assert.True(export.WriteFlatRecords(context, file));

            Assert.Equal("Station Begin;1;Station End;Detail Begin;11;Detail End;Station Begin;2;", System.IO.File.ReadAllText(path.GetPath() + ".txt"));
        }

        [Fact]
        public void ClipboardLineHoldsOnlyTheValuesThePointHasAndLeavesItAsItIs()
        {
            GPoint point = Pt(7, 100.5, 200.25);

            string line = PointTextFormatter.FormatText(point, null, formatter, PointTextFormatter.TextOptions.None);

            Assert.Equal(Line(Id(point), formatter.Format(point.GetCoordinateB()), formatter.Format(point.GetCoordinateA())), line);
            Assert.StartsWith("7" + CacheDecoder.LookupString(1405721312), line);
            Assert.False(point.HasCoordinateC());
            Assert.Null(PointTextFormatter.FormatText((GPoint)null, null, formatter, PointTextFormatter.TextOptions.None));
        }

        [Fact]
        public void ClipboardLineOfAMeasurementHoldsDistanceThenTargetHeight()
        {
            GMeasData shot = new GMeasData();
            shot.SetPntId(new GPntId(12));
            shot.SetTargetHeight(new GHeight(1.5));
            shot.SetDistance(new GDistance(25.125));

            string line = PointTextFormatter.FormatText(shot, null, formatter, PointTextFormatter.TextOptions.None);

            Assert.Equal(Line("12", formatter.Format(shot.GetDistance()), formatter.Format(shot.GetTargetHeight())), line);
        }
    }
}
