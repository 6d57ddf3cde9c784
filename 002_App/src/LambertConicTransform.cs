/*
 * Runs a projection computation on one input point, filling a ProjectionState with a radius,
 * angles and scale values. ProcessCore resets part of the output, then runs an Origin step and a
 * Delta step as selected by the input's ProjectionFlags. Either step can stop the run with a
 * failure phase and, unless ShouldRender returns true, an error message. The Origin step needs a
 * fixed point inside a hard-coded coordinate window. The Delta step needs a free point and derives
 * a ratio from its third coordinate.
 */
#region Using directives

using System;
using Zalsatra.Core.BaseTypes;

#endregion

public sealed partial class LambertConicTransform : DrawingElement
{

  #region Body

  public ProjectionInput Input;
  public ProjectionState Output;

  /// <summary>
  /// The window the input point must lie in for the Origin step; it is built once in the
  /// constructor.
  /// </summary>
  private readonly CoordinateBounds m_block;

  #endregion

  #region constructor
  public LambertConicTransform()
  {
    Input = new ProjectionInput();
    Output = new ProjectionState();

    // X runs from 930000 to 1340000 and Y from 160000 to 910000; a point outside this window ends
    // the run with InvalidInput.
    CoordinateBounds block2 = new CoordinateBounds();
    block2.SetMinX(new GCoordinate(GCoordinate.CoordinateType.TypeX, 930000d));
    block2.SetMaxX(new GCoordinate(GCoordinate.CoordinateType.TypeX, 1340000d));
    block2.SetMinY(new GCoordinate(GCoordinate.CoordinateType.TypeY, 160000d));
    block2.SetMaxY(new GCoordinate(GCoordinate.CoordinateType.TypeY, 910000d));
    m_block = block2;
  }
  #endregion

  #region Call
  protected override bool ProcessCore(KeyBinding2 log)
  {
    var sphericalSystemParam = Output;
    double sphericalSystemScale;
    // Ratio and scale factor start at -1 and the scaled value at 1, so a skipped step leaves these
    // markers. With neither flag set, the run still completes with them.
    Output.SetRatio(sphericalSystemScale = -1);
    sphericalSystemParam.SetScaleFactor(sphericalSystemScale);
    Output.SetScaledValue(1);


    #region calculate

    var num = 1.3700834628155487;
    // val1 is later used as an exponent and as a divisor, so a value near zero stops the run
    // before those divisions.
    var val1 = Math.Sin(num);
    if (Math.Abs(val1) < 1E-05)
    {
      SetPhase(CalcResult.Failed);
      return false;
    }

    if ((Input.GetFlags() & ProjectionFlags.Origin) != 0)
    {
      // A point that is not fixed fails the Origin step with Failed, while a point outside the
      // window fails with InvalidInput.
      var ptOrigin = Input.GetPoint().IsFixed();
      if (!ptOrigin)
      {
        if (!DrawingElement.ShouldRender(this, log, GetFlags2()))
        {
          AppHost.ShowErrorMessage(LogLevel3.Error, LocalizedStrings.ResourceString165(), null, null, MessageOptions.Ok);
        }

        SetPhase(CalcResult.Failed);
        return false;
      }
      if (!m_block.Contains(Input.GetPoint().GetPrimaryGeometry()))
      {
        if (!DrawingElement.ShouldRender(this, log, GetFlags2()))
        {
          AppHost.ShowErrorMessage(LogLevel3.Error, MessageResources2.myn(), null, null, MessageOptions.Ok);
        }

        SetPhase(CalcResult.InvalidInput);
        return false;
      }
      // The radius is the length of the (A, B) vector; for A=3 and B=4 it is 5.
      Output.SetRadius(Math.Sqrt(
        (double)Input.GetPoint().GetCoordinateA() * (double)Input.GetPoint().GetCoordinateA()
        + (double)Input.GetPoint().GetCoordinateB() * (double)Input.GetPoint().GetCoordinateB()));
      // A radius below 0.0001 fails the run, which guards the divisions by the radius that follow.
      if (Output.GetRadius() < 0.0001)
      {
        SetPhase(CalcResult.Failed);
        return false;
      }

      Output.SetLatitude(Math.Asin(Input.GetPoint().GetYValue() / Output.GetRadius()));
      // val2 is the tangent of a fixed angle. It is raised to val1, scaled by a constant over the
      // radius, and then rooted by val1.
      var val2 = Math.Sin(1.4704398948052226) / Math.Cos(1.4704398948052226);
      var val3 = Math.Pow(val2, val1);
      var val4 = val3 * (1.2980390046E+06 / Output.GetRadius());
      var val5 = Math.Pow(val4, 1.0 / val1);
      Output.SetLongitude(Math.Atan(val5));
      // The longitude becomes 2·(atan(val5) − π/4). The loop then adds 2π until it is not
      // negative.
      Output.SetLongitude(Output.GetLongitude() - 0.78539816339744828);
      Output.SetLongitude(Output.GetLongitude() * 2.0);
      while (Output.GetLongitude() < 0.0)
      {
        Output.SetLongitude(Output.GetLongitude() + 6.283185307179586);
      }

      Output.SetScaledAngle(Output.GetLatitude() / val1);
      // The scale factor divides by the cosine of the longitude just computed.
      Output.SetScaleFactor(val1 * Output.GetRadius() / 6.3807036105E+06 / Math.Cos(Output.GetLongitude()));
      if ((Input.GetFlags() & ProjectionFlags.Origin) != 0)
      {
        Output.SetScaledValue(Output.GetScaleFactor());
      }
    }

    if ((Input.GetFlags() & ProjectionFlags.Delta) != 0)
    {
      var delta = Input.GetPoint().IsFree();
      // The Delta step needs a free point; otherwise it fails with InvalidInput.
      if (!delta)
      {
        if (!DrawingElement.ShouldRender(this, log, GetFlags2()))
        {
          AppHost.ShowErrorMessage(LogLevel3.Error, LocalizedStrings.ResourceString164(), null, null, MessageOptions.Ok);
        }

        SetPhase(CalcResult.InvalidInput);
        return false;
      }

      // Ratio = R/(R + C), with R the constant 6.3807036105E+06; C=0 gives 1. The scaled value is
      // then multiplied by it, giving scale factor × ratio when both steps run and just the ratio
      // with Delta alone.
      Output.SetRatio(6.3807036105E+06 / (6.3807036105E+06 + (double)Input.GetPoint().GetCoordinateC()));

      if ((Input.GetFlags() & ProjectionFlags.Delta) != 0)
      {
        var sphericalSystemParam3 = Output;
        sphericalSystemParam3.SetScaledValue(sphericalSystemParam3.GetScaledValue() * Output.GetRatio());
      }
    }

    SetPhase(CalcResult.Completed);


    #endregion
    return true;
  }
  #endregion

  /// <summary>
  /// Holds the computed values between calls; the label is never written by ProcessCore.
  /// </summary>
  public sealed class ProjectionState
  {
    private double _radius;
    private double _latitude;
    private double _longitude;
    private double _scaledAngle;
    private double _scaleFactor;
    private double _ratio;
    private double _scaledValue;
    private string _label;

    public ProjectionState()
    {
    }

    public double GetRadius()
    {
      return _radius;
    }

    public void SetRadius(double value)
    {
      _radius = value;
    }

    public double GetLatitude()
    {
      return _latitude;
    }

    public void SetLatitude(double value)
    {
      _latitude = value;
    }

    public double GetLongitude()
    {
      return _longitude;
    }

    public void SetLongitude(double value)
    {
      _longitude = value;
    }

    public double GetScaledAngle()
    {
      return _scaledAngle;
    }

    public void SetScaledAngle(double value)
    {
      _scaledAngle = value;
    }

    public double GetScaleFactor()
    {
      return _scaleFactor;
    }

    public void SetScaleFactor(double value)
    {
      _scaleFactor = value;
    }

    public double GetRatio()
    {
      return _ratio;
    }

    public void SetRatio(double value)
    {
      _ratio = value;
    }

    public double GetScaledValue()
    {
      return _scaledValue;
    }

    public void SetScaledValue(double value)
    {
      _scaledValue = value;
    }

    public string GetLabel()
    {
      return _label;
    }

    public void SetLabel(string value)
    {
      _label = value;
    }
  }

  public sealed class ProjectionInput
  {
    private GPoint _point;
    private ProjectionFlags _flags;

    /// <summary>
    /// A new input starts with an empty point and All, so both steps run by default.
    /// </summary>
    public ProjectionInput()
    {
      SetPoint(new GPoint(GDataObject.CreationOptions.None));
      SetFlags(ProjectionFlags.All);
    }

    public GPoint GetPoint()
    {
      return _point;
    }

    public void SetPoint(GPoint point)
    {
      _point = point;
    }

    public ProjectionFlags GetFlags()
    {
      return _flags;
    }

    public void SetFlags(ProjectionFlags flags)
    {
      _flags = flags;
    }
  }

  /// <summary>
  /// Steps of the computation and parts of a transform that a caller asks for.
  /// </summary>
  [Flags]
  public enum ProjectionFlags
  {
    /// <summary>
    /// Only Origin and Delta are tested by ProcessCore; the other bits are not read in this class.
    /// </summary>
    None = 0,
    Origin = 1,
    Delta = 2,
    All = Origin | Delta,
    Rotation = 4,
    Scale = 8,
    BaseCurve = 16,
    ReductionCurve = 32,
    Height = 64,
    Position = 128,
  }
}
