// FieldName is the name some views give to the binding scope (App.Views.dje_z67GR7CEVS7CTH8QH864VMWF3RBCDJ5DUS2_ejd,
// also ElementId and ControlIds): which control of a control group a ControlBinding binds.
global using FieldName = App.Views.dje_z67GR7CEVS7CTH8QH864VMWF3RBCDJ5DUS2_ejd;
