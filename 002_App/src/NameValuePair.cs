using System;
using System.Collections.Generic;
using Zalsatra.Core.BaseTypes;
using Zalsatra.Core.Io;

public sealed class NameValuePair
{
	private string key;

	private string value;

	public NameValuePair()
	{
	}

	public string GetKey()
	{
		return key;
	}

	public void SetKey(string newKey)
	{
		key = newKey;
	}

	public string GetValue()
	{
		return value;
	}

	public void SetValue(string newValue)
	{
		value = newValue;
	}

	public static NameValuePair FromXml(System.Xml.Linq.XElement element)
	{
		NameValuePair pair = new NameValuePair();
		// A missing attribute gives a null key or value and does not throw.
		pair.SetKey(System.Linq.Enumerable.FirstOrDefault<System.Xml.Linq.XAttribute>(element.Attributes(CacheDecoder.LookupString(1405685378)))?.Value);
		pair.SetValue(System.Linq.Enumerable.FirstOrDefault<System.Xml.Linq.XAttribute>(element.Attributes(CacheDecoder.LookupString(1405685395)))?.Value);
		return pair;
	}

	public string Describe()
	{
		return GetKey() + CacheDecoder.LookupString(1405704080) + GetValue();
	}
}
