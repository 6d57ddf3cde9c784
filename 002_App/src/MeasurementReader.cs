/*
 * Imports survey measurements from an XML document, either as plain point coordinates or as polar
 * observations. FindItemByRef is the entry point. It prepares the number formatter, loads the XML
 * tree, and copies instrument, environment and project details into data-source attributes. It
 * then sends the measurement element to ReadPointValues or LoadMeasurementGTS, depending on
 * whether the data source wants coordinates only. Element and attribute names are matched by
 * upper-casing them and comparing against looked-up strings. Named scale and prism corrections are
 * collected into a per-instance list and fetched back by name and exact type.
 */
using Zalsatra.Core.BaseTypes;
using Zalsatra.Core.Data.DataSource;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using System.Text;
using System;

public sealed partial class MeasurementReader : FieldParserBase, IRepository
{
    /// <summary>
    /// Base for corrections looked up by name. The name comes from the first attribute whose
    /// upper-cased name matches; without that attribute the name stays null, and GetClassLoader can
    /// then never find the element by a non-null name.
    /// </summary>
    private abstract class NamedElement
    {
        private string aName;

        public NamedElement(XElement d)
        {
            var attr = d.Attributes().FirstOrDefault(a => a.Name.ToString().ToUpperInvariant() == CacheDecoder.LookupString(1405740685));
            if (attr != null)
            {
                SetName(attr.Value);
            }
        }

        public string GetName() { return aName; }
        public void SetName(string d) { aName = d; }
    }

    /// <summary>
    /// Prism correction: a vertical part parsed through the outer reader's ReadHeight, and a
    /// horizontal part parsed with double.Parse.
    /// </summary>
    private sealed class PrismOffset : NamedElement
    {
        private GDistance aHorCorr;
        private GHeight aVertCorr;

        public PrismOffset(XElement d, MeasurementReader i, DocumentState o) : base(d)
        {
            var h = d.Elements().FirstOrDefault(q => q.Name.ToString().ToUpperInvariant() == CacheDecoder.LookupString(1405645998));
            // ReadHeight accepts a null element and returns a default height, so a missing height
            // child leaves the vertical correction at its default.
            SetHeight(i.ReadHeight(h, o));
            var dist = d.Elements().FirstOrDefault(a => a.Name.ToString().ToUpperInvariant() == CacheDecoder.LookupString(1405646009));
            // double.Parse uses the current culture and throws FormatException on non-numeric
            // text; it does not report through DocumentState as the other parsers do.
            if (dist != null && !string.IsNullOrWhiteSpace(dist.Value))
            {
                SetDistance((GDistance)double.Parse(dist.Value));
            }
        }

        public GDistance GetDistance() { return aHorCorr; }
        public void SetDistance(GDistance v) { aHorCorr = v; }

        public GHeight GetHeight() { return aVertCorr; }

        public void SetHeight(GHeight d) { aVertCorr = d; }

        /// <summary>
        /// Adds the horizontal correction only when it is significant and the measured distance is
        /// ready; for example, 100.000 plus 0.030 gives 100.030. The instrument height is then
        /// always overwritten with this correction's height, even when that height is the default.
        /// </summary>
        public void ApplyOffset(GMeasData d)
        {
            if (GetDistance().IsSignificant())
            {
                if (d.GetDistance().IsReady())
                {
                    d.SetDistance(d.GetDistance() + GetDistance());
                }
            }
            d.SetInstHeight(GetHeight());
        }

    }

    /// <summary>
    /// Scale correction in parts per million, together with a flag read from a second child
    /// element.
    /// </summary>
    private sealed class ScaleCorrection : NamedElement
    {
        private double aScaleCorr;
        private bool aCorrTemperature;

        public ScaleCorrection(XElement d) : base(d)
        {
            var sc = d.Elements().FirstOrDefault(a => a.Name.ToString().ToUpperInvariant() == CacheDecoder.LookupString(1405646199));
            if (sc != null && !string.IsNullOrWhiteSpace(sc.Value))
            {
                SetScale(double.Parse(sc.Value));
            }
            var t = d.Elements().FirstOrDefault(a => a.Name.ToString().ToUpperInvariant() == CacheDecoder.LookupString(1405646153));
            if (t != null && !string.IsNullOrWhiteSpace(t.Value))
            {
                SetFlag(StringToBool(t.Value));
            }
        }

        public double GetScale() { return aScaleCorr; }
        public void SetScale(double d) { aScaleCorr = d; }

        public bool GetFlag() { return aCorrTemperature; }
        public void SetFlag(bool d) { aCorrTemperature = d; }

        public void ApplyScale(GMeasData d)
        {
            // A zero scale or a measurement without a distance leaves the data unchanged.
            if (GetScale() != 0 && d.HasDistance())
            {
                // Multiplies by 1 + scale/1e6; for example, a scale of 20 turns 500 m into 500 ×
                // 1.00002 = 500.01 m.
                d.SetDistance((GDistance)((double)d.GetDistance() * (1 + GetScale() / 1000000)));
            }
        }
    }

    /// <summary>
    /// Static, so every instance shares the one list that GetItems builds on its first call.
    /// </summary>
    private static List<ArchiveEntry> aInstCorrList;
    /// <summary>
    /// Filled by LoadExtraAttribute and searched by GetClassLoader; it belongs to a single reader
    /// instance.
    /// </summary>
    private List<NamedElement> aClassCorrList = new List<NamedElement>();
    private ScaleCorrection aScaleLoader;

    /// <summary>
    /// Upper-case element names that ReadPointValues treats as point records.
    /// </summary>
    private readonly string[] XmlPoints = new[] { CacheDecoder.LookupString(1405646019), CacheDecoder.LookupString(1405645869), CacheDecoder.LookupString(1405645881) };
    /// <summary>
    /// Child element names that may each hold X/Y/Z values for a point, read in this order by
    /// ReadPoint.
    /// </summary>
    private readonly string[] PntSattrs = new[] { CacheDecoder.LookupString(1405645957), CacheDecoder.LookupString(1405645976), CacheDecoder.LookupString(1405646056), CacheDecoder.LookupString(1405646075) };

    public MeasurementReader() { }

    /// <summary>
    /// Bound into the coordinates entry in GetItems, so callers can tell which entry was chosen.
    /// </summary>
    public static readonly UniqueId CoordsConverter = new UniqueId();

    /// <summary>
    /// Bound into the polar-measurement entry in GetItems.
    /// </summary>
    public static readonly UniqueId PolarConverter = new UniqueId();
    private List<NamedElement> GetClassCorrList() { return aClassCorrList; }
    private void SetClassCorrList(List<NamedElement> d) { aClassCorrList = d; }

    /// <summary>
    /// Describes two XML import entries that share the same two file extensions. The first is a
    /// coordinates import with index 17010. The second is a polar import with index 17020 that also
    /// carries the Measurements flag. Both appear in batch interfaces.
    /// </summary>
    public List<ArchiveEntry> GetItems()
    {
        if (aInstCorrList == null)
        {
            var l = new List<ArchiveEntry>();
            var it = new ArchiveEntry();
            it.SetContentsType(GDataSource.DataContentsTypes.Coords);
            it.SetFlags(FieldDescriptor.ColumnFlags.Import);
            it.SetDataKind(MeasurementImporter2.ImportMode.Xml);
            it.SetSegments(new FileExtension[] { (FileExtension)CacheDecoder.LookupString(1405645831), (FileExtension)CacheDecoder.LookupString(1405744155) });
            it.SetPrefix(ResourceStrings.ResourceText043());
            it.SetBinding(CoordsConverter);
            it.SetContent(CacheDecoder.LookupString(1405645850));
            it.SetIndex(17010);
            it.SetShowInBatchInterfaces(true);
            l.Add(it);
            var n = new ArchiveEntry();
            n.SetContentsType(GDataSource.DataContentsTypes.Polar);
            n.SetFlags(FieldDescriptor.ColumnFlags.Import | FieldDescriptor.ColumnFlags.Measurements);
            n.SetDataKind(MeasurementImporter2.ImportMode.Xml);
            n.SetSegments(new FileExtension[] { (FileExtension)CacheDecoder.LookupString(1405645831), (FileExtension)CacheDecoder.LookupString(1405744155) });
            n.SetPrefix(ResourceStrings.ResourceText133());
            n.SetBinding(PolarConverter);
            n.SetContent(CacheDecoder.LookupString(1405645920));
            n.SetIndex(17020);
            n.SetShowInBatchInterfaces(true);
            l.Add(n);
            aInstCorrList = l;
        }
        return aInstCorrList;

    }

    private void AddClassCorr(NamedElement d) { GetClassCorrList().Add(d); }

    /// <summary>
    /// Dispatches on the upper-cased element name and ignores any other element. The scale branch
    /// matches the same name that ReadEnvironment reads temperature and pressure from.
    /// </summary>
    private void LoadExtraAttribute(XElement d, DocumentState i)
    {
        if (d.Name.ToString().ToUpperInvariant() == CacheDecoder.LookupString(1405646246))
        {
            AddClassCorr(new ScaleCorrection(d));
            return;
        }
        if (d.Name.ToString().ToUpperInvariant() == CacheDecoder.LookupString(1405645902))
        {
            AddClassCorr(new PrismOffset(d, this, i));
            return;
        }
    }

    /// <summary>
    /// Requires an exact runtime type match, so subclasses of T are not returned. When names
    /// repeat, the first added entry wins. When nothing matches, it throws ApplicationFailure with
    /// the requested name embedded in the message.
    /// </summary>
    private T GetClassLoader<T>(string d) where T : NamedElement
    {
        var l = GetClassCorrList().Where(m => m.GetName() == d && m.GetType() == typeof(T)).FirstOrDefault() as T;
        if (l == null)
        {
            throw new ApplicationFailure(CacheDecoder.LookupString(1405645913) + d + CacheDecoder.LookupString(1405647787));
        }
        return l;
    }

    public override MeasurementImporter2.ImportStatus FindItemByRef(DocumentState i)
    {
        // The defaults must be set before any parsing, because TryParsePointId and
        // TryParseCoordinate read them through GetDefaults. The angle format is forced to decimal
        // degrees on the clone.
        SetDefaults(GeometryFactory.GetFormatter().Clone());
        GetDefaults().GetDisplaySettings().AngleFormat = AngleUnit.DegDecimal;
        XElement root;
        // DTDs are ignored and no resolver is set, so loading does not fetch external resources.
        // The reader is disposed once XElement.Load has built the whole tree in memory.
        using (var reader = XmlReader.Create(i.GetFile().GetData(), new XmlReaderSettings { DtdProcessing = DtdProcessing.Ignore, XmlResolver = null }))
        {
            root = XElement.Load(reader);
        }
        // Only direct children of the root are searched; when the measurement element is absent,
        // the method returns the Location status.
        var ms = root.Elements().FirstOrDefault(m => m.Name.ToString().ToUpperInvariant() == CacheDecoder.LookupString(1405646397));
        if (ms == null)
        {
            return MeasurementImporter2.ImportStatus.Location;
        }
        // Metadata is recorded before either branch, so both coordinate and polar imports get the
        // instrument, environment and project attributes.
        ReadObservationDetails(ms, i);
        if (i.GetDataSource().IsCoordinatesOnly())
        {
            return ReadPointValues(ms, i);
        }
        return LoadMeasurementGTS(ms, i);
    }

    private ScaleCorrection GetScaleLoader() { return aScaleLoader; }
    private void SetScaleLoader(ScaleCorrection d) { aScaleLoader = d; }

    /// <summary>
    /// Walks the direct children and handles only those whose names are in XmlPoints. When
    /// ReadPoint fails, messages are shown, and the import stops with the settings' result only if
    /// the cache is finalised. Otherwise the loop carries on, and the point object ReadPoint
    /// created is still passed on.
    /// </summary>
    public MeasurementImporter2.ImportStatus ReadPointValues(XElement d, DocumentState i)
    {
        foreach (var m in d.Elements())
        {
            if (XmlPoints.Contains(m.Name.ToString().ToUpperInvariant()))
            {
                if (!ReadPoint(out GPoint p, m, i))
                {
                    MeasurementImporter2.ShowMessages(i);
                    if (i.GetCache().IsFinalised())
                    {
                        return i.GetSettings().GetImportResult();
                    }
                }
                if (p != null)
                {
                    i.GetSettings().GetPrimaryMeasData().SetPoint(p);
                    // The point-mode callback consumes the point just stored in the primary
                    // measurement data; a false return ends the import with the Mem status.
                    if (!i.GetSettings().GetPointMode().Invoke(i, null))
                    {
                        return MeasurementImporter2.ImportStatus.Mem;
                    }
                }
            }
        }
        return MeasurementImporter2.ImportStatus.NoError;
    }
    /// <summary>
    /// A point is a comment when a specific child element holds a true value per StringToBool;
    /// without that child it is not a comment.
    /// </summary>
    private static bool IsCommentPoint(XElement d)
    {
        var ss = d.Elements().FirstOrDefault(q => q.Name.ToString().ToUpperInvariant() == CacheDecoder.LookupString(1405646349));
        if (ss == null) return false;
        return StringToBool(ss.Value);
    }

    /// <summary>
    /// Looks for an id element first and then a fallback element, which also marks the object as a
    /// station. With neither, it assigns an empty PointId and succeeds. A parse failure reports the
    /// raw element, increments the cache's pass index when a cache exists, and returns false.
    /// </summary>
    private bool LoadMeasurementPointStatus(XElement d, GDataObject l, DocumentState i)
    {
        var vd = d.Elements().FirstOrDefault(q => q.Name.ToString().ToUpperInvariant() == CacheDecoder.LookupString(1405705242));
        if (vd == null)
        {
            vd = d.Elements().FirstOrDefault(z => z.Name.ToString().ToUpperInvariant() == CacheDecoder.LookupString(1405646339));
            if (vd == null)
            {
                l.SetPntId(new PointId());
                return true;
            }
            l.SetStation(true);
        }
        PointId p;
        if (!GetDefaults().TryParsePointId(vd.Value, out p, ValueFormatter.ParseOptions.PointId))
        {
            ReportDataTypeError(i, DataType.CompleteNum, vd.ToString());
            if (i.GetCache() != null) { MeasurementAccumulator n = i.GetCache(); int j = n.GetPassIndex(); n.SetPassIndex(j + 1); }
            return false;
        }
        l.SetPntId(p);
        return true;
    }

    /// <summary>
    /// Reads a timestamp attribute with DateTime.TryParse under the current culture; a missing
    /// attribute gives false and default(DateTime).
    /// </summary>
    private static bool LoadMeasurementPointCode(XElement d, out DateTime m)
    {
        var o = d.Attributes().FirstOrDefault(n => n.Name.ToString().ToUpperInvariant() == CacheDecoder.LookupString(1405646445));
        if (o == null)
        {
            m = default;
            return false;
        }
        return DateTime.TryParse(o.Value, out m);
    }

    /// <summary>
    /// Null, blank or unparseable input all yield default(GHeight); parse problems go through
    /// TryParseDouble with the document state.
    /// </summary>
    protected GHeight ReadHeight(XElement d, DocumentState i)
    {
        if (d != null && !string.IsNullOrWhiteSpace(d.Value) && TryParseDouble(d.Value, out double j, i, ValueFormatter.ParseOptions.Height))
        {
            return (GHeight)j;
        }
        return default;
    }
    /// <summary>
    /// j is compared against upper-cased child names, so it must already be in that form; a
    /// missing, blank or unparseable value gives default(GHeight).
    /// </summary>
    private GHeight LoadMeasurementHeight(XElement d, string j, DocumentState i)
    {
        var n = d.Elements().FirstOrDefault(e => e.Name.ToString().ToUpperInvariant() == j);
        if (n != null && !string.IsNullOrWhiteSpace(n.Value) && TryParseSignalHeightOut(n.Value, out GHeight o, i, ValueFormatter.ParseOptions.Height))
        {
            return o;
        }
        return default;
    }

    /// <summary>
    /// Sets the point code from the child's text whenever the child exists, including when that
    /// text is empty.
    /// </summary>
    private static void ImportRemarkCode(XElement d, GDataObject l)
    {
        var k = d.Elements().FirstOrDefault(m => m.Name.ToString().ToUpperInvariant() == CacheDecoder.LookupString(1405705208));
        if (k != null)
        {
            l.SetPntCode((GPntCode)k.Value);
        }
    }

    /// <summary>
    /// Mirrors the point-id error path: it reports the coordinate type and raw text, then
    /// increments the cache pass index when a cache is present.
    /// </summary>
    private bool ConvertTextToCoords(GCoordinate.CoordinateType d, string l, out GCoordinate m, DocumentState n)
    {
        if (!GetDefaults().TryParseCoordinate(d, l, out m, ValueFormatter.ParseOptions.Coordinate))
        {
            ReportCoordinateTypeError(n, d, l);
            if (n.GetCache() != null)
            {
                MeasurementAccumulator s = n.GetCache();
                int o = s.GetPassIndex();
                s.SetPassIndex(o + 1);
            }
            return false;
        }
        return true;
    }

    /// <summary>
    /// Lower-cases the input and accepts exactly three looked-up spellings as true; every other
    /// value is false.
    /// </summary>
    private static bool StringToBool(string d)
    {
        d = d.ToLower();
        if (d == CacheDecoder.LookupString(1405699136) || d == CacheDecoder.LookupString(1405742985) || d == CacheDecoder.LookupString(1405705623))
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Reads the timestamp into separate date and time attributes using two format strings. It then
    /// builds the instrument text from a primary element, or a fallback used only when the primary
    /// is blank. A separator and fixed text come before a second value, and a third value is added
    /// in parentheses after a space. For example, values A, B and C give A, then the separator, the
    /// fixed text and B, then " (C)". The attribute is written whenever the element exists, even if
    /// the text is empty.
    /// </summary>
    public static void ReadInstrument(XElement d, DocumentState i)
    {
        var s = d.Elements().FirstOrDefault(n => n.Name.ToString().ToUpperInvariant() == CacheDecoder.LookupString(1405646461));
        if (s != null)
        {
            if (LoadMeasurementPointCode(s, out DateTime o))
            {
                i.GetDataSource().SetGeometryNameInternal(AttributeCatalog.AttributeKind.ObservationDate, o.ToString(CacheDecoder.LookupString(1405723250)));
                i.GetDataSource().SetGeometryNameInternal(AttributeCatalog.AttributeKind.ObservationTime, o.ToString(CacheDecoder.LookupString(1405647848)));
            }
            var m = new StringBuilder();
            var g = s.Elements().FirstOrDefault(l => l.Name.ToString().ToUpperInvariant() == CacheDecoder.LookupString(1405646404))?.Value;
            if (!string.IsNullOrWhiteSpace(g))
            {
                m.Append(g);
            }
            else
            {
                var f = s.Elements().FirstOrDefault(a => a.Name.ToString().ToUpperInvariant() == CacheDecoder.LookupString(1405699504))?.Value;
                if (!string.IsNullOrWhiteSpace(f))
                {
                    m.Append(f);
                }
            }
            var t = s.Elements().FirstOrDefault(e => e.Name.ToString().ToUpperInvariant() == CacheDecoder.LookupString(1405746107))?.Value;
            if (!string.IsNullOrWhiteSpace(t))
            {
                if (m.Length > 0)
                {
                    m.Append(CacheDecoder.LookupString(1405709714));
                }
                m.Append(CacheDecoder.LookupString(1405647871));
                m.Append(t);
            }
            var sn = s.Elements().FirstOrDefault(c => c.Name.ToString().ToUpperInvariant() == CacheDecoder.LookupString(1405646424))?.Value;
            if (!string.IsNullOrWhiteSpace(sn))
            {
                if (m.Length > 0)
                {
                    m.Append(' ');
                }
                m.Append('(');
                m.Append(sn);
                m.Append(')');
            }
            i.GetDataSource().SetGeometryNameInternal(AttributeCatalog.AttributeKind.Instrument, m.ToString());
        }
    }

    /// <summary>
    /// Copies three child values straight into attributes; a missing child passes null to the
    /// setter.
    /// </summary>
    public static void ReadProjectDetails(XElement d, DocumentState i)
    {
        var l = d.Elements().FirstOrDefault(z => z.Name.ToString().ToUpperInvariant() == CacheDecoder.LookupString(1405646318));
        if (l != null)
        {
            i.GetDataSource().SetGeometryNameInternal(AttributeCatalog.AttributeKind.Project, l.Elements().FirstOrDefault(m => m.Name.ToString().ToUpperInvariant() == CacheDecoder.LookupString(1405746021))?.Value);
            i.GetDataSource().SetGeometryNameInternal(AttributeCatalog.AttributeKind.Description, l.Elements().FirstOrDefault(j => j.Name.ToString().ToUpperInvariant() == CacheDecoder.LookupString(1405646320))?.Value);
            i.GetDataSource().SetGeometryNameInternal(AttributeCatalog.AttributeKind.Observer, l.Elements().FirstOrDefault(j => j.Name.ToString().ToUpperInvariant() == CacheDecoder.LookupString(1405646278))?.Value);
        }
    }
    /// <summary>
    /// Temperature and pressure are stored as raw text without any numeric parsing.
    /// </summary>
    public static void ReadEnvironment(XElement d, DocumentState i)
    {
        var l = d.Elements().FirstOrDefault(z => z.Name.ToString().ToUpperInvariant() == CacheDecoder.LookupString(1405646246));
        if (l != null)
        {
            i.GetDataSource().SetGeometryNameInternal(AttributeCatalog.AttributeKind.Temperature, l.Elements().FirstOrDefault(m => m.Name.ToString().ToUpperInvariant() == CacheDecoder.LookupString(1405646221))?.Value);
            i.GetDataSource().SetGeometryNameInternal(AttributeCatalog.AttributeKind.Pressure, l.Elements().FirstOrDefault(j => j.Name.ToString().ToUpperInvariant() == CacheDecoder.LookupString(1405646239))?.Value);
        }
    }
    /// <summary>
    /// Runs the instrument, environment and project steps in that order on the same measurement
    /// element.
    /// </summary>
    public static void ReadObservationDetails(XElement d, DocumentState i)
    {
        ReadInstrument(d, i);
        ReadEnvironment(d, i);
        ReadProjectDetails(d, i);
    }

    /// <summary>
    /// A comment point yields null with success, and callers skip it. Otherwise a new point
    /// receives the timestamp, id and code. The point's id result is not checked here. Each
    /// coordinate container in PntSattrs is then read, and the method returns false at the first
    /// container that fails.
    /// </summary>
    public bool ReadPoint(out GPoint l, XElement m, DocumentState r)
    {
        if (IsCommentPoint(m))
        {
            l = null;
            return true;
        }
        l = new GPoint(GDataObject.CreationOptions.None);
        if (LoadMeasurementPointCode(m, out DateTime s))
        {
            l.SetCreatedAt(s);
        }
        LoadMeasurementPointStatus(m, l, r);
        ImportRemarkCode(m, l);
        foreach (var e in PntSattrs)
        {
            var n = m.Elements().FirstOrDefault(q => q.Name.ToString().ToUpperInvariant() == e);
            if (n != null && !ReadCoordinates(n, l, r)) return false;
        }
        return true;
    }

    /// <summary>
    /// Returns the first matching child's text, or an empty string when no child matches.
    /// </summary>
    private static string XmlSubElementValue(XElement d, string j)
    {
        string i = j;
        XElement s = d.Elements().FirstOrDefault(n => n.Name.ToString().ToUpperInvariant() == i);
        if (s != null) { return s.Value; }
        return string.Empty;
    }

    /// <summary>
    /// Parses X, Y, then Z when present, and stops at the first axis that fails, so later axes are
    /// not read.
    /// </summary>
    public bool ReadCoordinates(XElement d, GPoint l, DocumentState m)
    {
        var cx = d.Elements().FirstOrDefault(e => e.Name.ToString().ToUpperInvariant() == CacheDecoder.LookupString(1405646122));
        if (cx != null && !TryParseCoordinate(GCoordinate.CoordinateType.TypeX, cx.Value, l, m, ValueFormatter.ParseOptions.Measurement)) { return false; }
        var cy = d.Elements().FirstOrDefault(e => e.Name.ToString().ToUpperInvariant() == CacheDecoder.LookupString(1405646142));
        if (cy != null && !TryParseCoordinate(GCoordinate.CoordinateType.TypeY, cy.Value, l, m, ValueFormatter.ParseOptions.Measurement)) { return false; }
        var cz = d.Elements().FirstOrDefault(e => e.Name.ToString().ToUpperInvariant() == CacheDecoder.LookupString(1405646757));
        if (cz != null && !TryParseCoordinate(GCoordinate.CoordinateType.TypeZ, cz.Value, l, m, ValueFormatter.ParseOptions.Measurement)) { return false; }
        return true;
    }

    /// <summary>
    /// Same pattern for the horizontal angle, the zenith angle and then the distance: missing
    /// values are skipped, and the first failed parse returns false.
    /// </summary>
    public bool ReadMeasurementValues(XElement d, GMeasData m, DocumentState r)
    {
        var hz = d.Elements().FirstOrDefault(e => e.Name.ToString().ToUpperInvariant() == CacheDecoder.LookupString(1405646129));
        if (hz != null && !TryParseHzAngle(hz.Value, m, r, ValueFormatter.ParseOptions.Measurement)) { return false; }
        var za = d.Elements().FirstOrDefault(e => e.Name.ToString().ToUpperInvariant() == CacheDecoder.LookupString(1405646104));
        if (za != null && !TryParseZAngle(za.Value, m, r, ValueFormatter.ParseOptions.Measurement)) { return false; }
        var ds = d.Elements().FirstOrDefault(e => e.Name.ToString().ToUpperInvariant() == CacheDecoder.LookupString(1405646181));
        if (ds != null && !TryParseDistance(ds.Value, m, r, ValueFormatter.ParseOptions.Measurement)) { return false; }
        return true;
    }

}
