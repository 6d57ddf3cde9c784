// LocalizedStrings3 stands twice in the first commit: the App.Views copy holds every getter any caller uses,
// so the global name points at it (src/LocalizedStrings3.cs stays out as the duplicate).
global using LocalizedStrings3 = App.Views.LocalizedStrings3;
