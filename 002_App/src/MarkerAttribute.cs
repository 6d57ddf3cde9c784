using System;

/// <summary>
/// Marks a method with a number kept for its kind; the file methods of the tools (LoadFile, SaveFile,
/// BuildSignature) carry 2. Written as [Marker(2)] or [MarkerAttribute(2)].
/// </summary>
[AttributeUsage(AttributeTargets.Method, AllowMultiple = false)]
public sealed class MarkerAttribute : Attribute
{
    private readonly byte kind;

    public MarkerAttribute(byte kind)
    {
        this.kind = kind;
    }
}
