/*
 * Splits text in two ways over a shared read position. Parse collects whitespace-separated
 * key/value tokens into pairs. SplitFields and ReadField cut delimiter-separated or fixed-width
 * fields into a list, along with their start offsets. SetSource and Reset rewind the position, and
 * ReadField and ReadChars advance it, so successive calls on one source continue where the
 * previous one stopped. The collected pairs drive SubstituteChars, which replaces delimited names
 * by pair values. ExpandVariables expands delimited environment-variable and current-user registry
 * names.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using Microsoft.Win32;

public sealed class TextParser
{
    /// <summary>
    /// Opening delimiters for SubstituteChars and ContainsSpecialChar. The character at the same
    /// position in the substitutes string closes each one.
    /// </summary>
    private string _DelimeterStr = CacheDecoder.LookupString(1405687299);
    private string _DelimeterSubStr = CacheDecoder.LookupString(1405687316);

    private List<DisplayName> _Params = new List<DisplayName>();

    List<string> _ParamsAsList = new List<string>();

    string _TextDelimeterStr;
    string _TextDelimeterSubStr;
    /// <summary>
    /// Read back through GetKeepEmptyFields. When true, ReadField returns an empty string between
    /// two adjacent delimiters instead of skipping the run.
    /// </summary>
    bool _SkipWhiteSpace;
    /// <summary>
    /// When true, ReadField passes each field through TrimEnclosingChar with a double quote.
    /// </summary>
    bool _IsLiteral;

    /// <summary>
    /// Input shared by every reader. _StringCount is the read position into it, and SetSource sets
    /// it back to 0.
    /// </summary>
    string _ParamInput;

    /// <summary>
    /// Start offset of each field found by SplitFields(string), in step with _ParamsAsList, with -1
    /// for an empty field between two delimiters. Stays null until that method first runs, and the
    /// fixed-range SplitFields does not fill it.
    /// </summary>
    List<int> _IndexesAsList;

    int _StringCount;

    #region Properties

    private string GetDelimiters()
    {
        return _DelimeterStr;
    }

    private void SetDelimiters(string value)
    {
        _DelimeterStr = value;
    }

    private string GetSubstitutes()
    {
        return _DelimeterSubStr;
    }

    private void SetSubstitutes(string value)
    {
        _DelimeterSubStr = value;
    }

    /// <summary>
    /// Uses one string for both opening and closing, so each name is enclosed by two equal
    /// characters.
    /// </summary>
    public void SetSpecialChars(string value)
    {
        SetDelimiters(value);
        SetSubstitutes(value);
    }

    public string GetWhitespace()
    {
        return _TextDelimeterStr;
    }

    public void SetWhitespace(string value)
    {
        _TextDelimeterStr = value;
    }

    public string GetSeparators()
    {
        return _TextDelimeterSubStr;
    }

    public void SetSeparators(string value)
    {
        _TextDelimeterSubStr = value;
    }

    public string GetSource()
    {
        return _ParamInput;
    }

    public void SetSource(string value)
    {
        _ParamInput = value;
        _StringCount = 0;
    }

    public bool GetKeepEmptyFields()
    {
        return _SkipWhiteSpace;
    }

    public void SetKeepEmptyFields(bool value)
    {
        _SkipWhiteSpace = value;
    }

    public bool GetStripQuotes()
    {
        return _IsLiteral;
    }

    public void SetStripQuotes(bool value)
    {
        _IsLiteral = value;
    }

    /// <summary>
    /// Parameters.
    /// </summary>
    public List<DisplayName> GetPairs()
    {
        return _Params;
    }

    private void SetPairs(List<DisplayName> value)
    {
        _Params = value;
    }

    public List<string> GetFields()
    {
        return _ParamsAsList;
    }

    private void SetFields(List<string> value)
    {
        _ParamsAsList = value;
    }

    public List<int> GetPositions()
    {
        return _IndexesAsList;
    }

    private void SetPositions(List<int> value)
    {
        _IndexesAsList = value;
    }

    public int FieldCount()
    {
        return GetFields().Count;
    }

    public int PairCount()
    {
        return GetPairs().Count;
    }
    #endregion

    /// <summary>
    /// Key comparison here is exact and case-sensitive. The first existing pair with that key is
    /// removed and the new pair appended at the end, so replacing a pair moves it last.
    /// </summary>
    public void SetPair(string paramFirst, string paramSecond)
    {
        DisplayName match = GetPairs().Where(param => param.GetBaseName() == paramFirst).FirstOrDefault();
        if (match != null)
        {
            GetPairs().Remove(match);
        }

        DisplayName item = new DisplayName(paramFirst, paramSecond);
        GetPairs().Add(item);
    }

    /// <summary>
    /// Matches keys ignoring case. When no pair matches, the key itself comes back instead of null.
    /// </summary>
    private string LookupValue(string key)
    {
        DisplayName match = GetPairs().Where(param => StringExtensions.EqualsIgnoreCase(key, param.GetBaseName())).FirstOrDefault();
        if (match != null)
        {
            return match.GetDetail();
        }
        return key;
    }
    #region Object construction

    public TextParser()
    {
        // Default whitespace and key/value separators. The special-char delimiters come from the
        // field initialisers.
        SetWhitespace(CacheDecoder.LookupString(1405687405));
        SetSeparators(CacheDecoder.LookupString(1405687398));
    }

    public TextParser(string paramInput):this()
    {
        Parse(paramInput);
    }
    #endregion

    /// <summary>
    /// Reads one token from _StringCount, skipping over quoted runs so whitespace inside quotes
    /// does not end it. The token is then split at the first separator outside quotes into key and
    /// value. It returns null at the end of input, on an empty token, or on an unclosed quote, and
    /// null ends the Parse loop. For example, after SetWhitespace(" ") and SetSeparators("="),
    /// input a=1 b gives (a, 1), then (b, empty), then null.
    /// </summary>
    DisplayName ParseNextPair()
    {
        int i;

        // skip the delimeter chars
        while (_StringCount < _ParamInput.Length && _TextDelimeterStr.Contains(_ParamInput[_StringCount]))
        {
            _StringCount++;
        }

        for (i = _StringCount; i < _ParamInput.Length; i++)
        {
            // Do not parse string literals
            if (CacheDecoder.LookupString(1405687423).Contains(_ParamInput[i]))
            {
                // i moves past the opening quote and stops on the matching one. The for loop's i++
                // then steps past the closing quote.
                char delimChar = _ParamInput[i++];
                while (i < _ParamInput.Length && _ParamInput[i] != delimChar)
                {
                    i++;
                }

                if (i == _ParamInput.Length)
                {
                    // open quote
                    Logger.Log(CacheDecoder.LookupString(1405687408), _ParamInput, null, null, Logger.LogOptions.None);
                    // The read position is not advanced, so Parse stops with the pairs found so
                    // far.
                    return null;
                }
            }

            if (_TextDelimeterStr.Contains(_ParamInput[i]))
            {
                break;
            }
        }

        string param = _ParamInput.Substring(_StringCount, i - _StringCount);
        // An empty token means only whitespace remained. The cursor stays put and null ends the
        // loop.
        if (string.IsNullOrEmpty(param))
        {
            // empty parameter
            return null;
        }
        // Whitespace after the token is consumed here, so the next call starts on the next token
        // or at the end.
        _StringCount = i;

        // skip the delimeter chars
        if (i < _ParamInput.Length)
        {
            while (_StringCount < _ParamInput.Length && _TextDelimeterStr.Contains(_ParamInput[_StringCount]))
            {
                _StringCount++;
            }
        }

        // Remove the first quote
        if (CacheDecoder.LookupString(1405687423).Contains(param[0]))
        {
            param = StringExtensions.TrimEnclosingChar(param, param[0]);
        }

        // split to key and value for macros...
        i = 0;
        for (; i < param.Length; i++)
        {
            // endquote-characters are detect and skipped
            if (CacheDecoder.LookupString(1405687423).Contains(param[i]))
            {
                char endChar = param[i];
                i++;
                while (i < param.Length && param[i] != endChar)
                {
                    i++;
                }
            }
            // When a quote inside the token is never closed, i reaches param.Length and the scan
            // stops.
            if (i >= param.Length || _TextDelimeterSubStr.Contains(param[i]))
            {
                break;
            }
        }
        // The key is everything before the separator, trimmed. With no separator outside quotes,
        // the whole token becomes the key.
        string key = param.Substring(0, i).Trim();

        // Remove the first quote
        if (key.Length > 1 && CacheDecoder.LookupString(1405687423).Contains(key[0]))
        {
            key = StringExtensions.TrimEnclosingChar(key, key[0]);
        }

        string value = string.Empty;

        // A value exists only if at least one character follows the separator. A token ending in
        // the separator, such as a=, gets an empty value.
        if (i < param.Length - 1)
        {
            // + 1 to remove final delim
            value = param.Substring(i + 1).Trim();

            // Remove the first quote
            if (value.Length > 1 && CacheDecoder.LookupString(1405687423).Contains(value[0]))
            {
                value = StringExtensions.TrimEnclosingChar(value, value[0]);
            }
        }

        return new DisplayName(key, value);
    }

    /// <summary>
    /// Reads the next field from the cursor up to the next character in delimiters, treating a run
    /// between double quotes as part of the field. An unclosed quote takes the rest of the input.
    /// index receives the field's start offset, or -1 when no text was taken. Null is returned once
    /// the cursor has passed the end, which stops SplitFields. For example, with "," in keep-empty
    /// mode, "a,,b" gives "a" at 0, "" at -1, and "b" at 3. Without keep-empty mode it gives only
    /// "a" and "b".
    /// </summary>
    public string ReadField(string delimiters, out int index)
    {
        string param;

        if (GetSource() == null)
        {
            Logger.Log(CacheDecoder.LookupString(1405687380));
            index = -1;
            return null;
        }

        if (!GetKeepEmptyFields())
        {
            while (_StringCount < _ParamInput.Length && delimiters.Contains(_ParamInput[_StringCount]))
            {
                _StringCount++;
            }
        }

        // In keep-empty mode a cursor exactly at the end yields one trailing empty field, so "a,"
        // gives "a" then "". The cursor then moves past the end so the next call returns null.
        if (GetKeepEmptyFields() && _StringCount == _ParamInput.Length)
        {
            index = _StringCount;
            _StringCount++;
            return string.Empty;
        }

        bool delimFound = false;
        int end = _StringCount;

        for (; end < _ParamInput.Length; end++)
        {
            // Strings literals as a parameter
            if (_ParamInput[end] == '\"')
            {
                end++;
                while (end < _ParamInput.Length && _ParamInput[end] != '\"')
                {
                    end++;
                }
            }
            if (end >= _ParamInput.Length)
                break;

            if (delimiters.Contains(_ParamInput[end]))
            {
                delimFound = true;
                break;
            }
        }

        param = null;
        index = -1;

        // An empty result with index -1 marks two delimiters in a row. That only happens in
        // keep-empty mode, because the other mode has already skipped leading delimiters.
        if (_StringCount < _ParamInput.Length)
        {
            if (_StringCount < end)
            {
                index = _StringCount;
                param = _ParamInput.Substring(_StringCount, end - _StringCount);
            }
            else
            {
                param = string.Empty;
            }
        }

        _StringCount = end;
        // so that the rest can be taken...
        if (_StringCount == _ParamInput.Length && !delimFound)
        {
            _StringCount++;
        }

        // Read to last item to grab also the last delim
        if (GetKeepEmptyFields())
        {
            _StringCount++;
        }
        else if (end < _ParamInput.Length)
        {
            // skip additional delims
            while (_StringCount < _ParamInput.Length && delimiters.Contains(_ParamInput[_StringCount]))
            {
                _StringCount++;
            }
        }

        // Remove the quotes
        if (param != null && GetStripQuotes())
        {
            param = StringExtensions.TrimEnclosingChar(param, '\"');
        }

        return param;
    }

    /// <summary>
    /// Returns the next count characters and advances past them. Near the end it returns the
    /// shorter remainder, and null once the cursor is at or past the end. For example, "abcde" at
    /// position 3 with count 5 gives "de" and leaves the cursor at 5.
    /// </summary>
    public string ReadChars(int count)
    {
        if (GetSource() == null)
        {
            Logger.Log(CacheDecoder.LookupString(1405687226));
            return null;
        }

        if (_StringCount >= _ParamInput.Length)
        {
            return null;
        }

        if (_ParamInput.Length <= _StringCount + count)
        {
            string rest = _ParamInput.Substring(_StringCount);
            _StringCount = _ParamInput.Length;
            return rest;
        }

        string param = _ParamInput.Substring(_StringCount, count);
        _StringCount = _StringCount + count;
        return param;
    }

    /// <summary>
    /// Field reading with the whitespace characters as delimiters, used by SplitFields(string).
    /// </summary>
    string ReadField(out int index)
    {
        return ReadField(GetWhitespace(), out index);
    }

    public bool Parse(string paramInput)
    {
        if (paramInput == null)
            throw new ArgumentNullException(nameof(paramInput));

        // The pair list is replaced, not cleared. True comes back even when parsing stopped early
        // at an unclosed quote.
        SetPairs(new List<DisplayName>());

        SetSource(paramInput);

        DisplayName param;
        while ((param = ParseNextPair()) != null)
        {
            GetPairs().Add(param);
        }

        return true;
    }

    public void Reset(string paramInput)
    {
        // Clears the fields but not the pairs or positions. SetSource also zeroes the cursor.
        _StringCount = 0;

        SetFields(new List<string>());

        SetSource(paramInput);
    }

    /// <summary>
    /// Parses using indexes...
    /// </summary>
    public bool SplitFields(string paramInput)
    {
        // Reset runs before the null check, so a null input still empties the field list before
        // false is returned.
        Reset(paramInput);

        string param;

        if (paramInput == null)
        {
            return false;
        }

        SetPositions(new List<int>());
        while ((param = ReadField(out var index)) != null)
        {
            GetFields().Add(param);
            GetPositions().Add(index);
        }
        return true;
    }

    /// <summary>
    /// Parses using provided indexes...
    /// </summary>
    public bool SplitFields(string paramInput, FieldRange[] indexes)
    {
        // Cuts fixed columns by inclusive start and end offsets. A null range or start -1 adds an
        // empty field. End -1 or past the text means up to the last character. A start beyond the
        // text stops and returns true with the fields so far, and a start after the end logs and
        // returns false. For example, on "ABCDEF", ranges (1,3) and (4,-1) give "BCD" and "EF".
        Reset(paramInput);

        foreach (FieldRange record in indexes)
        {
            try
            {
                if (record == null || record.GetStart() == -1)
                {
                    GetFields().Add(string.Empty);
                    continue;
                }

                if (record.GetEnd() != -1 && record.GetStart() > record.GetEnd())
                {
                    Logger.Log(CacheDecoder.LookupString(1405687192));
                    return false;
                }

                if (record.GetStart() >= paramInput.Length) // should not happen really...
                {
                    break;
                }

                int start = record.GetStart();
                int end = record.GetEnd();
                if (end == -1 || end >= paramInput.Length)
                {
                    end = paramInput.Length - 1; // -1 for implicit endchar;
                }

                string value = paramInput.Substring(start, end - start + 1);

                GetFields().Add(value);
            }
            catch (Exception ex)
            {
                // Any exception while cutting, such as from Substring, is logged and ends the
                // split with false. Fields added before it remain.
                Logger.Log(CacheDecoder.LookupString(1405687244), ex, Logger.LogOptions.None);
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// Remove head.
    /// </summary>
    public void RemoveFirstEntry()
    {
        // Drops the head of the field list and of the pair list independently. An empty list is
        // left alone.
        if (GetFields().Count > 0)
            GetFields().RemoveAt(0);

        if (GetPairs().Count > 0)
            GetPairs().RemoveAt(0);
    }

    /// <summary>
    /// Get a parameter.
    /// </summary>
    public DisplayName GetPair(int index)
    {
        // An index out of range is logged and the first pair is returned in its place.
        if ((index < 0) || (index >= GetPairs().Count))
        {
            Logger.Log(CacheDecoder.LookupString(1405687089), this, null, Logger.LogOptions.None);
            return GetPairs()[0];
        }
        return GetPairs()[index];
    }

    /// <summary>
    /// Get a parameter.
    /// </summary>
    public string GetField(int index)
    {
        if ((index < 0) || (index >= GetFields().Count))
        {
            // As with GetPair, an index out of range falls back to the first field after logging.
            Logger.Log(CacheDecoder.LookupString(1405687141), this, null, Logger.LogOptions.None);
            return GetFields()[0];
        }
        return GetFields()[index];
    }

    #region Delimeter functions

    /// <summary>
    /// Check if any of the delimiters are included in the given string
    /// </summary>
    public bool ContainsSpecialChar(string stringToCheck)
    {
        // True as soon as any one of the opening delimiters occurs in the string.
        string delimiters = GetDelimiters();
        for (int i = 0; i < delimiters.Length; i++)
        {
            Char c = delimiters[i];
            if (stringToCheck.Contains(c))
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Check if any of the common text delimiters are included in the given string.
    /// </summary>
    public static bool ContainsAnySpecialChar(string stringToCheck)
    {
        // Checks a fixed character set, independent of this instance's delimiters.
        string delimiters = CacheDecoder.LookupString(1405687129);

        for (int i = 0; i < delimiters.Length; i++)
        {
            char c = delimiters[i];
            if (stringToCheck.Contains(c))
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Replaces delimited names by the values of the matching pairs.
    /// </summary>
    public string SubstituteChars(string item)
    {
        // Walks the text by text elements. After an opening delimiter it collects characters up to
        // the matching closing one, and a pair whose key matches ignoring case replaces the whole
        // delimited name. An unknown name is kept with its delimiters, and an unclosed one keeps
        // the opening delimiter and the rest. For example, with SetSpecialChars("%") and a pair
        // (dir, tmp), "%dir%/x" becomes "tmp/x", while "%other%" and "%dir" stay unchanged.
        if (string.IsNullOrEmpty(item))
        {
            return item;
        }

        if (!ContainsSpecialChar(item))
        {
            return item;
        }

        StringBuilder name = new StringBuilder();

        // Get all strings using surogates
        TextElementEnumerator TE;
        TE = StringInfo.GetTextElementEnumerator(item);

        while (TE.MoveNext())
        {
            string character = TE.GetTextElement();

            if (GetDelimiters().Contains(character))
            {
                String currentDelim = character;
                String delimToSearchFor = null;

                // The closing character comes from the substitutes at the opening delimiter's
                // position, so the substitutes string needs at least as many characters as the
                // delimiters string.
                int index = GetDelimiters().IndexOf(character, StringComparison.Ordinal);
                if (index >= 0)
                {
                    Char c = GetSubstitutes()[index];
                    delimToSearchFor = c.ToString(CultureInfo.InvariantCulture);
                }
                else
                {
                    // If (still) not found, use first char used for replacing
                    Char c = GetSubstitutes()[0];
                    delimToSearchFor = c.ToString(CultureInfo.InvariantCulture);
                }

                StringBuilder subValue = new StringBuilder();
                bool delimMatch = false;

                while (TE.MoveNext())
                {
                    string character2 = TE.GetTextElement();

                    if (character2 == delimToSearchFor)
                    {
                        delimMatch = true;
                        // Both sides go through ToLower, so key matching ignores case.
                        DisplayName match = GetPairs().Where(param => (param.GetBaseName().ToLower() == subValue.ToString().ToLower())).FirstOrDefault();
                        if (match != null)
                        {
                            // Replace...
                            name.Append(match.GetDetail());
                            break;
                        }
                        else
                        {
                            name.Append(currentDelim + subValue?.ToString() + delimToSearchFor);
                            break;
                        }
                    }
                    else
                    {
                        subValue.Append(character2);
                    }
                }

                if (!delimMatch)
                {
                    name.Append(currentDelim);
                    name.Append(subValue);
                }
            }
            else
            {
                name.Append(character);
            }
        }
        return name.ToString();
    }

    /// <summary>
    /// Expands environment variables and values from the current user's registry.
    /// </summary>
    public string ExpandVariables(string item)
    {
        // Returns the input unchanged when none of this instance's delimiters occur in it.
        if (!ContainsSpecialChar(item))
        {
            return item;
        }

        StringBuilder returnValue = new StringBuilder();

        // Get all strings using surogates
        TextElementEnumerator items = StringInfo.GetTextElementEnumerator(item);
        while (items.MoveNext())
        {
            string character = items.GetTextElement();
            if ((character != CacheDecoder.LookupString(1405707243)) && (character != CacheDecoder.LookupString(1405687123)))
            {
                returnValue.Append(character);
                continue;
            }

            // An environment name opens and closes with the same character. A registry name opens
            // with one character and closes with a different one.
            bool isRegKey = character == CacheDecoder.LookupString(1405687123);
            string replacementCharacter = isRegKey ? CacheDecoder.LookupString(1405686955) : CacheDecoder.LookupString(1405707243);

            StringBuilder subValue = new StringBuilder();
            bool replacementCharacterFound = false;
            while (items.MoveNext())
            {
                string itemMid = items.GetTextElement();
                if (itemMid == replacementCharacter)
                {
                    replacementCharacterFound = true;
                    string envValue = subValue.ToString();

                    if (isRegKey)
                    {
                        // Assumes users registry
                        int lastBackslashIndex = envValue.LastIndexOf('\\');
                        string subKey = string.Empty;
                        RegistryKey regKey;

                        if (lastBackslashIndex >= 0)
                        {
                            string path = StringExtensions.Left(envValue, lastBackslashIndex);
                            if (lastBackslashIndex < envValue.Length - 1)
                            {
                                subKey = envValue.Substring(lastBackslashIndex + 1);
                            }
                            regKey = Registry.CurrentUser.OpenSubKey(path);
                        }
                        else
                        {
                            regKey = Registry.CurrentUser;
                            subKey = envValue;
                        }

                        // A missing value gives an empty string. A missing key or a value that is
                        // not a string appends nothing, yet the delimited name is still removed.
                        string replacement = regKey?.GetValue(subKey, string.Empty) as string;
                        regKey?.Close();

                        returnValue.Append(replacement);
                    }
                    else
                    {
                        string regValue = Environment.GetEnvironmentVariable(envValue);
                        // An unset or empty variable still counts as found, so the whole delimited
                        // name is dropped from the output.
                        if (string.IsNullOrEmpty(regValue))
                        {
                            break;
                        }
                        returnValue.Append(regValue);
                    }

                    break;
                }

                subValue.Append(itemMid);
            }

            // Without a closing character, the opening character and everything collected after it
            // are copied unchanged.
            if (!replacementCharacterFound)
            {
                returnValue.Append(character);
                returnValue.Append(subValue);
            }
        }

        return returnValue.ToString();
    }
    #endregion

    #region Nested type: FieldRange

    /// <summary>
    /// Inclusive character offsets used by SplitFields. Both default to -1: a start of -1 adds an
    /// empty field, and an end of -1 reads to the end of the text.
    /// </summary>
    public class FieldRange
    {
        private int _End = -1;
        private int _Index = -1;

        public int GetStart()
        {
            return _Index;
        }

        public void SetStart(int index)
        {
            _Index = index;
        }

        public int GetEnd()
        {
            return _End;
        }

        public void SetEnd(int end)
        {
            _End = end;
        }
    }
    #endregion
}
