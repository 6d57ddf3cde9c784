// Other names the views give to App.Views.DialogHelper (the attached dialog group / data type of
// the controls and the searches over them) and to its element type enum.
global using CommandHelper = App.Views.DialogHelper;
global using ElementFinder = App.Views.DialogHelper;
global using DialogProperties = App.Views.DialogHelper;
global using DialogDataHelper = App.Views.DialogHelper;
global using DialogGroups = App.Views.DialogHelper;
global using DialogDataType = App.Views.BindingScope;
global using DialogBindings = App.Views.DialogHelper;
