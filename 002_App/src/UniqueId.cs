/*
 * Each instance takes its id from a static counter that starts at 100 and rises by one per object.
 * Equality, both operators and the hash code compare only those ids, and two nulls count as equal.
 */
using System;

public sealed class UniqueId
{
	private static int nextId = 100;

	private readonly int id = nextId++;

	public int GetId()
	{
		return this.id;
	}

	public override int GetHashCode()
	{
		return GetId().GetHashCode();
	}

	public override bool Equals(object obj)
	{
		UniqueId m = (obj as UniqueId);
		if ((m == null))
		{
			return false;
		}
		return GetId() == m.GetId();
	}

	public static bool operator ==(UniqueId l, UniqueId m)
	{
		if ((((object)l) == null))
		{
			return ((object)m) == null;
		}
		return l.Equals(m);
	}

	public static bool operator !=(UniqueId l, UniqueId m)
	{
		if ((((object)l) == null))
		{
			return ((object)m) != null;
		}
		return !l.Equals(m);
	}
}
