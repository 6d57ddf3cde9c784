using System;
using Zalsatra.Core.BaseTypes;
using Zalsatra.Core.Data.DataSource;
using Zalsatra.Core.Data.Index;

/// <summary>
/// Data source search results.
/// </summary>
public sealed class CursorRange
{
	/// <summary>
	/// Options of a distance range: OnlyBefore ends the range at the center (nothing after it).
	/// </summary>
	[System.Flags]
	public enum RangeFlags
	{
		None = 0,
		OnlyBefore = 1
	}

	/// <summary>
	/// Left/near limit.
	/// </summary>
	private GDataSourceCursor start = null;

	/// <summary>
	/// Right/far limit.
	/// </summary>
	private GDataSourceCursor end = null;

	/// <summary>
	/// Constructor.
	/// </summary>
	public CursorRange()
	{
	}

	/// <summary>
	/// Gets left/near limit.
	/// </summary>
	/// <returns>Left/near limit</returns>
	public GDataSourceCursor GetStartCursor()
	{
		return this.start;
	}

	/// <summary>
	/// Sets left/near limit.
	/// </summary>
	/// <param name="cursor">Left/near limit</param>
	public void SetStartCursor(GDataSourceCursor cursor)
	{
		this.start = cursor;
	}

	/// <summary>
	/// Gets right/far limit.
	/// </summary>
	/// <returns>Right/far limit</returns>
	public GDataSourceCursor GetEndCursor()
	{
		return this.end;
	}

	/// <summary>
	/// Sets right/far limit.
	/// </summary>
	/// <param name="cursor">Right/far limit</param>
	public void SetEndCursor(GDataSourceCursor cursor)
	{
		this.end = cursor;
	}

	/// <summary>
	/// Gets left/near cursor.
	/// </summary>
	/// <returns>Left/near cursor</returns>
	public GDataSourceCursor CloneStart()
	{
		return this.GetStartCursor().Clone();
	}

	/// <summary>
	/// Gets a copy of the left/near cursor moved by one step.
	/// </summary>
	/// <returns>Moved cursor</returns>
	public GDataSourceCursor CloneStartAndMoveFirst()
	{
		// The clone is stepped back, leaving the stored start cursor where it was.
		var cursor = this.GetStartCursor().Clone();

		// Moves onto the entry before the range; at the first entry the move may fail and the
		// cursor stays put.
		cursor.MovePreviousFiltered();

		return cursor;
	}

	/// <summary>
	/// Gets all data source points.
	/// </summary>
	/// <param name="cursor">Data source cursor</param>
	/// <param name="key">Searched key</param>
	/// <param name="matcher">Get point by</param>
	/// <returns>Search result</returns>
	private static CursorRange CollectRange(GDataSourceCursor cursor, IKeyedItem key, GPntId.IdComparer matcher)
	{
		// Both limits start at the seek position and are widened outward while points keep
		// matching.
		var range = new CursorRange();
		range.SetStartCursor(cursor.Clone());
		range.SetEndCursor(cursor.Clone());

		var startPosition = range.GetStartCursor().GetCursorIndex();

		IPointData point;

		// Walks backwards; the last matching position is kept because the loop stops one entry
		// past it.
		while(range.GetStartCursor().MovePreviousFiltered())
		{
			point = range.GetStartCursor().GetCurrent();

			if(!matcher(point.GetId(), key))
			{
				break;
			}

			startPosition = range.GetStartCursor().GetCursorIndex();
		}

		// Restores the cursor to the last matching entry, undoing the step onto the non-matching
		// one.
		range.GetStartCursor().SetPosition(startPosition);

		var endPosition = range.GetEndCursor().GetCursorIndex();

		// Walks forward; the end limit is inclusive, the last matching entry, not one past it.
		while(!range.GetEndCursor().IsAtEnd())
		{
			IPointData endPoint = range.GetEndCursor().GetCurrent();

			if(!matcher(endPoint.GetId(), key))
			{
				break;
			}

			endPosition = range.GetEndCursor().GetCursorIndex();
			range.GetEndCursor().MoveNext();
		}

		// If the seek position itself does not match, the end stays at the seek position.
		range.GetEndCursor().SetPosition(endPosition);

		return range;
	}

	/// <summary>
	/// Gets all data source points.
	/// </summary>
	/// <param name="dataSource">Data source</param>
	/// <param name="key">Searched key</param>
	/// <param name="dataType">Where to search</param>
	/// <returns>Search result</returns>
	public static CursorRange CreateNumberRange(GDataSource dataSource, IKeyedItem key, DataType dataType)
	{
		if(dataType == DataType.Unknown)
		{
			// Unknown defaults to searching by complete point number.
			dataType = DataType.CompleteNum;
		}

		var source = dataSource as CacheableSource;

		if(source == null)
		{
			Logger.Log(CacheDecoder.LookupString(1405692592));
			// Sources that cannot build an index fall back to the source's own cursor pair.
			return dataSource.CreateCursorPair();
		}

		DataSourceIndex index;

		GPntId.IdComparer matcher;

		// Index and matcher must agree: a number index paired with the complete matcher would stop
		// the walk early.
		switch(dataType)
		{
			case DataType.CompleteNum:
				index = source.CreateIndex(DataType.CompleteNum);
				matcher = GPntId.MatchesComplete;
				break;

			case DataType.Num:
				index = source.CreateIndex(DataType.Num);
				matcher = GPntId.MatchesNumber;
				break;

			// Any other data type is unsupported and falls back to the default cursor pair.
			default:
				Logger.Log(CacheDecoder.LookupString(1405692642));
				return dataSource.CreateCursorPair();
		}

		if(index == null)
		{
			Logger.Log(CacheDecoder.LookupString(1405692457));
			return dataSource.CreateCursorPair();
		}

		return CursorRange.CollectRange(CursorRange.Seek(index, key, matcher), key, matcher);
	}

	/// <summary>
	/// Searches for points in given distance.
	/// </summary>
	/// <param name="cursor">Cursor</param>
	/// <param name="center">Center</param>
	/// <param name="distance">Distance</param>
	/// <param name="flags">Options</param>
	/// <returns>Searched points</returns>
	private static CursorRange CollectDistanceRange(GDataSourceCursor cursor, IFullPointRecord center, GDistance distance, RangeFlags flags)
	{
		// The range covers points whose A coordinate lies within distance of the center along the
		// index order.
		var range = new CursorRange();
		range.SetStartCursor(cursor.Clone());

		var startPosition = range.GetStartCursor().GetCursorIndex();

		while(range.GetStartCursor().MovePreviousFiltered())
		{
			IFullPointRecord point = range.GetStartCursor().GetFullRecord();

			// Backward walk stops at the first point without coordinates or farther than distance;
			// e.g. center 100, distance 5, stops at 94.
			if(!point.IsComplete() || !(Math.Abs(point.GetCoordinateA() - center.GetCoordinateA()) <= distance))
			{
				break;
			}

			startPosition = range.GetStartCursor().GetCursorIndex();
		}

		range.GetStartCursor().SetPosition(startPosition);

		// With OnlyBefore the end stays at the seek position, so nothing after the center is accepted.
		if((flags & RangeFlags.OnlyBefore) != 0)
		{
			range.SetEndCursor(cursor.Clone());
		}
		else
		{
			range.SetEndCursor(cursor.Clone());

			var endPosition = range.GetEndCursor().GetCursorIndex();

			while(!range.GetEndCursor().IsAtEnd())
			{
				IFullPointRecord endPoint = range.GetEndCursor().GetFullRecord();

				// Going forward, points without coordinates are skipped rather than ending the
				// range.
				if(!endPoint.IsComplete())
				{
					range.GetEndCursor().MoveNext();

					continue;
				}

				// The comparison is inclusive: a point exactly at the distance is kept.
				if(!(Math.Abs(endPoint.GetCoordinateA() - center.GetCoordinateA()) <= distance))
				{
					break;
				}

				endPosition = range.GetEndCursor().GetCursorIndex();

				range.GetEndCursor().MoveNext();
			}

			range.GetEndCursor().SetPosition(endPosition);
		}

		return range;
	}

	/// <summary>
	/// Searches for points in given distance.
	/// </summary>
	/// <param name="dataSource">Data source</param>
	/// <param name="center">Center</param>
	/// <param name="distance">Distance</param>
	/// <param name="flags">Options</param>
	/// <returns>Searched points</returns>
	public static CursorRange CreateDistanceRange(GDataSource dataSource, IFullPointRecord center, GDistance distance, RangeFlags flags)
	{
		var source = dataSource as CacheableSource;

		if(source == null)
		{
			Logger.Log(CacheDecoder.LookupString(1405692419));
			return dataSource.CreateCursorPair();
		}

		// The distance search uses the X index, so only one coordinate axis is bounded, not a true
		// radius.
		var index = source.CreateIndex(DataType.X);

		if(index == null)
		{
			Logger.Log(CacheDecoder.LookupString(1405692488));
			return dataSource.CreateCursorPair();
		}

		return CursorRange.CollectDistanceRange(CursorRange.Seek(index, center), center, distance, flags);
	}

	/// <summary>
	/// A cursor on the index at the first record whose id matches the key (in index order); at the
	/// end of the index when none does. CollectRange widens the range from there.
	/// </summary>
	private static GDataSourceCursor Seek(DataSourceIndex index, IKeyedItem key, GPntId.IdComparer matcher)
	{
		int length = index.getLength();
		for(int i = 0; i < length; i++)
		{
			var cursor = new GDataSourceCursor(index.getDataSource(), new CursorIndex(i), index);
			IPointData point = cursor.GetCurrent();
			if(point != null && matcher(point.GetId(), key))
			{
				return cursor;
			}
		}

		return new GDataSourceCursor(index.getDataSource(), new CursorIndex(length), index);
	}

	/// <summary>
	/// A cursor on an index ordered by the A coordinate, at the center's place in that order: the
	/// first record with coordinates whose A coordinate is not below the center's; at the end of
	/// the index when there is none.
	/// </summary>
	private static GDataSourceCursor Seek(DataSourceIndex index, IFullPointRecord center)
	{
		int length = index.getLength();
		for(int i = 0; i < length; i++)
		{
			var cursor = new GDataSourceCursor(index.getDataSource(), new CursorIndex(i), index);
			IFullPointRecord point = cursor.GetFullRecord();
			if(point != null && point.IsComplete() && (double)point.GetCoordinateA() >= (double)center.GetCoordinateA())
			{
				return cursor;
			}
		}

		return new GDataSourceCursor(index.getDataSource(), new CursorIndex(length), index);
	}

	/// <summary>
	/// Compares limit.
	/// </summary>
	/// <param name="cursor">Limit to compare</param>
	/// <returns>If limit is in range</returns>
	public bool IsWithinRange(GDataSourceCursor cursor)
	{
		// A null limit is open on that side; both null accept any cursor.
		if(this.GetStartCursor() != null && cursor < this.GetStartCursor())
		{
			return false;
		}

		if(this.GetEndCursor() != null && cursor > this.GetEndCursor())
		{
			return false;
		}

		return true;
	}

	/// <summary>
	/// Gets debug info.
	/// </summary>
	/// <returns>Debug info</returns>
	public string Describe()
	{
		// Null limits are shown with placeholder text instead of throwing.
		return (this.GetStartCursor() is null ? CacheDecoder.LookupString(1405709008) : this.GetStartCursor().GetSource().ToString()) + CacheDecoder.LookupString(1405714147) + (this.GetStartCursor() is null ? CacheDecoder.LookupString(1405709650) : this.GetStartCursor().GetCursorIndex().ToString()) +
		CacheDecoder.LookupString(1405701916) + (this.GetEndCursor() is null ? CacheDecoder.LookupString(1405709650) : this.GetEndCursor().GetCursorIndex().ToString()) + CacheDecoder.LookupString(1405708516);
	}
}
