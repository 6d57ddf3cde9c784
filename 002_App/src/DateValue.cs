using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

/// <summary>
/// A database table of a project as the program knows it: its name, key field, caption, the
/// statement that selects its rows, its fields (ConfigEntry) and name/value pairs.
/// </summary>
public sealed class DateValue
{
	/// <summary>How a field list names its fields.</summary>
	public enum FieldNaming
	{
		/// <summary>Column names alone.</summary>
		Plain,
		/// <summary>Column names after the table name: table.column.</summary>
		Qualified
	}

	private string tableName;
	private string keyName;
	private string caption;
	private string request;
	private bool flagged;
	private List<ConfigEntry> fields = new List<ConfigEntry>();
	private List<NameValuePair> pairs = new List<NameValuePair>();

	public DateValue()
	{
	}

	public string GetTableName()
	{
		return this.tableName;
	}

	public void SetTableName(string name)
	{
		this.tableName = name;
	}

	public string GetKeyName()
	{
		return this.keyName;
	}

	public ConfigEntry GetKeyField()
	{
		return FindField(GetKeyName());
	}

	public string GetCaption()
	{
		return this.caption;
	}

	public void SetCaption(string value)
	{
		this.caption = value;
	}

	/// <summary>The statement that selects the table's rows, when the project gives one.</summary>
	public string GetSelectStatement()
	{
		return this.request;
	}

	/// <summary>True for the second table of a set (the one joined to the main table).</summary>
	public bool IsFlagged()
	{
		return this.flagged;
	}

	public List<ConfigEntry> GetFields()
	{
		return this.fields;
	}

	public List<NameValuePair> GetPairs()
	{
		return this.pairs;
	}

	/// <summary>Index of the field with the name (case ignored), -1 when there is none.</summary>
	public int IndexOf(string name)
	{
		return this.fields.FindIndex(f => string.Equals(f.GetName(), name, StringComparison.OrdinalIgnoreCase));
	}

	/// <summary>The field with the name (case ignored), or null.</summary>
	public ConfigEntry FindField(string name)
	{
		int index = IndexOf(name);
		return index < 0 ? null : this.fields[index];
	}

	/// <summary>
	/// The column names of the fields joined by ", ", plain or after the table name; for a table
	/// "pts" with fields a and b: "a, b" or "pts.a, pts.b".
	/// </summary>
	public string GetColumnList(FieldNaming mode)
	{
		return string.Join(", ", this.fields.Select(f => mode == FieldNaming.Qualified ? this.tableName + "." + f.GetAlias() : f.GetAlias()));
	}

	/// <summary>A copy of the table with copies of its fields (to be named under an alias).</summary>
	public DateValue Copy()
	{
		DateValue copy = (DateValue)MemberwiseClone();
		copy.fields = this.fields.Select(f => f.CopyFor(copy)).ToList();
		copy.pairs = new List<NameValuePair>(this.pairs);
		return copy;
	}

	/// <summary>
	/// A table from its element of the projects file: attributes name, key, caption, select and
	/// flag ("1" or "true" for the second table); its fields and pairs are read by the caller.
	/// </summary>
	public static DateValue FromXml(XElement element)
	{
		DateValue table = new DateValue();
		table.tableName = (string)element.Attribute("name");
		table.keyName = (string)element.Attribute("key");
		table.caption = (string)element.Attribute("caption");
		table.request = (string)element.Attribute("select");
		string flag = (string)element.Attribute("flag");
		table.flagged = flag == "1" || string.Equals(flag, "true", StringComparison.OrdinalIgnoreCase);
		return table;
	}

	public override string ToString()
	{
		return this.tableName;
	}
}
