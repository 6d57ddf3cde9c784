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
}
