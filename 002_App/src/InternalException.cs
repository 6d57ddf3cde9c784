/*
 * Carries only a message and can be used only inside its own assembly.
 */
using System;

internal sealed class InternalException : Exception
{
    public InternalException(string message) : base(message)
    {
    }
}
