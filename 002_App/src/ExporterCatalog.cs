using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Zalsatra.Core.Data.DataSource;

/**
 * Seznam exportérů nalezených v sestavě.
 */
public sealed class ExporterCatalog : CodeGroup
{
	#region Datove polozky

	private ArchiveEntry currentExporter;

	#endregion

	#region Konstrukce

	/**
	 * Konstruktor.
	 *
	 * @param contents  Typy obsahu datového zdroje (0 = všechny).
	 * @param flags     Požadované příznaky.
	 */
	public ExporterCatalog( GDataSource.DataContentsTypes contents, FieldDescriptor.ColumnFlags flags )
	{
		foreach (Type type in FindExporterTypes())
		{
			// Each repository type needs a public parameterless constructor; the loop creates a
			// fresh instance of it just to list its entries.
			foreach (ArchiveEntry entry in (Activator.CreateInstance( type ) as IRepository).GetItems())
			{
				if (!entry.IsListable())
				{
					Logger.Log( CacheDecoder.LookupString( 1405647001 ), entry, null, Logger.LogOptions.None );
				}
				else if (contents == 0 || (entry.GetContentsType() & contents) != 0)
				{
					if ((entry.GetFlags() & flags) != 0)
					{
						// The entry learns its type before being checked again; only entries still
						// valid after that are added to the list.
						entry.SetValueType( type );
						if (entry.IsListable())
						{
							this.GetEntries().Add( entry );
						}
					}
				}
			}
		}

		// The list is sorted once, after all assemblies' types have been collected.
		this.GetEntries().Sort( new ItemComparer() );
	}

	#endregion

	#region Tridni metody

	/**
	 * Aktuální exportér.
	 */
	public ArchiveEntry GetCurrentExporter()
	{
		return currentExporter;
	}

	/**
	 * Nastaví aktuální exportér.
	 */
	public void SetCurrentExporter( ArchiveEntry l )
	{
		currentExporter = l;
	}

	/**
	 * Vyhledá v sestavě třídy s exportéry.
	 */
	public static List<Type> FindExporterTypes()
	{
		Type repositoryType = typeof( IRepository );
		// Scans only the executing assembly; abstract classes are skipped, since CreateInstance
		// cannot make them.
		return Assembly.GetExecutingAssembly().GetTypes()
			.Where( l => l.IsClass && !l.IsAbstract && repositoryType.IsAssignableFrom( l ) )
			.ToList();
	}

	#endregion
}
