/// <summary>
/// Serializable arithmetic exception that carries only a message, which it passes to its base
/// class.
/// </summary>
[System.Serializable()]
public sealed class CalculationException : System.ArithmeticException {
	public CalculationException(string message) : base(message) {
	}
}
