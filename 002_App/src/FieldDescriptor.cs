/// <summary>
/// Describes one file format entry: its style, kind, flags, file extensions, encoding, culture,
/// content and value type, each held behind a get/set pair. BuildSignature turns the extensions,
/// plus an optional project name, into a signature string. That string is the prefix, a
/// parenthesised wildcard pattern and a semicolon-separated wildcard list, joined by looked-up
/// separator strings. GetSignature decides whether to rebuild it on each read or to build it once
/// and keep it.
/// </summary>
public class FieldDescriptor {
	private FieldDescriptor.ColumnStyle style;
	private System.Globalization.CultureInfo culture;
	private string prefix;
	private string signature;
	private FieldDescriptor.ColumnFlags flags;
	private FileExtension[] segments;
	private MeasurementImporter2.ImportMode dataKind;
	private FieldDescriptor.ColumnType kind;
	private Zalsatra.Core.Data.DataSource.GDataSource.DataContentsTypes contentsType;
	private FileCategory source;
	/// <summary>
	/// Defaults to code page 1250 until SetEncoding replaces it.
	/// </summary>
	private System.Text.Encoding encoding = System.Text.Encoding.GetEncoding(1250);
	private UniqueId binding;
	private string content;
	private int index;
	private bool enabled;
	private System.Type valueType;
	public FieldDescriptor() {
		// Only kind (All) and contents type (Unknown) are set; every other field keeps its
		// default, so IsEnabled starts false and segments start null.
		this.SetKind(FieldDescriptor.ColumnType.All);
		this.SetContentsType(Zalsatra.Core.Data.DataSource.GDataSource.DataContentsTypes.Unknown);
	}
	public FieldDescriptor.ColumnStyle GetStyle() {
		return this.style;
	}
	public void SetStyle(FieldDescriptor.ColumnStyle value) {
		this.style = value;
	}
	public System.Globalization.CultureInfo GetCulture() {
		// Created lazily from a looked-up culture name on first read and then cached; after
		// SetCulture(null) the next read creates it again.
		if (this.culture == null) {
			this.culture = new System.Globalization.CultureInfo(CacheDecoder.LookupString(1405700450));
		}
		return this.culture;
	}
	public void SetCulture(System.Globalization.CultureInfo value) {
		this.culture = value;
	}
	/// <summary>
	/// Read only by BuildSignature; a null prefix joins into the signature as an empty string.
	/// </summary>
	private string GetPrefix() {
		return this.prefix;
	}
	public void SetPrefix(string value) {
		this.prefix = value;
	}
	public string GetSignature() {
		// With DrawingProjectNameSpecified set, the signature is rebuilt on every read using the
		// project name from user settings. Otherwise it is built once while empty and then cached.
		// Either path enumerates the segments, which must not be null.
		if ((this.GetFlags() & FieldDescriptor.ColumnFlags.DrawingProjectNameSpecified) != 0) {
			this.BuildSignature(AppHost.GetUserSettings().GetProjectInfo().Name);
		} else if (string.IsNullOrEmpty(this.signature)) {
			this.BuildSignature(null);
		}
		return this.signature;
	}
	public FieldDescriptor.ColumnFlags GetFlags() {
		return this.flags;
	}
	public void SetFlags(FieldDescriptor.ColumnFlags value) {
		this.flags = value;
	}
	public FileExtension[] GetSegments() {
		return this.segments;
	}
	public void SetSegments(FileExtension[] value) {
		this.segments = value;
	}
	public MeasurementImporter2.ImportMode GetDataKind() {
		return this.dataKind;
	}
	public void SetDataKind(MeasurementImporter2.ImportMode value) {
		this.dataKind = value;
	}
	public FieldDescriptor.ColumnType GetKind() {
		return this.kind;
	}
	public void SetKind(FieldDescriptor.ColumnType value) {
		this.kind = value;
	}
	public Zalsatra.Core.Data.DataSource.GDataSource.DataContentsTypes GetContentsType() {
		return this.contentsType;
	}
	public void SetContentsType(Zalsatra.Core.Data.DataSource.GDataSource.DataContentsTypes value) {
		this.contentsType = value;
	}
	public FileCategory GetSource() {
		return this.source;
	}
	public void SetSource(FileCategory value) {
		this.source = value;
	}
	public System.Text.Encoding GetEncoding() {
		return this.encoding;
	}
	public void SetEncoding(System.Text.Encoding value) {
		this.encoding = value;
	}
	public UniqueId GetBinding() {
		return this.binding;
	}
	public void SetBinding(UniqueId value) {
		this.binding = value;
	}
	public string GetContent() {
		return this.content;
	}
	public void SetContent(string value) {
		this.content = value;
	}
	public int GetIndex() {
		return this.index;
	}
	public void SetIndex(int value) {
		this.index = value;
	}
	public bool IsEnabled() {
		return this.enabled;
	}
	public void SetEnabled(bool value) {
		this.enabled = value;
	}
	public System.Type GetValueType() {
		return this.valueType;
	}
	public void SetValueType(System.Type value) {
		this.valueType = value;
	}
	public override string ToString() {
		// Calls ToString on the content, so a null content throws NullReferenceException.
		return this.GetContent().ToString();
	}
	/// <summary>
	/// Example: with extension paths P1 and P2 and no project name, pattern becomes "(" + "*P1" +
	/// the looked-up separator + "*P2" + ")" and list becomes "*P1;*P2". Both are then joined after
	/// the prefix with two further looked-up strings.
	/// </summary>
	[Marker(2)]public void BuildSignature(string projectName) {
		System.Text.StringBuilder pattern = new System.Text.StringBuilder();
		System.Text.StringBuilder list = new System.Text.StringBuilder();
		foreach (FileExtension extension in this.GetSegments()) {
			// The first extension opens the parenthesis; each later one is preceded by the
			// looked-up separator.
			if (pattern.Length == 0) {
				pattern.Append('(');
			} else {
				pattern.Append(CacheDecoder.LookupString(1405709714));
			}
			pattern.Append('*');
			pattern.Append(extension.GetPath());
			if (list.Length > 0) {
				list.Append(';');
			}
			list.Append('*');
			list.Append(extension.GetPath());
		}
		// The project name is appended to both pattern and list. The leading-star test reads the
		// project name from user settings rather than projectName, and GetSignature passes that
		// same name.
		if (!string.IsNullOrWhiteSpace(projectName)) {
			pattern.Append(CacheDecoder.LookupString(1405709714));
			if (AppHost.GetUserSettings().GetProjectInfo().Name[0] != '*') {
				pattern.Append('*');
			}
			pattern.Append(projectName);
			list.Append(';');
			if (AppHost.GetUserSettings().GetProjectInfo().Name[0] != '*') {
				list.Append('*');
			}
			list.Append(projectName);
		}
		// The closing parenthesis is always appended, whether or not any extension or project name
		// was added.
		pattern.Append(')');
		this.signature = this.GetPrefix() + CacheDecoder.LookupString(1405707080) + pattern + CacheDecoder.LookupString(1405698156) + list;
	}
	public enum ColumnType {
		Any,
		All,
		Native,
		Viewer,
	}
	public enum ColumnStyle {
		StringList,
		XmlFile,
		Standard,
		Text,
		File,
		Delimited,
		Fixed,
		Free,
		Export,
		X,
		YX,
	}
	/// <summary>
	/// Each member is its own bit, so values combine with |; no member uses 4. Default and
	/// Measurements are aliases of Enabled and Measurement.
	/// </summary>
	[System.Flags()]public enum ColumnFlags {
		None,
		DrawingStartDateSpecified = 1,
		DrawingEndDateSpecified = 2,
		DrawingNameSpecified = 8,
		UseSummaryFormat = 16,
		DrawingHasBeenModified = 32,
		ModelStartDateSpecified = 64,
		ModelEndDateSpecified = 128,
		DrawingProjectNameSpecified = 256,
		DrawingStartAndEndDateNegationMask = 512,
		ModelStartDateNegationMask = 1024,
		Enabled = 2048,
		Default = Enabled,
		Combined = 4096,
		Generic = 8192,
		Visible = 16384,
		Import = 32768,
		Measurement = 65536,
		Measurements = Measurement,
		Polar = 131072,
		Custom = 262144,
		PPK = 524288,
		Text = 1048576,
		Input = 2097152,
		Output = 4194304,
		Required = 8388608,
		RequiresSetup = 16777216,
		Ignored = 33554432,
		DEFERRED = 67108864,
		ascending = 134217728,
		Number = 268435456,
		Coordinates = 536870912,
		/// <summary>Every flag: the wildcard export format lists every entry.</summary>
		All = ~0,
	}
}
