// PropertyBinding is the name the views of the Views namespace give to ControlBinding: one control
// (ControlNames/ControlIds) of a view's control group (ControlGroup, which those views call DataKey).
global using PropertyBinding = ControlBinding;
