// FieldId is the name some views give to the binding scope (App.Views.BindingScope,
// also ElementId and ControlIds): which control of a control group a ControlBinding binds.
global using FieldId = App.Views.BindingScope;
