/*
 * Wraps an integer group number in a value type where negative numbers mean "no group". Equality,
 * hashing, ordering and text all use that number alone, and any int converts implicitly into a
 * group.
 */
using System;

public struct ControlGroup
{
    readonly Int32 _value;
    public ControlGroup(int defaultValue) { _value = defaultValue; }
    /// <summary>
    /// Any value below zero counts as empty, so new ControlGroup(-5) is empty yet not equal to this
    /// instance.
    /// </summary>
    static private readonly ControlGroup _NULL = new ControlGroup(-1);
    public Int32 GetValue() { return _value; }
    // Other names callers read the group number under.
    public Int32 GetIndex() { return _value; }
    public Int32 GetNumber() { return _value; }
    /// <summary>
    /// Zero is a real group, so default(ControlGroup) has a value.
    /// </summary>
    public Boolean HasValue() { return _value > -1; }
    public Boolean IsEmpty() { return !HasValue(); }
    /// <summary>
    /// A control outside any group takes no part in the flag exchange, so it is always required.
    /// </summary>
    public Boolean IsRequired() { return IsEmpty(); }
    public static ControlGroup GetNone() { return _NULL; }
    /// <summary>
    /// The default group, zero, as default(ControlGroup) holds it.
    /// </summary>
    public static ControlGroup GetDefault() { return new ControlGroup(0); }
    public override int GetHashCode()
    {
        return GetValue().GetHashCode();
    }
    /// <summary>
    /// For example, ControlGroup g = 3 gives group 3, and g = -1 gives an empty group.
    /// </summary>
    public static implicit operator ControlGroup(Int32 Value)
    {
        return new ControlGroup(Value);
    }
    public override string ToString()
    {
        return _value.ToString();
    }
    public override bool Equals(object obj)
    {
        if (obj == null) { return false; }
        // A boxed int such as 3 fails this test, so it never equals group 3 here.
        if (!(obj is ControlGroup)) { return false; }
        return ((ControlGroup)obj)._value == this._value;
    }
    public static bool operator ==(ControlGroup v1, ControlGroup v2) { return v1.Equals(v2); }
    /// <summary>
    /// Comparisons use the raw number, so GetNone() (-1) orders before group 0.
    /// </summary>
    public static bool operator <(ControlGroup v1, ControlGroup v2) { return v1._value < v2._value; }
    public static bool operator >(ControlGroup v1, ControlGroup v2) { return v1._value > v2._value; }
    public static bool operator >=(ControlGroup v1, ControlGroup v2) { return v1._value >= v2._value; }
    public static bool operator <=(ControlGroup v1, ControlGroup v2) { return v1._value <= v2._value; }
    public static bool operator !=(ControlGroup v1, ControlGroup v2)
    {
        return !(v1 == v2);
    }
}
