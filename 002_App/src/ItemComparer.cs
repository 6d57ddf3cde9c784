/*
 * Sorts field descriptors in ascending order of their GetIndex value.
 */
using System.Collections.Generic;

public sealed class ItemComparer : IComparer<FieldDescriptor>
{
	public ItemComparer()
	{
	}

	public int Compare(FieldDescriptor left, FieldDescriptor right)
	{
		return left.GetIndex().CompareTo(right.GetIndex());
	}
}
