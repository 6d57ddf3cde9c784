// FieldKind is the name some views give to the slot of a control within its group (the second
// half of a ControlBinding).
global using FieldKind = App.Views.BindingScope;
