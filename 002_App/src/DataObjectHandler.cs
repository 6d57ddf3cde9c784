/*
 * Declares a callback that turns a data object and its context into a result.
 */
using Zalsatra.Core.BaseTypes;

public delegate DataObjectResult DataObjectHandler(Zalsatra.Core.BaseTypes.GDataObject l, DataObjectContext m);

