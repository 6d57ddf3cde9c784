/*
 * Compiles a text print format with angle-bracket field labels into a literal template plus an
 * ordered list of field specs, then uses that one compiled form both to print point and
 * measurement records and to read input lines back into field values. SetFormatString stores the
 * text and reads its leading switches; Compile must run next, and only when both analyzeFormChar
 * and processFormat succeed does it set `format`, which Render and parseRecord require.
 * FormatPoint and FormatMeasurement fill the shared field collection and call Render. Render and
 * parseRecord walk the template and take the k-th spec at the k-th FieldMarker.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

using Zalsatra.Core.BaseTypes;
using ImportStatus = MeasurementImporter2.ImportStatus;
using LogOptions = Logger.LogOptions;
using ParseOptions = ValueFormatter.ParseOptions;

/// <summary>
/// Trida reprezentujici format tisku dodavky
/// </summary>
public sealed partial class RecordFormatter
{
	/// <summary>
	/// Created on first use by GetUnitProvider from a Clone() of the global formatter. It supplies
	/// default decimal counts, angle and length display settings and point-number parsing.
	/// </summary>
	private ValueFormatter unitProvider;
	/// <summary>
	/// Created on first use by GetFields. FormatPoint and FormatMeasurement fill it and Render
	/// reads it. ResetFields sets it to null, so the next GetFields starts with a new, empty
	/// collection.
	/// </summary>
	private ResultCollection fieldValues;
	private string header;
	/// <summary>
	/// This and the following boolean flags are set only by ParseFormatFlags from the leading
	/// backslash switches. They are kept apart from FormFlags, which Compile derives from the same
	/// switches.
	/// </summary>
	private bool pendingFlag;
	/// <summary>
	/// Format text after the leading switches, with the same substring replacement that
	/// analyzeFormChar applies.
	/// </summary>
	private string formatBody;
	private bool fixedFlag;
	private bool zeroFlag;
	private bool reverseFlag;
	private bool skipFlag;
	private bool dateFlag;
	private FormatHost host;
	/// <summary>
	/// Whole-format options that analyzeFormChar reads from the leading switches; Render and
	/// parseRecord test its bits.
	/// </summary>
	private CompileFlags FormFlags;
	/// <summary>
	/// True only after a successful Compile. Compile clears it first, so a failed recompile leaves
	/// Render and parseRecord refusing to work.
	/// </summary>
	private bool format;
	private string formatString;
	/// <summary>
	/// Running line counter. FormatPoint increments it before writing the LINE field;
	/// FormatMeasurement writes it as it is.
	/// </summary>
	private int actSourceLine;
	/// <summary>
	/// Compiled template: the literal characters of the format, with one FieldMarker in place of
	/// each label. The n-th marker matches the n-th entry of formatWidth.
	/// </summary>
	private string fade;
	/// <summary>
	/// One spec per label, in the order the labels appear in the format.
	/// </summary>
	private readonly SpecList formatWidth = new SpecList();

	/// <summary>
	/// Control character 30 stands in for each label inside the compiled template.
	/// </summary>
	public static readonly char FieldMarker = (char)30;

	// Informace o jednotlivych znackach ve formatu
	private static readonly FieldDescriptor3[] formCharArr =
	{
		new FieldDescriptor3(CacheDecoder.LookupString(1405717262), FormCardField.FORMCRD_NUMPREFIX),
		new FieldDescriptor3(CacheDecoder.LookupString(1405717255), FormCardField.FORMCRD_NUM      ),
		new FieldDescriptor3(CacheDecoder.LookupString(1405717272), FormCardField.FORMCRD_NUMBER   ),
		new FieldDescriptor3(CacheDecoder.LookupString(1405717267), FormCardField.FORMCRD_LINE     ),
		new FieldDescriptor3(CacheDecoder.LookupString(1405717351), FormCardField.FORMCRD_CODE     ),
		new FieldDescriptor3(CacheDecoder.LookupString(1405717371), FormCardField.FORMCRD_TYPE     ),
		new FieldDescriptor3(CacheDecoder.LookupString(1405717327), FormCardField.FORMCRD_PREC     ),
		new FieldDescriptor3(CacheDecoder.LookupString(1405717315), FormCardField.FORMCRD_ORIGIN   ),
		new FieldDescriptor3(CacheDecoder.LookupString(1405717329), FormCardField.FORMCRD_NOTE     ),

		new FieldDescriptor3(CacheDecoder.LookupString(1405717157), FormCardField.FORMCRD_X        ),
		new FieldDescriptor3(CacheDecoder.LookupString(1405717182), FormCardField.FORMCRD_Y        ),
		new FieldDescriptor3(CacheDecoder.LookupString(1405717175), FormCardField.FORMCRD_Z        ),
		new FieldDescriptor3(CacheDecoder.LookupString(1405717128), FormCardField.FORMCRD_INFO1    ),
		new FieldDescriptor3(CacheDecoder.LookupString(1405717149), FormCardField.FORMCRD_INFO2    ),
		new FieldDescriptor3(CacheDecoder.LookupString(1405717138), FormCardField.FORMCRD_INFO3    ),
		new FieldDescriptor3(CacheDecoder.LookupString(1405717223), FormCardField.FORMCRD_INFO4    ),
		new FieldDescriptor3(CacheDecoder.LookupString(1405717236), FormCardField.FORMCRD_X2       ),
		new FieldDescriptor3(CacheDecoder.LookupString(1405717198), FormCardField.FORMCRD_Y2       ),
		new FieldDescriptor3(CacheDecoder.LookupString(1405717184), FormCardField.FORMCRD_Z2       ),
		new FieldDescriptor3(CacheDecoder.LookupString(1405717210), FormCardField.FORMCRD_PREC1    ),
		new FieldDescriptor3(CacheDecoder.LookupString(1405717039), FormCardField.FORMCRD_PREC2    ),
		new FieldDescriptor3(CacheDecoder.LookupString(1405717052), FormCardField.FORMCRD_B        ),
		new FieldDescriptor3(CacheDecoder.LookupString(1405717045), FormCardField.FORMCRD_L        ),
		new FieldDescriptor3(CacheDecoder.LookupString(1405717006), FormCardField.FORMCRD_H        ),
		new FieldDescriptor3(CacheDecoder.LookupString(1405716999), FormCardField.FORMCRD_BD       ),
		new FieldDescriptor3(CacheDecoder.LookupString(1405717017), FormCardField.FORMCRD_LD       ),
		new FieldDescriptor3(CacheDecoder.LookupString(1405717011), FormCardField.FORMCRD_BM       ),
		new FieldDescriptor3(CacheDecoder.LookupString(1405717093), FormCardField.FORMCRD_LM       ),
		new FieldDescriptor3(CacheDecoder.LookupString(1405717119), FormCardField.FORMCRD_BS       ),
		new FieldDescriptor3(CacheDecoder.LookupString(1405717105), FormCardField.FORMCRD_LS       ),
		new FieldDescriptor3(CacheDecoder.LookupString(1405717067), FormCardField.FORMCRD_FSU      ),
		new FieldDescriptor3(CacheDecoder.LookupString(1405717086), FormCardField.FORMCRD_ZPMZ     ),
		new FieldDescriptor3(CacheDecoder.LookupString(1405717074), FormCardField.FORMCRD_FSU_MER  ),
		new FieldDescriptor3(CacheDecoder.LookupString(1405716897), FormCardField.FORMCRD_ZPMZ_MER ),

		new FieldDescriptor3(CacheDecoder.LookupString(1405716913), FormCardField.FORMMEAS_HZ   ),
		new FieldDescriptor3(CacheDecoder.LookupString(1405716875), FormCardField.FORMMEAS_Z ),
		new FieldDescriptor3(CacheDecoder.LookupString(1405716892), FormCardField.FORMMEAS_D ),
		new FieldDescriptor3(CacheDecoder.LookupString(1405716885), FormCardField.FORMMEAS_DH ),
		new FieldDescriptor3(CacheDecoder.LookupString(1405716975), FormCardField.FORMMEAS_SIG ),
		new FieldDescriptor3(CacheDecoder.LookupString(1405717067), FormCardField.FORMMEAS_FSU ),
		new FieldDescriptor3(CacheDecoder.LookupString(1405717086), FormCardField.FORMMEAS_ZPMZ )
	};

	/// <summary>
	/// Characters that delimit values when parseRecord works in tape mode, or reads a code field
	/// that has no width.
	/// </summary>
	private static string separators = CacheDecoder.LookupString(1405716962);
	/// <summary>
	/// Returns the shared static table itself, so every lookup sees the same descriptors.
	/// </summary>
	private static FieldDescriptor3[] docCharArr() { return formCharArr; }

	/// <summary>
	/// Lazy creation: a null provider, including one set through SetUnitProvider(null), is rebuilt
	/// from the global formatter on the next call.
	/// </summary>
	public ValueFormatter GetUnitProvider() { if (unitProvider == null) unitProvider = GeometryFactory.GetFormatter().Clone(); return unitProvider; }

	public void SetUnitProvider(ValueFormatter l) { unitProvider = l; }

	/// <summary>
	/// objekt pro pripadny dotaz na souradnice v tiskove sestave
	/// </summary>
	public ResultCollection GetFields() { if (fieldValues == null) fieldValues = new ResultCollection(); return fieldValues; }

	public string GetHeader() { return header; }

	public void SetHeader(string l) { header = l; }

	public bool GetPendingFlag() { return pendingFlag; }

	public void SetPendingFlag(bool l) { pendingFlag = l; }

	public string GetFormatBody() { return formatBody; }

	public void SetFormatBody(string l) { formatBody = l; }

	public bool GetFixedFlag() { return fixedFlag; }

	public void SetFixedFlag(bool l) { fixedFlag = l; }

	public bool GetZeroFlag() { return zeroFlag; }

	public void SetZeroFlag(bool l) { zeroFlag = l; }

	public bool GetReverseFlag() { return reverseFlag; }

	public void SetReverseFlag(bool l) { reverseFlag = l; }

	public bool GetSkipFlag()		{ return skipFlag; }

	public void SetSkipFlag(bool l)	{ skipFlag = l; }

	public bool GetDateFlag() { return dateFlag; }

	public void SetDateFlag(bool l) { dateFlag = l; }

	public FormatHost GetHost() { return host; }

	public void SetHost(FormatHost l) { host = l; }

	/// <summary>
	/// Needs both a successful Compile and a template that holds more than whitespace.
	/// </summary>
	public bool HasCompiledOutput() { return format && !String.IsNullOrWhiteSpace(fade); }

	public string GetFormatString() { return formatString; }

	/// <summary>
	/// Setting the text refreshes only the switch flags and the body. Compile must be called again
	/// before Render or parsing see the new format.
	/// </summary>
	public void SetFormatString(string l) { formatString = l; ParseFormatFlags(); }

	/// <summary>
	/// cislo radku
	/// </summary>
	public int GetRecordIndex() { return actSourceLine; }
	/// <summary>
	/// cislo radku
	/// </summary>
	public void SetRecordIndex(int l) { actSourceLine = l; }

	/// <summary>
	/// Obnova objektu
	/// </summary>
	public void ResetFields() { fieldValues = null; }

	/// <summary>
	/// After a reset, the next FormatPoint writes line number 1.
	/// </summary>
	public void ResetRecordIndex() { SetRecordIndex(0); }
	/// <summary>
	/// Zjisteni, zda je nastaven priznak
	/// </summary>
	public bool IsFieldFilled(FormCardField ftype) { return GetFields()[ftype].IsSet(); }
	/// <summary>
	/// Zpracovani jednoho label
	/// </summary>
	/// <param name="label">label ze souboru</param>
	/// <returns>kod ukonceni</returns>
	private FormatResult getLabelWidthPrecellaments(string label, FieldDescriptor3[] docChar, out FormatSpec fWarnErr)
	{
		// Decimals start at -1, which means "not given"; the type switch below fills in a default
		// only in that case. Label syntax: name[,units][:modifiers width[.prec]].
		fWarnErr = new FormatSpec();
		// Only the first colon divides the name from the size part; a second colon may still act
		// as the precision separator.
		int ll = label.IndexOf(':');
		string label2;

		if (ll < 0)
			label2 = label.ToLower();
		else
		{
			// rozbor vlastniho format tisku - sirka a presnost
			label2 = label.Substring(0, ll);
			label2 = label2.ToLower();
			// A label such as "<:10>", with nothing before the colon, is rejected.
			if (String.IsNullOrWhiteSpace(label2)) return FormatResult.fmUndefinedLabel;
			string sizeALL = label.Substring(ll + 1);
			// A colon with nothing after it, such as "<x:>", has no width.
			if (String.IsNullOrWhiteSpace(sizeALL)) return FormatResult.fmUndefinedWidth;
			int k = 0;
			bool flag;
			// Consumes leading modifier characters; ToUpper makes 'l', 'r' and 'u' match as well.
			// The loop stops one character past the first non-modifier. For "-#12.3": '-' and '#'
			// set flags, '1' stops the loop with k = 3, and Substring(2) leaves "12.3".
			do
			{
				flag = false;
				char ch = Char.ToUpper(sizeALL[k++]);
				if (ch == '#')
				{
					fWarnErr.SetFlags(fWarnErr.GetFlags() | FormatFlags.LF_EXACTWIDTH);
					flag = true;
				}
				if (ch == '+')
				{
					fWarnErr.SetFlags(fWarnErr.GetFlags() | FormatFlags.LF_SIGN);
					flag = true;
				}
				if (ch == '-')
				{
					fWarnErr.SetFlags(fWarnErr.GetFlags() | FormatFlags.LF_LEFT);
					// '-' and 'L' mean the same. Each alignment clears the other, so the last one
					// wins: ":RL10" is left-aligned.
					fWarnErr.SetFlags(fWarnErr.GetFlags() & ~FormatFlags.LF_RIGHT); // reset
					flag = true;
				}
				if (ch == 'L')
				{
					fWarnErr.SetFlags(fWarnErr.GetFlags() | FormatFlags.LF_LEFT);
					fWarnErr.SetFlags(fWarnErr.GetFlags() & ~FormatFlags.LF_RIGHT); // reset
					flag = true;
				}
				if (ch == 'R')
				{
					fWarnErr.SetFlags(fWarnErr.GetFlags() | FormatFlags.LF_RIGHT);
					fWarnErr.SetFlags(fWarnErr.GetFlags() & ~FormatFlags.LF_LEFT); // reset
					flag = true;
				}
				// A leading zero is taken as a modifier, so "010" sets LF_LEADZEROS and leaves
				// width 10.
				if (ch == '0')
				{
					fWarnErr.SetFlags(fWarnErr.GetFlags() | FormatFlags.LF_LEADZEROS);
					flag = true;
				}
				if (ch == 'U')
				{
					fWarnErr.SetFlags(fWarnErr.GetFlags() | FormatFlags.LF_ADDUNITS);
					flag = true;
				}
			} while (flag && k < sizeALL.Length);
			// Size text starting at the first character that is not a modifier.
			ColumnDescriptor p = (ColumnDescriptor)sizeALL.Substring(k - 1);
			if (String.IsNullOrWhiteSpace((string)p)) return FormatResult.fmUndefinedWidth;
			string sPrec = null;
			// A colon is preferred as the precision separator, with a dot as fallback, so "10:2"
			// and "10.2" both give width 10 and 2 decimals.
			ll = p.IndexOfChar(':', ColumnDescriptor.SearchDirection.Forward); if (ll < 0) ll = p.IndexOfChar('.', ColumnDescriptor.SearchDirection.Forward);
			if (ll >= 0)
			{
				sPrec = (string)p.Substring(ll + 1, -1);
				p = p.Left(ll);
			}
			// Width stays 0 unless digits come before the separator. LF_FIXED marks an explicit
			// width, so ":.2" gives width 0, 2 decimals and no LF_FIXED.
			fWarnErr.SetWidth(0); if (!String.IsNullOrWhiteSpace((string)p))
			{
				try
				{
					fWarnErr.SetWidth(RecordFormat.ParseInt((string)p));
				}
				catch
				{
					// Any failure of ParseInt on the width text becomes fmWrongNumber.
					return FormatResult.fmWrongNumber;
				}
				fWarnErr.SetFlags(fWarnErr.GetFlags() | FormatFlags.LF_FIXED);
			}
			if (!String.IsNullOrWhiteSpace(sPrec))
			{
				try
				{
					fWarnErr.SetDecimals(RecordFormat.ParseInt(sPrec));
				}
				catch
				{
					return FormatResult.fmWrongNumber;
				}
			}
		}
		// vyhledani ukazatele na jmeno znacky v tabulce jmen znacek
		ll = label2.IndexOf(',');
		// Text after the first comma in the name is a unit list, for example "<name,units:12>". A
		// comma at position 0 does not split, so the name keeps it.
		if (ll > 0)
		{
			fWarnErr.SetUnitsSpec(label2.Substring(ll + 1));
			label2 = label2.Substring(0, ll);
		}
		// Each table entry's mark text, without its first character, is compared to the name
		// without regard to case. The first match wins.
		foreach (FieldDescriptor3 wkzn in docChar)
		{
			if (wkzn.GetMarkText().Substring(1).ToLower() == label2.ToLower())
			{
				fWarnErr.SetLabel(wkzn);
				break;
			}
		}
		// A name that is not in the table stops compilation of the whole format.
		if (fWarnErr.GetLabel() == null) return FormatResult.fmUnknownLabel;
		// priznaky tisku a dalsi parametry
		switch (fWarnErr.GetLabel().GetMarkText()[0])
		{
		// The first character of the mark text is a type letter that picks the flags and the
		// default decimals. For 'n', the decimals are forced to 0 even when a precision was given.
		case 'n':        // cislo
			fWarnErr.SetDecimals(0);
			fWarnErr.SetFlags(fWarnErr.GetFlags() | FormatFlags.LF_NUMBER);
			break;
		case 'i':        // ID
			fWarnErr.SetFlags(fWarnErr.GetFlags() | (FormatFlags.LF_TEXT | FormatFlags.Identifier));
			break;
		case 'u':        // universal number
			// The default of 3 decimals applies only when the label gave no precision.
			if (fWarnErr.GetDecimals() < 0)
			{
				fWarnErr.SetDecimals(3);
			}
			fWarnErr.SetFlags(fWarnErr.GetFlags() | FormatFlags.LF_NUMBER);
			break;
		case 'x':
		case 'y':
			// X and Y both take the display precision for DataType.X.
			if (fWarnErr.GetDecimals() < 0)
			{
				fWarnErr.SetDecimals(GetUnitProvider().GetDisplaySettings().GetDisplayPrecision(DataType.X));
			}
			fWarnErr.SetFlags(fWarnErr.GetFlags() | (FormatFlags.LF_NUMBER | FormatFlags.LF_COORD));
			switch (fWarnErr.GetLabel().GetMarkText()[0])
			{
			case 'x':
				fWarnErr.SetFlags(fWarnErr.GetFlags() | FormatFlags.LF_COORD_X);
				break;
			case 'y':
				fWarnErr.SetFlags(fWarnErr.GetFlags() | FormatFlags.LF_COORD_Y);
				break;
			}
			break;
		case 'z':        // z
			if (fWarnErr.GetDecimals() < 0)
			{
				fWarnErr.SetDecimals(GetUnitProvider().GetDisplaySettings().GetDisplayPrecision(DataType.Z));
			}
			fWarnErr.SetFlags(fWarnErr.GetFlags() | (FormatFlags.LF_NUMBER | FormatFlags.LF_COORD));
			fWarnErr.SetFlags(fWarnErr.GetFlags() | FormatFlags.LF_COORD_Z);
			break;
		case 'g':        // geographic coord (B, L)
			if (fWarnErr.GetDecimals() < 0)
			{
				fWarnErr.SetDecimals(GetUnitProvider().GetDisplaySettings().GetDisplayPrecision(DataType.B));
			}
			fWarnErr.SetFlags(fWarnErr.GetFlags() | (FormatFlags.LF_NUMBER | FormatFlags.LF_GEOGRAPHIC));
			break;
		case 'a':        // angle
			if (fWarnErr.GetDecimals() < 0)
			{
				fWarnErr.SetDecimals(GetUnitProvider().GetDisplaySettings().GetDisplayPrecision(DataType.Angle));
			}
			fWarnErr.SetFlags(fWarnErr.GetFlags() | (FormatFlags.LF_NUMBER | FormatFlags.LF_ANGLE));
			break;
		case 'd':        // distance
			if (fWarnErr.GetDecimals() < 0)
			{
				// Distance takes its default precision from the global formatter, not from this
				// instance's GetUnitProvider.
				fWarnErr.SetDecimals(GeometryFactory.GetFormatter().GetDisplaySettings().GetDisplayPrecision(DataType.Distance));
			}
			fWarnErr.SetFlags(fWarnErr.GetFlags() | FormatFlags.LF_NUMBER);
			break;
		case 'c':        // code / ciselnik
			fWarnErr.SetFlags(fWarnErr.GetFlags() | (FormatFlags.LF_TEXT | FormatFlags.LF_CODE));
			break;
		case 't':        // type
			fWarnErr.SetFlags(fWarnErr.GetFlags() | (FormatFlags.LF_TEXT | FormatFlags.LF_TYPE));
			// Type and precision fields are always one character wide, whatever width the label
			// gave.
			fWarnErr.SetWidth(1);
			break;
		case 'p':        // precision
			fWarnErr.SetFlags(fWarnErr.GetFlags() | (FormatFlags.LF_TEXT | FormatFlags.LF_PREC));
			fWarnErr.SetWidth(1);
			break;
		// Other type letters get 2 decimals but neither LF_NUMBER nor LF_TEXT, so processFormat
		// builds no pattern for them and Render prints them as empty text.
		default:         // str
			fWarnErr.SetDecimals(2);
			break;
		}
		return FormatResult.Ok;
	}
	/// <summary>
	/// Zpracovani celeho formatu tisku
	/// </summary>
	private FormatResult analyzeFormChar()
	{
		// Blank format text fails before any state is touched.
		if (String.IsNullOrWhiteSpace(GetFormatString())) return FormatResult.fmFormatNotSpecified;
		int j;
		System.Text.StringBuilder s = new System.Text.StringBuilder();
		System.Text.StringBuilder hFormName = new System.Text.StringBuilder(GetFormatString());
		// Applies the same substring replacement that ParseFormatFlags applies to the body.
		hFormName.Replace(CacheDecoder.LookupString(1405717453), CacheDecoder.LookupString(1405699715));
		ColumnDescriptor wFormName = (ColumnDescriptor)hFormName.ToString();
		wFormName.Trim();
		j = 0;
		int i = wFormName.GetLength();
		FieldDescriptor3[] docChar = docCharArr();
		// The switches are read again on every call, so the bits from an earlier compile are
		// cleared first.
		FormFlags = 0;
		formatWidth.GetItems().Clear();
		j = 0;
		// Each backslash followed by f, 0, r, s or d sets one CompileFlags bit. For any other
		// letter the backslash is consumed and the letter stays as the first literal of the body,
		// which ends the loop. "\f\rX<n:5>" gives Tape | RightField, and the body starts at 'X'.
		while ((j < i) && (wFormName[j] == '\\'))
		{
			j++;
			if (j < i)
			{
				char sa = char.ToLower(wFormName[j]);
				if (sa == 'f')
				{
					FormFlags |= CompileFlags.FSF_Tape;
					j++;
				}
				else if (sa == '0')
				{
					FormFlags |= CompileFlags.FSF_LeadZeros;
					j++;
				}
				else if (sa == 'r')
				{
					FormFlags |= CompileFlags.FSF_RightField;
					j++;
				}
				else if (sa == 's')
				{
					FormFlags |= CompileFlags.FSF_AlignFull;
					j++;
				}
				else if (sa == 'd')
				{
					FormFlags |= CompileFlags.FSF_DecimalTermInComma;
					j++;
				}
			}
		}
		// Main scan: copies literal characters, turns escapes into characters, and replaces each
		// label with one FieldMarker while adding its spec.
		while (j < i)
		{
			if (wFormName[j] == '\\')
			{
				// specialni znak
				j++;
				// Only backslash, quote and 't' are known escapes; any other character after a
				// backslash is kept as ordinary text and the backslash dropped. A backslash at the
				// very end of the format reads the space that the descriptor gives past its end, and
				// is dropped.
				switch (wFormName[j])
				{
				case '\\':
					s.Append('\\');
					j++;
					break;
				case '"':
					s.Append('"');
					j++;
					break;
				case 't':
					s.Append('\t');
					j++;
					break;
				}
			}
			else if (wFormName[j] != '<')
			{
				// obycejny znak
				s.Append(wFormName[j]);
				j++;
			}
			else
			{
				// label?
				j++;
				// "<<" writes a literal '<'; a '<' at the very end of the format reads the space
				// that the descriptor gives past its end, and is an unterminated label.
				if (wFormName[j] == '<')
				{
					s.Append(wFormName[j]);
					j++;
				}
				else
				{
					// docteni oznaceni znacky
					System.Text.StringBuilder label = new System.Text.StringBuilder();
					// Collects the label text up to the closing '>'.
					while (j < i && wFormName[j] != '>')
						label.Append(wFormName[j++]);
					// The end of the format was reached with no '>', as in "P<n:5".
					if (j == i) return FormatResult.fmUnterminatedLabel;
					// defice znacky
					FormatSpec wLab;
					// A label error is returned as it is. Compile has already cleared `format`, so
					// the formatter stays unusable.
					FormatResult err = getLabelWidthPrecellaments(label.ToString(), docChar, out wLab);
					if (err != FormatResult.Ok) return err;
					formatWidth.GetItems().Add(wLab);
					// Marker and spec are added together, which keeps the n-th marker paired with
					// the n-th spec. For "P<n:5> X<x:12.3>", the template becomes "P", marker, "
					// X", marker.
					s.Append(FieldMarker);
					// Skips the closing '>'.
					j++;
				}
			}
		}
		// The template and the spec list are both built from scratch on every call.
		fade = s.ToString();
		return FormatResult.Ok;
	}

	/// <summary>
	/// Takes a string s and its length j from before a change that could lengthen it. If the change
	/// added d characters, it removes the first d when they are all spaces, or when the first d+1
	/// are zeros. Example: length 9 grew to 10, so d = 1; if s starts with a space, one character
	/// is dropped and the width is 9 again. A string that did not grow is returned unchanged.
	/// </summary>
	private static string expandLeadZeros(string s, int j)
	{
		int wkacdNumber = s.Length - j;
		if (wkacdNumber > 0)
		{
			if ( s.StartsWith(new string(' ', wkacdNumber), StringComparison.Ordinal)
				|| s.StartsWith(new string('0', wkacdNumber + 1), StringComparison.Ordinal))
				return s.Substring(wkacdNumber);
		}
		return s;
	}

	private static string checkPrintRecord(string str, FormatSpec wAddLabel)
	{
		// Shortens text only when the label has '#' (LF_EXACTWIDTH). For "123456" at width 4,
		// right alignment keeps "3456" and any other alignment keeps "1234".
		if (str.Length <= wAddLabel.GetWidth()) return str;
		if ((wAddLabel.GetFlags() & FormatFlags.LF_EXACTWIDTH) != 0)
			return (wAddLabel.GetFlags() & FormatFlags.LF_RIGHT) != 0
				? str.Substring(str.Length - wAddLabel.GetWidth())
				: str.Substring(0, wAddLabel.GetWidth());
		return str;
	}
	/// <summary>
	/// Zpracovani formatu tisku - priprava formatovacich retezcu
	/// </summary>
	private bool processFormat()
	{
		// Builds one format pattern per spec for Render's string.Format calls. The width is
		// negated when the label asked for left alignment.
		foreach (FormatSpec wAddLabel in formatWidth.GetItems())
		{
			int wid = wAddLabel.GetWidth();
			if ((wAddLabel.GetFlags() & FormatFlags.LF_LEFT) != 0)
				wid = -Math.Abs(wid);
			if ((wAddLabel.GetFlags() & FormatFlags.LF_NUMBER) != 0)
			{
				// Digits before the decimal separator are the width less the decimals and one
				// separator, with at least 1. Width 10 with 3 decimals gives 6; width 3 with 3
				// decimals gives -1, which is raised to 1.
				int wkacdNumber = wAddLabel.GetWidth();
				if (wAddLabel.GetDecimals() > 0)
					wkacdNumber -= wAddLabel.GetDecimals() + 1;
				if (wkacdNumber < 1) wkacdNumber = 1;
				// Lead-zero labels get a pattern built from zero runs: integer zeros, with one
				// fewer when LF_SIGN adds a sign piece, then a separator piece and one zero per
				// decimal, and a second section built the same way. This branch does not use the
				// width value.
				if ((wAddLabel.GetFlags() & FormatFlags.LF_LEADZEROS) != 0)
				{
					string NumberResults;
					if ((wAddLabel.GetFlags() & FormatFlags.LF_SIGN) != 0)
						NumberResults = CacheDecoder.LookupString(1405707072) + new string('0', wkacdNumber - 1);
					else NumberResults = new string('0', wkacdNumber);
					NumberResults = NumberResults
								  + CacheDecoder.LookupString(1405703273)
								  + new string('0', wAddLabel.GetDecimals());
					string DecimalResults = CacheDecoder.LookupString(1405707029) + new string('0', wkacdNumber - 1);
					DecimalResults = DecimalResults
									 + CacheDecoder.LookupString(1405703273)
									 + new string('0', wAddLabel.GetDecimals());
					wAddLabel.SetPattern(CacheDecoder.LookupString(1405707133)
										  + NumberResults
										  + CacheDecoder.LookupString(1405712768)
										  + DecimalResults
										  + CacheDecoder.LookupString(1405707117));
				}
				else
				{
					// Labels without lead zeros get a pattern that embeds the width, plus a signed
					// or unsigned first section and a second section, each ending with one zero
					// per decimal.
					string resultsSING;
					if ((wAddLabel.GetFlags() & FormatFlags.LF_SIGN) != 0)
						resultsSING = CacheDecoder.LookupString(1405716982);
					else resultsSING = CacheDecoder.LookupString(1405707109);
					resultsSING = resultsSING
								+ CacheDecoder.LookupString(1405703273)
								+ new string('0', wAddLabel.GetDecimals());
					string resultsMult = CacheDecoder.LookupString(1405716943);
					resultsMult = resultsMult
								+ CacheDecoder.LookupString(1405703273)
								+ new string('0', wAddLabel.GetDecimals());
					wAddLabel.SetPattern(CacheDecoder.LookupString(1405695456) + wid.ToString() + CacheDecoder.LookupString(1405701916)
										  + resultsSING + CacheDecoder.LookupString(1405712768)
										  + resultsMult
										  + CacheDecoder.LookupString(1405707117));
				}
			}
			else if ((wAddLabel.GetFlags() & FormatFlags.LF_TEXT) != 0)
				wAddLabel.SetPattern(CacheDecoder.LookupString(1405695456) + wid.ToString() + CacheDecoder.LookupString(1405707117));
		}
		// Every path returns true, so Compile fails only through analyzeFormChar.
		return true;
	}
	private static int countChar(string s, char ch)
	{
		// Null counts as no occurrences.
		if (s == null) return 0;
		int u = 0;
		foreach (char c in s)
			if (c == ch) u++;
		return u;
	}

	private static string changeDecSeparator(string num, char ch)
	{
		// Swaps the separator only when the number holds exactly one of the other character.
		// "12.5" becomes "12,5", but "1.234.567" is left unchanged. Any ch other than ',' or '.'
		// leaves num as it is.
		if (ch == ',')
		{
			if (countChar(num, '.') == 1) num = num.Replace('.', ch);
		}
		else if (ch == '.')
		{
			if (countChar(num, ',') == 1) num = num.Replace(',', ch);
		}
		return num;
	}

	private string addLeadZeros(string str, FormatSpec wAddLabel)
	{
		// Acts only for LF_LEADZEROS labels whose text starts with a space. Each space before the
		// first other character becomes '0', and later spaces stay: "  12.5" becomes "0012.5".
		if ((wAddLabel.GetFlags() & FormatFlags.LF_LEADZEROS) == 0) return str;
		if (str[0] != ' ') return str;
		System.Text.StringBuilder st = new System.Text.StringBuilder();
		bool flago = true;
		for (int i = 0; i < str.Length; i++)
		{
			if (str[i] == ' ')
			{
				st.Append(flago ? '0' : str[i]);
			}
			else
			{
				st.Append(str[i]);
				flago = false;
			}
		}
		return st.ToString();
	}
	/// <summary>
	/// Tisk dodavky predpripravenim vystupu do jendoho bloku
	/// </summary>
	/// <param name="str">vraceny tisk</param>
	public bool Render(out string str)
	{
		// When not compiled, shows the "format not specified" message and returns false with str
		// null.
		str = null;
		if (!format)
		{
			AppHost.ShowErrorMessage(LogLevel3.Error, LocalizedStrings.ResourceString206(), null, null, MessageOptions.None);
			return false;
		}
		System.Text.StringBuilder bigStr = new System.Text.StringBuilder();

		int k = 0;
		foreach (char hajs in fade)
		{
			if (hajs != FieldMarker)
			{
				// obycejny znak
				bigStr.Append(hajs); continue;
			}

			// specialni znak
			FormatSpec wAddLabel = formatWidth.GetItemAt(k);
			// The value comes from the spec's field. A field missing from the collection is
			// treated as an empty, unset value.
			FormFieldValue wCRD_FormItem = GetFields()[wAddLabel.GetLabel().GetField()];

			if (wCRD_FormItem == null)
				wCRD_FormItem = new FormFieldValue();
			// With the \r switch, set coordinate fields are passed through the user's reduction
			// settings. The reduced number replaces the value in wCRD_FormItem before it is
			// printed.
			if (
				wCRD_FormItem.IsSet() &&
				(wAddLabel.GetFlags() & FormatFlags.LF_COORD) != 0 &&
				(FormFlags & CompileFlags.FSF_RightField) != 0)
			{
				GCoordinate.CoordinateType wGeoResultType = GCoordinate.CoordinateType.TypeUnknown;

				if ((wAddLabel.GetFlags() & FormatFlags.LF_COORD_X) != 0)
					wGeoResultType = GCoordinate.CoordinateType.TypeX;
				else if ((wAddLabel.GetFlags() & FormatFlags.LF_COORD_Y) != 0)
					wGeoResultType = GCoordinate.CoordinateType.TypeY;
				else if ((wAddLabel.GetFlags() & FormatFlags.LF_COORD_Z) != 0)
					wGeoResultType = GCoordinate.CoordinateType.TypeZ;
				GCoordinate wGeoZbrComp = AppHost.GetUserSettings().GetReductionSettings().ReduceCoordinate(new GCoordinate(wGeoResultType, wCRD_FormItem.GetNumeric()));
				wCRD_FormItem.SetNumeric((double)wGeoZbrComp);
			}
			// With the \0 switch, unset fields are given 0 before the printing step.
			if (!wCRD_FormItem.IsSet() && (FormFlags & CompileFlags.FSF_LeadZeros) != 0)
				wCRD_FormItem.SetNumeric(0);
			// priprava dat pro tisk
			double number = wCRD_FormItem.GetNumeric();

			if (wCRD_FormItem.IsSet())
			{
				string s = string.Empty;
				AngleUnit wAngleUnits_decDegYpsilon = GetUnitProvider().GetDisplaySettings().AngleFormat;

				// Geographic B/L fall back to the DistanceFormat display setting, and HZ/Z
				// measurements fall back to AngleFormat. In both cases, unit flags on the label
				// override the fallback through ResolveAngleFormat.
				if (wAddLabel.IsAngleLabel())
				{
					wAngleUnits_decDegYpsilon = GetUnitProvider().GetDisplaySettings().DistanceFormat;
					number = new GAngle(wCRD_FormItem.GetNumeric()).ToUnit(
						wAddLabel.ResolveAngleFormat(wAngleUnits_decDegYpsilon));
				}
				else if (wAddLabel.IsAngleMeasure())
				{
					wAngleUnits_decDegYpsilon = GetUnitProvider().GetDisplaySettings().AngleFormat;
					number = new GAngle(wCRD_FormItem.GetNumeric()).ToUnit(
						wAddLabel.ResolveAngleFormat(wAngleUnits_decDegYpsilon));
				}
				if ((wAddLabel.GetFlags() & FormatFlags.LF_NUMBER) != 0)
				{
					// Numbers are marked right-aligned on the spec itself, so exact-width
					// truncation always keeps their rightmost characters.
					wAddLabel.SetFlags(wAddLabel.GetFlags() | FormatFlags.LF_RIGHT);
					// Rounding uses the label's decimals and the field's data type before the
					// pattern is applied.
					number = ValueFormatter.RoundValue(number, wAddLabel.GetDecimals(), wCRD_FormItem.GetDataType());
					s = string.Format(wAddLabel.GetPattern(), number);
					if (wAddLabel.IsAngleLabel() || wAddLabel.IsAngleMeasure())
					{
						// Angle text is rewritten into its unit form only when the label has 'U'
						// or names no angle unit. expandLeadZeros then brings the result back to
						// the pattern width where it can.
						int wiggm = s.Length;
						if (wAddLabel.AddsUnits() || !wAddLabel.HasAngleUnits())
							s = ValueFormatter.ApplyAngleFormat(s, wAddLabel.ResolveAngleFormat(wAngleUnits_decDegYpsilon));
						s = expandLeadZeros(s, wiggm);
					}
					else if ((FormFlags & CompileFlags.FSF_AlignFull) != 0)
					{
						int wiggm = s.Length;
						// The \s switch groups thousands, then expandLeadZeros brings the result
						// back to the original width where it can.
						s = ValueFormatter.GroupThousands(s);
						s = expandLeadZeros(s, wiggm);
					}
					// The \d switch writes the decimal separator as a comma.
					if ((FormFlags & CompileFlags.FSF_DecimalTermInComma) != 0)
						s = changeDecSeparator(s, ',');
					if ((wAddLabel.GetFlags() & FormatFlags.LF_EXACTWIDTH) != 0)
					{
						// With '#', the number is truncated first, then its leading spaces are
						// turned into zeros when the label also has '0'.
						s = checkPrintRecord(s, wAddLabel);
						s = addLeadZeros(s, wAddLabel);
					}
				}
				if ((wAddLabel.GetFlags() & FormatFlags.LF_TEXT) != 0)
				{
					string w;
					// recodovani textu pro tisk
					if ((wAddLabel.GetFlags() & FormatFlags.LF_CODE) != 0)
						w = CodeTableRegistry.GetCodeTable().ComposeCode(wCRD_FormItem.GetText());
					else w = wCRD_FormItem.GetText();
					// An empty type or precision prints as a fixed placeholder instead of nothing.
					if ((wAddLabel.GetFlags() & (FormatFlags.LF_TYPE | FormatFlags.LF_PREC)) != 0
						&& String.IsNullOrEmpty(w)) w = CacheDecoder.LookupString(1405707080);
					// Width 0 prints the text at its own length, with no padding.
					if (wAddLabel.GetWidth() <= 0)
					{
						s = w;
					}
					else
					{
						// With no alignment given, identifiers are right-aligned and other text
						// left-aligned. The choice is stored on the spec and kept for later
						// records.
						if ((wAddLabel.GetFlags() & (FormatFlags.LF_LEFT | FormatFlags.LF_RIGHT)) == 0)
						{
							if ((wAddLabel.GetFlags() & FormatFlags.Identifier) != 0)
								wAddLabel.SetFlags(wAddLabel.GetFlags() | FormatFlags.LF_RIGHT);
							else wAddLabel.SetFlags(wAddLabel.GetFlags() | FormatFlags.LF_LEFT);
						}
						// Truncates only under '#', then pads through the pattern and applies lead
						// zeros.
						string cutText = checkPrintRecord(w, wAddLabel);
						s = string.Format(wAddLabel.GetPattern(), cutText);
						s = addLeadZeros(s, wAddLabel);
					}

				}
				bigStr.Append(s);
			}
			else
				bigStr.Append(new string(' ', wAddLabel.GetWidth()));
			// k moves on only at markers, keeping it paired with the spec order.
			k++;
		}
		// jeden velky retezec pro tisk
		str = bigStr.ToString();
		return true;
	}
	/// <summary>
	/// Dekodovani skladby tisku na zadane vlastnosti
	/// </summary>
	public bool ParseFormatFlags()
	{
		// Empty text returns false and leaves the flags as they were; otherwise all five flags and
		// the body are reset first.
		if (String.IsNullOrEmpty(GetFormatString())) return false;
		SetFixedFlag(false);
		SetZeroFlag(false);
		SetReverseFlag(false);
		SetSkipFlag(false);
		SetDateFlag(false);
		SetFormatBody(string.Empty);
		int i = 0;
		// f, 0, r, s and d each set one flag. Any other character after a backslash is skipped
		// together with it. A format that ends right after a switch backslash returns false, and
		// the flags set before it stay set. "\f\0<n:5>" sets the fixed and zero flags and leaves
		// body "<n:5>".
		while (i < GetFormatString().Length && GetFormatString()[i] == '\\')
		{
			if (i == GetFormatString().Length - 1) return false;
			char ch = char.ToLower(GetFormatString()[++i]);
			if (ch == 'f') SetFixedFlag(true);
			else if (ch == '0') SetZeroFlag(true);
			else if (ch == 'r') SetReverseFlag(true);
			else if (ch == 's') SetSkipFlag(true);
			else if (ch == 'd') SetDateFlag(true);
			i++;
		}
		SetFormatBody(GetFormatString().Substring(i).Replace(CacheDecoder.LookupString(1405717453), CacheDecoder.LookupString(1405699715)));
		return true;
	}

	/// <summary>
	/// Chybove hlasky pri zpracovani formatovacich znaku
	/// </summary>
	/// <param name="err">kod chyby</param>
	private static string FormatErrToString(FormatResult err)
	{
		// Maps each error code to a localized message. Codes not listed, including Ok, are logged
		// and get the general error message.
		switch (err)
		{
		case FormatResult.fmError: return LocalizedStrings.ResourceString199();
		case FormatResult.fmUndefinedLabel: return LocalizedStrings.ResourceString200();
		case FormatResult.fmUnknownLabel: return LocalizedStrings.ResourceString212();
		case FormatResult.fmUnterminatedLabel: return LocalizedStrings.ResourceString213();
		case FormatResult.fmUndefinedWidth: return LocalizedStrings.ResourceString209();
		case FormatResult.fmUndefinedPrecision: return LocalizedStrings.ResourceString208();
		case FormatResult.fmWrongNumber: return LocalizedStrings.ResourceString204();
		case FormatResult.fmFormatNotSpecified: return LocalizedStrings.ResourceString206();
		case FormatResult.fmRecTooShort: return LocalizedStrings.ResourceString205();
		case FormatResult.fmUndefinedNumber: return LocalizedStrings.ResourceString207();
		case FormatResult.fmUndefinedX: return LocalizedStrings.ResourceString210();
		case FormatResult.fmUndefinedY: return LocalizedStrings.ResourceString211();
		case FormatResult.fmNoCodeTable: return LocalizedStrings.ResourceString203();
		case FormatResult.fmCodeEmpty: return LocalizedStrings.ResourceString202();
		case FormatResult.fmUnknownCode: return LocalizedStrings.ResourceString198();
		case FormatResult.fmUndefined: return LocalizedStrings.ResourceString201();
		default: Logger.Log(CacheDecoder.LookupString(1405716928), err, null, LogOptions.None);
			return LocalizedStrings.ResourceString199();
		}
	}
	/// <summary>
	/// Prevod chyboveho hlaseni (kod formatu tisku) na komunikacni hlasku
	/// </summary>
	/// <param name="err">kod chyby</param>
	/// <param name="pos">pozice</param>
	[Marker(2)]
	private static void FormatErrInfo(FormatResult err, FileHandle label, int pos)
	{
		// A positive position puts the message at that place in the given file. Compile passes 0,
		// so its errors always appear as plain messages.
		if (pos > 0)
			AppHost.ShowErrorForDocumentIndex(LogLevel3.Error, FormatErrToString(err), label, pos, null, MessageOptions.None);
		else
			AppHost.ShowErrorMessage(LogLevel3.Error, FormatErrToString(err), null, null, MessageOptions.None);
	}

	/// <summary>
	/// Pokud nastale chyba -> formater zrusen
	/// </summary>
	public bool Compile()
	{
		// Cleared first, so an error in either step leaves Render and parsing disabled until a
		// later Compile succeeds.
		format = false;
		FormatResult h;
		if ((h = analyzeFormChar()) != FormatResult.Ok)
		{
			FormatErrInfo(h, null, 0);
			return false;
		}
		if (!processFormat()) return false;
		format = true;
		return true;
	}

	/// <summary>
	/// Rozbor vstupniho radku do hodnot poli
	/// </summary>
	private FormatResult parseRecord(ResultCollection fields, string line, DocumentState state)
	{
		// k indexes formatWidth and advances once per marker, keeping each value paired with its
		// spec.
		int k = 0;
		if (!format)
		{
			state.GetSettings().SetImportResult(ImportStatus.FormatNotDefined);
			return FormatResult.fmFormatNotSpecified;
		}
		// All fields are reset, so fields not reached on a short line stay unset.
		fields.ResetAll();
		docCharArr();
		int pos = 0;
		bool stop = false;
		int len = line.Length;
		for (int i = 0; i < fade.Length; i++)
		{
			char hajs = fade[i];
			if (stop) break;
			if (hajs != FieldMarker)
			{
				// obycejny znak
				if ((FormFlags & CompileFlags.FSF_Tape) != 0)
				{
					if (pos >= len) return FormatResult.Ok;
					if (separators.Contains(line[pos])) pos++;
				}
				else
				{
					if (pos >= len) return FormatResult.Ok;
					pos++;
				}
				continue;
			}

			// specialni znak
			System.Text.StringBuilder value = new System.Text.StringBuilder();
			FormatSpec wAddLabel = formatWidth.GetItemAt(k);
			FormFieldValue wCRD_FormItem = fields[wAddLabel.GetLabel().GetField()];
			// A field that the collection does not hold aborts the line with UnknownField.
			if (wCRD_FormItem == null)
			{
				Logger.Log(CacheDecoder.LookupString(1405716794), wAddLabel.GetLabel().GetField(), null, LogOptions.None);
				state.GetSettings().SetImportResult(ImportStatus.UnknownField);
				return FormatResult.fmUndefinedLabel;
			}
			FieldDescriptor3 label = wAddLabel.GetLabel();
			// Tape mode ignores widths: it skips separators, then takes characters up to the next
			// separator.
			if ((FormFlags & CompileFlags.FSF_Tape) != 0)
			{
				while (pos < len && separators.Contains(line[pos]))
					pos++;
				while (pos < len && !separators.Contains(line[pos]))
					value.Append(line[pos++]);
			}
			else if (label.GetMarkText()[0] == 'c' && wAddLabel.GetWidth() == 0)
			{
				while (pos < len && !separators.Contains(line[pos]))
					value.Append(line[pos++]);
			}
			else
			{
				// Fixed mode takes exactly width characters. A short line keeps the partial value,
				// which is still converted, and `stop` ends the walk on the next step.
				for (int w = 0; w < wAddLabel.GetWidth(); w++)
				{
					if (pos < len)
						value.Append(line[pos++]);
					else
					{
						stop = true;
						break;
					}
				}
			}
			bool done = false;
			// Point numbers are parsed as a whole identifier into PNTID. A failed parse records
			// the bad text as the current line and sets InvalidNumber. Without a suffix, the
			// prefix (when present) and the number are also written as numbers.
			if (label.GetField() == FormCardField.FORMCRD_NUMBER || label.GetField() == FormCardField.FORMCRD_NUM)
			{
				GPntId pntId;
				if (!GetUnitProvider().TryParsePointId(value.ToString(), out pntId, ParseOptions.Quiet))
				{
					state.GetSettings().SetCurrentLine(value.ToString());
					state.GetSettings().SetImportResult(ImportStatus.InvalidNumber);
					return FormatResult.fmWrongNumber;
				}
				fields[FormCardField.FORMCRD_PNTID].SetPointId(pntId);
				if (!pntId.HasSuffix())
				{
					if (pntId.GetNumPrefix().HasValue())
					{
						FormFieldValue prefix = fields[FormCardField.FORMCRD_NUMPREFIX];
						if (prefix != null)
							prefix.SetNumeric(pntId.GetNumPrefix().GetValue());
					}
					FormFieldValue num = fields[FormCardField.FORMCRD_NUM];
					if (num != null)
						num.SetNumeric(pntId.GetNumber().GetValue());
				}
				done = true;
			}
			// B and L are read with the bearing parser. Blank or unreadable text leaves the field
			// unset and raises no error.
			if (label.GetField() == FormCardField.FORMCRD_B || label.GetField() == FormCardField.FORMCRD_L)
			{
				string text = value.ToString();
				if (!String.IsNullOrWhiteSpace(text))
				{
					GCoordinate.CoordinateType type = label.GetField() == FormCardField.FORMCRD_B
						? GCoordinate.CoordinateType.TypeB
						: GCoordinate.CoordinateType.TypeL;
					GCoordinate coord = GeometryFactory.GetFormatter().ParseBearing(text, type, ParseOptions.Quiet);
					if (coord.HasValue())
						wCRD_FormItem.SetNumeric(coord.RequireValue());
				}
				done = true;
			}
			if (!done)
			{
				// Code, type and precision keep the raw text, blank included. Other kinds pick the
				// allowed number syntax: u, x, y and z allow a sign and decimals, a and d allow
				// decimals, i and n plain digits. Any other kind fails with fmError.
				char kind = label.GetMarkText()[0];
				if (kind == 'c' || kind == 't' || kind == 'p')
					wCRD_FormItem.SetText(value.ToString());
				else
				{
					ValueFormatter.ScanOptions scan = ValueFormatter.ScanOptions.None;
					switch (kind)
					{
					case 'u':
					case 'x':
					case 'y':
					case 'z':
						scan = ValueFormatter.ScanOptions.Decimal | ValueFormatter.ScanOptions.Signed;
						break;
					case 'a':
						scan = ValueFormatter.ScanOptions.Decimal;
						break;
					case 'd':
						scan = ValueFormatter.ScanOptions.Decimal;
						break;
					case 'i':
					case 'n':
						break;
					default:
						return FormatResult.fmError;
					}
					// A blank numeric value leaves the field unset and moves on to the next spec.
					if (String.IsNullOrWhiteSpace(value.ToString()))
					{
						k++;
						continue;
					}
					// The text must pass both IsValidNumber and ParseDouble; a failure in either
					// records the text and sets InvalidNumber.
					if (!GetUnitProvider().IsValidNumber(value.ToString(), scan, ParseOptions.Plain))
					{
						state.GetSettings().SetCurrentLine(value.ToString());
						state.GetSettings().SetImportResult(ImportStatus.InvalidNumber);
						return FormatResult.fmWrongNumber;
					}
					try
					{
						wCRD_FormItem.SetNumeric(RecordFormat.ParseDouble(value.ToString()));
					}
					catch
					{
						state.GetSettings().SetCurrentLine(value.ToString());
						state.GetSettings().SetImportResult(ImportStatus.InvalidNumber);
						return FormatResult.fmWrongNumber;
					}
				}
			}
			k++;
		}
		return FormatResult.Ok;
	}

	public bool TryParseInput(ResultCollection fields, string line, DocumentState state, int index, FileHandle file, long position)
	{
		// Any parse error is returned as false, and the state settings already hold the import
		// result.
		if (parseRecord(fields, line, state) != FormatResult.Ok) return false;
		FormFieldValue prefix = fields[FormCardField.FORMCRD_NUMPREFIX];
		// A prefix not set by the line is taken from the user's reduction settings.
		if (!prefix.IsSet())
			prefix.SetNumeric(AppHost.GetUserSettings().GetReductionSettings().GetNumberPrefix().GetValue());
		return true;
	}

	public bool FormatPoint(GPoint point, out string str)
	{
		// All fields are cleared so nothing from the previous point is printed.
		GetFields().ResetAll();
		FormFieldValue lineItem = GetFields()[FormCardField.FORMCRD_LINE];
		int next = GetRecordIndex() + 1;
		SetRecordIndex(next);
		lineItem.SetNumeric(next);
		// A point number with a suffix gets 0 for both prefix and number; the full text form still
		// goes into NUMBER below.
		if (point.PntId().HasSuffix())
		{
			GetFields()[FormCardField.FORMCRD_NUMPREFIX].SetNumeric(0d);
			GetFields()[FormCardField.FORMCRD_NUM].SetNumeric(0d);
		}
		else
		{
			GetFields()[FormCardField.FORMCRD_NUMPREFIX].SetNumeric(point.PntId().GetNumPrefix().GetValue());
			GetFields()[FormCardField.FORMCRD_NUM].SetNumeric(point.PntId().GetNumber().GetValue());
		}
		GetFields()[FormCardField.FORMCRD_NUMBER].SetText(GeometryFactory.GetFormatter().Format(point.PntId(), ValueFormatter.FormatOptions.Full).Trim());
		GetFields()[FormCardField.FORMCRD_FSU].SetNumeric((int)point.PntId().GetCadastreNo());
		GetFields()[FormCardField.FORMCRD_ZPMZ].SetNumeric(point.PntId().GetZpmzNo().Value());
		GetFields()[FormCardField.FORMCRD_FSU_MER].SetNumeric((int)point.GetCadastreNo());
		GetFields()[FormCardField.FORMCRD_ZPMZ_MER].SetNumeric((int)point.GetZpmzNo());
		GetFields()[FormCardField.FORMCRD_CODE].SetText(point.IsPntCodeValid() ? point.GetCode().GetText() : string.Empty);
		GetFields()[FormCardField.FORMCRD_NOTE].SetText(point.HasNote2() ? point.GetNote() : string.Empty);
		GPntType type = point.GetType();
		if (type.HasValue())
			GetFields()[FormCardField.FORMCRD_TYPE].SetText(point.GetType().ToStringOrEmpty());
		GPntPrec prec = point.GetPrecisionAlt();
		GetFields()[FormCardField.FORMCRD_PREC].SetText(prec.ToText());
		GPntOrigin origin = point.GetOrigin();
		if (origin.HasValue())
			GetFields()[FormCardField.FORMCRD_ORIGIN].SetText(point.GetOrigin().ToStringOrEmpty());
		if (point.HasCoordinateA())
			GetFields()[FormCardField.FORMCRD_X].SetNumeric(point.GetXValue());
		if (point.HasCoordinateB())
			GetFields()[FormCardField.FORMCRD_Y].SetNumeric(point.GetYValue());
		if (point.HasCoordinateC())
			GetFields()[FormCardField.FORMCRD_Z].SetNumeric(point.GetZValue());
		if (point.GetSecondaryGeometry().HasCoordinateA())
			GetFields()[FormCardField.FORMCRD_X2].SetNumeric((double)point.GetSecondaryGeometry().GetCoordinateA());
		if (point.GetSecondaryGeometry().HasCoordinateB())
			GetFields()[FormCardField.FORMCRD_Y2].SetNumeric((double)point.GetSecondaryGeometry().GetCoordinateB());
		if (point.GetSecondaryGeometry().HasCoordinateC())
			GetFields()[FormCardField.FORMCRD_Z2].SetNumeric((double)point.GetSecondaryGeometry().GetCoordinateC());
		// Geographic values come from the point's own geographic geometry. When that is not ready,
		// a conversion from the primary geometry through the origin point is tried.
		GPntGeometry geo = point.GetGeographicGeometry().GetTypedItem();
		if (!geo.IsReady())
			AppHost.GetOriginPoint().TryGetGeometry(point.GetPrimaryGeometry(), out geo);
		if (geo.HasCoordinateD())
		{
			// Latitude is stored both as one angle and as separate degree, minute and second
			// fields.
			GAngle lat = new GAngle((double)geo.GetCoordinateD());
			GetFields()[FormCardField.FORMCRD_B].SetNumeric((double)lat);
			double deg, min, sec;
			lat.ToDms(out deg, out min, out sec);
			GetFields()[FormCardField.FORMCRD_BD].SetNumeric(deg);
			GetFields()[FormCardField.FORMCRD_BM].SetNumeric(min);
			GetFields()[FormCardField.FORMCRD_BS].SetNumeric(sec);
		}
		// Longitude and its degree, minute and second fields are filled from coordinate E when
		// geo.HasCode() holds.
		if (geo.HasCode())
		{
			GAngle lon = new GAngle((double)geo.GetCoordinateE());
			GetFields()[FormCardField.FORMCRD_L].SetNumeric((double)lon);
			double deg, min, sec;
			lon.ToDms(out deg, out min, out sec);
			GetFields()[FormCardField.FORMCRD_LD].SetNumeric(deg);
			GetFields()[FormCardField.FORMCRD_LM].SetNumeric(min);
			GetFields()[FormCardField.FORMCRD_LS].SetNumeric(sec);
		}
		if (geo.HasNote())
			GetFields()[FormCardField.FORMCRD_H].SetNumeric((double)geo.GetCoordinateF());
		// PREC1 and PREC2 come from the primary and secondary geometry and are set only when each
		// has a value.
		prec = point.GetPrimaryGeometry().GetPrecision();
		if (prec.HasValue())
		{
			prec = point.GetPrimaryGeometry().GetPrecision();
			GetFields()[FormCardField.FORMCRD_PREC1].SetText(prec.ToText());
		}
		prec = point.GetSecondaryGeometry().GetPrecision();
		if (prec.HasValue())
		{
			prec = point.GetSecondaryGeometry().GetPrecision();
			GetFields()[FormCardField.FORMCRD_PREC2].SetText(prec.ToText());
		}
		// Extended info t is written to the FormCardField whose value is 11 + t, for each index
		// the point has.
		for (int t = 0; t < GPoint.ExtendedInfoCount; t++)
		{
			if (point.HasIndex(t))
				GetFields()[(FormCardField)(11 + t)].SetNumeric(point.GetExtendedInfo(t).GetValue());
		}
		// Returns Render's result; on failure str is null.
		if (!Render(out str)) return false;
		return true;
	}

	public bool FormatMeasurement(GDataObject data, out string str)
	{
		str = null;
		GMeasData meas = data as GMeasData;
		// Only GMeasData is handled; anything else returns false with str null.
		if (meas == null) return false;
		GetFields().ResetAll();
		// Unlike FormatPoint, this does not advance the record index.
		GetFields()[FormCardField.FORMCRD_LINE].SetNumeric(GetRecordIndex());
		if (meas.PntId().HasSuffix())
		{
			GetFields()[FormCardField.FORMCRD_NUMPREFIX].SetNumeric(0d);
			GetFields()[FormCardField.FORMCRD_NUM].SetNumeric(0d);
		}
		else
		{
			GetFields()[FormCardField.FORMCRD_NUMPREFIX].SetNumeric(meas.PntId().GetNumPrefix().GetValue());
			GetFields()[FormCardField.FORMCRD_NUM].SetNumeric(meas.PntId().GetNumber().GetValue());
		}
		GetFields()[FormCardField.FORMCRD_NUMBER].SetText(GeometryFactory.GetFormatter().Format(meas.PntId(), ValueFormatter.FormatOptions.Full).Trim());
		GetFields()[FormCardField.FORMMEAS_FSU].SetNumeric((int)meas.PntId().GetCadastreNo());
		GetFields()[FormCardField.FORMMEAS_ZPMZ].SetNumeric(meas.PntId().GetZpmzNo().Value());
		GetFields()[FormCardField.FORMCRD_CODE].SetText(meas.IsPntCodeValid() ? meas.GetCode().GetText() : string.Empty);
		GetFields()[FormCardField.FORMCRD_NOTE].SetText(meas.HasNote2() ? meas.GetNote() : string.Empty);
		// Angles are stored raw; Render converts HZ and Z into the label's unit or the display
		// setting.
		if (meas.HasHzAngle())
			GetFields()[FormCardField.FORMMEAS_HZ].SetNumeric((double)meas.GetHzAngle());
		if (meas.HasZAngle())
			GetFields()[FormCardField.FORMMEAS_Z].SetNumeric((double)meas.GetZAngle());
		if (meas.HasDistance())
			GetFields()[FormCardField.FORMMEAS_D].SetNumeric(meas.GetDistance().ConvertTo(GetUnitProvider().GetDisplaySettings().LengthUnit));
		if (meas.HasHeightDifference())
			GetFields()[FormCardField.FORMMEAS_DH].SetNumeric((double)meas.GetHeightDifference());
		if (meas.HasTargetHeight())
			GetFields()[FormCardField.FORMMEAS_SIG].SetNumeric((double)meas.GetTargetHeight());
		if (!Render(out str)) return false;
		return true;
	}

	/// <summary>
	/// Predpripraveny format dodavky
	/// </summary>
	private sealed class SpecList
	{
		private readonly List<FormatSpec> formatWidth = new List<FormatSpec>();

		public List<FormatSpec> GetItems() { return formatWidth; }

		/// <summary>
		/// Render and parseRecord rely on index l being within the list, which holds because each
		/// marker added one spec.
		/// </summary>
		public FormatSpec GetItemAt(int l)
		{
			return GetItems()[l];
		}

		public FormatSpec FindByField(FormCardField l)
		{
			// Returns the first spec for the field, or null when no label uses it.
			return GetItems().Where(m => m.GetLabel().GetField() == l).FirstOrDefault();
		}
	}
	/// <summary>
	/// udaje o labelu ze souboru pro tisk
	/// </summary>
	private sealed class FormatSpec
	{
		private FieldDescriptor3 wAddLabelFormCRD;
		private int wAddLabelSize;
		private FormatFlags wAddLabelFlags;
		private string s3;
		private string wAddLabelformat;
		/// <summary>
		/// -1 means no precision was given; getLabelWidthPrecellaments replaces it per type letter.
		/// </summary>
		private int wAddLabelPrecision = -1;

		public FieldDescriptor3 GetLabel() { return wAddLabelFormCRD; }

		public void SetLabel(FieldDescriptor3 l) { wAddLabelFormCRD = l; }

		/// <summary>
		///  sirka pole
		/// </summary>
		public int GetWidth() { return wAddLabelSize; }
		/// <summary>
		///  sirka pole
		/// </summary>
		public void SetWidth(int l) { wAddLabelSize = value(l); }

		/// <summary>
		///  presnost pole
		/// </summary>
		public int GetDecimals() { return wAddLabelPrecision; }
		/// <summary>
		///  presnost pole
		/// </summary>
		public void SetDecimals(int l) { wAddLabelPrecision = l; }

		/// <summary>
		///  priznaky formatovaciho pole
		/// </summary>
		public FormatFlags GetFlags() { return wAddLabelFlags; }
		/// <summary>
		///  priznaky formatovaciho pole
		/// </summary>
		public void SetFlags(FormatFlags l) { wAddLabelFlags = l; }

		public string GetUnitsSpec() { return s3; }

		/// <summary>
		/// Unit words from the label are turned into flags at once and ORed into the existing ones.
		/// </summary>
		public void SetUnitsSpec(string l)
		{
			s3 = l;
			analyzeFormText(s3);
		}

		public bool IsAngleLabel()
		{
			return GetLabel().GetField() == FormCardField.FORMCRD_B || GetLabel().GetField() == FormCardField.FORMCRD_L;
		}

		public bool IsAngleMeasure()
		{
			return GetLabel().GetField() == FormCardField.FORMMEAS_HZ || GetLabel().GetField() == FormCardField.FORMMEAS_Z;
		}
		/// <summary>
		/// Maji se pouzit prirazene je jednotky nebo je nutno pouzit jednotky z configurace?
		/// </summary>
		public bool HasAngleUnits()
		{
			return (GetFlags() & FormatFlags.Combined_AngleUnits) != 0;
		}

		public bool AddsUnits()
		{
			return (GetFlags() & FormatFlags.LF_ADDUNITS) != 0;
		}

		/// <summary>
		/// Formatovaci retezec pro C#
		/// </summary>
		public string GetPattern() { return wAddLabelformat; }
		/// <summary>
		/// Formatovaci retezec pro C#
		/// </summary>
		public void SetPattern(string l) { wAddLabelformat = l; }
		/// <summary>
		/// Analyza parametru pro tisk - pres prom Addformat
		/// </summary>
		private void analyzeFormText(string s)
		{
			if (String.IsNullOrWhiteSpace(s)) return;
			// Each comma-separated word is matched without regard to case against the known unit
			// names; unknown words are ignored.
			foreach (string w in s.Split(','))
			{
				string wIter = w.ToUpper();
				if (wIter == CacheDecoder.LookupString(1405717446))
					SetFlags(GetFlags() | FormatFlags.LF_ANGLEUNITS_DEG);
				else if (wIter == CacheDecoder.LookupString(1405717464))
					SetFlags(GetFlags() | FormatFlags.LF_ANGLEUNITS_DMS);
				else if (wIter == CacheDecoder.LookupString(1405717458))
					SetFlags(GetFlags() | FormatFlags.LF_ANGLEUNITS_RAD);
				else if (wIter == CacheDecoder.LookupString(1405717284))
					SetFlags(GetFlags() | FormatFlags.LF_ANGLEUNITS_GON);
				else if (wIter == CacheDecoder.LookupString(1405691089))
					SetFlags(GetFlags() | FormatFlags.LF_ADDUNITS);
			}
		}
		/// <summary>
		/// Jednotky uhlu pro tento label
		/// </summary>
		public AngleUnit ResolveAngleFormat(AngleUnit aw)
		{
			// When several unit flags are set, the first match in the order DEG, DMS, RAD, GON
			// wins. With none set, the caller's fallback aw is returned.
			if ((GetFlags() & FormatFlags.LF_ANGLEUNITS_DEG) != 0) return AngleUnit.DegDecimal;
			if ((GetFlags() & FormatFlags.LF_ANGLEUNITS_DMS) != 0) return AngleUnit.Dms;
			if ((GetFlags() & FormatFlags.LF_ANGLEUNITS_RAD) != 0) return AngleUnit.Rad;
			if ((GetFlags() & FormatFlags.LF_ANGLEUNITS_GON) != 0) return AngleUnit.Gon;
			return aw;
		}
		/// <summary>
		/// Vytvori popis parametru
		/// </summary>
		public string Describe()
		{
			// Combines the mark text and the flags into one text through a looked-up format
			// string.
			return string.Format(CacheDecoder.LookupString(1405717310), GetLabel().GetMarkText(), GetFlags());
		}

		private static int value(int l) { return l; }
	}
	/// <summary>
	/// Navratove hodnoty z analyzy cisla
	/// </summary>
	private enum FormatResult
	{
		/// <summary>
		/// Only Ok means success; every other value has a message in FormatErrToString.
		/// </summary>
		Ok = 0,
		fmError,
		fmUndefinedLabel,
		fmUnknownLabel,
		fmUnterminatedLabel,
		fmUndefinedWidth,
		fmUndefinedPrecision,
		fmWrongNumber,
		fmFormatNotSpecified,
		fmRecTooShort,
		fmUndefinedNumber,
		fmUndefinedX,
		fmUndefinedY,
		fmNoCodeTable,
		fmCodeEmpty,
		fmUnknownCode,
		fmUndefined
	}
	/// <summary>
	/// Options of a whole format, set by its leading backslash switches (\f, \0, \r, \s, \d).
	/// </summary>
	[Flags]
	private enum CompileFlags
	{
		/// <summary>
		/// Tape mode (\f) makes parseRecord split input at separators instead of fixed widths.
		/// </summary>
		FSF_Tape = 1,
		FSF_LeadZeros = 2,
		FSF_RightField = 4,
		/// <summary>
		/// Set by \s; Render then groups thousands in numbers other than angles.
		/// </summary>
		FSF_AlignFull = 8,
		FSF_DecimalTermInComma = 16
	}
	/// <summary>
	/// Priznaky pro formatovaci znaky
	/// </summary>
	[Flags]
	public enum FormatFlags
	{
		LF_NUMBER = 1,
		LF_TEXT = 2,
		LF_CODE = 4,
		LF_TYPE = 8,
		LF_PREC = 16,
		LF_LEADZEROS = 32,
		LF_SIGN = 64,
		/// <summary>
		/// Set whenever a label gives digits for its width.
		/// </summary>
		LF_FIXED = 128,
		LF_LEFT = 256,
		LF_RIGHT = 512,
		LF_COORD = 1024,
		/// <summary>
		/// Text fields with this flag default to right alignment in Render.
		/// </summary>
		Identifier = 2048,
		/// <summary>
		/// Set by '#'; allows checkPrintRecord to shorten values that are wider than the field.
		/// </summary>
		LF_EXACTWIDTH = 4096,
		LF_GEOGRAPHIC = 0x2000,
		LF_ANGLE = 0x4000,
		/// <summary>
		/// za uhly se pripoji jednotky
		/// </summary>
		LF_ADDUNITS = 0x8000,

		/// <summary>
		/// X souradnice
		/// </summary>
		LF_COORD_X = 0x10000,
		/// <summary>
		/// Y souradnice
		/// </summary>
		LF_COORD_Y = 0x20000,
		/// <summary>
		/// Z souradnice
		/// </summary>
		LF_COORD_Z = 0x40000,

		/// <summary>
		/// degree
		/// </summary>
		LF_ANGLEUNITS_DEG = 0x100000,
		/// <summary>
		/// Dms
		/// </summary>
		LF_ANGLEUNITS_DMS = 0x200000,
		LF_ANGLEUNITS_RAD = 0x400000,
		/// <summary>
		/// gon
		/// </summary>
		LF_ANGLEUNITS_GON = 0x800000,

		/// <summary>
		/// Any of the four unit bits counts as an explicit angle unit in HasAngleUnits.
		/// </summary>
		Combined_AngleUnits = LF_ANGLEUNITS_DEG | LF_ANGLEUNITS_GON | LF_ANGLEUNITS_RAD | LF_ANGLEUNITS_DMS,

		/// <summary>
		/// Holds the same bits as Combined_AngleUnits.
		/// </summary>
		Combined_UnitsSet = Combined_AngleUnits,
	}
}
