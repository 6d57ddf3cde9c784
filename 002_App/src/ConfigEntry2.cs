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

public sealed class ConfigEntry2
{
  private readonly MeasurementImporter2.ImportStatus kind;

  private readonly string label;

  private readonly Severity level;

  public ConfigEntry2(MeasurementImporter2.ImportStatus kind, string label, Severity level = Severity.Error)
  {
    this.kind = kind;
    this.label = label;
    this.level = level;
  }

  public MeasurementImporter2.ImportStatus GetKind()
  {
    return kind;
  }

  public string GetLabel()
  {
    return label;
  }

  public Severity GetLevel()
  {
    return level;
  }
}
