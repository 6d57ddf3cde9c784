// MeasureKind is the name some views and the point measures give to ValueFormatter (the number
// and point formatter, GeometryFactory's measure kind); its MeasureFlags are ValueFormatter's
// ParseOptions.
global using MeasureKind = ValueFormatter;
