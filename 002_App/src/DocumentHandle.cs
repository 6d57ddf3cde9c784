/*
 * Gives each handle a number drawn from a shared static counter starting at 1, and bases equality,
 * hashing and the string form on that number.
 */
using System;

public sealed class DocumentHandle
{
	private ulong id;

	private static ulong nextId=1;

	public DocumentHandle()
	{
		id=AllocateId();
	}

	private ulong GetId()
	{
		// Zero means no id yet, so one is drawn on first use.
		if(id==0)
		{
			id=AllocateId();
		}

		return id;
	}

	private static ulong AllocateId()
	{
		ulong result=nextId;
		nextId=result+1;
		return result;
	}

	public override int GetHashCode()
	{
		return GetId().GetHashCode();
	}

	public override bool Equals(object obj)
	{
		return obj is DocumentHandle && GetId()==((DocumentHandle)obj).GetId();
	}

	public static bool operator==(DocumentHandle l,DocumentHandle m)
	{
		// Two nulls compare equal, and a single null makes them unequal.
		if(ReferenceEquals(l,null))
		{
			return ReferenceEquals(m,null);
		}
		if(ReferenceEquals(m,null))
		{
			return ReferenceEquals(l,null);
		}

		return l.Equals(m);
	}

	public static bool operator!=(DocumentHandle l,DocumentHandle m)
	{
		return !(l==m);
	}

	public override string ToString()
	{
		return GetId().ToString();
	}
}
