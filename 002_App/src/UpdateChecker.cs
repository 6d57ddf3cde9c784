/*
 * Downloads or reads an XML notice document and keeps the entries that suit the running build and
 * the user's settings. It writes stored values keyed to the build and shows a dialog when entries
 * remain. CheckForUpdates builds the server address and URL. RunUpdateCheck then calls
 * TryDownloadXml, LoadEntries and ProcessUpdates in that order, each only after the one before
 * returned true. LoadEntries fills the entry list, the two keys and the default-settings entry,
 * and sets the flag that ApplyUpdateSettings and ProcessUpdates require. Every constructor first
 * fills the data folder from user settings, and IsApplicable reads it to skip listed entries.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Zalsatra.Core.Io;

public sealed class UpdateChecker : EmptyBase
{
	#region Fields

	private string m_xmlStr;
	/// <summary>
	/// Set only when LoadEntries runs to its end without an exception; ApplyUpdateSettings and
	/// ProcessUpdates do nothing until it is true.
	/// </summary>
	private bool isLoadSucceeded;

	private string m_baseUrl;
	private string m_versionUrl;
	private string m_channelUrl;
	private string m_downloadUrl;
	/// <summary>
	/// Holds the user's dismissed entry names, wrapped by InitializeDataFolder so IsApplicable can
	/// search it for a wrapped name.
	/// </summary>
	private string m_dataFolder;
	private List<UpdateEntry> m_items;
	private FileEntry m_defaultSettings;
	private string m_primaryKey;
	private string m_secondaryKey;

	#endregion

	#region Constructors

	public UpdateChecker()
	{
		InitializeDataFolder();
	}

	public UpdateChecker(String baseUrl,
						String versionUrl)
	: this()
	{
		SetBaseUrl(baseUrl);
		SetVersionUrl(versionUrl);
	}

	/// <summary>
	/// Reads the document as UTF-8 and parses it at once. A read failure throws from the
	/// constructor, while a parse failure is logged and leaves the checker unloaded.
	/// </summary>
	public UpdateChecker(GPathName path) : this()
	{
		m_xmlStr = System.IO.File.ReadAllText(path.GetAsFullPath(),
												System.Text.Encoding.UTF8);
		LoadEntries();
	}

	#endregion

	public static string GetServerAddress()
	{
		// Each feature state selects a different looked-up address.
		if (AppState.DisabledFeatures.Enabled)
		{
			return CacheDecoder.Lookup(1405776140);
		}
		return CacheDecoder.Lookup(1405778459);
	}
	public static string GetRootPath()
	{
		return CacheDecoder.Lookup(1405701933);
	}
	public static string BuildUpdateUrl()
	{
		string baseStr;
		if (AppState.DisabledFeatures.Enabled)
		{
			baseStr = GetRootPath() + CacheDecoder.Lookup(1405778549);
		}
		else
		{
			baseStr = GetRootPath() + CacheDecoder.Lookup(1405778521);
		}
		// The format string receives the lower-cased Footer as its first argument and Major as its
		// second.
		var retStr = string.Format(baseStr,
									GlobalState.Instance.Footer.ToLower(),
									GlobalState.Instance.Major);
		return retStr;
	}

	public static string BuildDownloadUrl()
	{
		// Same root and lower-cased Footer as BuildUpdateUrl, but with the device level count as
		// the second argument.
		var ckStr = string.Format(GetRootPath()
									+ CacheDecoder.Lookup(1405778345),
									GlobalState.Instance.Footer.ToLower(),
									DeviceSettings.GetLevelCount());
		return ckStr;
	}

	public static string BuildInfoUrl()
	{
		// Same pattern again, with the device maximum length as the second argument.
		var ckStr = string.Format(GetRootPath()
									+ CacheDecoder.Lookup(1405778358),
									GlobalState.Instance.Footer.ToLower(),
									DeviceSettings.GetMaxLength());
		return ckStr;
	}

	#region Accessors

	internal string GetBaseUrl()
	{
		return m_baseUrl;
	}
	internal void SetBaseUrl(string value)
	{
		m_baseUrl = value;
	}
	internal string GetVersionUrl()
	{
		return m_versionUrl;
	}
	internal void SetVersionUrl(string value)
	{
		m_versionUrl = value;
	}
	internal string GetChannelUrl()
	{
		return m_channelUrl;
	}
	internal void SetChannelUrl(string value)
	{
		m_channelUrl = value;
	}
	internal string GetDownloadUrl()
	{
		return m_downloadUrl;
	}
	internal void SetDownloadUrl(string value)
	{
		m_downloadUrl = value;
	}
	internal string GetDataFolder()
	{
		return m_dataFolder;
	}
	internal void SetDataFolder(string value)
	{
		m_dataFolder = value;
	}
	internal List<UpdateEntry> GetEntries()
	{
		return m_items;
	}
	private void SetEntries(List<UpdateEntry> value)
	{
		m_items = value;
	}
	internal FileEntry GetDefaultSettings()
	{
		return m_defaultSettings;
	}
	private void SetDefaultSettings(FileEntry value)
	{
		m_defaultSettings = value;
	}
	internal string GetPrimaryKey()
	{
		return m_primaryKey;
	}
	internal void SetPrimaryKey(string value)
	{
		m_primaryKey = value;
	}
	internal string GetSecondaryKey()
	{
		return m_secondaryKey;
	}
	internal void SetSecondaryKey(string value)
	{
		m_secondaryKey = value;
	}

	#endregion

	#region Loading

	public bool TryDownloadXml()
	{
		string retString;
		// On failure m_xmlStr keeps its earlier value, and the false result stops RunUpdateCheck
		// before any parsing.
		if (NetworkHelper.TryDownloadString(
									GetBaseUrl(),
									GetVersionUrl(),
									ProxySettings.GetProxy2(),
									out retString))
		{
			m_xmlStr = retString;
			return true;
		}
		return false;
	}

	private void OnError(string errTitle, System.Exception ex)
	{
		Logger.WriteLog(errTitle,
						ex);
	}

	/// <summary>
	/// Returns the text of the first child with the given name, or an empty string when the element
	/// or the child is missing, so callers never store null from here.
	/// </summary>
	private static string XElementDataGet(XElement elm, string strKey)
	{
		if (elm == null)
		{
			return string.Empty;
		}

		string retStr = string.Empty;
		var ele = elm.Elements(XName.Get(strKey)).FirstOrDefault();
		if (ele != null)
		{
			retStr = ele.Value;
		}
		return retStr;
	}

	public bool LoadEntries()
	{
		UpdateEntry items;
		XElement xlm;
		FileEntry objExpires;
		try
		{
			// A null or malformed document throws here. The catch below logs it and returns false,
			// with the load flag still unset.
			var itemsXml = XElement.Parse(m_xmlStr);

			var reFileXml = itemsXml.Elements(
												XName.Get(CacheDecoder.Lookup(1405778335)));
			if (reFileXml == null)
			{
				return true;
			}

			var infoLog = reFileXml.Elements(
												XName.Get(CacheDecoder.Lookup(1405714763)));
			// The list is replaced on each load, so entries from an earlier load do not remain.
			SetEntries(new List<UpdateEntry>());

			foreach (var xmlData in infoLog)
			{
				items = new UpdateEntry();

				// Attribute names are lower-cased before comparing. Names that match nothing are
				// ignored, and a later matching attribute overwrites an earlier value.
				foreach (var xmlAttr in xmlData.Attributes())
				{
					if (xmlAttr.Name.ToString().ToLower() == CacheDecoder.Lookup(1405695261))
					{
						items.SetEntryName(xmlAttr.Value);
					}
					else if (xmlAttr.Name.ToString().ToLower() == CacheDecoder.Lookup(1405778898))
					{
						items.SetMinVersion(xmlAttr.Value);
					}
					else if (xmlAttr.Name.ToString().ToLower() == CacheDecoder.Lookup(1405778720))
					{
						items.SetMaxVersion(xmlAttr.Value);
					}
					else if (xmlAttr.Name.ToString().ToLower() == CacheDecoder.Lookup(1405778323))
					{
						items.SetEntryType(xmlAttr.Value);
					}
					else if (xmlAttr.Name.ToString().ToLower() == CacheDecoder.Lookup(1405778400))
					{
						items.SetEntryChannel(xmlAttr.Value);
					}
					else if (xmlAttr.Name.ToString().ToLower() == CacheDecoder.Lookup(1405778423))
					{
						items.SetEntryChannel(xmlAttr.Value);
					}
					else if (xmlAttr.Name.ToString().ToLower() == CacheDecoder.Lookup(1405778368))
					{
						items.SetEntryPlatform(xmlAttr.Value);
					}
					else if (xmlAttr.Name.ToString().ToLower() == CacheDecoder.Lookup(1405778395))
					{
						items.SetEntryLanguage(xmlAttr.Value);
					}
					else if (xmlAttr.Name.ToString().ToLower() == CacheDecoder.Lookup(1405778222))
					{
						items.SetEntryRegion(xmlAttr.Value);
					}
					else if (xmlAttr.Name.ToString().ToLower() == CacheDecoder.Lookup(1405778209))
					{
						items.SetEntryNotes(xmlAttr.Value);
					}
				}

				items.SetEntryUrl(XElementDataGet(xmlData,
											CacheDecoder.Lookup(1405778235)));

				items.SetEntryHash(XElementDataGet(xmlData,
											CacheDecoder.Lookup(1405778184)));

				// Only entries that IsApplicable accepts for this checker are kept; the rest are
				// dropped.
				if (items.IsApplicable(this))
				{
					GetEntries().Add(items);
				}
			}

			xlm = itemsXml.Elements(
									XName.Get(CacheDecoder.Lookup(1405778179))).FirstOrDefault();
			if (xlm != null)
			{
				foreach (var programData in xlm.Elements(
												XName.Get(CacheDecoder.Lookup(1405776328))))
				{
					objExpires = new FileEntry();
					foreach (var programattr in programData.Attributes())
					{
						if (programattr.Name.ToString().ToLower() == CacheDecoder.Lookup(1405695261))
						{
							int dataInt;

							// A kind that is not an integer becomes -1 instead of stopping the
							// load.
							if (!int.TryParse(programattr.Value,
												out dataInt))
							{
								dataInt = -1;
							}
							objExpires.SetKind(dataInt);
						}
						else if (programattr.Name.ToString().ToLower() == CacheDecoder.Lookup(1405642863))
						{
							objExpires.SetPath(programattr.Value);
						}
					}
					// When several program elements pass IsTargetKind, the last one read replaces
					// the earlier ones.
					if (objExpires.IsTargetKind())
					{
						SetDefaultSettings(objExpires);
					}
				}

				// Missing key children give empty strings. If the whole element is missing, both
				// keys keep their earlier values.
				SetPrimaryKey(XElementDataGet(xlm, CacheDecoder.Lookup(1405778198)));
				SetSecondaryKey(XElementDataGet(xlm, CacheDecoder.Lookup(1405778281)));
			}

			isLoadSucceeded = true;

			return true;
		}
		catch (System.Exception e)
		{
			OnError(CacheDecoder.Lookup(1405778302),
					e);
			return false;
		}
	}

	/// <summary>
	/// Makes the dismissed names start and end with the same looked-up string. A null or empty
	/// setting ends up as that string alone, because once prefixed it already ends with it.
	/// </summary>
	public bool InitializeDataFolder()
	{
		SetDataFolder(AppHost.GetUserSettings().GetUpdateSettings().GetDismissedIds());
		if (GetDataFolder() == null)
		{
			SetDataFolder(string.Empty);
		}
		if (!GetDataFolder().StartsWith(CacheDecoder.Lookup(1405707037), StringComparison.Ordinal))
		{
			SetDataFolder(CacheDecoder.Lookup(1405707037) + GetDataFolder());
		}
		if (!GetDataFolder().EndsWith(CacheDecoder.Lookup(1405707037), StringComparison.Ordinal))
		{
			SetDataFolder(GetDataFolder() + CacheDecoder.Lookup(1405707037));
		}
		return true;
	}
	#endregion

	#region Processing

	public void ApplyUpdateSettings()
	{
		if (!isLoadSucceeded)
		{
			return;
		}
		if (GlobalState.Instance.Retries <= 0)
		{
			return;
		}
		string retries = GlobalState.Instance.Retries.ToString();
		// Both the key list and the retries value are wrapped in the same looked-up string. The
		// test therefore matches only where the value is bounded by that string on each side.
		if (!string.IsNullOrWhiteSpace(GetPrimaryKey())
			&& (CacheDecoder.Lookup(1405707037) + GetPrimaryKey() + CacheDecoder.Lookup(1405707037))
				.Contains(CacheDecoder.Lookup(1405707037) + retries + CacheDecoder.Lookup(1405707037)))
		{
			PrinterHelper.SetStoreValue(Account.Version, 0);
			PrinterHelper.SetStoreValue(Account.Blocked, 1);
		}
		if (!string.IsNullOrWhiteSpace(GetSecondaryKey())
			&& (CacheDecoder.Lookup(1405707037) + GetSecondaryKey() + CacheDecoder.Lookup(1405707037))
				.Contains(CacheDecoder.Lookup(1405707037) + retries + CacheDecoder.Lookup(1405707037)))
		{
			// This block runs after the first one, so when both keys hold the value, its writes
			// win. Major 3 and Minor 2 store 3 * 256 + 2 = 770.
			PrinterHelper.SetStoreValue(Account.Version, GlobalState.Instance.Major * 256 + GlobalState.Instance.Minor);
			PrinterHelper.SetStoreValue(Account.Blocked, 0);
		}
		if (GetDefaultSettings() != null)
		{
			GetDefaultSettings().IsLoadable();
		}
	}

	public bool ProcessUpdates()
	{
		if (!isLoadSucceeded)
		{
			return false;
		}
		ApplyUpdateSettings();
		// The dialog is queued on the UI thread only when notices are enabled and at least one
		// entry passed IsApplicable.
		if (AppHost.GetUserSettings().GetUpdateSettings().ShowNotices && GetEntries().Count > 0)
		{
			AppHost.RunOnUiThread(new Action(ShowUpdateDialog));
		}
		return true;
	}

	public void ShowUpdateDialog()
	{
		new App.Views.UpdateNoticeWindow(this).ShowDialog();
	}

	public bool RunUpdateCheck()
	{
		// The && chain short-circuits: a failed download skips parsing, and a failed parse skips
		// processing.
		return TryDownloadXml() && LoadEntries() && ProcessUpdates();
	}

	public static void CheckForUpdates()
	{
		try
		{
			// Any exception thrown while building the checker or running the check is swallowed,
			// so this call never throws to its caller.
			UpdateChecker checker = new UpdateChecker(GetServerAddress(), BuildUpdateUrl());
			checker.RunUpdateCheck();
		}
		catch
		{
		}
	}
	#endregion

	/// <summary>
	/// One notice from the document, holding its attributes and two child texts as strings, filled
	/// by LoadEntries and judged by IsApplicable.
	/// </summary>
	internal sealed class UpdateEntry
	{
		#region Fields

		private string m_entryName;
		private string m_minVersion;
		private string m_maxVersion;
		private string m_entryType;
		private string m_entryChannel;
		private string m_entryPlatform;
		private string m_entryLanguage;
		private string m_entryRegion;
		private string m_entryUrl;
		private string m_entryHash;
		private string m_entryNotes;

		#endregion

		#region Accessors

		internal string GetEntryName()
		{
			return m_entryName;
		}
		internal void SetEntryName(string value)
		{
			m_entryName = value;
		}
		internal string GetMinVersion()
		{
			return m_minVersion;
		}
		internal void SetMinVersion(string value)
		{
			m_minVersion = value;
		}
		internal string GetMaxVersion()
		{
			return m_maxVersion;
		}
		internal void SetMaxVersion(string value)
		{
			m_maxVersion = value;
		}
		internal string GetEntryType()
		{
			return m_entryType;
		}
		internal void SetEntryType(string value)
		{
			m_entryType = value;
		}
		internal string GetEntryChannel()
		{
			return m_entryChannel;
		}
		internal void SetEntryChannel(string value)
		{
			m_entryChannel = value;
		}
		internal string GetEntryPlatform()
		{
			return m_entryPlatform;
		}
		internal void SetEntryPlatform(string value)
		{
			m_entryPlatform = value;
		}
		internal string GetEntryLanguage()
		{
			return m_entryLanguage;
		}
		internal void SetEntryLanguage(string value)
		{
			m_entryLanguage = value;
		}
		internal string GetEntryRegion()
		{
			return m_entryRegion;
		}
		internal void SetEntryRegion(string value)
		{
			m_entryRegion = value;
		}
		internal string GetEntryUrl()
		{
			return m_entryUrl;
		}
		internal void SetEntryUrl(string value)
		{
			m_entryUrl = value;
		}
		internal string GetEntryHash()
		{
			return m_entryHash;
		}
		internal void SetEntryHash(string value)
		{
			m_entryHash = value;
		}
		internal string GetEntryNotes()
		{
			return m_entryNotes;
		}
		internal void SetEntryNotes(string value)
		{
			m_entryNotes = value;
		}

		/// <summary>
		/// Checks run in a fixed order. A region other than Footer rejects the entry at once, and
		/// one platform value rejects it while another accepts it, skipping every later check.
		/// </summary>
		public bool IsApplicable(UpdateChecker notice)
		{
			if (!string.Equals(GetEntryRegion(),
								GlobalState.Instance.Footer,
								StringComparison.InvariantCultureIgnoreCase))
			{
				return false;
			}
			if (GetEntryPlatform() == CacheDecoder.Lookup(1405707109))
			{
				return false;
			}
			if (GetEntryPlatform() == CacheDecoder.Lookup(1405778438))
			{
				return true;
			}

			// An entry whose wrapped name appears in the dismissed list is rejected.
			if (!string.IsNullOrWhiteSpace(notice.GetDataFolder())
				&& notice.GetDataFolder().Contains(CacheDecoder.Lookup(1405707037) + GetEntryName() + CacheDecoder.Lookup(1405707037)))
			{
				return false;
			}

			// The three CompNumber calls compare the minimum version, maximum version and type
			// with Revision, Timeout and Retries. A false result from any of them rejects the
			// entry.
			if (ExecutableChecker.CompNumber(GetMinVersion(),
								GlobalState.Instance.Revision) == false)
			{
				return false;
			}

			if (ExecutableChecker.CompNumber(GetMaxVersion(),
								GlobalState.Instance.Timeout) == false)
			{
				return false;
			}

			if (ExecutableChecker.CompNumber(GetEntryType(),
								GlobalState.Instance.Retries) == false)
			{
				return false;
			}
			return true;
		}

		#endregion
	}
}
