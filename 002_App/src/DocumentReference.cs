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

public sealed class DocumentReference
{
  private DocumentHandle document;

  private string title;

  public DocumentHandle GetDocument()
  {
    return document;
  }

  public void SetDocument(DocumentHandle value)
  {
    document = value;
  }

  public string GetTitle()
  {
    return title;
  }

  public void SetTitle(string value)
  {
    title = value;
  }
}
