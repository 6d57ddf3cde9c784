/**
 * Dvojice popisku a čísla.
 */
public sealed class LabeledValue
{
	#region Datove polozky

	private readonly string label;

	private readonly int number;

	#endregion

	#region Konstrukce

	/**
	 * Konstruktor.
	 *
	 * @param label   Popisek.
	 * @param number  Číslo.
	 */
	public LabeledValue( string label, int number )
	{
		this.label = label;
		this.number = number;
	}

	#endregion

	#region Tridni metody

	/**
	 * Vrátí popisek.
	 */
	public string GetLabel()
	{
		return label;
	}

	/**
	 * Vrátí číslo.
	 */
	public int GetNumber()
	{
		return number;
	}

	#endregion
}
