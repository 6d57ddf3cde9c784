using Zalsatra.Core.BaseTypes;
using System;

public sealed class StandardErrorSet : NumericPair
{
  private GNumericItem lowerItem;

  private GNumericItem upperItem;

  private long itemCount;

  private double scale;

  private GNumericItem correction;

  /// <summary>
  /// Both numbers start at zero, and both items stay null until set.
  /// </summary>
  public StandardErrorSet() : base(0d, 0d) { }

  public StandardErrorSet(double x, double y) : base(x, y) { }

  public GNumericItem GetLowerItem() => this.lowerItem;

  public void SetLowerItem(GNumericItem value) => this.lowerItem = value;

  public GNumericItem GetUpperItem() => this.upperItem;

  public void SetUpperItem(GNumericItem value) => this.upperItem = value;

  public Int64 GetItemCount() => this.itemCount;

  public void SetItemCount(Int64 value) => this.itemCount = value;

  /// <summary>
  /// The two values of the statistic as numbers: the first (a priori) and the second (a posteriori)
  /// standard deviation, as the station report prints them; GetValue is the first, the expected one.
  /// </summary>
  public double GetFirstValue() => GetFirst().GetValue();

  public double GetSecondValue() => GetSecond().GetValue();

  public double GetValue() => GetFirstValue();

  /// <summary>
  /// The configured correction of the measured values (collimation / index error) that the station
  /// calculation takes off a half face difference; unset until configured.
  /// </summary>
  public GNumericItem GetCorrection() => this.correction;

  public void SetCorrection(GNumericItem value) => this.correction = value;

  /// <summary>
  /// The two limits a classified value is held against: the lower item warns, the upper item is the
  /// error limit.
  /// </summary>
  public GNumericItem GetWarningLimit() => GetLowerItem();

  public GNumericItem GetErrorLimit() => GetUpperItem();

  /// <summary>
  /// The same two limits as the settings dialog edits them (minimum = warning, maximum = error).
  /// </summary>
  public GNumericItem GetMinimum() => GetLowerItem();

  public void SetMinimum(GNumericItem value) => SetLowerItem(value);

  public GNumericItem GetMaximum() => GetUpperItem();

  public void SetMaximum(GNumericItem value) => SetUpperItem(value);

  public double GetScale() => this.scale;

  public void SetScale(double value) => this.scale = value;

  /// <summary>
  /// Upper item, item count and scale do not affect validity; the lower item is checked only after
  /// both numbers pass.
  /// </summary>
  public override bool IsValid()
  {
    if (GetFirst().IsValid())
      if (GetSecond().IsValid())
        return GetLowerItem().IsValid();
    return false;
  }
}
