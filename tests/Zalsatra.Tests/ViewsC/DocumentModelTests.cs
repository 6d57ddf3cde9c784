using System.IO;
using Xunit;
using Zalsatra.Core.BaseTypes;
using Zalsatra.Core.Io;

namespace Zalsatra.Tests.ViewsC
{
    public class DocumentModelTests
    {
        // Points take their active geometry from the converter that the start registers.
        public DocumentModelTests()
        {
            Zalsatra.Tests.Calc.ProgramStart.Register();
        }

        private static GPoint Pt(long id, double x, double y, double z)
        {
            GPoint p = new GPoint(GDataObject.CreationOptions.None);
            p.SetPntId(new GPntId(id));
            p.SetXValue(x);
            p.SetYValue(y);
            p.SetZValue(z);
            return p;
        }

        // A 10 x 10 square at height 2, split into two triangles by hand.
        private static DocumentModel Square(double reference)
        {
            DocumentModel doc = new DocumentModel();
            GPoint[] p = { Pt(1, 0, 0, 2), Pt(2, 10, 0, 2), Pt(3, 10, 10, 2), Pt(4, 0, 10, 2) };
            foreach (GPoint point in p)
            {
                PointRecord5 entry = new PointRecord5();
                entry.SetPoint(point);
                doc.Points.InsertEntry(entry, -1);
            }
            DocumentModel.TriangleRecord a = new DocumentModel.TriangleRecord();
            a.Corners[0] = p[0]; a.Corners[1] = p[1]; a.Corners[2] = p[2];
            DocumentModel.TriangleRecord b = new DocumentModel.TriangleRecord();
            b.Corners[0] = p[0]; b.Corners[1] = p[2]; b.Corners[2] = p[3];
            doc.AddTriangle(a);
            doc.AddTriangle(b);
            doc.Input.SetReferenceHeight(new GHeight(reference));
            return doc;
        }

        [Fact]
        public void VolumeAndAreaArePrismsOverTheReference()
        {
            DocumentModel doc = Square(0d);
            doc.CalculateVolume();
            Assert.Equal(200d, (double)doc.LastResult.GetVolume(), 6);
            Assert.Equal(100d, (double)doc.LastResult.GetArea(), 6);

            // Above the surface the volume counts negative: (2 - 5) * 100.
            DocumentModel below = Square(5d);
            below.CalculateVolume();
            Assert.Equal(-300d, (double)below.LastResult.GetVolume(), 6);
        }

        [Fact(Skip = Zalsatra.Tests.Calc.ProgramStart.SettingsFromAppHost)]
        public void TriangulationCoversTheSquareAroundACentrePoint()
        {
            DocumentModel doc = new DocumentModel();
            foreach (GPoint point in new[] { Pt(1, 0, 0, 2), Pt(2, 10, 0, 2), Pt(3, 10, 10, 2), Pt(4, 0, 10, 2), Pt(5, 5, 5, 4) })
            {
                PointRecord5 entry = new PointRecord5();
                entry.SetPoint(point);
                doc.Points.InsertEntry(entry, -1);
            }
            doc.Input.SetReferenceHeight(new GHeight(0d));
            doc.BuildTriangles();
            doc.CalculateVolume();
            // Four triangles from the centre to each side: 4 x 25 m2, mean height (2 + 2 + 4) / 3.
            Assert.Equal(4, doc.Triangles.GetCount());
            Assert.Equal(100d, (double)doc.LastResult.GetArea(), 6);
            Assert.Equal(800d / 3d, (double)doc.LastResult.GetVolume(), 6);
        }

        [Fact]
        public void SavedDocumentOpensWithTheSamePointsTrianglesAndReference()
        {
            string file = Path.Combine(Path.GetTempPath(), "vc2-volume-" + System.Guid.NewGuid().ToString("N") + ".txt");
            try
            {
                Assert.True(Square(1d).SaveFile(new GPathName(file), ContentBox.None));
                DocumentModel opened = new DocumentModel();
                Assert.True(opened.LoadFile(new GPathName(file)));
                Assert.Equal(4, opened.Points.GetCount());
                Assert.Equal(2, opened.Triangles.GetCount());
                opened.CalculateVolume();
                Assert.Equal(100d, (double)opened.LastResult.GetVolume(), 6);
            }
            finally
            {
                File.Delete(file);
            }
        }
    }
}
