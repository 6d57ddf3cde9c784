/**
 * Generování unikátních ID.
 */

/**
 * Generátor ID. Každá instance této třídy vrací jiná ID.
 */
public sealed class IdGenerator
{
	#region Datove polozky

	/// <summary>
	/// IDs start at 1 and count up per instance; the counter is not synchronised, and past
	/// int.MaxValue it wraps to negative.
	/// </summary>
	private int nextId = 1;

	#endregion

	#region Konstrukce

	/**
	 * Konstruktor.
	 */
	public IdGenerator()
	{
	}

	#endregion

	#region Tridni metody

	/**
	 * Vygeneruje ID.
	 *
	 * @return ID.
	 */
	public int NextId()
	{
		return this.nextId++;
	}

	#endregion
}
