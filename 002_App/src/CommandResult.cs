// CommandResult is the name the views of the Views namespace give to ResultCode: what a page hands
// back to its host after a command (Ok, Done, Handled, Default ...).
global using CommandResult = ResultCode;
