/*
 * Provides printf-style formatting on top of .NET format strings. Format scans the input with a
 * regular expression whose groups give flags, width, precision, length modifier and conversion
 * letter, and builds a replacement for each match. It then splices the replacement back into the
 * text. FormatNumber, FormatOctal and FormatHex handle padding and signs. The public helpers
 * classify and convert boxed numbers by their TypeCode, so they work on any primitive numeric
 * type.
 */
using System;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;

public static class PrintfFormatter
{
	/// <summary>
	/// True only for the eleven built-in numeric types; char, bool, null and any other type give
	/// false.
	/// </summary>
	public static bool IsNumericValue(object value)
	{
		return value is byte || value is sbyte || value is short || value is ushort || value is int || value is uint || value is long || value is ulong || value is float || value is double || value is decimal;
	}

	/// <summary>
	/// Tests a boxed value's sign, counting zero as positive when zeroIsPositive is set. Unsigned
	/// types and char cannot be negative, so only the nonzero test is needed for them. Example:
	/// (int)0 gives true with the flag and false without. Unlisted types give false; the value must
	/// not be null, because GetType is called on it.
	/// </summary>
	public static bool IsSignPositive(object value, bool zeroIsPositive)
	{
		switch (Type.GetTypeCode(value.GetType()))
		{
			case TypeCode.SByte:
				return zeroIsPositive ? (sbyte)value >= 0 : (sbyte)value > 0;
			case TypeCode.Int16:
				return zeroIsPositive ? (short)value >= 0 : (short)value > 0;
			case TypeCode.Int32:
				return zeroIsPositive ? (int)value >= 0 : (int)value > 0;
			case TypeCode.Int64:
				return zeroIsPositive ? (long)value >= 0L : (long)value > 0L;
			case TypeCode.Single:
				return zeroIsPositive ? (float)value >= 0f : (float)value > 0f;
			case TypeCode.Double:
				return zeroIsPositive ? (double)value >= 0d : (double)value > 0d;
			case TypeCode.Decimal:
				return zeroIsPositive ? (decimal)value >= decimal.Zero : (decimal)value > decimal.Zero;
			case TypeCode.Byte:
				return zeroIsPositive || (byte)value > 0;
			case TypeCode.UInt16:
				return zeroIsPositive || (ushort)value > 0;
			case TypeCode.UInt32:
				return zeroIsPositive || (uint)value != 0u;
			case TypeCode.UInt64:
				return zeroIsPositive || (ulong)value != 0ul;
			case TypeCode.Char:
				return zeroIsPositive || (char)value != 0;
			default:
				return false;
		}
	}

	/// <summary>
	/// Reinterprets a signed integer as the unsigned type of the same size, so (int)-1 becomes
	/// 4294967295u; unsigned values pass through unchanged. Float, double and decimal are truncated
	/// into uint, ulong and ulong. Unsupported types give null.
	/// </summary>
	public static object ToUnsignedValue(object value)
	{
		switch (Type.GetTypeCode(value.GetType()))
		{
			case TypeCode.SByte:
				return (byte)(sbyte)value;
			case TypeCode.Int16:
				return (ushort)(short)value;
			case TypeCode.Int32:
				return (uint)(int)value;
			case TypeCode.Int64:
				return (ulong)(long)value;
			case TypeCode.Byte:
			case TypeCode.UInt16:
			case TypeCode.UInt32:
			case TypeCode.UInt64:
				return value;
			case TypeCode.Single:
				return (uint)(float)value;
			case TypeCode.Double:
				return (ulong)(double)value;
			case TypeCode.Decimal:
				return (ulong)(decimal)value;
			default:
				return null;
		}
	}

	/// <summary>
	/// Leaves integers untouched. Float becomes int, double becomes long and decimal becomes a
	/// whole decimal, each either rounded or truncated. Math.Round rounds halves to even, so 2.5
	/// gives 2 and 3.5 gives 4, while truncation gives 2 and 3.
	/// </summary>
	public static object RoundValue(object value, bool round)
	{
		switch (Type.GetTypeCode(value.GetType()))
		{
			case TypeCode.SByte:
			case TypeCode.Int16:
			case TypeCode.Int32:
			case TypeCode.Int64:
			case TypeCode.Byte:
			case TypeCode.UInt16:
			case TypeCode.UInt32:
			case TypeCode.UInt64:
				return value;
			case TypeCode.Single:
				return round ? (int)Math.Round((double)(float)value) : (int)(float)value;
			case TypeCode.Double:
				return round ? (long)Math.Round((double)value) : (long)(double)value;
			case TypeCode.Decimal:
				return round ? Math.Round((decimal)value) : (decimal)value;
			default:
				return null;
		}
	}

	/// <summary>
	/// Widens any primitive integer to long and rounds or truncates floating values as RoundValue
	/// does; unsupported types give 0.
	/// </summary>
	public static long ToInt64Value(object value, bool round)
	{
		switch (Type.GetTypeCode(value.GetType()))
		{
			case TypeCode.SByte:
				return (sbyte)value;
			case TypeCode.Int16:
				return (short)value;
			case TypeCode.Int32:
				return (int)value;
			case TypeCode.Int64:
				return (long)value;
			case TypeCode.Byte:
				return (byte)value;
			case TypeCode.UInt16:
				return (ushort)value;
			case TypeCode.UInt32:
				return (uint)value;
			case TypeCode.UInt64:
				return (long)(ulong)value;
			case TypeCode.Single:
				return round ? (long)Math.Round((double)(float)value) : (long)(float)value;
			case TypeCode.Double:
				return round ? (long)Math.Round((double)value) : (long)(double)value;
			case TypeCode.Decimal:
				return round ? (long)Math.Round((decimal)value) : (long)(decimal)value;
			default:
				return 0L;
		}
	}

	public static void Print(string format, object[] args)
	{
		Console.Write(Format(format, args));
	}

	public static void Print(TextWriter writer, string format, object[] args)
	{
		writer.Write(Format(format, args));
	}

	public static string Format(string format, object[] args)
	{
		StringBuilder builder = new StringBuilder();
		// Groups read below: 1 flags, 2 width, 3 precision, 4 length modifier, 5 conversion
		// character.
		Regex pattern = new Regex(CacheDecoder.LookupString(1405707176));
		// Position in args, advanced by each conversion that consumes an argument; '%' and 'n' do
		// not.
		long argIndex = 0L;
		builder.Append(format);
		Match match = pattern.Match(builder.ToString());
		while (match.Success)
		{
			bool alternate = false;
			bool leftAlign = false;
			bool forceSign = false;
			bool spaceSign = false;
			bool zeroPad = false;
			bool grouping = false;
			if (match.Groups[1] != null && match.Groups[1].Value.Length > 0)
			{
				string flags = match.Groups[1].Value;
				alternate = flags.IndexOf('#') >= 0;
				leftAlign = flags.IndexOf('-') >= 0;
				forceSign = flags.IndexOf('+') >= 0;
				spaceSign = flags.IndexOf(' ') >= 0;
				grouping = flags.IndexOf('\'') >= 0;
				// '+' wins over ' ' when both flags are given.
				if (forceSign && spaceSign)
				{
					spaceSign = false;
				}
			}

			char padChar = ' ';
			// int.MinValue marks "not given", both for the width here and for the precision below,
			// and the helpers test for it.
			int width = int.MinValue;
			if (match.Groups[2] != null && match.Groups[2].Value.Length > 0)
			{
				width = Convert.ToInt32(match.Groups[2].Value);
				// A width written with a leading zero, such as "08", means width 8 padded with
				// '0'.
				zeroPad = match.Groups[2].Value[0] == '0';
			}
			if (zeroPad)
			{
				padChar = '0';
			}
			// Left alignment cancels zero padding, which then uses spaces.
			if (leftAlign && zeroPad)
			{
				zeroPad = false;
				padChar = ' ';
			}

			int precision = int.MinValue;
			if (match.Groups[3] != null && match.Groups[3].Value.Length > 0)
			{
				precision = Convert.ToInt32(match.Groups[3].Value);
			}

			char lengthModifier = '\0';
			if (match.Groups[4] != null && match.Groups[4].Value.Length > 0)
			{
				lengthModifier = match.Groups[4].Value[0];
			}

			char conversion = '\0';
			if (match.Groups[5] != null && match.Groups[5].Value.Length > 0)
			{
				conversion = match.Groups[5].Value[0];
			}

			// Without an explicit precision, every conversion except 's' and 'c' defaults to 6
			// digits; the integer conversions ignore it, because they pass int.MinValue.
			if (precision == int.MinValue && conversion != 's' && conversion != 'c')
			{
				precision = 6;
			}

			object value;
			// A missing argument becomes null. The numeric helpers then return an empty
			// replacement, and 's' gives an empty string that is still padded to the width.
			if (args == null || argIndex >= args.Length)
			{
				value = null;
			}
			else
			{
				value = args[argIndex];
				// 'h' narrows int and long to short and the unsigned types to ushort, keeping only
				// the low 16 bits: 70000 becomes 4464.
				if (lengthModifier == 'h')
				{
					if (value is int)
						value = (short)(int)value;
					else if (value is long)
						value = (short)(long)value;
					else if (value is uint)
						value = (ushort)(uint)value;
					else if (value is ulong)
						value = (ushort)(ulong)value;
				}
				else if (lengthModifier == 'l')
				{
					// 'l' widens short and int to long and ushort and uint to ulong; other types
					// pass through unchanged.
					if (value is short)
						value = (long)(short)value;
					else if (value is int)
						value = (long)(int)value;
					else if (value is ushort)
						value = (ulong)(ushort)value;
					else if (value is uint)
						value = (ulong)(uint)value;
				}
			}

			string replacement = string.Empty;
			switch (conversion)
			{
				case '%':
					replacement = CacheDecoder.LookupString(1405707243);
					break;
				case 'd':
				case 'i':
					replacement = FormatNumber(grouping ? CacheDecoder.LookupString(1405707259) : CacheDecoder.LookupString(1405707235), alternate, width, int.MinValue, leftAlign, forceSign, spaceSign, padChar, value);
					argIndex++;
					break;
				case 'o':
					replacement = FormatOctal(CacheDecoder.LookupString(1405707251), alternate, width, int.MinValue, leftAlign, padChar, value);
					argIndex++;
					break;
				case 'x':
					replacement = FormatHex(CacheDecoder.LookupString(1405707211), alternate, width, int.MinValue, leftAlign, padChar, value);
					argIndex++;
					break;
				case 'X':
					replacement = FormatHex(CacheDecoder.LookupString(1405707203), alternate, width, int.MinValue, leftAlign, padChar, value);
					argIndex++;
					break;
				case 'u':
					// 'u' passes the argument through ToUnsignedValue and never adds a sign, so -1
					// as an int is formatted as the uint 4294967295.
					replacement = FormatNumber(grouping ? CacheDecoder.LookupString(1405707259) : CacheDecoder.LookupString(1405707235), alternate, width, int.MinValue, leftAlign, false, false, padChar, value == null ? null : ToUnsignedValue(value));
					argIndex++;
					break;
				case 'c':
					// A numeric value is taken as a character code and a string gives its first
					// character; anything else leaves the replacement empty.
					if (IsNumericValue(value))
						replacement = Convert.ToChar(value).ToString();
					else if (value is char)
						replacement = ((char)value).ToString();
					else if (value is string && ((string)value).Length > 0)
						replacement = ((string)value)[0].ToString();
					argIndex++;
					break;
				case 's':
					replacement = Convert.ToString(value);
					// Precision truncates only when given, since the unset marker is negative:
					// "%.3s" of "abcdef" gives "abc".
					if (precision >= 0)
					{
						replacement = replacement.Substring(0, Math.Min(precision, replacement.Length));
					}
					if (width != int.MinValue)
					{
						replacement = leftAlign ? replacement.PadRight(width, padChar) : replacement.PadLeft(width, padChar);
					}
					argIndex++;
					break;
				case 'f':
					replacement = FormatNumber(grouping ? CacheDecoder.LookupString(1405707259) : CacheDecoder.LookupString(1405707227), alternate, width, precision, leftAlign, forceSign, spaceSign, padChar, value);
					argIndex++;
					break;
				case 'e':
					replacement = FormatNumber(CacheDecoder.LookupString(1405707219), alternate, width, precision, leftAlign, forceSign, spaceSign, padChar, value);
					argIndex++;
					break;
				case 'E':
					replacement = FormatNumber(CacheDecoder.LookupString(1405707051), alternate, width, precision, leftAlign, forceSign, spaceSign, padChar, value);
					argIndex++;
					break;
				case 'g':
					replacement = FormatNumber(CacheDecoder.LookupString(1405707043), alternate, width, precision, leftAlign, forceSign, spaceSign, padChar, value);
					argIndex++;
					break;
				case 'G':
					replacement = FormatNumber(CacheDecoder.LookupString(1405707067), alternate, width, precision, leftAlign, forceSign, spaceSign, padChar, value);
					argIndex++;
					break;
				case 'p':
					// Only IntPtr values are printed; any other value still uses up an argument
					// but produces nothing.
					if (value is IntPtr pointer)
					{
						replacement = CacheDecoder.LookupString(1405707059) + pointer.ToString(CacheDecoder.LookupString(1405707211));
					}
					argIndex++;
					break;
				case 'n':
					// 'n' inserts the directive's position in the text being built, a position
					// that includes earlier replacements, and uses no argument.
					replacement = FormatNumber(CacheDecoder.LookupString(1405707235), alternate, width, int.MinValue, leftAlign, forceSign, spaceSign, padChar, match.Index);
					break;
				// An unknown conversion character vanishes from the output but still skips one
				// argument.
				default:
					replacement = string.Empty;
					argIndex++;
					break;
			}

			// The replacement is spliced in and matching resumes after it, so text produced by a
			// replacement is never parsed as a directive.
			builder.Remove(match.Index, match.Length);
			builder.Insert(match.Index, replacement);
			match = pattern.Match(builder.ToString(), match.Index + replacement.Length);
		}
		return builder.ToString();
	}

	/// <summary>
	/// Formats the value in base 8 after rounding it to a long; non-numeric values give an empty
	/// string. With space padding, the alternate prefix is attached first and the whole string is
	/// aligned by a composite format. With zero padding, the digits are padded first and the prefix
	/// is put in front. The prefix is skipped when the digits equal the prefix string itself.
	/// </summary>
	private static string FormatOctal(string numberFormat, bool alternate, int width, int precision, bool leftAlign, char padChar, object value)
	{
		string result = string.Empty;
		string alignFormat = CacheDecoder.LookupString(1405707012) + (width != int.MinValue ? CacheDecoder.LookupString(1405707037) + (leftAlign ? CacheDecoder.LookupString(1405707029) : string.Empty) + width.ToString() : string.Empty) + CacheDecoder.LookupString(1405707117);
		if (IsNumericValue(value))
		{
			result = Convert.ToString(ToInt64Value(value, true), 8);
			bool addPrefix = alternate && result != CacheDecoder.LookupString(1405707109);
			if (leftAlign || padChar == ' ')
			{
				if (addPrefix)
				{
					result = CacheDecoder.LookupString(1405707109) + result;
				}
				result = string.Format(alignFormat, result);
			}
			else
			{
				if (width != int.MinValue)
				{
					result = result.PadLeft(width - (addPrefix ? 1 : 0), padChar);
				}
				if (alternate && result != CacheDecoder.LookupString(1405707109))
				{
					result = CacheDecoder.LookupString(1405707109) + result;
				}
			}
		}
		return result;
	}

	/// <summary>
	/// Formats the value with the .NET format string passed for 'x' or 'X', adding a prefix under
	/// the '#' flag; non-numeric values give an empty string.
	/// </summary>
	private static string FormatHex(string numberFormat, bool alternate, int width, int precision, bool leftAlign, char padChar, object value)
	{
		string result = string.Empty;
		string alignFormat = CacheDecoder.LookupString(1405707012) + (width != int.MinValue ? CacheDecoder.LookupString(1405707037) + (leftAlign ? CacheDecoder.LookupString(1405707029) : string.Empty) + width.ToString() : string.Empty) + CacheDecoder.LookupString(1405707117);
		string valueFormat = CacheDecoder.LookupString(1405707133) + numberFormat + (precision != int.MinValue ? precision.ToString() : string.Empty) + CacheDecoder.LookupString(1405707117);
		if (IsNumericValue(value))
		{
			result = string.Format(valueFormat, value);
			// The prefix depends on whether the lowercase conversion's format string was passed,
			// so 'x' and 'X' get different prefixes.
			string prefix = numberFormat == CacheDecoder.LookupString(1405707211) ? CacheDecoder.LookupString(1405707059) : CacheDecoder.LookupString(1405707127);
			if (leftAlign || padChar == ' ')
			{
				if (alternate)
				{
					result = prefix + result;
				}
				result = string.Format(alignFormat, result);
			}
			else
			{
				if (width != int.MinValue)
				{
					// Zero padding fills to two less than the width when the prefix follows, so
					// the prefix plus the digits reach the width.
					result = result.PadLeft(width - (alternate ? 2 : 0), padChar);
				}
				if (alternate)
				{
					result = prefix + result;
				}
			}
		}
		return result;
	}

	/// <summary>
	/// Shared by the decimal, unsigned, fixed, exponent and general conversions. The value is
	/// formatted with numberFormat plus the precision, or a fixed default when none is given, then
	/// signed and padded. Non-numeric values give an empty string.
	/// </summary>
	private static string FormatNumber(string numberFormat, bool alternate, int width, int precision, bool leftAlign, bool forceSign, bool spaceSign, char padChar, object value)
	{
		string result = string.Empty;
		string alignFormat = CacheDecoder.LookupString(1405707012) + (width != int.MinValue ? CacheDecoder.LookupString(1405707037) + (leftAlign ? CacheDecoder.LookupString(1405707029) : string.Empty) + width.ToString() : string.Empty) + CacheDecoder.LookupString(1405707117);
		string valueFormat = CacheDecoder.LookupString(1405707133) + numberFormat + (precision != int.MinValue ? precision.ToString() : CacheDecoder.LookupString(1405707109)) + CacheDecoder.LookupString(1405707117);
		if (IsNumericValue(value))
		{
			result = string.Format(valueFormat, value);
			// Space padding: non-negative values get the forceSign or spaceSign prefix before the
			// composite alignment pads the whole string.
			if (leftAlign || padChar == ' ')
			{
				if (IsSignPositive(value, true))
				{
					result = (forceSign ? CacheDecoder.LookupString(1405707072) : spaceSign ? CacheDecoder.LookupString(1405707080) : string.Empty) + result;
				}
				result = string.Format(alignFormat, result);
			}
			else
			{
				// Zero padding: the leading character that the negative branch below restores is
				// removed first, so the padding lands between it and the digits.
				if (result.StartsWith(CacheDecoder.LookupString(1405707029), StringComparison.Ordinal))
				{
					result = result.Substring(1);
				}
				if (width != int.MinValue)
				{
					// Pads to one less than the width, leaving a column for the character added
					// next. Example: width 6 and a two-character result give three pad characters
					// here plus one more below, six characters in all.
					result = result.PadLeft(width - 1, padChar);
				}
				if (IsSignPositive(value, true))
				{
					// Zero counts as positive here. Without sign flags, the reserved column is
					// filled with padChar, or left out when no width was given.
					result = (forceSign ? CacheDecoder.LookupString(1405707072) : spaceSign ? CacheDecoder.LookupString(1405707080) : width != int.MinValue ? padChar.ToString() : string.Empty) + result;
				}
				else
				{
					result = CacheDecoder.LookupString(1405707029) + result;
				}
			}
		}
		return result;
	}
}
