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

public sealed class RunStatistics
{
  private MatrixStatus session;

  private bool isRunning;

  private double minValue;

  private double maxValue;

  private long byteCount;

  private long readCount;

  private long writeCount;

  private long elapsedTicks;

  private int errors;

  private int warnings;

  private int retries;

  private int skipped;

  private int passes;

  private Stopwatch timer;

  private double tolerance = 0.0001;

  private string headerText = CacheDecoder.LookupString(1405776723);

  private string footerText = CacheDecoder.LookupString(1405776549);

  private string fileName = CacheDecoder.LookupString(1405776571);

  private string name;

  private string description;

  public double GetTolerance()
  {
    return tolerance;
  }

  public void SetTolerance(double value)
  {
    tolerance = value;
  }

  public string GetHeaderText()
  {
    return headerText;
  }

  public void SetHeaderText(string value)
  {
    headerText = value;
  }

  public string GetFooterText()
  {
    return footerText;
  }

  public void SetFooterText(string value)
  {
    footerText = value;
  }

  public string GetFileName()
  {
    return fileName;
  }

  public void SetFileName(string value)
  {
    fileName = value;
  }

  /// <summary>
  /// The name and description of the run (AdjustmentRunner2 names it before the statistics start).
  /// </summary>
  public string GetName()
  {
    return name;
  }

  public void SetName(string value)
  {
    name = value;
  }

  public string GetDescription()
  {
    return description;
  }

  public void SetDescription(string value)
  {
    description = value;
  }

  public MatrixStatus GetSession()
  {
    return session;
  }

  public void SetSession(MatrixStatus value)
  {
    session = value;
  }

  public bool GetIsRunning()
  {
    return isRunning;
  }

  public void SetIsRunning(bool value)
  {
    isRunning = value;
  }

  public double GetMinValue()
  {
    return minValue;
  }

  public void SetMinValue(double value)
  {
    minValue = value;
  }

  public double GetMaxValue()
  {
    return maxValue;
  }

  public void SetMaxValue(double value)
  {
    maxValue = value;
  }

  public long GetByteCount()
  {
    return byteCount;
  }

  public void SetByteCount(long value)
  {
    byteCount = value;
  }

  public long GetReadCount()
  {
    return readCount;
  }

  public void SetReadCount(long value)
  {
    readCount = value;
  }

  public long GetWriteCount()
  {
    return writeCount;
  }

  public void SetWriteCount(long value)
  {
    writeCount = value;
  }

  public long GetElapsedTicks()
  {
    return elapsedTicks;
  }

  public void SetElapsedTicks(long value)
  {
    elapsedTicks = value;
  }

  public int GetErrors()
  {
    return errors;
  }

  public void SetErrors(int value)
  {
    errors = value;
  }

  public int GetWarnings()
  {
    return warnings;
  }

  public void SetWarnings(int value)
  {
    warnings = value;
  }

  public int GetRetries()
  {
    return retries;
  }

  public void SetRetries(int value)
  {
    retries = value;
  }

  public int GetSkipped()
  {
    return skipped;
  }

  public void SetSkipped(int value)
  {
    skipped = value;
  }

  public int GetPasses()
  {
    return passes;
  }

  public void SetPasses(int value)
  {
    passes = value;
  }

  public Stopwatch GetTimer()
  {
    return timer;
  }

  public void SetTimer(Stopwatch value)
  {
    timer = value;
  }
}
