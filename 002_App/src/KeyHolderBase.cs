// KeyHolderBase is the same empty marker base as ControlBindingBase: the nested classes that hold
// a page's static control groups and control bindings.
global using KeyHolderBase = ControlBindingBase;
