/*
 * Writes a list of T0 records as delimited text, with one column per public instance property of
 * T0 and a header row first. The constructor sets the delimiter and code page 1250 as the
 * encoding, and picks the property marked with ColumnMarkerAttribute as the default sort key.
 * Columns are built lazily in GetColumns, and each one records whether its cells are quoted, taken
 * from ColumnAttribute.Quoted, and whether it is the last column. FormatValue uses both facts for
 * every cell that WriteFile writes. Rows are only appended, and the sorting methods reorder them
 * in place through CompareRows.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Globalization;
using System.IO;
using Zalsatra.Core.Io;

/*
Enkoder souboru s daty v seznamech.
Jednoduchý enkoder - každý řádek oddělaný odřádkováním, hodnoty - nejlépe ve formátu "hodnota";"hodnota";
*/
public sealed class RecordTable<T0>
{
	/// <summary>
	/// How a cell is written: quoted, or as a header cell (always quoted).
	/// </summary>
	[Flags]
	public enum FormatFlags
	{
		/// <summary>
		/// Bits can be combined, and FormatValue tests each bit on its own.
		/// </summary>
		None = 0,
		Quoted = 1,
		Header = 2
	}

	private System.Text.Encoding encoding;

	private Zalsatra.Core.Io.GPathName outputPath;

	private string delimiter;

	private bool appendSeparator;

	private List<AttributeBinding> columns;

	// Veřejné vlastnosti, které jsou k exportu. Jsou uloženy v třídě s atributy a proto vyplývají z té třídy....
	private System.Reflection.PropertyInfo[] properties;

	// property s daty, která se obvykle řadí	
	private readonly PropertyInfo sortProperty;

	/// <summary>
	/// Attribute types are matched exactly, so subclasses do not count. If several properties carry
	/// the marker, the last one found wins, and if none does, sortProperty stays null.
	/// </summary>
	public RecordTable(string delimiter)
	{
		SetDelimiter(delimiter);
		SetEncoding(Encoding.GetEncoding(1250));
		SetAppendSeparator(false);
		foreach (PropertyInfo pr in GetProperties2())
		{
			foreach (Attribute attr in pr.GetCustomAttributes(false))
			{
				if ((attr.GetType() == typeof(ColumnMarkerAttribute)))
				{
					sortProperty = pr;
				}
			}
		}
	}

	// Samotná data
	private readonly List<T0> rows = new List<T0>();

	public System.Text.Encoding GetEncoding()
	{
		return this.encoding;
	}

	public void SetEncoding(System.Text.Encoding value)
	{
		this.encoding = value;
	}

	public Zalsatra.Core.Io.GPathName GetOutputPath()
	{
		return this.outputPath;
	}

	public void SetOutputPath(Zalsatra.Core.Io.GPathName value)
	{
		this.outputPath = value;
	}

	public string GetDelimiter()
	{
		return this.delimiter;
	}

	public void SetDelimiter(string value)
	{
		this.delimiter = value;
	}

	public bool GetAppendSeparator()
	{
		return this.appendSeparator;
	}

	public void SetAppendSeparator(bool value)
	{
		this.appendSeparator = value;
	}

	/// <summary>
	/// The list is built once and cached. Only the last column is marked initialized, which is how
	/// FormatValue knows to leave off its trailing delimiter. If T0 has no public instance
	/// properties, Last() throws.
	/// </summary>
	public List<AttributeBinding> GetColumns()
	{
		if (this.columns == null)
		{
			this.columns = new List<AttributeBinding>();
			foreach (PropertyInfo pr in GetProperties2())
			{
				AttributeBinding t = new AttributeBinding();
				t.SetProperty(pr);
				var a = pr.GetCustomAttributes(false).FirstOrDefault((attribute) => (attribute.GetType() == typeof(ColumnAttribute)));
				if ((a != null))
				{
					ColumnAttribute aTribute = a as ColumnAttribute;
					t.SetRequired(aTribute.Quoted);
				}
				this.columns.Add(t);
			}
			this.columns.Last().SetInitialized(true);
		}
		return this.columns;
	}

	// vrátí seznam vlastností, které mají být exportovány endkódujicí třídou    
	public IEnumerable<System.Reflection.PropertyInfo> GetProperties2()
	{
		// The reflection result is cached, but an empty result is logged again on every call.
		if ((properties == null))
		{
			properties = typeof(T0).GetProperties((BindingFlags.Public | BindingFlags.Instance));
		}
		if ((properties.Length == 0))
		{
			Logger.Log(CacheDecoder.LookupString(1405691039));
		}

		return properties;
	}

	public bool AddRow(T0 row)
	{
		this.rows.Add(row);
		return true;
	}

	/// <summary>
	/// Worked example with delimiter ";" and appendSeparator false: the value "12" in an unquoted
	/// column that is not the last becomes "12;", and in the last column it becomes "12". A header
	/// or quoted cell is wrapped in the looked-up mark, but an empty value is never wrapped. Only
	/// the first character of the delimiter is ever written.
	/// </summary>
	private string FormatValue(string value, AttributeBinding column, FormatFlags flags)
	{
		bool s = column.IsRequired();
		if ((flags & FormatFlags.Quoted) != 0)
		{
			s = true;
		}
		if ((flags & FormatFlags.Header) != 0)
		{
			s = true;
		}
		if (string.IsNullOrEmpty(value))
		{
			s = false;
		}
		string t;
		if (s)
		{
			t = CacheDecoder.LookupString(1405703542) + (value + CacheDecoder.LookupString(1405703542));
		}
		else
		{
			t = value;
		}
		if (this.GetAppendSeparator() || !column.IsInitialized())
		{
			t += GetDelimiter()[0].ToString();
		}

		return t;
	}

	/// <summary>
	/// The file is overwritten, not appended to. Exceptions from opening or writing it pass
	/// straight to the caller, and otherwise the method returns true.
	/// </summary>
	public bool WriteFile(Zalsatra.Core.Io.GPathName path)
	{
		SetOutputPath(path);
		using (StreamWriter m = new StreamWriter(GetOutputPath().GetPath(), false, GetEncoding()))
		{
			foreach (AttributeBinding pr in GetColumns())
			{
				// Header text comes from ColumnAttribute; a property without that attribute gets an
				// empty header cell.
				m.Write(FormatValue((pr.Property().GetCustomAttribute<ColumnAttribute>())?.Name, pr, FormatFlags.Header));
			}
			m.WriteLine();
			foreach (T0 t in this.rows)
			{
				foreach (AttributeBinding pr in GetColumns())
				{
					string s;
					// Null values become empty cells. Other values use ToString, so numbers follow
					// the current culture.
					if ((pr.Property().GetValue(t, (null)) == null))
					{
						s = string.Empty;
					}
					else
					{
						s = pr.Property().GetValue(t, (null)).ToString();
					}
					m.Write(FormatValue(s, pr, FormatFlags.None));
				}
				m.WriteLine();
			}
		}
		return true;
	}

	/// <summary>
	/// Int properties compare numerically. Any other property is cast to string, and both values
	/// must be non-empty because their first character is read.
	/// </summary>
	public int CompareRows(T0 first, T0 second, System.Reflection.PropertyInfo property)
	{
		if ((property == null))
		{
			Logger.Log(CacheDecoder.LookupString(1405691121));
			return 0;
		}
		if ((property.PropertyType == typeof(int)))
		{
			int u; int v = ((int)(property.GetValue(first, (null))));
			u = ((int)(property.GetValue(second, (null))));
			return v.CompareTo(u);
		}
		string s, t;
		s = ((string)(property.GetValue(first, (null))));
		t = ((string)(property.GetValue(second, (null))));
		// When either value starts with 'U', the first text elements of both are checked against
		// two looked-up strings, and one fixed order is forced between them. All other pairs fall
		// back to a culture-aware comparison.
		if ((s[0] == 'U') || (t[0] == 'U'))
		{
			TextElementEnumerator teS = StringInfo.GetTextElementEnumerator(s);
			teS.MoveNext();
			string teSs = teS.GetTextElement();
			TextElementEnumerator teT = StringInfo.GetTextElementEnumerator(t);
			teT.MoveNext();
			string teTs = teT.GetTextElement();
			if ((teSs == CacheDecoder.LookupString(1405691089)) && (teTs == CacheDecoder.LookupString(1405690921)))
			{
				return -1;
			}
			if ((teSs == CacheDecoder.LookupString(1405690921)) && (teTs == CacheDecoder.LookupString(1405691089)))
			{
				return 1;
			}
		}
		// Porovnání standardní
		return string.Compare(s, t, StringComparison.CurrentCulture);
	}

	// porovná dva záznamy podle výchozího parametru pro řazení 
	public int CompareRows(T0 first, T0 second)
	{
		return CompareRows(first, second, sortProperty);
	}

	public void SortRows()
	{
		// This uses sortProperty. When that is null, every pair compares as equal.
		rows.Sort((l, m) => CompareRows(l, m));
	}

	/// <summary>
	/// Names are matched without regard to case. If nothing matches, the miss is logged and null is
	/// returned.
	/// </summary>
	public AttributeBinding FindColumn(string name)
	{
		foreach (AttributeBinding pr in GetColumns())
		{
			ColumnAttribute t = pr.GetAttribute();
			if (((t != null) && string.Equals(name, t.Name, StringComparison.InvariantCultureIgnoreCase)))
			{
				return pr;
			}
		}
		Logger.Log(CacheDecoder.LookupString(1405690913) + name);
		return null;
	}

	public void SortByColumnName(string name)
	{
		AttributeBinding m = FindColumn(name);
		if ((m == null))
		{
			return;
		}
		ColumnAttribute r = m.GetAttribute();
		if ((r == null))
		{
			return;
		}
		// This match is case-sensitive, so "id" finds the column "Id" but does not sort; it only
		// logs the name.
		if ((r.Name == name))
		{
			rows.Sort((t, u) => CompareRows(t, u, m.Property()));
			return;
		}
		Logger.Log(CacheDecoder.LookupString(1405690909) + name);
	}

	/// <summary>
	/// A null column, or one without a ColumnAttribute, is ignored without any log.
	/// </summary>
	public void SortByColumn(AttributeBinding column)
	{
		if ((column == null))
		{
			return;
		}
		if ((column.GetAttribute() == null))
		{
			return;
		}
		rows.Sort((m, r) => CompareRows(m, r, column.Property()));
	}

	public T0 FindRow(Func<T0, bool> predicate)
	{
		// Returns the first matching row in the current order, or default(T0) when no row matches.
		return this.rows.Where(predicate).FirstOrDefault();
	}
}
