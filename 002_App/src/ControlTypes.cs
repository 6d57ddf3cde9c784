// ControlTypes is the name a view gives to the slot of a control within its group (the second half of a
// ControlBinding).
global using ControlTypes = App.Views.BindingScope;
