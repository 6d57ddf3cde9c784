// ColumnSlot is the name some views give to ControlGroup, the control group number of a binding
// (same constructor from an int, GetValue, GetNone, the cast from -1 for no group).
global using ColumnSlot = ControlGroup;
