/// <summary>
/// ページ範囲を表現するクラスです。
/// </summary>
public sealed class PageRange {

  /// <summary>
  /// ラベル
  /// </summary>
  private string mLabel;

  /// <summary>
  /// 全ページ数
  /// </summary>
  private int mFullPages;

  /// <summary>
  /// 追加ページ数
  /// </summary>
  private int mExtraPages;

  /// <summary>
  /// 追加ページの文字列表現
  /// </summary>
  private string mExtraText;

  /// <summary>
  /// 概要の文字列表現
  /// </summary>
  private string mSummary;

  /// <summary>
  /// <see cref="PageRange"/> のインスタンスを初期化します。
  /// </summary>
  public PageRange() {

  }

  /// <summary>
  /// <see cref="mLabel"/> の値を取得します。
  /// </summary>
  /// <returns>
  /// <see cref="mLabel"/> の値
  /// </returns>
  public string GetLabel() {
    return this.mLabel;
  }

  /// <summary>
  /// <see cref="mLabel"/> の値を設定します。
  /// </summary>
  /// <param name="value">
  /// 設定する <see cref="mLabel"/> の値
  /// </param>
  public void SetLabel(string value) {
    // The label appears in neither cached text, so nothing is cleared here.
    this.mLabel = value;
  }

  /// <summary>
  /// <see cref="mFullPages"/> の値を取得します。
  /// </summary>
  /// <returns>
  /// <see cref="mFullPages"/> の値
  /// </returns>
  public int GetFullPages() {
    return this.mFullPages;
  }

  /// <summary>
  /// <see cref="mFullPages"/> の値を設定します。
  /// </summary>
  /// <param name="value">
  /// 設定する <see cref="mFullPages"/> の値
  /// </param>
  public void SetFullPages(int value) {
    this.mFullPages = value;
    // Both cached texts include the page counts, so they are dropped here and rebuilt on the next
    // read; the summary depends on the full count through the total.
    this.mExtraText = null;
    this.mSummary = null;
  }

  /// <summary>
  /// <see cref="mExtraPages"/> の値を取得します。
  /// </summary>
  /// <returns>
  /// <see cref="mExtraPages"/> の値
  /// </returns>
  public int GetExtraPages() {
    return this.mExtraPages;
  }

  /// <summary>
  /// <see cref="mExtraPages"/> の値を設定します。
  /// </summary>
  /// <param name="value">
  /// 設定する <see cref="mExtraPages"/> の値
  /// </param>
  public void SetExtraPages(int value) {
    this.mExtraPages = value;
    this.mExtraText = null;
    this.mSummary = null;
  }

  /// <summary>
  /// 全ページ数と追加ページ数から合計ページ数を取得します。
  /// </summary>
  /// <returns>
  /// 合計ページ数
  /// </returns>
  public int GetTotalPages() {
    // Any nonzero extra count adds one more page on top of the extras themselves, e.g. 10 full and
    // 3 extra give 14, while 10 full and 0 extra give 10.
    return this.GetFullPages() + this.GetExtraPages() + (this.GetExtraPages() > 0 ? 1 : 0);
  }

  /// <summary>
  /// <see cref="mExtraText"/> の値を取得します。
  /// </summary>
  /// <returns>
  /// <see cref="mExtraText"/> の値
  /// </returns>
  public string GetExtraText() {
    if (this.mExtraText == null) {
      // Built once and reused until a count setter clears it; null marks it as stale.
      this.mExtraText = CacheDecoder.LookupString(1405695469) + this.GetExtraPages().ToString() + CacheDecoder.LookupString(1405707117);
    }
    return this.mExtraText;
  }

  /// <summary>
  /// <see cref="mSummary"/> の値を取得します。
  /// </summary>
  /// <returns>
  /// <see cref="mSummary"/> の値
  /// </returns>
  public string GetSummary() {
    if (this.mSummary == null) {
      // Uses the total from GetTotalPages, so it includes the added page whenever the extra count
      // is above zero.
      this.mSummary = CacheDecoder.LookupString(1405695456) + this.GetTotalPages().ToString() + CacheDecoder.LookupString(1405695482) + this.GetExtraPages().ToString() + CacheDecoder.LookupString(1405707117);
    }
    return this.mSummary;
  }
}
