/*
 * Wraps a generic list behind accessor methods; Add2 and Push both append, and GetCount and
 * GetLength both return the count.
 */
using System.Collections.Generic;

public sealed class ItemList3<T0>
{
	private List<T0> items = new List<T0>();

	public List<T0> GetItems()
	{
		return items;
	}

	private void SetItems(List<T0> l)
	{
		items = l;
	}

	public int GetCount()
	{
		return GetItems().Count;
	}

	public void Add2(T0 l)
	{
		GetItems().Add(l);
	}

	public void Push(T0 l)
	{
		GetItems().Add(l);
	}

	public void Clear2()
	{
		GetItems().Clear();
	}

	public void Remove3(T0 l)
	{
		GetItems().Remove(l);
	}

	/// <summary>
	/// An out-of-range index is logged and the first item returned instead; on an empty list that
	/// fallback access throws.
	/// </summary>
	public T0 GetAt(int l)
	{
		if (l >= 0 && l < GetItems().Count)
		{
			return GetItems()[l];
		}
		Logger.Log(CacheDecoder.LookupString(1405687542), this, null, Logger.LogOptions.None);
		return GetItems()[0];
	}

	public int GetLength()
	{
		return GetItems().Count;
	}

	public T0 this[int l] => GetItems()[l];
}
