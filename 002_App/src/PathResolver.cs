using System.Linq;
using Zalsatra.Core.Io;

/*
 * Kod k práci s číselníky (klasifikacemi).
 */

/**
 * Třída pro práci s kódovými tabulkami.
 */
public static class PathResolver
{
	public static readonly KnownPath[] KnownPaths = new KnownPath[] {
		new KnownPath( DictionaryKind.Dictionary_First, CacheDecoder.LookupString( 1405713225 ) ),
		new KnownPath( DictionaryKind.Ku_SortedById, CacheDecoder.LookupString( 1405713246 ) ),
		new KnownPath( DictionaryKind.PostalCodes, CacheDecoder.LookupString( 1405713069 ) ),
		new KnownPath( DictionaryKind.Obce, CacheDecoder.LookupString( 1405713058 ) ),
		new KnownPath( DictionaryKind.Okresy, CacheDecoder.LookupString( 1405713073 ) ),
		new KnownPath( DictionaryKind.Regions, CacheDecoder.LookupString( 1405713026 ) ),
		new KnownPath( DictionaryKind.RegionPostalCodes, CacheDecoder.LookupString( 1405713042 ) )
	};

	/**
	 * Vrátí aktuální cestu pro kódy.
	 *
	 * @return Cesta.
	 */
	public static PathName GetPathRoot()
	{
		return AppHost.GetCommands().GetTempFolder().Combine( CacheDecoder.LookupString( 1405713148 ) );
	}

	/**
	 * Vrátí cestu ke klasifikační tabulce.
	 *
	 * @param type Typ klasifikace.
	 *
	 * @return Cesta ke klasifikační tabulce nebo null, pokud se klasifikace
	 * nenašla.
	 */
	public static Zalsatra.Core.Io.GPathName ResolvePath( DictionaryKind type )
	{
		// Returns the first entry for the kind, so an earlier entry wins over any duplicate listed
		// after it.
		KnownPath found = KnownPaths.Where( l => l.GetKind() == type ).FirstOrDefault();

		if (found == null)
		{
			// Kinds not listed in KnownPaths give null, not an exception.
			return null;
		}

		return GetPathRoot().Combine( new PathSegment( found.GetFileName() ) );
	}
}
