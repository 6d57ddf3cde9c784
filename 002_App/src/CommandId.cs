// CommandId is the name some views give to EventKind, the kind of event or command that a
// BuildNode (CommandArgs) carries: the same values (Refresh, Click, SelectionChanged, ...), cast to
// CommandArgs the same way.
global using CommandId = EventKind;
