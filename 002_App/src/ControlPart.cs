// ControlPart is the name some views give to the slot of a control within its group (Control1,
// Edit, Code, BtnOk ...), the second half of a ControlBinding.
global using ControlPart = App.Views.BindingScope;
