using System;

/// <summary>
/// Marks a parameter or member with a flag byte (as ShowMessage's exception parameter and
/// HostRouter's target carry it); it has no effect at run time.
/// </summary>
[AttributeUsage(AttributeTargets.All, AllowMultiple = false)]
public sealed class BinaryDataAttribute : Attribute
{
    private readonly byte flag;

    public BinaryDataAttribute(byte flag)
    {
        this.flag = flag;
    }
}
