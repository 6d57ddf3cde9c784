// ControlKind is the name some views give to the binding scope (App.Views.dje_z67GR7CEVS7CTH8QH864VMWF3RBCDJ5DUS2_ejd,
// also DialogElementType and ControlId): which control of a control group a ControlBinding binds.
global using ControlKind = App.Views.dje_z67GR7CEVS7CTH8QH864VMWF3RBCDJ5DUS2_ejd;
