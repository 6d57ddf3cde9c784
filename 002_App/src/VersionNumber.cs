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


internal sealed class VersionNumber
{
  private Account owner;

  private ushort major;

  private ushort minor;

  public Account GetOwner()
  {
    return owner;
  }

  public void SetOwner(Account value)
  {
    owner = value;
  }

  public ushort GetMajor()
  {
    return major;
  }

  public void SetMajor(ushort value)
  {
    major = value;
  }

  public ushort GetMinor()
  {
    return minor;
  }

  public void SetMinor(ushort value)
  {
    minor = value;
  }

  /// <summary>
  /// The minor number appears twice in the argument list: once as is and once through a format
  /// string.
  /// </summary>
  public string ToDisplayString()
  {
    return string.Format(CacheDecoder.LookupString(1405764700), GetMajor(), GetMinor(), GetMinor().ToString(CacheDecoder.LookupString(1405707203)));
  }
}
