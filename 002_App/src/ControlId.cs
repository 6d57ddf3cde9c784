// ControlId is another name of the binding scope enum (App.Views.dje_z67GR7CEVS7CTH8QH864VMWF3RBCDJ5DUS2_ejd):
// which control of a control group a ControlBinding binds.
global using ControlId = App.Views.dje_z67GR7CEVS7CTH8QH864VMWF3RBCDJ5DUS2_ejd;
