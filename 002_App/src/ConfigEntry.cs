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
	/// source (Text, List, Check) and the yes/no switches required, public, protected, static,
	/// hidden and internal ("1" or "true").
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
