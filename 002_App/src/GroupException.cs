/*
 * Serializable exception with only default and message constructors.
 */
using System;

[Serializable]
public sealed class GroupException : Exception
{
    public GroupException()
    {
    }

    public GroupException(string message) : base(message)
    {
    }
}
