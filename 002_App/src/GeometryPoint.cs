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


public sealed partial class GeometryPoint
{
  private double latitude;

  private double longitude;

  private GAngle rotation;

  private double scale;

  private LabelFlag options;

  private GPntGeometry geometry = new GPntGeometry(default(GPntGeometry.CreationFlags));

  public GPntGeometry GetGeometry()
  {
    return geometry;
  }

  public void SetGeometry(GPntGeometry value)
  {
    geometry = value;
  }

  public double GetLatitude()
  {
    return latitude;
  }

  public void SetLatitude(double value)
  {
    latitude = value;
  }

  public double GetLongitude()
  {
    return longitude;
  }

  public void SetLongitude(double value)
  {
    longitude = value;
  }

  public GAngle GetRotation()
  {
    return rotation;
  }

  public void SetRotation(GAngle value)
  {
    rotation = value;
  }

  public double GetScale()
  {
    return scale;
  }

  public void SetScale(double value)
  {
    scale = value;
  }

  public LabelFlag GetOptions()
  {
    return options;
  }

  public void SetOptions(LabelFlag value)
  {
    options = value;
  }
}
