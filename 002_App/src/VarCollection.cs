// VarCollection is the name some views give to the binding scope (App.Views.BindingScope,
// also DialogElementType and ControlId): which control of a control group a ControlBinding binds.
global using VarCollection = App.Views.BindingScope;
