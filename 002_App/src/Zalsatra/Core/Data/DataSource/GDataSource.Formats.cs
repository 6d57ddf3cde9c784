using System;

namespace Zalsatra.Core.Data.DataSource
{
	public abstract partial class GDataSource
	{
		/// <summary>
		/// Storage format of a data file, which chooses its engine: the data file of the first
		/// version (LowArrayVer1, DataSourceFileWriter) or the SQLite store (HighMutableVer2);
		/// None leaves the choice to the user setting.
		/// </summary>
		[Flags]
		public enum StorageFormat
		{
			None = 0,
			LowArrayVer1 = 1,
			HighMutableVer2 = 2
		}

		/// <summary>
		/// What a visibility filter makes of an object: leaves it as it is, shows it, hides it.
		/// </summary>
		public enum VisibilityOutcome
		{
			Unchanged,
			ShowAll,
			Hidden
		}
	}
}
