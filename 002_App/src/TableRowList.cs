using System.Collections.Generic;

/// <summary>
/// The drawing layers of the DXF settings, one a kind of exported object, in a fixed order.
/// </summary>
public sealed class TableRowList : List<DrawContext2>
{
}
