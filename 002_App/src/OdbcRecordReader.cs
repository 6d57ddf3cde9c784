/*
 * Runs one ODBC query and exposes its rows either as whole text rows or as typed column values.
 * The command text is either set directly or, when left blank, built by IsEof from the SQL
 * builder, a separator and the filter text of the query, optionally combined with the decorator.
 * IsEof opens the command and reader on the database's connection. GetElements opens them if
 * needed and reads one row per call, while MoveNext and the typed getters need a reader that is
 * already open. Dispose releases both objects so a later call can reopen them.
 */
using System;
using System.Data.Odbc;
using System.Text;

internal sealed class OdbcRecordReader : IDataReader, IDisposable
{
    private bool isActive;

    private bool isDirty;

    private string commandText;

    private StringBuilder sqlBuilder;

    /// <summary>
    /// Filter whose text is appended when the command text is built.
    /// </summary>
    private ValidationReport query;

    /// <summary>
    /// When set, combined with query through Append to form that filter.
    /// </summary>
    private ValidationReport queryDecorator;

    private OdbcCommand command;

    private OdbcDataReader reader;

    private OdbcDatabase database;

    /// <summary>
    /// Accumulates fields added by MergeDataSet and is created on the first merge.
    /// </summary>
    private DateValue dataSet;

    internal OdbcRecordReader(OdbcDatabase database)
    {
        this.SetDatabase(database);
    }

    internal OdbcRecordReader(OdbcDatabase database, string commandText)
        : this(database)
    {
        this.SetCommandText(commandText);
    }

    public bool IsActive()
    {
        return this.isActive;
    }

    private void SetIsActive(bool value)
    {
        this.isActive = value;
    }

    public bool IsDirty()
    {
        return this.isDirty;
    }

    public void SetIsDirty(bool value)
    {
        this.isDirty = value;
    }

    public string GetCommandText()
    {
        return this.commandText;
    }

    public void SetCommandText(string value)
    {
        this.commandText = value;
    }

    internal StringBuilder GetSqlBuilder()
    {
        return this.sqlBuilder;
    }

    internal void SetSqlBuilder(StringBuilder value)
    {
        this.sqlBuilder = value;
    }

    internal ValidationReport GetQuery()
    {
        return this.query;
    }

    internal void SetQuery(ValidationReport value)
    {
        this.query = value;
    }

    internal ValidationReport GetQueryDecorator()
    {
        return this.queryDecorator;
    }

    internal void SetQueryDecorator(ValidationReport value)
    {
        this.queryDecorator = value;
    }

    private OdbcCommand GetCommand()
    {
        return this.command;
    }

    private void SetCommand(OdbcCommand value)
    {
        this.command = value;
    }

    private OdbcDataReader GetReader()
    {
        return this.reader;
    }

    private void SetReader(OdbcDataReader value)
    {
        this.reader = value;
    }

    private OdbcDatabase GetDatabase()
    {
        return this.database;
    }

    private void SetDatabase(OdbcDatabase value)
    {
        this.database = value;
    }

    public DateValue GetDataSet()
    {
        return this.dataSet;
    }

    public void SetDataSet(DateValue value)
    {
        this.dataSet = value;
    }

    /// <summary>
    /// Command and reader are nulled after disposal so a later GetElements or IsEof opens a fresh
    /// reader instead of reusing a disposed one.
    /// </summary>
    public void Dispose()
    {
        if (this.GetCommand() != null)
        {
            this.GetCommand().Dispose();
            this.SetCommand(null);
        }
        if (this.GetReader() != null)
        {
            this.GetReader().Dispose();
            this.SetReader(null);
        }
        this.SetIsActive(false);
    }

    /// <summary>
    /// Appends every field of other to this reader's data set, creating the set if absent. Fields
    /// are added as they are, with no duplicate check, and other must not be null.
    /// </summary>
    public void MergeDataSet(DateValue other)
    {
        if (this.GetDataSet() == null)
        {
            this.SetDataSet(new DateValue());
        }

        foreach (ConfigEntry entry in other.GetFields())
        {
            this.GetDataSet().GetFields().Add(entry);
        }
    }

    /// <summary>
    /// Opens the reader for the current command. This always returns true, even when execution
    /// failed, so callers must check whether a reader exists instead of trusting the result.
    /// </summary>
    /// <summary>
    /// Moves the open reader to its next row; false at the end of data or when no reader is open.
    /// </summary>
    public bool MoveNext()
    {
        return this.GetReader() != null && this.GetReader().Read();
    }

    public bool IsEof()
    {
        // The built text is stored back as the command text, so building happens only while the
        // command text is blank; later calls reuse the stored text.
        if (string.IsNullOrWhiteSpace(this.GetCommandText()) && this.GetSqlBuilder() != null)
        {
            StringBuilder stringBuilder = new StringBuilder(this.GetSqlBuilder().ToString());
            ValidationReport filter;
            if (this.GetQueryDecorator() == null)
            {
                filter = this.GetQuery();
            }
            else
            {
                // With a decorator, the filter is whatever the decorator's Append returns for the
                // query.
                filter = this.GetQueryDecorator().Append(this.GetQuery());
            }

            stringBuilder.Append(CacheDecoder.LookupString(1405697436));
            stringBuilder.Append(filter.GetText());
            this.SetCommandText(stringBuilder.ToString());
        }

        try
        {
            this.SetCommand(new OdbcCommand(this.GetCommandText(), this.GetDatabase().connection));
            this.SetReader(this.GetCommand().ExecuteReader());
        }
        catch (Exception exception)
        {
            // A failed open is only logged, together with the command text, and the reader is not
            // replaced; GetElements then finds no reader and returns null.
            this.GetDatabase().AddLogLineException(exception, string.Format(LocalizedStrings.ResourceString081(), this.GetCommandText()));
        }

        return true;
    }

    /// <summary>
    /// Reads the next row and returns its columns as text, one entry per column. Returns null at
    /// the end of data, when the reader cannot be opened, or on a read error, which is logged. Each
    /// call advances the reader by one row.
    /// </summary>
    public ElementSet GetElements(QueryOptions options = QueryOptions.None)
    {
        ElementSet result;
        try
        {
            // The first call opens the reader; the second null check below catches an open that
            // failed.
            if (this.GetReader() == null)
            {
                this.IsEof();
            }

            if (this.GetReader() == null)
            {
                result = null;
            }
            else if (!this.GetReader().Read())
            {
                result = null;
            }
            else
            {
                ElementSet row = new ElementSet();
                row.SetItems(new TextHolder[this.GetReader().FieldCount]);
                for (int i = 0; i < this.GetReader().FieldCount; i++)
                {
                    row.GetItems()[i] = new TextHolder();
                    if (this.GetReader().IsDBNull(i))
                    {
                        // Without KeepNulls, a database null becomes an empty string; with it, the
                        // entry's text is null, so callers can tell a null from an empty value.
                        if ((options & QueryOptions.KeepNulls) == 0)
                        {
                            row.GetItems()[i].SetText(string.Empty);
                        }
                        else
                        {
                            row.GetItems()[i].SetText(null);
                        }
                    }
                    else
                    {
                        // Non-null values are converted with ToString, so numbers and dates are
                        // formatted by their type under the current culture.
                        row.GetItems()[i].SetText(this.GetReader().GetValue(i).ToString());
                    }
                }

                result = row;
            }
        }
        catch (Exception exception)
        {
            Logger.Log(CacheDecoder.LookupString(1405686407), exception, Logger.LogOptions.None);
            result = null;
        }

        return result;
    }

    /// <summary>
    /// Returns the column of the current row as text, or null for an out-of-range index, a database
    /// null or a read error. The range check reads FieldCount, so a reader must already be open.
    /// </summary>
    public string GetString(int index)
    {
        if (index >= 0 && index < this.GetReader().FieldCount)
        {
            try
            {
                if (this.GetReader().IsDBNull(index))
                {
                    return null;
                }

                return this.GetReader().GetValue(index).ToString();
            }
            catch (Exception exception)
            {
                Logger.Log(CacheDecoder.LookupString(1405686474), exception, Logger.LogOptions.None);
                return null;
            }
        }

        return null;
    }

    /// <summary>
    /// Same null rules as GetString. GetFieldValue&lt;int&gt; needs the column to hold an int, so
    /// other column types end in the catch and return null.
    /// </summary>
    public int? GetInt(int index)
    {
        if (index < 0 || index >= this.GetReader().FieldCount)
        {
            return null;
        }

        try
        {
            if (this.GetReader().IsDBNull(index))
            {
                return null;
            }

            return this.GetReader().GetFieldValue<int>(index);
        }
        catch (Exception exception)
        {
            Logger.Log(CacheDecoder.LookupString(1405686312), exception, Logger.LogOptions.None);
            return null;
        }
    }

    /// <summary>
    /// Same null rules as GetString.
    /// </summary>
    public long? GetNullableLong(int index)
    {
        if (index < 0 || index >= this.GetReader().FieldCount)
        {
            return null;
        }

        try
        {
            if (this.GetReader().IsDBNull(index))
            {
                return null;
            }

            // The column value is converted to a 64-bit integer, so both int and bigint columns
            // are read.
            return Convert.ToInt64(this.GetReader().GetValue(index));
        }
        catch (Exception exception)
        {
            Logger.Log(CacheDecoder.LookupString(1405686276), exception, Logger.LogOptions.None);
            return null;
        }
    }

    public double? GetDouble(int index)
    {
        if (index < 0 || index >= this.GetReader().FieldCount)
        {
            return null;
        }

        try
        {
            if (this.GetReader().IsDBNull(index))
            {
                return null;
            }

            // Decimal columns are converted to double explicitly, which can lose precision for
            // very large or very exact values. Other types are converted to double.
            if (this.GetReader().GetValue(index).GetType() == typeof(decimal))
            {
                return (double)this.GetReader().GetFieldValue<decimal>(index);
            }

            return Convert.ToDouble(this.GetReader().GetValue(index));
        }
        catch (Exception exception)
        {
            Logger.Log(CacheDecoder.LookupString(1405686368), exception, Logger.LogOptions.None);
            return null;
        }
    }

    /// <summary>
    /// Needs a value readable as DateTime; other column types are logged and return null.
    /// </summary>
    public DateTime? GetDate(int index)
    {
        if (index < 0 || index >= this.GetReader().FieldCount)
        {
            return null;
        }

        try
        {
            if (this.GetReader().IsDBNull(index))
            {
                return null;
            }

            return this.GetReader().GetFieldValue<DateTime>(index);
        }
        catch (Exception exception)
        {
            Logger.Log(CacheDecoder.LookupString(1405686364), exception, Logger.LogOptions.None);
            return null;
        }
    }
}
