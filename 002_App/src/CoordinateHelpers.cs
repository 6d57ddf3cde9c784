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

public static class CoordinateHelpers
{
  public static void Initialize()
  {
  }

  private sealed class PointRecord
  {
    private GPntPrec precision;

    private GPntOrigin origin;

    private GCoordinate coordinateX;

    private GCoordinate coordinateY;

    private GCoordinate coordinateZ;

    public GPntPrec GetPrecision()
    {
      return precision;
    }

    public void SetPrecision(GPntPrec value)
    {
      precision = value;
    }

    public GPntOrigin GetOrigin()
    {
      return origin;
    }

    public void SetOrigin(GPntOrigin value)
    {
      origin = value;
    }

    public GCoordinate GetCoordinateX()
    {
      return coordinateX;
    }

    public void SetCoordinateX(GCoordinate value)
    {
      coordinateX = value;
    }

    public GCoordinate GetCoordinateY()
    {
      return coordinateY;
    }

    public void SetCoordinateY(GCoordinate value)
    {
      coordinateY = value;
    }

    public GCoordinate GetCoordinateZ()
    {
      return coordinateZ;
    }

    public void SetCoordinateZ(GCoordinate value)
    {
      coordinateZ = value;
    }
  }

  /// <summary>
  /// Stores bare doubles and rebuilds a typed GCoordinate on every read, so the returned instances
  /// are new each time and carry the axis type X, Y or Z.
  /// </summary>
  private sealed class CoordinateRecord
  {
    private double x;

    private double y;

    private double z;

    private GPntPrec precision;

    private GPntOrigin origin;

    public GCoordinate GetCoordinateX()
    {
      return new GCoordinate(GCoordinate.CoordinateType.TypeX, x);
    }

    public void SetValueX(GCoordinate value)
    {
      x = (double)value;
    }

    public GCoordinate GetCoordinateY()
    {
      return new GCoordinate(GCoordinate.CoordinateType.TypeY, y);
    }

    public void SetValueY(GCoordinate value)
    {
      y = (double)value;
    }

    public GCoordinate GetCoordinateZ()
    {
      return new GCoordinate(GCoordinate.CoordinateType.TypeZ, z);
    }

    public void SetValueZ(GCoordinate value)
    {
      z = (double)value;
    }

    public GCoordinate ReadX()
    {
      return GetCoordinateX();
    }

    public void WriteX(GCoordinate value)
    {
      SetValueX(value);
    }

    public GCoordinate ReadY()
    {
      return GetCoordinateY();
    }

    public void WriteY(GCoordinate value)
    {
      SetValueY(value);
    }

    public GCoordinate ReadZ()
    {
      return GetCoordinateZ();
    }

    public void WriteZ(GCoordinate value)
    {
      SetValueZ(value);
    }

    public GPntPrec GetPrecision()
    {
      return precision;
    }

    public void SetPrecision(GPntPrec value)
    {
      precision = value;
    }

    public GPntOrigin GetOrigin()
    {
      return origin;
    }

    public void SetOrigin(GPntOrigin value)
    {
      origin = value;
    }
  }
}
