/*
 * Writes values into cells addressed by row and column, with one write method for each kind of
 * value: text, coordinate, height, distance, angle, style, number and index. GetRange reports the
 * range the writer covers, and MoveItem takes a source range and a target range. As an
 * IDisposable, its owner disposes it once writing is done, and Flush is the explicit call for
 * pending output.
 */
using System;

public interface IDataWriter : IDisposable {
    CellRange2 GetRange();
    /// <summary>
    /// Returns a cell's value as a string, using the same row and column addressing as the write
    /// calls.
    /// </summary>
    string FormatValue(RowIndex row, IntValue column);
    void WriteText(RowIndex row, IntValue column, string text);
    void WriteCoordinate(RowIndex row, IntValue column, Zalsatra.Core.BaseTypes.GCoordinate coordinate);
    void WriteHeight(RowIndex row, IntValue column, Zalsatra.Core.BaseTypes.GHeight height);
    void WriteDistance(RowIndex row, IntValue column, Zalsatra.Core.BaseTypes.GDistance distance);
    void WriteAngle(RowIndex row, IntValue column, Zalsatra.Core.BaseTypes.GAngle angle);
    void WriteValue(RowIndex row, IntValue column, FontStyle style);
    void WriteNumber(RowIndex row, IntValue column, double number);
    void WriteIndex(RowIndex row, int index);
    void ClearRow(RowIndex row);
    void MoveItem(CellRange2 source, CellRange2 target);
    void Flush();
}
