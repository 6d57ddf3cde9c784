using System.IO;
using Xunit;
using Zalsatra.Core.BaseTypes;
using ImportStatus = MeasurementImporter2.ImportStatus;

namespace Zalsatra.Tests.Data
{
    // What the import does with the status of a line: ReadLines stores the parser's status in the
    // settings, and ShowMessages and the loop read its MeasureTable entry (ImportState.BuildRequest).
    // Error writes the line to the protocol, AskUser asks whether to go on; a line read gives neither.
    // (ShowMessages itself sets the WPF cursor and opens ImportErrorDialog: it does not run here.)
    // MeasureTable's labels come from LocalizedStrings through the resources shipped in 002_App/res.
    public class ImportStatusTableTests
    {
        public ImportStatusTableTests()
        {
            Zalsatra.Tests.Calc.ProgramStart.Register();
            // As AppHost.ApplyCulture does at the start: FieldDescriptor reads code page 1250.
            System.Text.Encoding.RegisterProvider(System.Text.CodePagesEncodingProvider.Instance);
        }

        static Severity LevelOf(DocumentState document, ImportStatus status)
        {
            document.GetSettings().SetImportResult(status);
            return document.GetSettings().BuildRequest().GetLevel();
        }

        [Fact]
        public void RefusedLinesAreReportedAndAskedAboutReadLinesAreNot()
        {
            string path = Path.Combine(Path.GetTempPath(), "zal-imp-" + Path.GetRandomFileName() + ".txt");
            File.WriteAllText(path, "abc\n");
            FileHandle file = new FileHandle(path);
            Assert.True(file.Open(FileAccess.Read, FileMode.Open, FileHandle.LogWriterMode.Default));
            ArchiveEntry entry = new ArchiveEntry();
            entry.SetBinding(PointImportParser.Kind2020);
            DocumentState document = new DocumentState();
            document.SetFile(file);
            document.SetSelection(entry);
            PointImportParser points = new PointImportParser();
            Assert.True(points.Contains2(document));
            MeasurementImporter measurements = new MeasurementImporter();

            Severity report = Severity.Error | Severity.AskUser;
            // Layout "id X Y": a row with one field is refused, a blank row is read.
            Assert.Equal(report, LevelOf(document, points.ParseLine("abc", document)) & report);
            Assert.Equal(Severity.None, LevelOf(document, points.ParseLine("   ", document)) & report);
            // A polar shot with one field is refused, a null line is read.
            entry.SetBinding(MeasurementImporter.PolarMode);
            Assert.Equal(report, LevelOf(document, measurements.ParseLine("abc", document)) & report);
            Assert.Equal(Severity.None, LevelOf(document, measurements.ParseLine(null, document)) & report);
            // A field that does not parse is also reported, quoting the field (InvalidCode).
            Severity field = report | Severity.InvalidCode;
            Assert.Equal(field, LevelOf(document, ImportStatus.InvalidField) & field);
        }
    }
}
