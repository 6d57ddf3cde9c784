/*
 * Builds the text report for a pair of imported points against the fields configured for a data
 * source, and also serves as a small text holder with a frozen flag. Fill first normalizes the
 * identifiers of points 0 and 1. For each configured field it then formats one part, choosing the
 * format by which of the two points carries a value, and joins the parts with a separator picked
 * by the GeometricSplit flag. It adds an options part, stores the text only when something was
 * produced, and finally freezes the report. Append and the static factories make new reports
 * instead of changing existing ones.
 */
using System.Text;
using Zalsatra.Core.BaseTypes;

/**
 * Třída pro práci s označkami.
 */
sealed class ValidationReport : IFrozen
{
	#region Datove polozky
	/// <summary>
	/// Set to true only at the end of a full Fill. The setter is private, so outside code can carry
	/// the flag over only through the copy constructor.
	/// </summary>
	private bool frozen;
	/// <summary>
	/// Null until set; ToString returns it unchanged, so it can return null.
	/// </summary>
	private string text;
	#endregion

	#region Konstrukce

	/**
	 * Defaultní konstruktor.
	 */
	public ValidationReport()
	{
	}

	/**
	 * Kopírovací konstruktor.
	 *
	 * @param tag  Instance třídy.
	 */
	public ValidationReport( ValidationReport l )
	{
		// A copy takes over both the frozen flag and the text.
		this.SetFrozen( l.IsFrozen() );
		this.SetText( l.GetText() );
	}

	/**
	 * Konstruktor třídy.
	 *
	 * @param index  Dávka importovaných bodů.
	 * @param dataSrc   Aktivní zdroj dat.
	 */
	public ValidationReport( PointImportBatch index, DateValue dataSrc ) : this()
	{
		// Fill's result is discarded. If Fill returns before its end, the report keeps a null text
		// and is not frozen.
		this.Fill( index, dataSrc );
	}

	#endregion

	#region Tridni metody

	public bool IsFrozen()
		=> this.frozen;

	/**
	 * Platnost objektu.
	 *
	 * @param valid  true = platný objekt.
	 */
	private void SetFrozen( bool l )
	{
		this.frozen = l;
	}
	/**
	 * Vrátí text označky.
	 */
	public string GetText()
		=> this.text;

	/**
	 * Nastaví text označky.
	 * 
	 * @param s  Text označky.
	 */
	public void SetText( string l )
	{
		this.text = l;
	}

	/// <summary>
	/// Uses the copy constructor, so the clone keeps this report's frozen flag.
	/// </summary>
	protected ValidationReport Clone()
	{
		return new ValidationReport( this );
	}

	/**
	 * @{inheritdoc}
	 */
	public override string ToString()
		=> this.GetText();

	/**
	 * Spojí dva textové atributy do jednoho (zřetězení).
	 *
	 * @param tag  Atribut.
	 *
	 * @return Výsledný sloučený atribut.
	 */
	public ValidationReport Append( ValidationReport l )
	{
		// Builds a new report, leaving this one and the argument unchanged. With blank own text,
		// the result holds only the argument's text; otherwise both texts are wrapped in looked-up
		// strings, even when the argument's text is blank.
		ValidationReport tag = this.Clone();
		if (string.IsNullOrWhiteSpace( this.GetText() ))
		{
			tag.SetText( l.GetText() );
		}
		else
		{
			tag.SetText( CacheDecoder.LookupString( 1405684098 ) + this.GetText() + CacheDecoder.LookupString( 1405684122 ) + l.GetText() + CacheDecoder.LookupString( 1405694454 ) );
		}

		return tag;
	}

	/**
	 * Přídavek k atributu.
	 *
	 * @param stream   Atribut.
	 * @param text     Přidávaný text.
	 * @param options  Volby importu.
	 */
	private void AppendPart( StringBuilder stream, string text, PointImportBatch.ImportFlags options )
	{
		// A separator goes in only when something was written before and the new text is not
		// blank. For example, "A" followed by "B" gives A, separator, B, while an empty builder
		// takes "B" alone.
		if (stream.Length > 0 && !string.IsNullOrWhiteSpace( text ))
		{
			if ((options & PointImportBatch.ImportFlags.GeometricSplit) != 0) // S geometrickým členěním.
			{
				stream.Append( CacheDecoder.LookupString( 1405684200 ) );
			}
			else
			{
				stream.Append( CacheDecoder.LookupString( 1405683065 ) );
			}
		}

		stream.Append( text );
	}

	public static ValidationReport CreateMessage( string name, string value, string desc )
	{
		ValidationReport tag = new ValidationReport();

		// A blank description is only logged; the report is still built with it.
		if (string.IsNullOrWhiteSpace( desc ))
		{
			Logger.Log( CacheDecoder.LookupString( 1405684195 ) );
		}

		tag.SetText( string.Format( CacheDecoder.LookupString( 1405683329 ), name, value, desc ) );
		return tag;
	}

	public static ValidationReport CreateForField( string s, DateValue p )
	{
		ValidationReport tag = new ValidationReport();

		tag.SetFrozen( false );

		// Looks up the field named by the source's key name. When it is missing, this is logged
		// and the alias argument below becomes null.
		ConfigEntry attr = p.FindField( p.GetKeyName() );
		if (attr == null)  // Pro daný datový zdroj nemáme nastavený atribut.
		{
			Logger.Log( CacheDecoder.LookupString( 1405684013 ), p, null, Logger.LogOptions.None );
		}

		// A blank value is only logged; the text is still formatted with it.
		if (string.IsNullOrWhiteSpace( s ))
		{
			Logger.Log( CacheDecoder.LookupString( 1405684018 ), p, null, Logger.LogOptions.None );
		}

		// attr may be null here when the lookup above found nothing; the alias is then left empty.
		tag.SetText( string.Format( CacheDecoder.LookupString( 1405683329 ), p.GetTableName(), attr?.GetAlias(), s ) );

		return tag;
	}

	public static ValidationReport CreateForField( Zalsatra.Core.BaseTypes.GDbId l, DateValue m )
	{
		// Passes the id's GetId() result on to the string overload.
		return CreateForField( l.GetId(), m );
	}

	/**
	 * Sestaví text atributu odsazení podle toho, které souřadnice jsou známé.
	 *
	 * @param c1  Souřadnice bodu 1.
	 * @param c2  Souřadnice bodu 2.
	 * @param val1  Název zdroje.
	 * @param val2  Kód atributu.
	 *
	 * @return Text atributu odsazení.
	 */
	private string FormatCoordinatePair( GCoordinate c1, GCoordinate c2, string val1, string val2 )
	{
		// Stays null when neither coordinate has a value, and AppendPart then adds nothing.
		string s = null;

		// Jen souřadnice prvního bodu je definována.
		if (c1.HasValue() && !c2.HasValue())
		{
			s = string.Format( CacheDecoder.LookupString( 1405683989 ), val1, val2, GeometryFactory.GetFormatter().Format( c1 ) );
		}
		// Jen souřadnice druhého bodu je definována.
		else if (!c1.HasValue() && c2.HasValue())
		{
			s = string.Format( CacheDecoder.LookupString( 1405683989 ), val1, val2, GeometryFactory.GetFormatter().Format( c2 ) );
		}
		// Souřadnice obou bodů jsou definovány.
		else if (c1.HasValue() && c2.HasValue())
		{
			s = string.Format( CacheDecoder.LookupString( 1405684066 ), val1, val2,
				GeometryFactory.GetFormatter().Format( c1 ),
				GeometryFactory.GetFormatter().Format( c2 ) );
		}

		return s;
	}

	/**
	 * Převezme údaje z identifikátoru bodu.
	 *
	 * @param index  Dávka bodů.
	 * @param frame  Pořadí bodu.
	 *
	 * @return Bool.
	 */
	private bool NormalizePoint( PointImportBatch l, int m )
	{
		// An identifier that is not ready leaves the point untouched.
		if (!l.GetPoints()[m].GetId().IsReady())
		{
			return true;
		}

		// Swaps the identifier for its typed item, so its cadastre and ZPMZ parts can be read and
		// copied into the point's own fields.
		l.GetPoints()[m].SetId( l.GetPoints()[m].GetId().GetTypedItem() );
		GPntId pnt = l.GetPoints()[m].GetId();
		if (pnt.GetCadastreNo().HasValue())
		{
			l.GetPoints()[m].SetCadastreNo( pnt.GetCadastreNo() );
		}

		if (pnt.GetZpmzNo().HasValue())
		{
			l.GetPoints()[m].SetZpmzNo( pnt.GetZpmzNo() );
		}

		// Finally replaces the identifier with one built only from its number, after its other parts
		// have been copied into separate fields.
		l.GetPoints()[m].SetId( new GPntId( l.GetPoints()[m].GetId().GetNumber() ) );

		return true;
	}

	private bool Fill( PointImportBatch i, DateValue p )
	{
		this.SetFrozen( false );

		// Only points 0 and 1 of the batch are read, so the batch must hold at least two points.
		if (!this.NormalizePoint( i, 0 ))
		{
			return false;
		}

		if (!this.NormalizePoint( i, 1 ))
		{
			return false;
		}

		// The table name is the first format argument of every part.
		string name = p.GetTableName();

		this.SetFrozen( false );
		StringBuilder str = new StringBuilder();

		// Atributy odsazení bodu polohopisu.
		ConfigEntry attrOffsetValue = p.FindField( UiLabels.label11 );
		// The three checks exclude each other, so at most one of them assigns s. If only point 0
		// has a cadastre number, the first format is used; if only point 1 has one, the second; if
		// both have one, the pair format; if neither has one, s stays null and nothing is
		// appended.
		if (attrOffsetValue != null)
		{
			string s = null;
			GCadastreNo cad = i.GetPoints()[0].GetCadastreNo();
			if (cad.HasValue())
			{
				cad = i.GetPoints()[1].GetCadastreNo();
				if (!cad.HasValue())
				{
					s = string.Format( CacheDecoder.LookupString( 1405683989 ), name, attrOffsetValue.GetAlias(), i.GetPoints()[0].GetCadastreNo().GetValue() );
				}
			}

			cad = i.GetPoints()[0].GetCadastreNo();
			if (!cad.HasValue())
			{
				cad = i.GetPoints()[1].GetCadastreNo();
				if (cad.HasValue())
				{
					s = string.Format( CacheDecoder.LookupString( 1405684056 ), name, attrOffsetValue.GetAlias(), i.GetPoints()[1].GetCadastreNo().GetValue() );
				}
			}

			cad = i.GetPoints()[0].GetCadastreNo();
			if (cad.HasValue())
			{
				cad = i.GetPoints()[1].GetCadastreNo();
				if (cad.HasValue())
				{
					s = string.Format( CacheDecoder.LookupString( 1405684066 ), name, attrOffsetValue.GetAlias(),
						i.GetPoints()[0].GetCadastreNo().GetValue(),
						i.GetPoints()[1].GetCadastreNo().GetValue() );
				}
			}

			this.AppendPart( str, s, i.GetFlags() );
		}

		// Atributy odsazení čísla záznamu.
		ConfigEntry attrOffsetMeasSection = p.FindField( UiLabels.label03 );
		// Same three-way choice as for the cadastre numbers, using the ZPMZ numeric values.
		if (attrOffsetMeasSection != null)
		{
			string s = null;

			GZoneNumber offset = i.GetPoints()[0].GetZpmzNo();
			if (offset.HasValue())
			{
				offset = i.GetPoints()[1].GetZpmzNo();
				if (!offset.HasValue())
				{
					s = string.Format( CacheDecoder.LookupString( 1405683989 ), name, attrOffsetMeasSection.GetAlias(), i.GetPoints()[0].GetZpmzNo().GetNumberValue() );
				}
			}

			offset = i.GetPoints()[0].GetZpmzNo();
			if (!offset.HasValue())
			{
				offset = i.GetPoints()[1].GetZpmzNo();
				if (offset.HasValue())
				{
					s = string.Format( CacheDecoder.LookupString( 1405684056 ), name, attrOffsetMeasSection.GetAlias(), i.GetPoints()[1].GetZpmzNo().GetNumberValue() );
				}
			}

			offset = i.GetPoints()[0].GetZpmzNo();
			if (offset.HasValue())
			{
				offset = i.GetPoints()[1].GetZpmzNo();
				if (offset.HasValue())
				{
					s = string.Format( CacheDecoder.LookupString( 1405684066 ), name, attrOffsetMeasSection.GetAlias(),
						i.GetPoints()[0].GetZpmzNo().GetNumberValue(),
						i.GetPoints()[1].GetZpmzNo().GetNumberValue() );
				}
			}

			this.AppendPart( str, s, i.GetFlags() );
		}

		// Atributy odsazení ČPP/EN.
		string val, val1, val2 = null;
		ConfigEntry attrOffsetParcelIndexReal = p.FindField( UiLabels.label05 );
		if (attrOffsetParcelIndexReal != null)
		{
			if (i.GetPoints()[0].GetId().GetNumber().HasSuffix())
			{
				// Jen první ukazatel je definován
				if (!i.GetPoints()[1].GetId().GetNumber().HasSuffix())
				{
					val1 = attrOffsetParcelIndexReal.GetAlias();
					val = i.GetPoints()[0].GetId().GetNumber().GetSuffix();
					val2 = string.Format( CacheDecoder.LookupString( 1405683989 ), name, val1, val );
				}
				else  // Oba ukazatele jsou definovány
				{
					val1 = attrOffsetParcelIndexReal.GetAlias();
					val = i.GetPoints()[0].GetId().GetNumber().GetSuffix();
					val2 = i.GetPoints()[1].GetId().GetNumber().GetSuffix();
					// val2 first holds the second suffix and is then overwritten by the formatted
					// pair text.
					val2 = string.Format( CacheDecoder.LookupString( 1405684066 ), name, val1, val, val2 );
				}
			}
			else if (!i.GetPoints()[0].GetId().GetNumber().HasSuffix())
			{
				if (i.GetPoints()[1].GetId().GetNumber().HasSuffix())
				{
					// Jen druhý ukazatel je definován
					val1 = attrOffsetParcelIndexReal.GetAlias();
					val = i.GetPoints()[1].GetId().GetNumber().GetSuffix();
					val2 = string.Format( CacheDecoder.LookupString( 1405684056 ), name, val1, val );
				}
			}

			this.AppendPart( str, val2, i.GetFlags() );
		}

		// Atribut odsazení polohových rozdílů.
		ConfigEntry attrOffsetPositionDifference = p.FindField( UiLabels.label06 );
		if (attrOffsetPositionDifference != null)
		{
			// The A, B and C coordinate parts all go through FormatCoordinatePair, which uses one
			// single-value format for either point.
			string text = FormatCoordinatePair( i.GetPoints()[0].GetGeometry().GetCoordinateA(),
				i.GetPoints()[1].GetGeometry().GetCoordinateA(), name, attrOffsetPositionDifference.GetAlias() );

			this.AppendPart( str, text, i.GetFlags() );
		}

		// Atribut odsazení pomocného bodu.
		ConfigEntry attrOffsetAuxiliaryPoint = p.FindField( UiLabels.label07 );
		if (attrOffsetAuxiliaryPoint != null)
		{
			string text = FormatCoordinatePair( i.GetPoints()[0].GetGeometry().GetCoordinateB(),
				i.GetPoints()[1].GetGeometry().GetCoordinateB(), name, attrOffsetAuxiliaryPoint.GetAlias() );

			this.AppendPart( str, text, i.GetFlags() );
		}

		// Atribut odsazení bodu připojení.
		ConfigEntry attrOffsetConnPoint = p.FindField( UiLabels.label08 );
		if (attrOffsetConnPoint != null)
		{
			string text = FormatCoordinatePair( i.GetPoints()[0].GetGeometry().GetCoordinateC(),
				i.GetPoints()[1].GetGeometry().GetCoordinateC(), name, attrOffsetConnPoint.GetAlias() );

			this.AppendPart( str, text, i.GetFlags() );
		}

		// Atribut typu bodu.
		string labelText = null;
		ConfigEntry attrOffsetLabelCenter = p.FindField( UiLabels.label12 );
		if (attrOffsetLabelCenter != null)
		{
			// The point type comes from the batch as a whole, not from each point; without a
			// value, labelText stays null.
			if (i.GetPointType().HasValue())
			{
				labelText = string.Format( CacheDecoder.LookupString( 1405683877 ), name, attrOffsetLabelCenter.GetAlias(), i.GetPointType().ToStringOrEmpty() );
			}

			this.AppendPart( str, labelText, i.GetFlags() );
		}

		// Atribut přesnosti bodu.
		string precText = null;
		ConfigEntry attrOffsetPrecision = p.FindField( UiLabels.label09 );
		if (attrOffsetPrecision != null)
		{
			// Same three-way choice as above, using each point's precision digit value.
			GPntPrec prec = i.GetPoints()[0].GetPrecision();
			if (prec.HasValue())
			{
				prec = i.GetPoints()[1].GetPrecision();
				if (!prec.HasValue())
				{
					precText = string.Format( CacheDecoder.LookupString( 1405683989 ), name, attrOffsetPrecision.GetAlias(), i.GetPoints()[0].GetPrecision().GetDigitValue() );
				}
			}

			prec = i.GetPoints()[0].GetPrecision();
			if (!prec.HasValue())
			{
				prec = i.GetPoints()[1].GetPrecision();
				if (prec.HasValue())
				{
					precText = string.Format( CacheDecoder.LookupString( 1405684056 ), name, attrOffsetPrecision.GetAlias(), i.GetPoints()[1].GetPrecision().GetDigitValue() );
				}
			}

			prec = i.GetPoints()[0].GetPrecision();
			if (prec.HasValue())
			{
				prec = i.GetPoints()[1].GetPrecision();
				if (prec.HasValue())
				{
					precText = string.Format( CacheDecoder.LookupString( 1405684066 ), name, attrOffsetPrecision.GetAlias(),
						i.GetPoints()[0].GetPrecision().GetDigitValue(),
						i.GetPoints()[1].GetPrecision().GetDigitValue() );
				}
			}

			this.AppendPart( str, precText, i.GetFlags() );
		}

		PointImportBatch.ImportFlags bothOptions = PointImportBatch.ImportFlags.OptionA | PointImportBatch.ImportFlags.OptionB;
		// The outer check guarantees at least one option flag, so exactly one branch sets prefix
		// and suffix; both flags together take precedence over either one alone.
		if ((i.GetFlags() & bothOptions) != 0)
		{
			string prefix = string.Empty;
			string suffix = string.Empty;

			if ((i.GetFlags() & bothOptions) == bothOptions)
			{
				prefix = CacheDecoder.LookupString( 1405683891 );
				suffix = CacheDecoder.LookupString( 1405683845 );
			}
			else if ((i.GetFlags() & PointImportBatch.ImportFlags.OptionA) != 0)
			{
				prefix = CacheDecoder.LookupString( 1405707109 );
				suffix = CacheDecoder.LookupString( 1405683845 );
			}
			else if ((i.GetFlags() & PointImportBatch.ImportFlags.OptionB) != 0)
			{
				prefix = CacheDecoder.LookupString( 1405699136 );
				suffix = CacheDecoder.LookupString( 1405683865 );
			}

			if (str.Length > 0)
			{
				// This separator is the one AppendPart uses without GeometricSplit, and it is used
				// here whatever the flags are.
				str.Append( CacheDecoder.LookupString( 1405683065 ) );
			}

			str.Append( CacheDecoder.LookupString( 1405683857 ) + prefix + CacheDecoder.LookupString( 1405683732 ) + suffix + CacheDecoder.LookupString( 1405683826 ) );
		}

		// With no parts produced, the text keeps its previous value, which is null for a new
		// report.
		if (str.Length > 0)
		{
			this.SetText( str.ToString() );
		}

		// Reaching this point always freezes the report, so Fill returns true here.
		this.SetFrozen( true );
		return this.IsFrozen();
	}

	#endregion
}
