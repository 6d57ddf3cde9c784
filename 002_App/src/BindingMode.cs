using System;

/// <summary>
/// Drag and drop effects that a hotspot accepts and that dragged data offers; the other names
/// tell what a hotspot or column link binds.
/// </summary>
[Flags]
public enum BindingMode
{
    None = 0,
    Null = None,
    Empty = None,
    Move = 1,
    Linked = 2,
    Reference = 4,
    NoDrop = 8,
    Drop = 16,
    MoveTarget = 32,
    Point = 64,
    PointWithAngle = 128,
    Angle = 256,
    Column = 512,
    List = 1024,
    Entity = 2048,
    DataSource = 4096,
    DataParameter = 8192,
    Measurement = 16384,
    Orientation = 32768,
    OBSERVATION = 65536,
    STATION = 131072,
    Input = 262144,
    Output = 524288,
    ReadOnly = 1048576,
    ReadWrite = Input | Output,
    OneWay = ReadOnly,
    Editable = ReadWrite,
    Station = STATION,
    Source = DataSource,
    Write = Output,
    Target = Point,
    SingleSelect = Point
}
