/*
 * Exposes entries by position as ChainageItem, or null for other entry types.
 */
using System.Runtime.CompilerServices;

public sealed class ItemCollection2 : EntryCollection
{
	[IndexerName("Entry")]
	public ChainageItem this[int index]
	{
		get
		{
			return (object)GetEntries()[index] as ChainageItem;
		}
	}
}
