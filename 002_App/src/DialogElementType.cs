// DialogElementType is the name DialogHelper and the dialogs give to the binding scope enum
// (App.Views.BindingScope): the role of a control in its group.
global using DialogElementType = App.Views.BindingScope;
