#region Using directives

using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;

#endregion

/// <summary>
/// String class
/// </summary>
internal static class StringExtensions
{
  /// <summary>
  /// returns substring of base string from begin to the first sign subStr has been found
  /// </summary>
  /// <param name="text">source string</param>
  /// <param name="subStr">substring to be cut from source string</param>
  /// <returns></returns>
  public static string SubstringBefore(this string text, string subStr)
  {
    if (!string.IsNullOrWhiteSpace(text))
    {
      int pos = text.IndexOf(subStr, StringComparison.Ordinal);
      // A match at position 0 returns the whole text, not an empty string.
      if (pos > 0)
      {
        return text.Substring(0, pos);
      }

      return text;
    }

    return string.Empty;
  }

  public static bool ContainsAnyChar(this string text, string subStr)
  {
    if (string.IsNullOrEmpty(text))
    {
      return false;
    }

    foreach (char c in subStr)
    {
      if (text.Contains(c))
      {
        return true;
      }
    }

    return false;
  }

  /// <summary>
  /// returns substring of base string
  /// </summary>
  /// <param name="text">source string</param>
  public static string Left(this string text, int count)
  {
    // Throws when count exceeds the length.
    return text.Substring(0, count);
  }

  /// <summary>
  ///  removes occurences of character from the front and back of string
  /// </summary>
  /// <param name="text">base string</param>
  /// <param name="Sign">character which should be removed from string</param>
  public static string TrimEnclosingChar(this string text, char Sign)
  {
    if (string.IsNullOrWhiteSpace(text))
    {
      return text;
    }

    if (!text.StartsWith(Sign))
    {
      return text;
    }

    StringBuilder result = new StringBuilder();
    // Removes only one leading character, and a trailing one only when there is a leading one; a
    // single-character text such as "x" with 'x' becomes empty.
    if (text.StartsWith(Sign))
    {
      TextUtil.AppendTail(result, text, 1);
      if (text.EndsWith(Sign))
      {
        result.Remove(result.Length - 1, 1);
      }
    }

    return result.ToString();
  }

  /// <summary>
  /// Determines whether this instance and another specified substrings has equal value.
  /// </summary>
  /// <param name="text">base string</param>
  /// <param name="value">substring to be compared</param>
  /// <returns>equals</returns>
  public static bool EqualsIgnoreCase(this string text, string value)
  {
    if (text == null || value == null)
    {
      return false;
    }

    return string.Compare(text, value, StringComparison.OrdinalIgnoreCase) == 0;
  }

  /// <summary>
  /// Determines whether this instance and another specified substrings "like" - "*" sign can be inserted into wildcard string
  /// </summary>
  /// <param name="text">Base string</param>
  /// <param name="wildcard">wildcard mask</param>
  /// <returns></returns>
  public static bool MatchesWildcard(this string text, string wildcard)
  {
    // A '*' accepts everything after it, so "abc" matches "a*"; a '*' placed later in the mask is
    // never reached once a character differs.
    int iIndex = 0; //< Current position in string
    int iWildcard = 0;//< Current position in wildcard

    if (string.IsNullOrEmpty(text))
    {
      return false;
    }

    if (string.IsNullOrEmpty(wildcard))
    {
      return false;
    }

    while (iIndex < text.Length && iWildcard < wildcard.Length)
    {
      if (wildcard[iWildcard] == '*') //< If an asterisk is found in the wildcard then the wildcard is matched
      {
        return true; //< Method ends and returns true
      }

      // Characters from the fixed set act as single-character wildcards.
      if (text[iIndex] == wildcard[iWildcard] || CacheDecoder.LookupString(1405711438).Contains(wildcard[iWildcard]))
      {
        iIndex++;
        iWildcard++;
      }
      else //< If the position in either string isn't the same or not a special char and end of wildcard isn't met then false is returned
      {
        return false;
      }
    }

    if ((iWildcard < wildcard.Length && wildcard[iWildcard] != '*') || iIndex < text.Length)
    {
      return false;
    }

    return true;
  }

  /// <summary>
  /// Replace unmatched special characters between strings
  /// </summary>
  /// <param name="text">string which should compare to set replacement of unmatched ones</param>
  /// <param name="pattern">comparation string ( pattern )</param>
  /// <returns>result string</returns>
  public static string ApplyMask(this string text, string pattern)
  {
    // The pattern is walked by text element, so combined characters count as one position.
    if (pattern == null)
    {
      return text;
    }

    if (string.IsNullOrEmpty(text))
    {
      text = string.Empty;
    }

    StringBuilder result = new StringBuilder();
    TextElementEnumerator enLines = StringInfo.GetTextElementEnumerator(text),
           enPatternLines = StringInfo.GetTextElementEnumerator(pattern);

    while (enLines.MoveNext())
    {
      string line = enLines.GetTextElement();
      if (enPatternLines.MoveNext())
      {
        string pattLine = enPatternLines.GetTextElement();
        // This pattern element copies the rest of the input unchanged.
        if (pattLine == CacheDecoder.LookupString(1405699399))
        {
          result.Append(line);

          while (enLines.MoveNext())
          {
            result.Append(enLines.GetTextElement());

          }

          return result.ToString();
        }

        if (pattLine == CacheDecoder.LookupString(1405709650))
        {
          result.Append(line);
        }
        else
        {
          result.Append(pattLine);
        }
      }
    }

    // Pattern text past the end of the input is appended up to the first wildcard element.
    while (enPatternLines.MoveNext())
    {
      string pattLine = enPatternLines.GetTextElement();
      if (pattLine == CacheDecoder.LookupString(1405699399) || pattLine == CacheDecoder.LookupString(1405709650))
      {
        break;
      }

      result.Append(enPatternLines.GetTextElement());
    }

    return result.ToString();
  }

  static IEnumerable<string> EnumerateTextElements(this string s)
  {
    TextElementEnumerator enumerator = StringInfo.GetTextElementEnumerator(s);
    while (enumerator.MoveNext())
    {
      yield return (string)enumerator.Current;
    }
  }

  /// <summary>
  /// Reverse string ("aace" -> "ecaa")
  /// </summary>
  /// <param name="text">Base string</param>
  /// <returns>reverse string</returns>
  public static string Reverse(this string text)
  {
    // Reverses by text element so that surrogate pairs and combining marks stay intact.
    return string.Join(string.Empty, System.Linq.Enumerable.ToArray(EnumerateTextElements(text).Reverse()));
  }

  /// <summary>
  /// Unclude special backslashes from string
  /// </summary>
  /// <param name="text">string from file as read</param>
  /// <returns> preprocesed string </returns>
  public static string EscapeSpecialCharacters(this string text)
  {
    // Turns backslashes and tabs into escape sequences; UnescapeSpecialCharacters reverses this.
    StringBuilder bd = new StringBuilder();
    foreach (char c in text)
    {
      if (c == '\\')
      {
        bd.Append(CacheDecoder.LookupString(1405730454));
      }
      else if (c == '\t')
      {
        bd.Append(CacheDecoder.LookupString(1405730543));
      }
      else
      {
        bd.Append(c);
      }
    }

    return bd.ToString();
  }

  /// <summary>
  /// Include special backslashes from string
  /// </summary>
  /// <param name="text">string from file as read</param>
  /// <returns> preprocesed string </returns>
  public static string UnescapeSpecialCharacters(this string text)
  {
    StringBuilder bd = new StringBuilder();

    for (int i = 0; i < text.Length; i++)
    {
      char ch = text[i];
      if (ch == '\\')
      {
        // An unknown escape and a lone trailing backslash are both dropped.
        ++i;
        if (i < text.Length)
        {
          char nextChar = text[i];
          if (nextChar == '\\')
          {
            bd.Append('\\');
          }
          else if (nextChar == 't')
          {
            bd.Append('\t');
          }
        }
      }
      else
      {
        bd.Append(ch);
      }
    }

    return bd.ToString();
  }
}
