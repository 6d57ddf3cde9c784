using App.Views;
using ICSharpCode.AvalonEdit.Search;

/// <summary>
/// Gives the editor search panel texts from the application string resources.
/// </summary>
public sealed class SearchLocalization : Localization
{
  #region constructor
  /// <summary>
  /// Initializes a new instance of the <see cref="SearchLocalization"/> class.
  /// </summary>
  public SearchLocalization()
  {
  }
  #endregion

  #region properties

  /// <summary>
  /// Gets the text "match case" localization.
  /// </summary>
  public override string MatchCaseText => LocalizedStrings5.dje_zG5BD2373S2FJCYX4UHTXS_ejd;

  /// <summary>
  /// Gets the text "match whole words" localization.
  /// </summary>
  public override string MatchWholeWordsText => LocalizedStrings5.dje_zUQLWSS8Q27NE79BVLSS9J57A7W3A_ejd;

  /// <summary>
  /// Gets the text "use regex" localization.
  /// </summary>
  public override string UseRegexText => LocalizedStrings5.alne();

  /// <summary>
  /// Gets the text "find next" localization.
  /// </summary>
  public override string FindNextText => LocalizedStrings5.almz();

  /// <summary>
  /// Gets the text "find previous" localization.
  /// </summary>
  public override string FindPreviousText => LocalizedStrings5.alna();

  /// <summary>
  /// Gets the text "error" localization.
  /// </summary>
  public override string ErrorText => LocalizedStrings5.almy();

  /// <summary>
  /// Gets the text "no matches found" localization.
  /// </summary>
  public override string NoMatchesFoundText => LocalizedStrings5.alnc();
  #endregion
}
