// Other names the views give to the binding scope enum (App.Views.BindingScope, also
// ControlId/ElementId/ControlKind): which control of a control group a ControlBinding binds.
global using ControlNames = App.Views.BindingScope;
global using ControlIds = App.Views.BindingScope;
global using ControlKeys = App.Views.BindingScope;
global using FieldKeys = App.Views.BindingScope;
global using ControlName = App.Views.BindingScope;
global using ControlNumber = App.Views.BindingScope;
global using ControlField = App.Views.BindingScope;
global using ControlSlot = App.Views.BindingScope;
global using CoordinateField = App.Views.BindingScope;
global using DialogControlNames = App.Views.BindingScope;
global using DialogTextbox = App.Views.BindingScope;
global using FunctionButtons = App.Views.BindingScope;
global using HotspotId = App.Views.BindingScope;
global using OperationCode = App.Views.BindingScope;
global using OrientationControlKeys = App.Views.BindingScope;
global using UiControlId = App.Views.BindingScope;
global using ColumnTags = App.Views.BindingScope;
