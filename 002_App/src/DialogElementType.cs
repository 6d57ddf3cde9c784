// DialogElementType is the name DialogHelper and the dialogs give to the binding scope enum
// (App.Views.dje_z67GR7CEVS7CTH8QH864VMWF3RBCDJ5DUS2_ejd, also BindingScope): the role of a control in its group.
global using DialogElementType = App.Views.dje_z67GR7CEVS7CTH8QH864VMWF3RBCDJ5DUS2_ejd;
