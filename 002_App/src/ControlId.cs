// ControlId is another name of the binding scope enum (App.Views.BindingScope):
// which control of a control group a ControlBinding binds.
global using ControlId = App.Views.BindingScope;
