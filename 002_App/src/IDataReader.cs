using Zalsatra.Core.BaseTypes;
using System;

/// <summary>
/// MoveNext advances the reader, and the getters read columns of the current row.
/// </summary>
public interface IDataReader : IDisposable {
    bool IsActive();
    bool MoveNext();
    bool IsEof();
    ElementSet GetElements(QueryOptions options);
    string GetString(int column);
    /// <summary>
    /// The numeric and date getters return nullable values, so an empty field comes back as null.
    /// </summary>
    System.Nullable<int> GetInt(int column);
    System.Nullable<double> GetDouble(int column);
    System.Nullable<System.DateTime> GetDate(int column);
    /// <summary>
    /// Set by the reader's user when it reads the alias table (OdbcDatabase).
    /// </summary>
    bool IsDirty();
    /// <summary>
    /// Steps to the next row and reads its elements; null past the last row.
    /// </summary>
    ElementSet ReadNext(QueryOptions options) => MoveNext() ? GetElements(options) : null;
}
