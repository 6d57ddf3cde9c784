/*
 * Helpers over data sources. AreSourcesEqual compares two sources record by record.
 * ProcessMatchingRecords walks the records that match the search flags inside one transaction,
 * lets a caller's action change or stop each one, and writes changed records back through the
 * cursor.
 */
using System;
using Zalsatra.Core.BaseTypes;
using Zalsatra.Core.Data.DataSource;

public static partial class DataSourceUtils
{
	/// <summary>
	/// What the action of ProcessMatchingRecords did with a record: left it (Skip, Unchanged),
	/// changed it so that it is written back (Modified, Write), or ends the run (Stop).
	/// </summary>
	[Flags]
	public enum RecordAction
	{
		Unchanged = 0,
		Skip = Unchanged,
		Write = 1,
		Modified = Write,
		Stop = 2
	}

	public static bool AreSourcesEqual(GDataSource first, GDataSource second)
	{
		// Counts are compared first, so sources of different size fail without opening a cursor.
		// For example, 3 and 4 items give false at once. After that, both search cursors advance
		// in step, and the first pair that IsSameObject rejects gives false.
		if (first.CountItems(DataScope.All) != second.CountItems(DataScope.All)) {
			return false;
		}
		GDataSourceCursor firstCursor = new GDataSourceCursor(first, GDataSourceCursor.CursorTypes.SearchCursor, null);
		GDataSourceCursor secondCursor = new GDataSourceCursor(second, GDataSourceCursor.CursorTypes.SearchCursor, null);
		while (firstCursor.MoveNext()) {
			secondCursor.MoveNext();
			IPointData firstPoint = firstCursor.GetCurrent();
			IPointData secondPoint = secondCursor.GetCurrent();
			if (!ObjectComparer.IsSameObject(firstPoint, secondPoint)) {
				return false;
			}
		}
		return true;
	}

	public static bool ProcessMatchingRecords(GDataSource source, Func<GMeasData, RecordAction> action, GDataSourceCursor.SearchFlags flags, string progressTitle)
	{
		GDataSourceCursor cursor = new GDataSourceCursor(source, GDataSourceCursor.CursorTypes.SearchCursor, null);
		cursor.SetSearchFlags(flags);
		bool modified = false;
		ProgressDialog progress = null;
		if (progressTitle != null) {
			progress = new ProgressDialog(progressTitle, source.GetPathString());
			progress.SetCursor(cursor);
			progress.SetStatusKind(StatusTypes.StatusKind.Generic);
		}
		try {
			using (IScope scope = source.BeginTransaction(null)) {
				while (cursor.MoveNext()) {
					if (progress != null) {
						progress.Step(cursor);
					}
					GMeasData record = cursor.GetMeasData().GetTypedItem();
					RecordAction result = action(record);
					// Write and Stop are tested separately, so an action may return Write | Stop
					// to save the current record and then end the run.
					if ((result & RecordAction.Write) != 0) {
						if (!cursor.Update(record, scope, NotifyMode.Immediate, GDataSource.StoreOptions.None)) {
							break;
						}
						modified = true;
					}
					if ((result & RecordAction.Stop) != 0) {
						break;
					}
				}
				scope.Commit();
			}
			// Flush runs only if at least one record was written. Any exception is logged and
			// gives false, and the finally block disposes the progress dialog on every path.
			if (modified) {
				cursor.Flush();
			}
		} catch (Exception ex) {
			Logger.Log(CacheDecoder.LookupString(1405694647), action, ex, Logger.LogOptions.None);
			return false;
		} finally {
			if (progress != null) {
				progress.Dispose();
			}
		}
		return true;
	}
}
