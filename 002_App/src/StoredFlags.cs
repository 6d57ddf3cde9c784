/*
 * Reads and writes a true/false project setting, for SettingKind.Primary only; other kinds have no
 * key, so IsFlagSet returns false and SetFlag does nothing.
 */
using System;

/// <summary>
/// Грома - флаги, хранимые в файлах проекта
/// </summary>
public static partial class StoredFlags
{
	/// <summary>
	/// Грома - флаг установлен?
	/// </summary>
	public static bool IsFlagSet(IProjectFileService service, SettingKind kind)
	{
		string key = null;
		if (kind == SettingKind.Primary)
			key = CacheDecoder.LookupString(1405767841);

		if (key != null)
		{
			string text = service.GetSetting(null, key, CacheDecoder.LookupString(1405767808));
			int value;
			// A missing, blank or non-numeric value reads as false; any nonzero integer, such as
			// 2, reads as true.
			return !String.IsNullOrWhiteSpace(text) && int.TryParse(text, out value) && value != 0;
		}
		return false;
	}


	/// <summary>
	/// Грома - установить флаг
	/// </summary>
	public static void SetFlag(IProjectFileService service, SettingKind kind, bool value)
	{
		string key = null;
		if (kind == SettingKind.Primary)
			key = CacheDecoder.LookupString(1405767841);

		if (key != null)
			service.TryFindFile(null, key, CacheDecoder.LookupString(1405767808), value ? CacheDecoder.LookupString(1405699136) : CacheDecoder.LookupString(1405707109));
	}
}
