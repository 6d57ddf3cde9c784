/*
 * Holds an immutable pair of a control group and a binding scope, with value equality and
 * ordering. Equals and == compare both halves, and the relational operators order by group and
 * then by scope. CompareTo instead orders by the hash code, which packs the group value times
 * 10000 plus the scope.
 */
using System;
using App.Views;

public sealed class ControlBinding : IEquatable<ControlBinding>, IComparable {
    readonly ControlGroup key;
    readonly BindingScope scope;
    public ControlBinding(ControlGroup key, BindingScope scope) {
        this.key = key;
        this.scope = scope;
    }
    /// <summary>
    /// Sentinel binding whose group is the cast value -1, paired with scope Any.
    /// </summary>
    public static readonly ControlBinding Unset = new ControlBinding((ControlGroup)(-1), BindingScope.Any);
    public ControlGroup Key() {
        return key;
    }
    public BindingScope Scope() {
        return scope;
    }
    // The names other callers give the two halves: the group, and the slot (column, name) within it.
    public ControlGroup GetGroup() => Key();
    public BindingScope GetColumn() => Scope();
    public BindingScope GetName() => Scope();
    public string Describe() {
        // Joins the text of the two halves with a separator string looked up by number.
        return Key().ToString() + CacheDecoder.LookupString(1405701916) + Scope().ToString();
    }
    /// <summary>
    /// A binding is neutral when its group is empty or its scope is Neutral. IsValid rejects these
    /// bindings and null.
    /// </summary>
    public bool IsNeutral() => Key().IsEmpty() || Scope() == BindingScope.Neutral;
    public static bool IsValid(ControlBinding binding) {
        if (binding == null) {
            return false;
        }
        return !binding.IsNeutral();
    }
    public int CompareTo(object obj) {
        // A null argument or one that is not a binding returns -1, so this instance sorts first;
        // only the non-binding case is logged.
        if (obj == null) {
            return -1;
        }
        var other = obj as ControlBinding;
        if (other == null) {
            Logger.Log(CacheDecoder.LookupString(1405728051), obj, null, Logger.LogOptions.None);
            return -1;
        }
        // Compares the packed hashes. For example, group 3 with scope 7 gives 30007, which sorts
        // below group 4 with scope 0 at 40000.
        int thisHash = GetHashCode();
        int otherHash = other.GetHashCode();
        if (thisHash < otherHash) {
            return -1;
        }
        if (thisHash > otherHash) {
            return 1;
        }
        return 0;
    }
    /// <summary>
    /// Equal bindings have equal keys and scopes, so they always produce equal hashes.
    /// </summary>
    public override int GetHashCode() => Key().GetValue() * 10000 + (int)Scope();
    public bool Equals(ControlBinding other) {
        if (other is null) {
            return false;
        }
        return Key() == other.Key() && Scope() == other.Scope();
    }
    public override bool Equals(object obj) => Equals(obj as ControlBinding);
    public static bool operator ==(ControlBinding left, ControlBinding right) {
        // Two nulls are equal, and a null is unequal to any instance.
        if (left is null) {
            return right is null;
        }
        if (right is null) {
            return left is null;
        }
        return left.Key() == right.Key() && left.Scope() == right.Scope();
    }
    public static bool operator <(ControlBinding left, ControlBinding right) {
        // Either side null makes < and > false, so <= and >= hold with a null only when both sides
        // are null, through ==.
        if (left is null || right is null) {
            return false;
        }
        if (left.Key() < right.Key()) {
            return true;
        }
        if (left.Key() > right.Key()) {
            return false;
        }
        // When the groups are equal, the scope enum values decide the order.
        return left.Scope() < right.Scope();
    }
    public static bool operator >(ControlBinding left, ControlBinding right) {
        if (left is null || right is null) {
            return false;
        }
        if (left.Key() < right.Key()) {
            return false;
        }
        if (left.Key() > right.Key()) {
            return true;
        }
        return left.Scope() > right.Scope();
    }
    public static bool operator !=(ControlBinding left, ControlBinding right) => !(left == right);
    public static bool operator <=(ControlBinding left, ControlBinding right) => left == right || left < right;
    public static bool operator >=(ControlBinding left, ControlBinding right) => left == right || left > right;
}
