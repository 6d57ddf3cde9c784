/*
 * Keeps two process-wide PointCodeTable instances, one for codes and one for types, plus a cached
 * definitions list; each is created lazily on first read and the tables can be replaced through
 * the setters. RegisterEvents subscribes OnDataSourceSaved to save notifications, so either table
 * reloads when its source is saved; without that call, saved edits are not picked up. The
 * ICodeResolver methods send a code string to the table chosen by TableKind and return the
 * composed name.
 */
using System;
using System.Collections.Generic;
using Zalsatra.Core.BaseTypes;
using Zalsatra.Core.Data.DataSource;
using Zalsatra.Core.Io;

public sealed class CodeTableRegistry : ICodeResolver
{
	private static PointCodeTable _AppCdb;
	private static PointCodeTable _AppTdb;
	private static List<FieldDescriptor> _PntCodeColAll;

	public CodeTableRegistry()
	{
	}

	public static PointCodeTable GetCodeTable()
	{
		if (_AppCdb == null)
			_AppCdb = new PointCodeTable();
		return _AppCdb;
	}

	public static void SetCodeTable(PointCodeTable l)
	{
		// A null here is allowed: the next GetCodeTable call creates a fresh empty table in its
		// place.
		_AppCdb = l;
	}

	public static PointCodeTable GetTypeTable()
	{
		if (_AppTdb == null)
			_AppTdb = new PointCodeTable();
		return _AppTdb;
	}

	public static void SetTypeTable(PointCodeTable l)
	{
		_AppTdb = l;
	}

	public static List<FieldDescriptor> GetDefinitions()
	{
		// Built once, so every caller gets the same list object and any change a caller makes to
		// it stays for later callers.
		if (_PntCodeColAll == null)
		{
			_PntCodeColAll = new List<FieldDescriptor>();
			var l = new FieldDescriptor();
			l.SetSegments(new FileExtension[] { (FileExtension)CacheDecoder.LookupString(1405686042) });
			l.SetPrefix(ResourceStrings.ResourceText009());
			_PntCodeColAll.Add(l);
		}
		return _PntCodeColAll;
	}

	public static void RegisterEvents()
	{
		//全局消息处理句柄
		EventBus.Subscribe(NotificationKind.DataSourceSaved, null, new EventHandler<ChangeArgs>(OnDataSourceSaved), 0);
	}

	private static void OnDataSourceSaved(object sender, ChangeArgs e)
	{
		if (sender is GDataSource)
		{
			GDataSource source = sender as GDataSource;
			// The two path checks are independent, so a source shared by both tables reloads both.
			if (source.GetPath() == GetCodeTable().GetSourcePath())
				GetCodeTable().Reload();
			if (source.GetPath() == GetTypeTable().GetSourcePath())
				GetTypeTable().Reload();
		}
	}

	/// <summary>
	/// 获取编码编,返回编码本中记录的编码名称。
	/// </summary>
	public string ResolveCode(TableKind l, string r)
	{
		switch (l)
		{
			case TableKind.CodeTable:
				{
					return GetCodeTable().ComposeCode(r);
				}
			case TableKind.TypeTable:
				{
					return GetTypeTable().ComposeCode(r);
				}
			// Any kind other than the two tables is logged, then falls through to return the input
			// string unchanged.
			default:
				{
					Logger.Log(CacheDecoder.LookupString(1405686125), l.ToString(CacheDecoder.LookupString(1405707067)), null, null, Logger.LogOptions.None);
					break;
				}
		}
		return r;
	}

	/// <summary>
	/// 获取编码编,返回编码本中记录的编码名称。
	/// </summary>
	public string GetCodeName(GPntCode l)
	{
		return GetCodeTable().ComposeCode(l.GetCode());
	}

	public bool IsValidCode(GPntCode l)
	{
		// The mask is read from user settings on every call, so a changed setting takes effect at
		// once.
		return GetCodeTable().ContainsAnyPart(l, AppHost.GetUserSettings().GetIntegrationSettings().CodeMask);
	}
}
