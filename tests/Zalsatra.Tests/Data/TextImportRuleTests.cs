using System.IO;
using Xunit;
using Zalsatra.Core.BaseTypes;
using ImportStatus = MeasurementImporter2.ImportStatus;

namespace Zalsatra.Tests.Data
{
    // Import of points and measurements from text: the rules of a line that rest on no hidden text.
    // (The field separators of both parsers are hidden text, and a parsed point goes into the
    // coordinate list through CacheableSource.AddObject, which reads AppHost's user settings: a whole
    // line is not parsed here.) A text without a separator character is one field.
    public class TextImportRuleTests
    {
        public TextImportRuleTests()
        {
            System.Text.Encoding.RegisterProvider(System.Text.CodePagesEncodingProvider.Instance);
            Zalsatra.Tests.Calc.ProgramStart.Register();
        }

        static DocumentState Document(UniqueId layout)
        {
            string path = Path.Combine(Path.GetTempPath(), "zal-imp-" + Path.GetRandomFileName() + ".txt");
            File.WriteAllText(path, "abc\n");
            FileHandle file = new FileHandle(path);
            Assert.True(file.Open(FileAccess.Read, FileMode.Open, FileHandle.LogWriterMode.Default));
            ArchiveEntry entry = new ArchiveEntry();
            entry.SetBinding(layout);
            DocumentState document = new DocumentState();
            document.SetFile(file);
            document.SetSelection(entry);
            return document;
        }

        [Fact]
        public void PointRowsTooShortAreCountedAndBlankRowsPass()
        {
            // Layout "id X Y" by position: no sampling of the file.
            DocumentState document = Document(PointImportParser.Kind2020);
            PointImportParser parser = new PointImportParser();
            Assert.True(parser.Contains2(document));

            Assert.Equal(ImportStatus.OK, parser.ParseLine("   ", document));
            Assert.Equal(0, document.GetCache().GetPassIndex());

            Assert.Equal(ImportStatus.GoToThisRowAndError, parser.ParseLine("abc", document));
            Assert.Equal(ImportStatus.GoToThisRowAndError, parser.ParseLine("def", document));
            Assert.Equal(2, document.GetCache().GetPassIndex());
        }

        [Fact]
        public void MeasurementLinesNeedTheirFields()
        {
            MeasurementImporter importer = new MeasurementImporter();

            Assert.Equal(ImportStatus.LineDone, importer.ParseLine(null, Document(MeasurementImporter.PolarMode)));
            // Polar shot: id, distance, Hz, Z and signal height in fields 3 to 7.
            Assert.Equal(ImportStatus.TooFewFields, importer.ParseLine("abc", Document(MeasurementImporter.PolarMode)));
            // Coordinate records: a record type and a kind at least.
            Assert.Equal(ImportStatus.TooFewFields, importer.ParseLine("abc", Document(MeasurementImporter.CoordsMode)));
        }

        [Fact]
        public void ObservationLinesOfAnUnknownLayoutAreRefused()
        {
            ObservationImporter importer = new ObservationImporter();

            Assert.Equal(ImportStatus.Ok, importer.ParseLine(null, Document(ObservationImporter.AngleSourceKind)));
            Assert.Equal(ImportStatus.Unsupported, importer.ParseLine("abc", Document(MeasurementImporter.PolarMode)));
        }
    }
}
