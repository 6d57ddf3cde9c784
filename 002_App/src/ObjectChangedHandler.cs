using System;

/// <summary>
/// Handler of a change of a sheet's (survey view's) measures, layers, selection, model, state or
/// update, as its engine raises them.
/// </summary>
public delegate void ObjectChangedHandler(object sender, EventArgs e);
