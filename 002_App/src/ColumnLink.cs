// ColumnLink is the name some views give to DragDropInfo, the drop hotspot of a field group that a
// page attaches (same constructor from the group and the BindingMode of what may be dropped there).
global using ColumnLink = DragDropInfo;
