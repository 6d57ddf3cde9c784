#nullable enable

using System;
using System.Collections.Generic;
using Zalsatra.Core.BaseTypes;
using Zalsatra.Core.Io;

/// <summary>
/// The session is disposable; Disconnect is declared separately from Dispose.
/// </summary>
internal interface IProjectSession : IDisposable {
    bool IsConnected();
    string[] GetTableNames();
    bool HasTable(ColumnLabels table);
    void Disconnect();
    /// <summary>
    /// The readOnly flag is passed in when the reader is opened.
    /// </summary>
    IDataReader OpenReader(IObjectFactory factory, DateValue date, IFrozen frozen, ConfigEntry entry, bool readOnly);
    /// <summary>
    /// Reads a batch between two dates using a filter.
    /// </summary>
    IDataReader OpenBatchReader(IObjectFactory factory, PointImportBatch batch, GDbId id, DateValue from, DateValue to, string filter, IFrozen frozen);
    List<ElementSet> GetRows(string table, QueryOptions options);
    /// <summary>
    /// Update can target a table or an item, and its comment may be null.
    /// </summary>
    bool Update(string table, QueryOptions options, string? comment);
    bool Update(IActivatable item, QueryOptions options, string? comment);
    /// <summary>
    /// Reads a point from the reader.
    /// </summary>
    GPoint ReadPoint(IDataReader reader);
    /// <summary>
    /// Whether the table is there (its fields read into the definition); the definition of the
    /// table of a tag, or null when there is none.
    /// </summary>
    bool CheckTable(DateValue table, QueryOptions options);
    DateValue? CheckTable(string tag, QueryOptions options);
}
