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

public class ElementHost : TextElement, IDocumentHost, IStatusSource
{
  private PointRecorder reference;

  private ElementFlags flags;

  private CoordinateContext context;

  /// <summary>
  /// A nested host never keeps its own recorder and always uses the one of its nearest ElementHost
  /// ancestor. Only the outermost host lazily creates one, bound to itself.
  /// </summary>
  public PointRecorder GetReference()
  {
    ElementHost parent = GetParent() as ElementHost;
    if (parent != null)
    {
      return parent.GetReference();
    }
    if (reference == null)
    {
      reference = new PointRecorder(this);
    }
    return reference;
  }

  public void SetReference(PointRecorder value)
  {
    reference = value;
  }

  IRecordItem IDocumentHost.GetCurrentItem()
  {
    return GetReference();
  }

  void IDocumentHost.SetCurrentItem(IRecordItem item)
  {
    SetReference(item as PointRecorder);
  }

  public ElementFlags GetFlags()
  {
    return flags;
  }

  public void SetFlags(ElementFlags value)
  {
    flags = value;
  }

  public CoordinateContext GetContext()
  {
    return context;
  }

  public void SetContext(CoordinateContext value)
  {
    context = value;
  }

  /// <summary>
  /// Order matters: state is cleared before CreateDefault installs new content and a new registered
  /// recorder, and the overridable hook runs last so subclasses see the fresh defaults.
  /// </summary>
  public void Reset()
  {
    ClearState();
    CreateDefault();
    ClearInput();
  }

  public virtual void ClearInput()
  {
  }

  public void CreateDefault()
  {
    SetContent(new DocumentHandle());
    SetReference(new PointRecorder(this));
    ItemRegistry.Upsert(GetReference());
  }

  /// <summary>
  /// A host without a parent starts a fresh recorder and registers it each time. A nested host
  /// writes into the shared recorder instead. The NoRecord flag skips writing the message, but a
  /// root host still gets and registers a new recorder.
  /// </summary>
  public void SetMessage(string message)
  {
    if (GetParent() == null)
    {
      SetReference(new PointRecorder(this));
      if ((GetFlags() & ElementFlags.NoRecord) == 0)
      {
        GetReference().BeginRecord(message);
      }
      ItemRegistry.Upsert(GetReference());
    }
    else if ((GetFlags() & ElementFlags.NoRecord) == 0)
    {
      GetReference().WriteMessage(message);
    }
  }
}
