// FieldKind is the name some views give to the slot of a control within its group (the second
// half of a ControlBinding).
global using FieldKind = App.Views.dje_z67GR7CEVS7CTH8QH864VMWF3RBCDJ5DUS2_ejd;
