/*
 * Holds one ODBC connection and turns table definitions and options into SQL text, which it runs
 * either directly or through OdbcRecordReader objects. HasTable opens the connection and
 * Disconnect closes it. The query methods build strings and hand them to readers, while the update
 * and insert helpers build UPDATE- and INSERT-style text from field aliases and formatted values.
 * OpenPointReader records where each known column sits in the merged field list, storing those
 * positions in the ColumnIndexMap fields. ReadPoint then uses those same positions for each row,
 * so it must follow OpenPointReader for the same reader. Most failures are reported or logged and
 * turned into false or null rather than thrown.
 */
using Zalsatra.Core.BaseTypes;
using System;
using System.Collections.Generic;
using System.Data.Odbc;
using System.Linq;
using System.Text;

///<summary>Відкриття, запис і зчитування БД </summary>
internal sealed class OdbcDatabase : IProjectSession, IDisposable
{
	/// <summary>
	/// Positions of known columns within the merged field list of a point reader, one map per
	/// source table; -1 means the column was not found by AssignColumnIndex.
	/// </summary>
	private sealed class ColumnIndexMap
	{
		public int ColumnIndex = -1;
		public int PntId = -1;
		public int PosDatum = -1;
		public int PosHeight = -1;
		public int ErrDatum = -1;
		public int ErrHeight = -1;
		public int Precision = -1;
		public int Code = -1;
		public int PntType = -1;
		public int PntOrigin = -1;
		public int LastTime = -1;
		public int AddedTime = -1;
		public int Extra = -1;
		public int BestErrDatum = -1;
		public int CadastreNo = -1;
		public int ResObject = -1;
		public int Tag = -1;
	}

	private string conString;   // Рядок відкриття БД
	internal OdbcConnection connection; // З'єднання до БД
	/// <summary>
	/// Stays null until OpenPointReader is called with a non-blank alias; ReadPoint refuses to read
	/// an alias-mode row while it is null.
	/// </summary>
	private ColumnIndexMap edgesMargins2;
	private bool isConnected;
	/// <summary>
	/// These two maps are created once and reused across OpenPointReader calls; MapColumns only
	/// overwrites the slots whose names it finds, so other slots keep earlier values.
	/// </summary>
	private ColumnIndexMap pntsMargins = new ColumnIndexMap();
	private ColumnIndexMap edgesMargins = new ColumnIndexMap();
	/// <summary>
	/// Used by ReadPoint to parse the point id text of each row.
	/// </summary>
	private ValueFormatter valueFormatter = GeometryFactory.GetFormatter();

	public OdbcDatabase()
	{
	}

	/// <summary>
	/// Reflects only what HasTable and Disconnect last set, not a live check of the connection's
	/// state.
	/// </summary>
	public bool IsConnected
	{
		get { return isConnected; }
	}

	private void SetConnected(bool value)
	{
		isConnected = value;
	}

	// Ініціалізація з'єднання до БД і спроба відкрити БД
	public bool HasTable(ColumnLabels conSet)
	{
		// Якщо БД вже відкрита - спочатку закриваємо
		if (connection != null)
		{
			// The previous connection is closed before the field is replaced, so the old object is
			// not left open once its reference is lost.
			Disconnect();
		}
		using (new ExecutionScope())
		{
			try
			{
				// The connection string comes from conSet and is kept in conString.
				conString = conSet.GetSource();
				connection = new OdbcConnection(conString);
				// Open throws on a bad or unreachable source; the catch below reports it and
				// returns false, leaving IsConnected false.
				connection.Open();
				SetConnected(true);
				return true;
			}
			catch (Exception ex)
			{
				AddLogLineException(ex, LocalizedStrings.ResourceString219());
				// The failed connection object stays in the field, so the next HasTable call runs
				// Disconnect on it again before retrying.
				Disconnect();
				return false;
			}
		}
	}


	// Закриття відкритого з'єднання з БД
	public void Disconnect()
	{
		// The null-conditional lets this run before any connection was made; the field is not
		// cleared, so the connection object remains assigned after closing.
		connection?.Close();
		SetConnected(false);
	}


	public void Dispose()
	{
		// Disposing only closes the connection through Disconnect.
		Disconnect();
	}


	// Вибірка з БД
	public IDataReader ExecuteReader(string requestString)
	{
		// The reader receives this session and the request text; the caller owns it and should
		// dispose it, as ReadTableRows does with using.
		return new OdbcRecordReader(this, requestString);
	}


	// Імена системних джерел даних
	public string[] GetTableNames()
	{
		// Returned unchanged when the registry key is missing or reading it throws.
		string[] values = new string[0];

		try
		{
			// The value names of one subkey under LocalMachine are returned as the data source
			// names; both keys are released by the using blocks.
			using (Microsoft.Win32.RegistryKey lmachine = Microsoft.Win32.Registry.LocalMachine)
			{
				using (Microsoft.Win32.RegistryKey sources = lmachine.OpenSubKey(CacheDecoder.LookupString(1405685503)))
				{
					if (sources != null)
					{
						values = sources.GetValueNames();
					}
				}
			}
		}
		catch (Exception ex)
		{
			// Registry failures are only logged, so callers see an empty list rather than an
			// exception.
			Logger.Log(CacheDecoder.LookupString(1405685293), ex, Logger.LogOptions.None);
		}
		return values;
	}


	/// <summary>
	/// Shows caption, a fixed separator and the exception message as one error through AppHost; a
	/// blank or null caption is replaced by a default localized caption.
	/// </summary>
	internal void AddLogLineException(Exception ex, string caption)
	{
		if (string.IsNullOrWhiteSpace(caption))
		{
			caption = LocalizedStrings.ResourceString067();
		}
		string text = caption + CacheDecoder.LookupString(1405700356) + ex.Message;
		AppHost.ShowErrorMessage(LogLevel3.Error, text, null, null, MessageOptions.None);
	}


	// Оновлення записів з БД
	public bool ExecuteNonQuery(string requestString, QueryOptions suppressAccessFailed = QueryOptions.None, string exceptionCaption = null)
	{
		// Fails without throwing only when no connection object was ever created.
		if (connection == null)
		{
			Logger.Log(CacheDecoder.LookupString(1405685269));
			return false;
		}

		try
		{
			// The command is disposed after running; its affected-row count is ignored, so true
			// only means no exception was raised.
			using (OdbcCommand cmd = new OdbcCommand(requestString, connection))
			{
				cmd.ExecuteNonQuery();
				return true;
			}
		}
		catch (Exception ex)
		{
			// With the SuppressErrors bit set the failure is silent, but false is still returned.
			if ((suppressAccessFailed & QueryOptions.SuppressErrors) == 0)
			{
				AddLogLineException(ex, exceptionCaption);
			}
			return false;
		}
	}


	public bool ExecuteNonQuery(IActivatable request, QueryOptions suppressAccessFailed = QueryOptions.None, string exceptionCaption = null)
	{
		// Only ExportJob requests are accepted; its jobName is run as the command text, and any
		// other type is logged and gives false.
		ExportJob om = request as ExportJob;
		if (om == null)
		{
			Logger.Log(CacheDecoder.LookupString(1405685325), request, null, Logger.LogOptions.None);
			return false;
		}
		return ExecuteNonQuery(om.jobName, suppressAccessFailed, exceptionCaption);
	}


	public List<ElementSet> ReadTableRows(string tableName, QueryOptions accessFailedAction)
	{
		List<ElementSet> rows = new List<ElementSet>();
		// The argument is used as the complete request text for the reader, not combined with any
		// fixed query.
		using (IDataReader reader = ExecuteReader(tableName))
		{
			ElementSet row;
			// The loop ends at the first null from GetElements; accessFailedAction is passed to
			// every row read.
			while ((row = reader.GetElements(accessFailedAction)) != null)
			{
				if (row != null)
				{
					rows.Add(row);
				}
			}
		}
		return rows;
	}


	// Конвертування типів значень в рядку БД
	public FieldDataType GetType(Type type)
	{
		// Maps CLR types onto field formats: int and Int64 give INTEGER_NUMBER, double and decimal
		// give FLOAT_NUMBER, string gives TEXT, DateTime gives DATETIME; for example typeof(float)
		// or a null type is logged and gives UNDEFINED.
		if (type == typeof(int))
		{
			return FieldDataType.INTEGER_NUMBER;
		}
		if (type == typeof(Int64))
		{
			return FieldDataType.INTEGER_NUMBER;
		}
		if (type == typeof(double))
		{
			return FieldDataType.FLOAT_NUMBER;
		}
		if (type == typeof(decimal))
		{
			return FieldDataType.FLOAT_NUMBER;
		}
		if (type == typeof(string))
		{
			return FieldDataType.TEXT;
		}
		if (type == typeof(DateTime))
		{
			return FieldDataType.DATETIME;
		}
		Logger.Log(CacheDecoder.LookupString(1405685329), type, null, Logger.LogOptions.None);
		return FieldDataType.UNDEFINED;
	}


	// Вибірка з БД опису колонок таблиці
	private DateValue DataReader(DateValue table, string tag, QueryOptions tagFailAction)
	{
		// Works in two modes: given a table, it updates that table's existing fields in place;
		// given null, it builds a new definition with one field per column.
		try
		{
			bool existing;
			if (table == null)
			{
				existing = false;
				table = new DateValue();
			}
			else
			{
				existing = true;
			}
			// A non-blank tag renames the table before querying, in either mode.
			if (!string.IsNullOrWhiteSpace(tag))
			{
				table.SetTableName(tag);
			}

			// The command is a fixed prefix plus the table name, run with SchemaOnly so no rows
			// are fetched; the schema table has one row per column, and three of its columns are
			// located by name.
			using (OdbcCommand cmd = new OdbcCommand(CacheDecoder.LookupString(1405685171) + table.GetTableName(), connection))
			using (OdbcDataReader reader = cmd.ExecuteReader(System.Data.CommandBehavior.SchemaOnly))
			{
				System.Data.DataTable columns = reader.GetSchemaTable();
				int columnNameIndex = columns.Columns.IndexOf(CacheDecoder.LookupString(1405685144));
				int columnTypeIndex = columns.Columns.IndexOf(CacheDecoder.LookupString(1405685225));
				int columnAllowDBNullIndex = columns.Columns.IndexOf(CacheDecoder.LookupString(1405685240));
				foreach (System.Data.DataRow row in columns.Rows)
				{
					ConfigEntry field;
					if (existing)
					{
						// In update mode a column is matched to a field by alias,
						// case-insensitively; columns with no matching field are skipped by the
						// null check below.
						field = table.GetFields().FirstOrDefault(f => f.GetAlias().Equals(row[columnNameIndex].ToString(), StringComparison.InvariantCultureIgnoreCase));
					}
					else
					{
						// In create mode each column becomes a field named after the column and
						// appended in schema order.
						field = new ConfigEntry(table);
						field.SetName(row[columnNameIndex] as string);
						table.GetFields().Add(field);
					}
					if (field == null)
					{
						continue;
					}
					// The schema's type becomes the target type, and the format is derived from it
					// through GetType.
					field.SetTargetType(row[columnTypeIndex] as Type);
					field.SetFormat(GetType(field.GetTargetType()));
					// IndexOf gives -1 when the schema has no nullability column; the enabled flag
					// is then left as it was.
					if (columnAllowDBNullIndex >= 0)
					{
						field.SetEnabled((bool)row[columnAllowDBNullIndex]);
					}
				}
			}
			return table;
		}
		catch (Exception ex)
		{
			// Returning null makes ReadTableFields(DateValue) report false; in update mode, fields
			// handled before the failure keep their new settings.
			if ((tagFailAction & QueryOptions.SuppressErrors) == 0)
			{
				AddLogLineException(ex, null);
			}
			return null;
		}
	}


	public bool ReadTableFields(DateValue table, QueryOptions tagFailAction = QueryOptions.None)
	{
		return DataReader(table, null, tagFailAction) != null;
	}


	public DateValue ReadTableFields(string tag, QueryOptions tagFailAction = QueryOptions.None)
	{
		return DataReader(null, tag, tagFailAction);
	}


	// Вибірка записів таблиці
	public IDataReader OpenReader(IObjectFactory factory, DateValue table, IFrozen filter, ConfigEntry orderField, bool ascending)
	{
		string request;
		// A table with its own select statement gets its placeholders filled by TextParser;
		// filter, orderField and ascending are then not used. Otherwise a statement is built from
		// the column list.
		if (!string.IsNullOrWhiteSpace(table.GetSelectStatement()))
		{
			TextParser parser = new TextParser();
			// Fields are found by lower-cased name; if none matches, null is passed as the value
			// for that placeholder.
			parser.SetPair(CacheDecoder.LookupString(1405685205), table.GetFields().Where(f => f.GetName().ToLower() == CacheDecoder.LookupString(1405695261)).FirstOrDefault()?.GetAlias());
			parser.SetPair(CacheDecoder.LookupString(1405685034), table.GetFields().Where(f => f.GetName().ToLower() == CacheDecoder.LookupString(1405695009)).FirstOrDefault()?.GetAlias());
			parser.SetPair(CacheDecoder.LookupString(1405685049), table.GetTableName());
			parser.SetPair(CacheDecoder.LookupString(1405696482), factory.GetContainer().GetPlaceholder());
			request = parser.SubstituteChars(table.GetSelectStatement());
		}
		else
		{
			string fields = table.GetColumnList(DateValue.FieldNaming.Plain);
			StringBuilder sb = new StringBuilder(string.Format(CacheDecoder.LookupString(1405683421), fields, table.GetTableName()));
			if (filter != null)
			{
				// Only ValidationReport filters are supported; any other IFrozen is logged and no
				// reader is returned.
				ValidationReport condition = filter as ValidationReport;
				if (condition == null)
				{
					Logger.Log(CacheDecoder.LookupString(1405684996), filter, null, Logger.LogOptions.None);
					return null;
				}
				sb.Append(CacheDecoder.LookupString(1405697436));
				sb.Append(condition.GetText());
			}
			if (orderField == null)
			{
				// Without an explicit order field, rows are ordered by the table's first field.
				orderField = table.GetFields()[0];
			}
			sb.Append(CacheDecoder.LookupString(1405685089) + orderField.GetAlias());
			if (!ascending)
			{
				// A fixed suffix reverses the order when ascending is false.
				sb.Append(CacheDecoder.LookupString(1405685106));
			}
			request = sb.ToString();
		}
		return ExecuteReader(request);
	}


	// Запам'ятовування позиції колонки за її назвою
	private void AssignColumnIndex(ConfigEntry field, int index, ref ColumnIndexMap margins)
	{
		// The field's name is compared against a fixed set of labels; the first match stores index
		// in that slot, and an unmatched name leaves the map unchanged.
		string name = field.GetName();
		if (name == UiLabels.label01)
		{
			margins.ColumnIndex = index;
		}
		else if (name == UiLabels.label02)
		{
			margins.PntId = index;
		}
		else if (name == UiLabels.label06)
		{
			margins.PosDatum = index;
		}
		else if (name == UiLabels.label07)
		{
			margins.PosHeight = index;
		}
		else if (name == UiLabels.label08)
		{
			margins.ErrDatum = index;
		}
		else if (name == UiLabels.label05)
		{
			margins.ErrHeight = index;
		}
		else if (name == UiLabels.label09)
		{
			margins.Precision = index;
		}
		else if (name == UiLabels.label14)
		{
			margins.Code = index;
		}
		else if (name == UiLabels.label12)
		{
			margins.PntType = index;
		}
		else if (name == UiLabels.label13)
		{
			margins.PntOrigin = index;
		}
		else if (name == UiLabels.label03)
		{
			margins.AddedTime = index;
		}
		else if (name == UiLabels.label04)
		{
			margins.Extra = index;
		}
		else if (name == UiLabels.label15)
		{
			margins.BestErrDatum = index;
		}
		else if (name == UiLabels.label11)
		{
			margins.CadastreNo = index;
		}
		else if (name == UiLabels.label16)
		{
			margins.ResObject = index;
		}
		else if (name == UiLabels.label17)
		{
			margins.Tag = index;
		}
	}

	/// <summary>
	/// Index i is the field's position in the merged list, which follows merge order: table, then
	/// the second table, then the alias copy.
	/// </summary>
	private void MapColumns(OdbcRecordReader reader, DateValue pntsTable, DateValue secondTable, DateValue aliasTable)
	{
		for (int i = 0; i < reader.GetDataSet().GetFields().Count; i++)
		{
			ConfigEntry field = reader.GetDataSet().GetFields()[i];
			// Contexts are compared by reference in this order, so when secondTable is the same
			// instance as table, every field lands in pntsMargins.
			if (ReferenceEquals(field.GetContext(), pntsTable))
			{
				AssignColumnIndex(field, i, ref pntsMargins);
			}
			else if (ReferenceEquals(field.GetContext(), secondTable))
			{
				AssignColumnIndex(field, i, ref edgesMargins);
			}
			else if (ReferenceEquals(field.GetContext(), aliasTable))
			{
				AssignColumnIndex(field, i, ref edgesMargins2);
			}
			else
			{
				Logger.Log(CacheDecoder.LookupString(1405685062), field.GetContext(), null, Logger.LogOptions.None);
				// A field from an unknown table is logged, and mapping stops there, leaving the
				// later fields unmapped.
				return;
			}
		}
	}

	/// <summary>
	/// Builds a condition from a fixed format, using the alias or, if that is blank, the table
	/// name, plus the column alias and value; the value is inserted into the text as given.
	/// </summary>
	internal ValidationReport CreateIdCondition(DateValue table, string alias, string columnLabel, string value)
	{
		ConfigEntry field = table.FindField(columnLabel);
		if (field == null)
		{
			Logger.Log(CacheDecoder.LookupString(1405684897), columnLabel, null, null, Logger.LogOptions.None);
			return null;
		}
		ValidationReport condition = new ValidationReport();
		string tableName = alias;
		if (string.IsNullOrWhiteSpace(tableName))
		{
			tableName = table.GetTableName();
		}
		condition.SetText(string.Format(CacheDecoder.LookupString(1405683329), tableName, field.GetAlias(), value));
		return condition;
	}

	// Вибірка точок з урахуванням другої таблиці та псевдоніму
	public IDataReader OpenPointReader(IObjectFactory factory, PointImportBatch batch, GDbId dbId, DateValue table, DateValue secondTable, string alias, IFrozen filter)
	{
		// Only a ProjectManager factory is accepted, because the project source is needed to
		// decide on the join.
		ProjectManager manager = factory as ProjectManager;
		if (manager == null)
		{
			Logger.Log(CacheDecoder.LookupString(1405684895), factory, null, Logger.LogOptions.None);
			return null;
		}
		if (table == null)
		{
			Logger.Log(CacheDecoder.LookupString(1405684991));
			return null;
		}
		// The second table is joined only when the current project's source is read-only and
		// secondTable is a different instance from table.
		bool joinSecond = manager.CurrentProject().GetSource().IsReadOnly() && !ReferenceEquals(secondTable, table);
		// The reader starts without request text; its SQL is appended later into the StringBuilder
		// it holds.
		OdbcRecordReader reader = new OdbcRecordReader(this);
		reader.MergeDataSet(table);
		if (joinSecond)
		{
			reader.MergeDataSet(secondTable);
		}
		DateValue aliasTable = null;
		if (!string.IsNullOrWhiteSpace(alias))
		{
			// The dirty flag marks alias mode, which ReadPoint checks to pick edgesMargins2; that
			// map is recreated for each alias call.
			reader.SetIsDirty(true);
			edgesMargins2 = new ColumnIndexMap();
			// A copy of table, renamed to the alias, is merged as a third field set so its columns
			// can be told apart from table's.
			aliasTable = table.Copy();
			aliasTable.SetTableName(alias);
			reader.MergeDataSet(aliasTable);
		}
		// The qualified column list is taken after all merges, so it covers every merged field set
		// in merge order.
		string fields = reader.GetDataSet().GetColumnList(DateValue.FieldNaming.Qualified);
		MapColumns(reader, table, secondTable, aliasTable);
		StringBuilder sb = new StringBuilder();
		// The reader keeps this same StringBuilder, so everything appended below becomes part of
		// its query.
		reader.SetSqlBuilder(sb);

		string separator = CacheDecoder.LookupString(1405703273);
		// Qualify returns tableName, a separator and the alias of the field found by label.
		string Qualify(string tableName, DateValue columns, string label)
		{
			return tableName + separator + columns.FindField(label).GetAlias();
		}
		// The join condition requires both sides to agree on the label01 column and on the label10
		// column.
		void AppendJoinCondition(string leftName, DateValue leftColumns, string rightName, DateValue rightColumns)
		{
			sb.Append(Qualify(leftName, leftColumns, UiLabels.label01));
			sb.Append('=');
			sb.Append(Qualify(rightName, rightColumns, UiLabels.label01));
			sb.Append(CacheDecoder.LookupString(1405683065));
			sb.Append(Qualify(leftName, leftColumns, UiLabels.label10));
			sb.Append('=');
			sb.Append(Qualify(rightName, rightColumns, UiLabels.label10));
		}

		// Three shapes are built: the table joined to its alias copy (optionally also to the
		// second table), the table joined only to the second table, or a plain select from the
		// table.
		if (!string.IsNullOrWhiteSpace(alias))
		{
			sb.Append(CacheDecoder.LookupString(joinSecond ? 1405684959 : 1405684844));
			sb.Append(fields);
			sb.Append(CacheDecoder.LookupString(joinSecond ? 1405684774 : 1405684834));
			sb.Append(alias);
			sb.Append(CacheDecoder.LookupString(1405684789));
			sb.Append(table.GetTableName());
			sb.Append(CacheDecoder.LookupString(1405684743));
			// Both sides are looked up in table's definition, since the alias is a copy with the
			// same field aliases.
			AppendJoinCondition(alias, table, table.GetTableName(), table);
			if (joinSecond)
			{
				sb.Append(CacheDecoder.LookupString(1405684763));
				sb.Append(CacheDecoder.LookupString(1405684789));
				sb.Append(secondTable.GetTableName());
				sb.Append(CacheDecoder.LookupString(1405684743));
				AppendJoinCondition(table.GetTableName(), table, secondTable.GetTableName(), secondTable);
				sb.Append(CacheDecoder.LookupString(1405684763));
			}
			else
			{
				sb.Append(')');
			}
		}
		else if (joinSecond)
		{
			sb.Append(CacheDecoder.LookupString(1405684959));
			sb.Append(fields);
			sb.Append(CacheDecoder.LookupString(1405684834));
			sb.Append(table.GetTableName());
			sb.Append(CacheDecoder.LookupString(1405684789));
			sb.Append(secondTable.GetTableName());
			sb.Append(CacheDecoder.LookupString(1405684743));
			AppendJoinCondition(table.GetTableName(), table, secondTable.GetTableName(), secondTable);
			sb.Append(CacheDecoder.LookupString(1405684763));
			// The extra clause is added only for Update or Replace batches, and only in the
			// second-table-without-alias shape.
			if (batch != null && (batch.GetFlags() & (PointImportBatch.ImportFlags.Update | PointImportBatch.ImportFlags.Replace)) != 0)
			{
				sb.Append(CacheDecoder.LookupString(1405684848) + table.GetTableName() + CacheDecoder.LookupString(1405684818) + table.GetTableName() + CacheDecoder.LookupString(1405686709));
			}
		}
		else
		{
			sb.Append(CacheDecoder.LookupString(1405684844));
			sb.Append(fields);
			sb.Append(CacheDecoder.LookupString(1405686562));
			sb.Append(table.GetTableName());
		}
		// A filter that is not a ValidationReport becomes null here without being logged.
		reader.SetQueryDecorator(filter as ValidationReport);
		// The id condition is on the label10 column, qualified by the alias when one is given.
		reader.SetQuery(CreateIdCondition(table, alias, UiLabels.label10, (string)dbId));
		return reader;
	}

	// Зчитування точки з поточного запису
	public GPoint ReadPoint(IDataReader reader)
	{
		GPoint pnt;
		ColumnIndexMap sequencePnts;

		try
		{
			pnt = new GPoint(GDataObject.CreationOptions.None);
			// The id column is read from the main table's positions, or from edgesMargins2 in
			// alias mode.
			sequencePnts = pntsMargins;

			if (reader.IsDirty())
			{
				if (edgesMargins2 == null)
				{
					Logger.Log(CacheDecoder.LookupString(1405686583));
					return null;
				}

				sequencePnts = edgesMargins2;
			}

			string id;
			id = reader.GetString(sequencePnts.ColumnIndex);
			pnt.SetDbId(new GDbId(id));
			// For example, in alias mode a row whose alias id is non-null reads the rest of the
			// point from the main table's columns; a null id keeps reading from the alias columns.
			if (id != null && reader.IsDirty())
			{
				sequencePnts = pntsMargins;
			}
			string strPnts;
			strPnts = reader.GetString(sequencePnts.PntId);
			GPntId pntId;
			// An unparseable id is logged with its raw text, and no point is returned.
			if (!valueFormatter.TryParsePointId(strPnts, out pntId, ValueFormatter.ParseOptions.Any))
			{
				Logger.Log(CacheDecoder.LookupString(1405686628) + strPnts + CacheDecoder.LookupString(1405706470));
				return null;
			}
			pnt.SetPntId(pntId);
			// The stored cadastre number is added only when the id has a number but no cadastre
			// number of its own.
			if (pnt.PntId().GetNumber().IsAssigned())
			{
				if (!pnt.PntId().GetCadastreNo().HasValue())
				{
					int? cadastreNo = reader.GetInt(sequencePnts.CadastreNo);
					if (cadastreNo != null)
					{
						pnt.SetPntId(new GPntId(pnt.PntId(), new GCadastreNo(cadastreNo)));
					}
				}
			}

			double? coord;
			// PosDatum, PosHeight and ErrDatum become X, Y and Z; a null value leaves the
			// geometry's default in place.
			coord = reader.GetDouble(sequencePnts.PosDatum);
			if (coord != null)
			{
				pnt.GetPrimaryGeometry().SetXValue((double)coord);
			}
			coord = reader.GetDouble(sequencePnts.PosHeight);
			if (coord != null)
			{
				pnt.GetPrimaryGeometry().SetYValue((double)coord);
			}
			coord = reader.GetDouble(sequencePnts.ErrDatum);
			if (coord != null)
			{
				pnt.GetPrimaryGeometry().setZ(coord);
			}
			string strCoord;
			strCoord = reader.GetString(sequencePnts.Precision);
			if (!string.IsNullOrWhiteSpace(strCoord))
			{
				// Precision is the first character of the text, cast to GPntPrec.
				pnt.GetPrimaryGeometry().SetPrecision((GPntPrec)strCoord[0]);
			}
			// The secondary geometry always comes from edgesMargins, whatever mode the reader is
			// in.
			coord = reader.GetDouble(edgesMargins.PosDatum);
			if (coord != null)
			{
				pnt.GetSecondaryGeometry().SetXValue((double)coord);
			}
			coord = reader.GetDouble(edgesMargins.PosHeight);
			if (coord != null)
			{
				pnt.GetSecondaryGeometry().SetYValue((double)coord);
			}
			coord = reader.GetDouble(edgesMargins.ErrDatum);
			if (coord != null)
			{
				pnt.GetSecondaryGeometry().setZ(coord);
			}
			strCoord = reader.GetString(edgesMargins.Precision);
			if (!string.IsNullOrWhiteSpace(strCoord))
			{
				pnt.GetSecondaryGeometry().SetPrecision((GPntPrec)strCoord[0]);
			}
			string chars;
			chars = reader.GetString(sequencePnts.PntType);
			// The type is accepted only if its first character appears in a fixed set of allowed
			// characters.
			if (!string.IsNullOrWhiteSpace(chars) && CacheDecoder.LookupString(1405686614).Contains(chars[0]))
			{
				pnt.SetPntType((GPntType)chars[0]);
			}
			chars = reader.GetString(sequencePnts.PntOrigin);
			if (!string.IsNullOrWhiteSpace(chars))
			{
				pnt.SetOrigin((GPntOrigin)chars[0]);
			}
			chars = null;
			// In alias mode the alias row's code wins; an empty code falls back to the code from
			// sequencePnts.
			if (reader.IsDirty())
			{
				chars = reader.GetString(edgesMargins2.Code);
			}
			if (string.IsNullOrEmpty(chars))
			{
				chars = reader.GetString(sequencePnts.Code);
			}
			if (!string.IsNullOrWhiteSpace(chars))
			{
				pnt.SetPntCode((GPntCode)chars);
			}
			// A point with no number takes its id from a valid point code.
			if (!pnt.PntId().GetNumber().IsAssigned() && pnt.IsPntCodeValid())
			{
				pnt.SetPntId(new GPntId(pnt.GetCode().GetCode()));
			}
			int? num = reader.GetInt(edgesMargins.ResObject);
			// A null value is stored as 0.
			pnt.SetCadastreNoFromInt(num == null ? 0 : (int)num);
			num = reader.GetInt(edgesMargins.Tag);
			pnt.SetZoneNumberFromInt(num == null ? 0 : (int)num);
			DateTime? tm = reader.GetDate(sequencePnts.LastTime);
			if (tm != null)
			{
				pnt.SetModifiedAt((DateTime)tm);
			}
			num = reader.GetInt(sequencePnts.BestErrDatum);
			// Only the value 1 marks the point auxiliary; null and other values leave it
			// unchanged.
			if (num == 1)
			{
				pnt.SetAuxiliary(true);
			}
			// Points of type '0' or '1' are locked.
			if (pnt.GetType() == (GPntType)'0' || pnt.GetType() == (GPntType)'1')
			{
				pnt.SetLocked(true);
			}
		} // try
		catch (Exception ex)
		{
			// Any exception during the read is logged, and null is returned instead of a partly
			// filled point.
			Logger.Log(CacheDecoder.LookupString(1405686440), ex, Logger.LogOptions.None);
			pnt = null;
		}
		return pnt;
	}

	/// <summary>
	/// Builds a fixed prefix, the table name, then comma-separated alias=value pairs, and finally
	/// the where text; a null Label becomes a fixed literal and other values go through
	/// FormatValue. For example, two entries with aliases A and B give "A=…,B=…".
	/// </summary>
	private OdbcCommand CreateUpdatingCommand(DateValue table, EntryList values, ValidationReport whereClause)
	{
		OdbcCommand cmd = this.connection.CreateCommand();
		StringBuilder sb = new StringBuilder(CacheDecoder.LookupString(1405682033));
		sb.Append(table.GetTableName());
		sb.Append(CacheDecoder.LookupString(1405681991));
		for (int i = 0; i < values.entries.Count; i++)
		{
			sb.Append(values.entries[i].Origin.GetAlias());
			sb.Append('=');
			if (values.entries[i].Label == null)
			{
				sb.Append(CacheDecoder.LookupString(1405696786));
			}
			else
			{
				sb.Append(values.entries[i].Origin.FormatValue(values.entries[i].Label));
			}
			if (i < values.entries.Count - 1)
			{
				sb.Append(',');
			}
		}
		sb.Append(CacheDecoder.LookupString(1405697436));
		sb.Append(whereClause.GetText());
		cmd.CommandText = sb.ToString();
		return cmd;
	}

	internal int ExecuteUpdate(DateValue table, EntryList values, ValidationReport whereClause)
	{
		OdbcCommand cmd = CreateUpdatingCommand(table, values, whereClause);
		// Returns the affected-row count; exceptions are not caught here, and the command is not
		// disposed.
		return cmd.ExecuteNonQuery();
	}

	/// <summary>
	/// Names and values are built in two parallel lists in the same entry order, so the n-th value
	/// belongs to the n-th column; null labels are passed to FormatValue as they are.
	/// </summary>
	private OdbcCommand CreateInsertCommand(DateValue table, EntryList values)
	{
		OdbcCommand cmd = this.connection.CreateCommand();
		StringBuilder names = new StringBuilder();
		StringBuilder data = new StringBuilder();
		for (int i = 0; i < values.entries.Count; i++)
		{
			names.Append(values.entries[i].Origin.GetAlias());
			data.Append(values.entries[i].Origin.FormatValue(values.entries[i].Label));
			if (i < values.entries.Count - 1)
			{
				names.Append(',');
				data.Append(',');
			}
		}
		StringBuilder sb = new StringBuilder(CacheDecoder.LookupString(1405681792));
		sb.Append(table.GetTableName());
		sb.Append(CacheDecoder.LookupString(1405696793));
		sb.Append(names);
		sb.Append(CacheDecoder.LookupString(1405681811));
		sb.Append(data);
		sb.Append(')');
		cmd.CommandText = sb.ToString();
		return cmd;
	}

	internal bool ExecuteInsert(DateValue table, EntryList values)
	{
		OdbcCommand cmd = CreateInsertCommand(table, values);
		// True only when exactly one row was inserted; exceptions reach the caller.
		return cmd.ExecuteNonQuery() == 1;
	}

	// IProjectSession in the names ProjectManager calls it by: the session members are the
	// database's own ones under other names.
	bool IProjectSession.IsConnected()
	{
		return IsConnected;
	}

	IDataReader IProjectSession.OpenBatchReader(IObjectFactory factory, PointImportBatch batch, GDbId id, DateValue from, DateValue to, string filter, IFrozen frozen)
	{
		// The interface's "to" is the second table, "filter" is the alias, and "frozen" is the row
		// filter.
		return OpenPointReader(factory, batch, id, from, to, filter, frozen);
	}

	List<ElementSet> IProjectSession.GetRows(string table, QueryOptions options)
	{
		return ReadTableRows(table, options);
	}

	bool IProjectSession.Update(string table, QueryOptions options, string comment)
	{
		// The table string is run as the whole command text.
		return ExecuteNonQuery(table, options, comment);
	}

	bool IProjectSession.Update(IActivatable item, QueryOptions options, string comment)
	{
		return ExecuteNonQuery(item, options, comment);
	}

	/// <summary>
	/// Whether the table (its fields read into the definition) is there; ProjectManager checks the
	/// project's tables so.
	/// </summary>
	public bool CheckTable(DateValue table, QueryOptions options)
	{
		// In update mode the table's fields are refreshed in place, so a true result also leaves
		// their types and nullability updated.
		return ReadTableFields(table, options);
	}

	/// <summary>
	/// The definition of the table of the tag, or null when there is none.
	/// </summary>
	public DateValue CheckTable(string tag, QueryOptions options)
	{
		return ReadTableFields(tag, options);
	}
}
