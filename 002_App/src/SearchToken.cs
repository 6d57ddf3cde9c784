internal sealed partial class SearchToken
{
  /// <summary>
  /// What a token of a point name pattern stands for: a character, a number, a literal text,
  /// a position, or a wildcard.
  /// </summary>
  public enum TokenKind
  {
    Character,
    Number,
    Literal,
    Position,
    Wildcard
  }

  private readonly char _character;
  private readonly int _number;
  private readonly TokenKind _kind;

  public SearchToken(char character)
  {
    _character = character;
    _number = -1;
    _kind = TokenKind.Character;
  }

  public SearchToken(int number)
  {
    _character = ' ';
    _number = number;
    _kind = TokenKind.Number;
  }

  /// <summary>
  /// Tokens built from a kind carry number 0, while character tokens carry -1.
  /// </summary>
  public SearchToken(TokenKind kind)
  {
    _character = ' ';
    _number = 0;
    _kind = kind;
  }

  public char GetCharacter()
  {
    return _character;
  }

  public int GetNumber()
  {
    return _number;
  }

  public TokenKind GetKind()
  {
    return _kind;
  }

  public string ToDisplayString()
  {
    switch (GetKind())
    {
      case TokenKind.Character:
        return string.Concat(CacheDecoder.LookupString(1405713391), GetCharacter().ToString());
      case TokenKind.Number:
        return CacheDecoder.LookupString(1405713379) + GetNumber().ToString();
      default:
        return CacheDecoder.LookupString(1405709650);
    }
  }
}
