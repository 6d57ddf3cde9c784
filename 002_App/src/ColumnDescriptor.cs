using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

/// <summary>
/// If only Basic or C# had a dedicated string type. This object is a wrapper for the
/// built in string class in C#, with utility methods to enable manupilation of strings
/// in a simple and elegant way. Anyone that needs to use string and indexes is encouraged
/// to use this, since most of its methods check their indexes.
/// </summary>
public sealed partial class ColumnDescriptor
{
    /// <summary>
    /// May hold null. Null and "" both count as empty for HasValue and IsEmpty.
    /// </summary>
    private string text;

    public ColumnDescriptor ()
    {
    }

    /// <summary>
    /// The constructor that takes a string.
    /// </summary>
    /// <param name="value">The string to load the ColumnDescriptor with.</param>
    public ColumnDescriptor (string value)
    {
        text = value;
    }

    /// <summary>
    /// The constructor that takes a single character. Sadly this constructor hides under the radar, so make sure you
    /// use the ToString or to specify the character you want to pass in.
    /// </summary>
    /// <param name="value">The character in the ColumnDescriptor string.</param>
    public ColumnDescriptor (char value)
    {
        text = new string (value, 1);
    }

    /// <summary>
    /// Gets the length of the string, nice wrapper over string.Length.
    /// </summary>
    /// <returns></returns>
    public int GetLength ()
    {
        // Whitespace-only text reports length 0, so "   " has length 0 here while HasValue still
        // returns true. Every method that bounds its work by GetLength sees no characters in such
        // text.
        if (string.IsNullOrWhiteSpace (text))
            return 0;
        return text.Length;
    }

    /// <summary>
    /// A null string converts to a null reference, not to a wrapper holding null.
    /// </summary>
    public static implicit operator ColumnDescriptor (string value)
    {
        if (value == null)
            return null;
        ColumnDescriptor o = new ColumnDescriptor ();
        o.SetValue (value);
        return o;
    }
		
	/// <summary>
	/// A null wrapper converts to a null string.
	/// </summary>
	public static implicit operator string (ColumnDescriptor value)
	{
		if (value != null)
			return value.text;
		return null;
	}

	public override bool Equals (object obj)
    {
		if (obj == null)
			return false;
		// Matches another ColumnDescriptor or a plain string with the same text, ordinal and
		// case-sensitive.
		if (obj is ColumnDescriptor)
			return string.Equals (text, ((ColumnDescriptor)obj).text);
	    return (obj is string && string.Equals (text, obj as string)); 
	}

	public override int GetHashCode ()
	{
		// Hashes the text alone, so equal instances hash alike.
		return text == null ? 0 : text.GetHashCode ();
	}

	public static bool operator == (ColumnDescriptor a, ColumnDescriptor b)
	{
		// If both are null, or both are same instance, return true.
		if (ReferenceEquals (a, b))
		{
			return true;
		}

		// If one is null, but not both, return false.
		if (((object)a == null) || ((object)b == null))
		{
			return false;
		}
		// Ordinal comparison in which null text and "" differ. EqualsExact treats them as equal.
		return a.text == b.text;
	}
	public static bool operator != (ColumnDescriptor a, ColumnDescriptor b)
	{
		return !(a == b);
	}

	public override string ToString ()
    {
        return text;
    }

    public void ClearValue ()
    {
        text = null;
    }

    public string GetValue ()
    {
        return text;
    }

    public void SetValue (string value)
    {
        text = value;
    }

    public void Reset ()
    {
        ClearValue ();
    }

    public bool HasValue ()
    {
        return !string.IsNullOrEmpty (text);
    }

    public bool IsEmpty ()
    {
        return !HasValue (); 
    }

    /// <summary>
    /// Checks for equality, comparison is case sensitive. This function also takes null into account. If null, the
    /// result is IsEmpty() only, otherwise we preform equality check.
    /// </summary>
    /// <param name="other"></param>
    /// <returns></returns>
    public bool EqualsExact (ColumnDescriptor other)
    {
        // A null argument matches only when this is empty, whether null or "".
        if (other == null)
            return IsEmpty ();
        if (other.IsEmpty ())
            if (!IsEmpty ())
                return false;
            else
                return true;
        if (string.Compare ((string)this, (string)other) == 0)
            return true;
        return false;
    }

    /// <summary>
    /// Checks for equality, comparison is case insensitive. This function also takes null into account. If the
    /// first is null, the second must be null as well, if the first is empty, the second must be empty as well.
    /// </summary>
    /// <param name="first"></param>
    /// <param name="second"></param>
    /// <returns></returns>
    public static bool EqualsIgnoreCase (ColumnDescriptor first, ColumnDescriptor second)
    {
        // A null first matches only a null second. An empty first, null text or "", matches any
        // empty second.
        if ((object)first == null)
            if ((object)second != null)
                return false;
            else
                return true;
        if (first.IsEmpty ())
            if ((object)second != null && !second.IsEmpty ())
                return false;
            else
                return true;
        if (string.Compare ((string)first, (string)second, StringComparison.OrdinalIgnoreCase) == 0)
            return true;
        return false;
    }

    public bool EqualsIgnoreCase (ColumnDescriptor other)
    {
        // An empty argument matches only an empty this.
        if (other.IsEmpty ())
            if (!IsEmpty ())
                return false;
            else
                return true;
        if (string.Compare ((string)this, (string)other, StringComparison.OrdinalIgnoreCase) == 0)
            return true;
        return false;
    }

    public ColumnDescriptor Left (int i)
    {
        if (IsEmpty ())
            return this;
        // The count's sign is ignored, so Left(-3) behaves like Left(3).
        i = Math.Abs (i);
        // When the count reaches the length, this same instance is returned rather than a copy.
        if (i >= GetLength ())
            return this;
        ColumnDescriptor l = new ColumnDescriptor ((string)this);
        if (i <= GetLength ())
            l = (ColumnDescriptor)text.Substring (0, i);
        return l;
    }

    public ColumnDescriptor LeftCopy (int count)
    {
        // Works on a copy, so the result is never this instance.
        return new ColumnDescriptor ((string)this).Left (count); 
    }

    public ColumnDescriptor Right (int count)
    {
        // Returns this same instance when the count covers the whole text.
        if (count >= GetLength ())
            return this;
        // The inclusive range runs from length minus count to the end. For "abcdef", Right(2) is
        // Substring(4, -1), which gives "ef", and Right(0) gives "".
        return Substring (GetLength () - count, -1);
    }

    /// <summary>
    /// String startsWith method that is case sensitive by default. If you need case insensitive you must pass MatchMode.IgnoreCase into
    /// the mode parameter.
    /// </summary>
    /// <param name="value"></param>
    /// <param name="mode"></param>
    /// <returns></returns>
    public bool StartsWith (ColumnDescriptor value, ColumnDescriptor.MatchMode mode)
    {
        // An empty prefix never matches, and neither does an empty this.
        if (IsEmpty () || value.IsEmpty ())
            return false;

        if (value.GetLength () > GetLength ())
            return false;
        
        if ((mode & MatchMode.IgnoreCase) != 0)
            return (LeftCopy (value.GetLength ()).EqualsIgnoreCase (value));
        return (LeftCopy (value.GetLength ()).EqualsExact (value));
    }

    /// <summary>
    /// EndsWith function. This function does not take a MatchMode, the comparison is always case sensitive.
    /// </summary>
    /// <param name="value"></param>
    /// <returns></returns>
    public bool EndsWith (ColumnDescriptor value)
    {
        if (IsEmpty () || value.IsEmpty ())
            return false;

        if (value.GetLength () > GetLength ())
            return false;

        // Case-sensitive, because == compares the text ordinally.
        return (Right (value.GetLength ()) == value);
    }

    /// <summary>
    /// Get a specific character at a certain location. A location past the end returns a space instead of throwing.
    /// It's the same thing as calling [].
    /// </summary>
    /// <param name="index"></param>
    /// <returns></returns>
    public char CharAt (int index)
    {
        // An index at or past the length gives a space. Whitespace-only text always gives a space,
        // since its length counts as 0.
        if (index < GetLength ())
            return text [index];
        return ' ';
    }

    /// <summary>
    /// Sets a character at a specific location, it is safe since simple out of bounds checking is done. It's the same as calling []
    /// on the ColumnDescriptor object.
    /// </summary>
    /// <param name="index">Location</param>
    /// <param name="value">Character</param>
    /// <returns></returns>
    public bool SetCharAt (int index, char value)
    {
        if (index < GetLength ())
        {
            // Rebuilds the string around the index. For "abc", SetCharAt(1, 'x') gives "a" + "x" +
            // "c" = "axc".
            text = text.Substring (0, index) + value.ToString () + text.Substring (index + 1);
            return true;
        }else
            return false;
    }

    public ColumnDescriptor Append (char value)
    {
        // When text is null, the result is the character alone.
        text += value.ToString ();
        return this;
    }

    /// <summary>
    /// Appends the character count times (used to pad a text on the left before the rest is appended).
    /// </summary>
    public ColumnDescriptor Append (char value, int count)
    {
        text += new string (value, count);
        return this;
    }

    public ColumnDescriptor Append (string value)
    {
        // For null or empty input the return is what the argument converts to, not this instance:
        // null for null, and a new empty wrapper for "".
        if (string.IsNullOrEmpty (value))
            return (ColumnDescriptor)value;
        text += value;
        return this;
    }

    public ColumnDescriptor Reverse ()
    {
        // Reverses by text elements, so surrogate pairs and combining marks stay together.
        var enumerator = StringInfo.GetTextElementEnumerator (text);  
        List<string> characters = new List<string> ();
        while (enumerator.MoveNext ()) {  
            characters.Add (enumerator.GetTextElement ());
        }  
        characters.Reverse ();
        text = string.Concat (characters);
        return this;
    }

    /// <summary>
    /// This function is protected from out of range exception since we are getting a substring
    /// between two inclusive positions. A negative end means up to the end of the string.
    /// </summary>
    /// <param name="start"></param>
    /// <param name="end"></param>
    /// <returns></returns>
    public ColumnDescriptor Substring (int start, int end)
    {
        if (IsEmpty ())
            return string.Empty;

        // Both positions are inclusive. For "hello", Substring(1, 3) gives "ell", a length of 3 -
        // 1 + 1.
        if (start < 0)
            start = 0;
        if (end < 0)
            end = GetLength () - 1;
        // When start is past end, the result is the single character at start.
        if (start > end)
            end = start;
        // A start exactly at the length gives "". A start beyond it is clamped to the last
        // character.
        if (start == GetLength ())
            return string.Empty;
        if (start >= GetLength ())
            start = GetLength () - 1;
        if (end >= GetLength ())
            end = GetLength () - 1;
        return (ColumnDescriptor)text.Substring (start, ((end - start) + 1));
    }

    /// <summary>
    /// Pads a string using the character passed in until a length is reached. This method
    /// left pads, i.e. adds character to the beginning of the string.
    /// </summary>
    /// <param name="length">The expected length of new string</param>
    /// <param name="padding">The character to pad string with</param>
    /// <returns>New string</returns>
    public ColumnDescriptor PadLeft (int length, char padding)
    {
        // If we are empty, simple create new character array of the expected length
        if (IsEmpty ()) {
            // The length's sign is ignored, and empty text becomes padding of the full length.
            SetValue (new string (padding, Math.Abs (length)));
        }else{ 
            // For "42", PadLeft(5, '0') adds 3 characters to give "00042". Text already at or over
            // the length is left as it is.
            int l = Math.Abs (length) - GetLength ();
            if (l > 0)
                SetValue (new string (padding, l) + GetValue ());
        }
        return this;
    }

    /// <summary>
    /// Pads a string using the character passed in until a length is reached. This method
    /// right pads, i.e. adds character to the right of the string.
    /// </summary>
    /// <param name="length">The expected length of new string</param>
    /// <param name="padding">The character to pad string with</param>
    /// <returns>New string</returns>
    public ColumnDescriptor PadRight (int length, char padding)
    {
        // If we are empty, simple create new character array of the expected length
        if (IsEmpty ()) {
            SetValue (new string (padding, Math.Abs (length)));
        }else{
            int l = Math.Abs (length) - GetLength ();
            if (l > 0)
                Append (new string (padding, l));
        }
        return this;
    }
    
    /// <summary>
    /// Pads a string using the character passed in until a length is reached.
    /// </summary>
    /// <param name="length">The expected length of new string, if negative pads right, if positive pads left.</param>
    /// <param name="padding">The character to pad string with</param>
    /// <returns>New string</returns>
    public ColumnDescriptor Pad (int length, char padding)
    {
        // The sign picks the side: Pad(-5, ' ') pads right and Pad(5, ' ') pads left.
        if (length < 0)
            return PadRight (Math.Abs (length), padding);
        return PadLeft (Math.Abs (length), padding);
    }

    /// <summary>
    /// Returns true if the character in c is present in this object
    /// </summary>
    /// <param name="c"></param>
    /// <returns></returns>
    public bool Contains (char c)
    {
        if (IsEmpty ())
            return false;
        return text.Contains (c);
    }

    /// <summary>
    /// Returns true if the characters in s are present in this object
    /// </summary>
    /// <param name="s"></param>
    /// <returns></returns>
    public bool Contains (string s)
    {
        // An empty search string returns false, unlike string.Contains, which returns true for "".
        if (IsEmpty () || string.IsNullOrEmpty (s))
            return false;
        return text.Contains (s);
    }

    /// <summary>
    /// Returns true if the characters in s are present in this object.
    /// </summary>
    /// <param name="s"></param>
    /// <returns></returns>
    public bool Contains (ColumnDescriptor s)
    {
        if (IsEmpty () || s.IsEmpty ())
            return false;
        return text.Contains ((string)s);
    }

    /// <summary>
    /// Replaces the string of this ColumnDescriptor with characters of length n and repeated character c.
    /// </summary>
    /// <param name="c">Repeted character</param>
    /// <param name="n">Number of characters</param>
    /// <returns></returns>
    public ColumnDescriptor Fill (char c, int n)
    {
        ClearValue ();
        text = new string (c, n);
        return this;
    }

    /// <summary>
    /// Returns index of the character in c, if not found -1. You need to specify where to start search.
    /// </summary>
    /// <param name="c"></param>
    /// <param name="direction"></param>
    /// <returns></returns>
    public int IndexOfChar (char c, ColumnDescriptor.SearchDirection direction)
    {
        if (GetLength () < 1)
            return -1;

        // A direction other than Forward or Back finds nothing and returns -1.
        if (direction == ColumnDescriptor.SearchDirection.Forward)
        {
            for (int i = 0; i < GetLength (); i++)
            {
                if (CharAt (i) == c)
                    return i;
            }
        }else if (direction == ColumnDescriptor.SearchDirection.Back)
        {
            for (int i = GetLength () - 1; i >= 0; i--)
            {
                if (CharAt (i) == c)
                    return i;
            }
        }

        return -1;
    }

    /// <summary>
    /// Removes the enclosing double quotes from this string.
    /// </summary>
    /// <returns></returns>
    public ColumnDescriptor Quote ()
    {
        if (string.IsNullOrEmpty (text))
            return (ColumnDescriptor)text;
        return (ColumnDescriptor)StringExtensions.TrimEnclosingChar (text, '"');
    }

    /// <summary>
    /// Parses the current string into an integer.
    /// </summary>
    /// <returns></returns>
    public int ToInt ()
    {
        // Empty or null text gives 0. Other text goes to int.Parse in the current culture, so
        // whitespace-only or non-numeric text throws FormatException and out-of-range numbers
        // throw OverflowException.
        if (HasValue ())
            return int.Parse (this);
        return 0;
    }
    
    /// <summary>
    /// Same as string.Format(string, object[]). Format does not do anything without
    /// creating a new string (StringBuilder would be much faster) but since not all
    /// objects are strings, passing it into this object will simplify the process.
    /// </summary>
    /// <param name="format"></param>
    /// <param name="args"></param>
    public void SetFormatted (string format, object[] args)
    {
        SetValue (string.Format (format, args));
    }

    /// <summary>
    /// Returns the number of fields separated by any character contained in sList.
    /// Don't be confused that we names the parameter sList, it means separator list. Which
    /// means it can contain both a space and a comma. If a separator is present in a
    /// quoted string, it will not be counted.
    /// </summary>
    /// <param name="sList"></param>
    /// <returns></returns>
    public int CountFields (string sList)
    {
        // The result is separators outside quotes plus one, so empty text gives 1. With "," as the
        // list, "a,\"b,c\",d" gives 3 and "a,,b" gives 3.
        int n = 1; // 1 for 0 index position, 2 for first.... n for nth
        bool inQuotes = false;

        // Each double quote toggles the quoted state, and a quote character is never counted as a
        // separator.
        for (int i = 0; i < GetLength (); i++)
        {
            // Check if string quotes are open.
            if (CharAt (i) == '"')
                inQuotes = !inQuotes;
            
            // If quotes are not open
            if (!inQuotes) {
                // If the character is present in the string
                if (sList.Contains (CharAt (i))) {
                    // Increment counter
                    n++;
                }
            }
        }
        return n;
    }

    public int CountFields (char c)
    {
        return CountFields (c.ToString ());
    }

    /// <summary>
    /// Returns the field at index i as a new ColumnDescriptor, where fields are separated
    /// by any character contained in sList. Separators inside a double quoted part are
    /// not counted.
    /// E.g.,
    /// FieldAt(2, ' ') on "hi how are you"
    /// will return 'are'.
    /// </summary>
    /// <param name="i"></param>
    /// <param name="sList"></param>
    /// <returns></returns>
    public ColumnDescriptor FieldAt (int i, string sList)
    {
        // Starts as an empty wrapper, so an index past the last field returns "" and never null.
        ColumnDescriptor t = string.Empty;
        int c = 0;
        bool inQuotes = false;

        // Quote characters are copied into the field text. With " " as the list, FieldAt(2, " ")
        // on "hi how are you" gives "are".
        for (int n = 0; n < GetLength (); n++)
        {
            // Check if string quotes are open.
            if (CharAt (n) == '"')
                inQuotes = !inQuotes;

            // If quotes are not open
            if (!inQuotes) {
                // If the character is present in the string
                if (sList.Contains (CharAt (n))) {
                    // Increment counter
                    c++;
                    // Skip the separator
                    continue;
                }
            }

            // We don't want to read on, we have got what we want.
            if (c > i)
                break;

            // If we are in the ith field, we add character to the new string
            if (c == i)
                t.Append (CharAt (n));
        }
        return t;
    }

    public ColumnDescriptor FieldAt (int i, char c)
    {
        return this.FieldAt (i, c.ToString ());
    }
    
    /// <summary>
    /// Basically just a wrapper around .Trim()
    /// </summary>
    /// <returns></returns>
    public ColumnDescriptor Trim ()
    {
        // Changes this instance in place and returns it.
        text = text.Trim ();
        return this;
    }

    public ColumnDescriptor Truncate (int n)
    {
        // The end is inclusive, hence the n - 1. For "abcdef", Truncate(3) is Substring(0, 2),
        // which gives "abc".
        if (n == 0)
            return string.Empty;
        return this.Substring (0, Math.Min (GetLength (), n) - 1);
    }

    public char this [int index]
    {
        get
        {
            return CharAt (index);
        }
        set
        {
            // An out-of-range write is ignored without error, since the result of SetCharAt is
            // dropped.
            SetCharAt (index, value);
        }
    }

    [Flags]
    public enum MatchMode
    {
        None = 0,
        IgnoreCase = 1,
        Contains = 2
    }

    public enum SearchDirection
    {
        Forward,
        Back
    }
}
