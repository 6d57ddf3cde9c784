// CommandArgs is the name some views give to BuildNode: the message a view's control or command
// hands to the view's handlers (its kind GetKey() as EventKind, its source binding GetSource(),
// index, value, flags), cast from an EventKind the same way.
global using CommandArgs = BuildNode;
