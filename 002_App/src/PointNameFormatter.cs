/*
 * Builds a new point id from a source id by filling in a name mask. The constructor sizes the
 * token array (50 for MaskNumPrefix and MaskNum; otherwise it logs and uses 1) and parses the mask
 * into literal, position and wildcard tokens. TryFormat renders the source as text, assembles a
 * name from the tokens, and parses it back, as a prefix for MaskNumPrefix or as a point id whose
 * number is combined with the source. Format is the same call with the success flag dropped.
 */
using System;
using System.Text;
using Zalsatra.Core.BaseTypes;

public sealed class PointNameFormatter // Mask
{
    private SearchToken[]  tokens;
    private string         mask;
    private readonly int      maxTokens;
    private readonly MaskKind kind;

    public PointNameFormatter(string mask, MaskKind kind)
    {
        this.mask = mask;
        this.kind = kind;

        switch (kind)
        {
            case MaskKind.MaskNumPrefix:
                maxTokens = 50;
                break;
            case MaskKind.MaskNum:
                maxTokens = 50;
                break;
            default:
                Logger.Log(CacheDecoder.LookupString(1405711381), kind, null, Logger.LogOptions.None);
                maxTokens = 1;
                break;
        }

        // Parse the Specified Mask

        ParseMask(mask);
    }

    /// <summary>
    /// Returns true when the text holds any of '&lt;', '?', '#' or '*'; null or empty text gives
    /// false.
    /// </summary>
    public static bool HasPatternChars(string text)
    {
        if (string.IsNullOrEmpty(text))
        {
            return false;
        }

        for (int i = 0; i < text.Length; i++)
        {
            if (text[i] == '<' || text[i] == '?' || text[i] == '#' || text[i] == '*')
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Each mask character becomes one token: '&lt;digits&gt;' a numbered position token, '*' a
    /// wildcard, a character from the looked-up placeholder set a position token numbered -(slot +
    /// 1), and any other character a literal. Parsing stops once maxTokens tokens exist, and the
    /// constructor ignores the returned flag.
    /// </summary>
    private bool ParseMask(string text)
    {
        mask = text;
        tokens = new SearchToken[maxTokens];

        int count = 0;
        char c;

        int i;

        System.Text.StringBuilder number = null;
        bool inNumber = false;

        for (i = 0; i < mask.Length; i++)
        {
            c = mask[i];

            if (c == '<')
            {
                inNumber = true;
                number = new System.Text.StringBuilder();
            }
            else if (c == '>')
            {
                inNumber = false;
                // If ParseInt throws, or a '>' arrives with no '<' before it so that number is
                // still null, parsing ends with false and keeps the tokens parsed so far.
                try
                {
                    tokens[count] = new SearchToken(RecordFormat.ParseInt(number.ToString()));
                }
                catch
                {
                    return false;
                }

                count++;

                if (count >= maxTokens)
                {
                    break;
                }
            }
            else if (inNumber)
            {
                number.Append(c);
            }
            else
            {
                if (c == '*')
                {
                    tokens[count] = new SearchToken(SearchToken.TokenKind.Wildcard);
                }
                else if (CacheDecoder.LookupString(1405711438).Contains(c))
                {
                    // The negative number records the token slot: a placeholder in slot 2 becomes
                    // -3 and later copies text[2].
                    tokens[count] = new SearchToken(-(count + 1));
                }
                else
                {
                    tokens[count] = new SearchToken(c);
                }

                count++;

                if (count >= maxTokens)
                {
                    break;
                }
            }
        }

        return true;
    }

    public bool TryFormat(PointId source, out PointId result)
    {
        if (tokens == null)
        {
            Logger.Log(CacheDecoder.LookupString(1405711431));
            result = new PointId();
            return false;
        }

        int r;
        string text;

        // MaskNumPrefix reads the prefix; other kinds read the full compact id when there is a
        // suffix, otherwise the number.
        if (kind == MaskKind.MaskNumPrefix)
        {
            text = GeometryFactory.GetNumberFormatter().Format(source.GetPrefix());
        }
        else
        {
            if (source.HasSuffix())
            {
                text = GeometryFactory.GetPointFormatter().Format(source, ValueFormatter.FormatOptions.Compact);

            }
            else
            {
                text = GeometryFactory.GetNumberFormatter().Format(source.GetNumber2());
            }
        }

        int length = text.Length;
        int tokenCount = tokens.Length;

        string name = string.Empty;

        for (r = 0; r < tokenCount; r++)
        {
            if (tokens[r] != null)
            {
                if (tokens[r].GetKind() == SearchToken.TokenKind.Literal)
                {
                    name = name + tokens[r].GetCharacter();
                }
                else if (tokens[r].GetKind() == SearchToken.TokenKind.Position)
                {
                    // Positive n counts from the end and negative n from the start: with text
                    // "12345", <2> gives '4' and -1 gives '1'. Zero, or a number whose absolute
                    // value exceeds the text length, adds nothing.
                    if (Math.Abs(tokens[r].GetNumber()) <= length)
                    {
                        if (tokens[r].GetNumber() > 0)
                        {
                            name = name + text[length - tokens[r].GetNumber()];
                        }
                        else if (tokens[r].GetNumber() < 0)
                        {
                            name = name + text[Math.Abs(tokens[r].GetNumber() + 1)];
                        }
                    }
                }
                else if (tokens[r].GetKind() == SearchToken.TokenKind.Wildcard)
                {
                    name = name + text;
                }
            }
        }

        // The assembled name is parsed back, either as a prefix combined with source or as a point
        // id whose second number is combined with source; on failure an empty PointId is returned.
        if (kind == MaskKind.MaskNumPrefix)
        {
            // Resolve the Mask to a Name

            if (GeometryFactory.GetPointFormatter().TryParsePrefix(name, out var prefix, ValueFormatter.ParseOptions.PrefixDefaults))
            {
                result = new PointId(source, prefix);

                return true;
            }
            else
            {
                result = new PointId();

                return false;
            }
        }
        else
        {
            if (GeometryFactory.GetPointFormatter().TryParsePointId(name, out var parsed, ValueFormatter.ParseOptions.PointIdDefaults))
            {
                result = new PointId(source, parsed.GetNumber2());
                return true;
            }
            Logger.Log(CacheDecoder.LookupString(1405713288));
            result = new PointId();

            return false;
        }
    }

    /// <summary>
    /// On failure this returns the empty PointId that TryFormat produced.
    /// </summary>
    public PointId Format(PointId source)
    {
        PointId result;

        TryFormat(source, out result);

        return result;
    }

}
