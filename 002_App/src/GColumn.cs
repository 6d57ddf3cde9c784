// GColumn is the name FieldFormWindow gives to the slot of a point field's control (X, Y, Z, HzAngle, Code, ...):
// the controls of a point's fields are named after the fields in the control-slot enum.
global using GColumn = App.Views.BindingScope;
