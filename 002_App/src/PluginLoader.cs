using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows;
using System.Windows.Interop;
using Zalsatra.Core.BaseTypes;
using Zalsatra.Core.Data.DataSource;
using Zalsatra.Core.Io;

#pragma warning disable


public sealed partial class PluginLoader : CodeGroup
{
  private LoadMode mode;

  public PluginLoader()
  {
  }

  /// <summary>
  /// Builds the entry list from every IPointValidator class in this assembly. A descriptor is kept
  /// only if it is valid and shares at least one bit with both the requested content types and the
  /// load mode. Kept descriptors are tagged with their validator type and converter, then the whole
  /// list is sorted once at the end.
  /// </summary>
  public PluginLoader(GDataSource.DataContentsTypes contentsTypes, LoadMode loadMode)
  {
    SetMode(loadMode);
    IPointValidator validator;
    foreach (Type type in FindPluginTypes())
    {
      // Each plugin type needs a public parameterless constructor, because
      // Activator.CreateInstance is called without arguments.
      validator = Activator.CreateInstance(type) as IPointValidator;
      foreach (BindingDescriptor descriptor in validator.GetMessage().GetFilters())
      {
        if (Offers(descriptor, contentsTypes, loadMode))
        {
          descriptor.SetValueType2(type);
          descriptor.SetConverter(validator.GetMessage());
          GetEntries().Add(descriptor);
        }
      }
    }
    GetEntries().Sort(new ItemComparer());
  }

  /// <summary>
  /// Whether a format's descriptor is offered for the content types and the load mode: valid, and
  /// sharing a bit with both.
  /// </summary>
  internal static bool Offers(BindingDescriptor descriptor, GDataSource.DataContentsTypes contentsTypes, LoadMode loadMode)
  {
    return descriptor.IsValid() && (descriptor.GetContentsType() & contentsTypes) != 0 && (descriptor.GetKind2() & loadMode) != 0;
  }

  public LoadMode GetMode()
  {
    return mode;
  }

  public void SetMode(LoadMode value)
  {
    mode = value;
  }

  /// <summary>
  /// Scans only the executing assembly. Interfaces and abstract bases are skipped unless they are
  /// classes. The result keeps reflection order, so callers needing a stable order must sort.
  /// </summary>
  public static List<Type> FindPluginTypes()
  {
    Type validatorType = typeof(IPointValidator);
    return Assembly.GetExecutingAssembly().GetTypes().Where((Type type) =>
    {
      if (type.IsClass && !type.IsAbstract)
      {
        return validatorType.IsAssignableFrom(type);
      }
      return false;
    }).ToList();
  }
}
