/*
 * An arithmetic exception that carries only a message and is marked serializable.
 */
using System;

[Serializable()]
public sealed class CalculationException2 : System.ArithmeticException
{
    public CalculationException2(string message) : base(message)
    {
    }
}
