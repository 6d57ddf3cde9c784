using Zalsatra.Core.BaseTypes;
using System;

public sealed class StandardErrorSet : NumericPair
{
  private GNumericItem lowerItem;

  private GNumericItem upperItem;

  private long itemCount;

  private double scale;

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
