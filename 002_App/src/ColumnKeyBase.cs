// ColumnKeyBase is the name the views of the Views namespace give to ControlBindingBase, the empty
// base of the nested classes that hold a view's static control groups and bindings.
global using ColumnKeyBase = ControlBindingBase;
