using System;
using System.Collections.Generic;
using Zalsatra.Core.BaseTypes;
using Zalsatra.Core.Data.DataSource;
using Zalsatra.Core.Data.Index;
using Zalsatra.Core.Io;
using Zalsatra.Core.Settings;

[SettingAttribute(Section = "LiveUpdate")]
public sealed class LiveUpdateSettings : ConfigurableItem
{
	private bool useInfoChannel = true;
	private bool useLiveUpdate = true;

	[SettingAttribute(Key = "UseInfoChannel")]
	public bool UseInfoChannel
	{
		get
		{
			return useInfoChannel;
		}
		set
		{
			useInfoChannel = value;
		}
	}

	[SettingAttribute(Key = "UseLiveUpdate")]
	public bool UseLiveUpdate
	{
		get
		{
			return useLiveUpdate;
		}
		set
		{
			useLiveUpdate = value;
		}
	}

	private static string GetRegistryKey()
	{
		// The key has a per-instance suffix taken from the global state, so each instance reads
		// and writes its own entry.
		return CacheDecoder.LookupString(1405767762) + GlobalState.Instance.Major.ToString();
	}

	internal string GetRegistryValue()
	{
		return SettingsManager.ReadValue(GetRegistryKey(), GetName());
	}

	/// <summary>
	/// One leading and one trailing occurrence of the marker string is removed before the value is
	/// written; null or blank values are written unchanged.
	/// </summary>
	public bool SetRegistryValue(string value)
	{
		if (!String.IsNullOrWhiteSpace(value))
		{
			if (value.StartsWith(CacheDecoder.LookupString(1405707037), StringComparison.Ordinal))
			{
				value = value.Substring(1);
			}

			if (value.EndsWith(CacheDecoder.LookupString(1405707037), StringComparison.Ordinal))
			{
				value = value.Substring(0, value.Length - 1);
			}
		}

		return SettingsManager.WriteValue(GetRegistryKey(), GetName(), value);
	}

	/// <summary>
	/// Resetting also writes null to the stored registry value, so the saved entry no longer holds
	/// an earlier value.
	/// </summary>
	public void ResetDefaults()
	{
		AppHost.GetUserSettings().GetLiveUpdateOptions().UseInfoChannel = true;
		this.SetRegistryValue(null);
	}
}
