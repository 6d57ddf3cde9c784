// Other names the views give to the binding scope enum (App.Views.dje_z67GR7CEVS7CTH8QH864VMWF3RBCDJ5DUS2_ejd, also
// BindingScope/ControlId/ElementId/ControlKind): which control of a control group a ControlBinding binds.
global using ControlNames = App.Views.dje_z67GR7CEVS7CTH8QH864VMWF3RBCDJ5DUS2_ejd;
global using ControlIds = App.Views.dje_z67GR7CEVS7CTH8QH864VMWF3RBCDJ5DUS2_ejd;
global using ControlKeys = App.Views.dje_z67GR7CEVS7CTH8QH864VMWF3RBCDJ5DUS2_ejd;
global using FieldKeys = App.Views.dje_z67GR7CEVS7CTH8QH864VMWF3RBCDJ5DUS2_ejd;
global using ControlName = App.Views.dje_z67GR7CEVS7CTH8QH864VMWF3RBCDJ5DUS2_ejd;
global using ControlNumber = App.Views.dje_z67GR7CEVS7CTH8QH864VMWF3RBCDJ5DUS2_ejd;
global using ControlField = App.Views.dje_z67GR7CEVS7CTH8QH864VMWF3RBCDJ5DUS2_ejd;
global using ControlSlot = App.Views.dje_z67GR7CEVS7CTH8QH864VMWF3RBCDJ5DUS2_ejd;
global using CoordinateField = App.Views.dje_z67GR7CEVS7CTH8QH864VMWF3RBCDJ5DUS2_ejd;
global using DialogControlNames = App.Views.dje_z67GR7CEVS7CTH8QH864VMWF3RBCDJ5DUS2_ejd;
global using DialogTextbox = App.Views.dje_z67GR7CEVS7CTH8QH864VMWF3RBCDJ5DUS2_ejd;
global using FunctionButtons = App.Views.dje_z67GR7CEVS7CTH8QH864VMWF3RBCDJ5DUS2_ejd;
global using HotspotId = App.Views.dje_z67GR7CEVS7CTH8QH864VMWF3RBCDJ5DUS2_ejd;
global using OperationCode = App.Views.dje_z67GR7CEVS7CTH8QH864VMWF3RBCDJ5DUS2_ejd;
global using OrientationControlKeys = App.Views.dje_z67GR7CEVS7CTH8QH864VMWF3RBCDJ5DUS2_ejd;
global using UiControlId = App.Views.dje_z67GR7CEVS7CTH8QH864VMWF3RBCDJ5DUS2_ejd;
global using ColumnTags = App.Views.dje_z67GR7CEVS7CTH8QH864VMWF3RBCDJ5DUS2_ejd;
