// MeasureRow is the name some views give to NodeViewModel, the base of a grid row (ReadValue by
// column); PointRecord5 rows sort by comparisons taking it.
global using MeasureRow = NodeViewModel;
