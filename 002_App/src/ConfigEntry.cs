using System;
using System.Globalization;
using System.Xml.Linq;

/// <summary>
/// One field of a database table of a project (DateValue): its name in the program, its column
/// name in the database (alias), its kind of value, and how the program shows and edits it. Read
/// from the projects file (ReadFromElement) and completed from the database schema.
/// </summary>
public sealed class ConfigEntry
{
	/// <summary>How the value of the field is entered.</summary>
	public enum SourceKind
	{
		Text,
		List,
		Check
	}

	private DateValue context;
	private string name;
	private string alias;
	private string path;
	private string group;
	private string text;
	private bool enabled = true;
	private bool isPublic;
	private bool isProtected;
	private bool isStatic;
	private bool isHidden;
	private bool isInternal;
	private SourceKind sourceKind;
	private Type targetType;
	private FieldDataType format;
	private string minimum;
	private string maximum;
	private string condition;
	private bool isPrivate;
	private string query;
	private string items;
	private string itemQuery;

	public ConfigEntry(DateValue context)
	{
		this.context = context;
	}

	private void SetContextOf(DateValue table)
	{
		this.context = table;
	}

	/// <summary>The table the field belongs to.</summary>
	public DateValue GetContext()
	{
		return this.context;
	}

	public string GetName()
	{
		return this.name;
	}

	public void SetName(string value)
	{
		this.name = value;
	}

	/// <summary>The column name in the database; the field's name when none is given.</summary>
	public string GetAlias()
	{
		return string.IsNullOrEmpty(this.alias) ? this.name : this.alias;
	}

	/// <summary>Where the field is shown (its caption path in the program).</summary>
	public string GetPath()
	{
		return string.IsNullOrEmpty(this.path) ? GetAlias() : this.path;
	}

	public string GetGroup()
	{
		return this.group;
	}

	public string GetText()
	{
		return this.text;
	}

	/// <summary>False for a field that must have a value.</summary>
	public bool GetEnabled()
	{
		return this.enabled;
	}

	public void SetEnabled(bool value)
	{
		this.enabled = value;
	}

	public bool IsPublic()
	{
		return this.isPublic;
	}

	public bool IsProtected()
	{
		return this.isProtected;
	}

	/// <summary>Shown as a column of the table view.</summary>
	public bool IsStatic()
	{
		return this.isStatic;
	}

	public bool IsHidden()
	{
		return this.isHidden;
	}

	public bool IsInternal()
	{
		return this.isInternal;
	}

	public SourceKind GetSourceKind()
	{
		return this.sourceKind;
	}

	public Type GetTargetType()
	{
		return this.targetType;
	}

	public void SetTargetType(Type value)
	{
		this.targetType = value;
	}

	public FieldDataType GetFormat()
	{
		return this.format;
	}

	/// <summary>The least value of a number field (RecordEditor checks the input), empty for none.</summary>
	public string GetCategory()
	{
		return this.minimum;
	}

	/// <summary>The greatest value of a number field, empty for none.</summary>
	public string GetLabel()
	{
		return this.maximum;
	}

	/// <summary>
	/// The condition "field=value" under which the field can be edited (RecordEditor enables it
	/// only while the named field holds the value), empty when it is always editable.
	/// </summary>
	public string GetTarget()
	{
		return this.condition;
	}

	/// <summary>A field the program fills itself; RecordEditor never lets it be edited.</summary>
	public bool IsPrivate()
	{
		return this.isPrivate;
	}

	/// <summary>
	/// The statement that reads the value of a protected field for a record (its record id put in
	/// by RecordEditor), empty for none.
	/// </summary>
	public string GetTitle()
	{
		return this.query;
	}

	/// <summary>The fixed choices of a list field, separated by ProjectManager.ListSeparator.</summary>
	public string GetDescription()
	{
		return this.items;
	}

	/// <summary>
	/// The statement that reads the choices of a list field (value and text of each) when it has
	/// no fixed choices.
	/// </summary>
	public string GetId()
	{
		return this.itemQuery;
	}

	/// <summary>The column name after the table's name, "pts.x" for column x of table pts.</summary>
	public string BuildFullName()
	{
		return this.context == null ? GetAlias() : this.context.GetTableName() + "." + GetAlias();
	}

	public void SetFormat(FieldDataType value)
	{
		this.format = value;
	}

	/// <summary>
	/// The value as a literal of an SQL statement: NULL for no value, a number as it is, text and
	/// dates in single quotes with inner quotes doubled. Example: O'Neil gives 'O''Neil'.
	/// </summary>
	public string FormatValue(string value)
	{
		if (value == null)
		{
			return "NULL";
		}
		if (this.format == FieldDataType.INTEGER_NUMBER || this.format == FieldDataType.FLOAT_NUMBER)
		{
			return string.IsNullOrWhiteSpace(value) ? "NULL" : value.Trim();
		}
		return "'" + value.Replace("'", "''") + "'";
	}

	/// <summary>
	/// A field from its element of the projects file: attributes name, alias, path, group, text,
	/// source (Text, List, Check), min, max, condition, query, items, itemquery and the yes/no
	/// switches required, public, protected, static, hidden, internal and private ("1" or "true").
	/// </summary>
	public static ConfigEntry ReadFromElement(DateValue table, XElement element)
	{
		ConfigEntry field = new ConfigEntry(table);
		field.name = (string)element.Attribute("name");
		field.alias = (string)element.Attribute("alias");
		field.path = (string)element.Attribute("path");
		field.group = (string)element.Attribute("group");
		field.text = (string)element.Attribute("text");
		field.enabled = !IsSet(element, "required");
		field.isPublic = IsSet(element, "public");
		field.isProtected = IsSet(element, "protected");
		field.isStatic = IsSet(element, "static");
		field.isHidden = IsSet(element, "hidden");
		field.isInternal = IsSet(element, "internal");
		field.isPrivate = IsSet(element, "private");
		field.minimum = (string)element.Attribute("min");
		field.maximum = (string)element.Attribute("max");
		field.condition = (string)element.Attribute("condition");
		field.query = (string)element.Attribute("query");
		field.items = (string)element.Attribute("items");
		field.itemQuery = (string)element.Attribute("itemquery");
		if (Enum.TryParse((string)element.Attribute("source"), true, out SourceKind kind))
		{
			field.sourceKind = kind;
		}
		return field;
	}

	private static bool IsSet(XElement element, string attribute)
	{
		string value = (string)element.Attribute(attribute);
		return value == "1" || string.Equals(value, "true", StringComparison.OrdinalIgnoreCase);
	}

	/// <summary>A copy of the field for another table (a table under an alias).</summary>
	internal ConfigEntry CopyFor(DateValue table)
	{
		ConfigEntry copy = (ConfigEntry)MemberwiseClone();
		copy.SetContextOf(table);
		return copy;
	}

	public override string ToString()
	{
		return GetAlias();
	}
}
