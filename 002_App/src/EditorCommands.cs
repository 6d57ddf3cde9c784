/*
 * Forwards editing requests for rows and their values to one IDataWriter; each method passes its
 * arguments straight through and keeps no state of its own.
 */
using Zalsatra.Core.BaseTypes;

public sealed class EditorCommands
{
  /// <summary>
  /// The writer passed to the constructor is stored as given, without a null check, and every
  /// command acts on it.
  /// </summary>
  private readonly IDataWriter _writer;

  public EditorCommands(IDataWriter doc)
  {
    _writer = doc;
  }

  public CellRange2 GetSelection()
  {
    return _writer.GetRange();
  }

  public void Insert(RowIndex pntMouse, int elemId)
  {
    _writer.WriteIndex(pntMouse, elemId);
  }

  public void Remove(RowIndex pntMouse)
  {
    _writer.ClearRow(pntMouse);
  }

  public void Replace(CellRange2 picturePosition, CellRange2 toPicturePosition)
  {
    // Moves the item at the first range to the second range via the writer's MoveItem.
    _writer.MoveItem(picturePosition, toPicturePosition);
  }

  public void Clear()
  {
    // Clear maps to the writer's Flush, and what gets emptied is up to the writer.
    _writer.Flush();
  }

  public string GetValue(RowIndex pntMouse, IntValue parMarked)
  {
    // The value text comes from the writer's FormatValue for the given row and IntValue.
    return _writer.FormatValue(pntMouse, parMarked);
  }

  public void SetValue(RowIndex pntMouse, IntValue parMarked, string newValue)
  {
    _writer.WriteText(pntMouse, parMarked, newValue);
  }

  public void SetCoordinate(RowIndex pntMouse, IntValue parMarked, GCoordinate newValue)
  {
    _writer.WriteCoordinate(pntMouse, parMarked, newValue);
  }

  public void SetHeight(RowIndex pntMouse, IntValue parMarked, GHeight newValue)
  {
    _writer.WriteHeight(pntMouse, parMarked, newValue);
  }

  public void SetAngle(RowIndex pntMouse, IntValue parMarked, GAngle newValue)
  {
    _writer.WriteAngle(pntMouse, parMarked, newValue);
  }

  public void SetDistance(RowIndex pntMouse, IntValue parMarked, GDistance newValue)
  {
    _writer.WriteDistance(pntMouse, parMarked, newValue);
  }

  public void SetNumber(RowIndex pntMouse, IntValue parMarked, double newValue)
  {
    _writer.WriteNumber(pntMouse, parMarked, newValue);
  }

  public void SetObject(RowIndex pntMouse, IntValue parMarked, FontStyle newValue)
  {
    _writer.WriteValue(pntMouse, parMarked, newValue);
  }
}
