using System;
using Zalsatra.Core.BaseTypes;

/**
 * @brief Položka s typem bodu, indexem a titulkem.
 */
public sealed class IndexedPntType : RecordBase2, System.IComparable
{
	#region Properties

	/// Vlastní kod.
	private int index;

	private GPntType pntType;

	/// Titulek v hlavičce.
	private string label;

	#endregion

	#region Konstruktory a destruktory

	public IndexedPntType()
	{
	}

	#endregion

	#region Methods

	/**
	 * Vlastní kod.
	 */
	public int GetIndex()
	{
		return index;
	}

	/**
	 * Nastaví kód.
	 */
	public void SetIndex( int l )
	{
		index = l;
	}

	public GPntType GetPntType()
	{
		return pntType;
	}

	public void SetPntType( GPntType l )
	{
		pntType = l;
	}

	/**
	 * Titulek v hlavičce.
	 */
	public string GetLabel()
	{
		return label;
	}

	/**
	 * Nastaví titulek hlavičky.
	 */
	public void SetLabel( string l )
	{
		label = l;
	}

	public int CompareTo( object item )
	{
		IndexedPntType itemCast = item as IndexedPntType;
		// Anything that is not an IndexedPntType sorts after this item, and the mismatch is
		// logged.
		if (itemCast == null)
		{
			Logger.Log( CacheDecoder.LookupString( 1405770711 ) );
			return 1;
		}

		// Compares the point type with the item's point type.
		return this.GetPntType().CompareTo( itemCast.GetPntType() );
	}

	/**
	 * @{inheritdoc}
	 */
	public override object GetCellValue( ColumnKind type )
	{
		// Text pro hlavičku
		switch (type)
		{
			// Custom1 returns the index as text and Custom2 the label; other column kinds go to
			// the base class.
			case ColumnKind.Custom1:
				return this.GetIndex().ToString();
			case ColumnKind.Custom2:
				return this.GetLabel();
			default:
				return base.GetCellValue( type );
		}
	}
	#endregion
}
