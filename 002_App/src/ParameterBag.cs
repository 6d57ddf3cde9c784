using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Resources;
using Zalsatra.Core.BaseTypes;

public sealed class ParameterBag
{
    private List<KeyValuePair<string, string>> _pairs = new List<KeyValuePair<string, string>>();

    public ParameterBag() { }

    public List<KeyValuePair<string, string>> GetPairs() { return _pairs; }

    public int GetCount() { return _pairs.Count; }

    public void Add(string key, string value)
    {
        if (!string.IsNullOrEmpty(key))
        {
            _pairs.Add(new KeyValuePair<string, string>(key, value));
        }
    }

    public string GetKey(int index) { return _pairs[index].Key; }

    public string GetValue(int index) { return _pairs[index].Value; }

    public int IndexOfKey(string key)
    {
        if (key == null)
        {
            return -1;
        }
        for (int i1 = 0; i1 < _pairs.Count; i1++)
        {
            if (key.Equals(_pairs[i1].Key, StringComparison.InvariantCultureIgnoreCase))
            {
                return i1;
            }
        }
        return -1;
    }

    public string GetString(string key)
    {
        int index = IndexOfKey(key);
        if (index < 0)
        {
            return string.Empty;
        }
        return _pairs[index].Value;
    }

    public double? GetDouble(string key)
    {
        int index = IndexOfKey(key);
        if (index < 0)
        {
            return null;
        }
        if (string.IsNullOrWhiteSpace(GetValue(index)))
        {
            return null;
        }
        double value;
        if (!double.TryParse(GetValue(index), out value))
        {
            return null;
        }
        return value;
    }

    public int? GetInt(string key)
    {
        int index = IndexOfKey(key);
        if (index < 0)
        {
            return null;
        }
        if (string.IsNullOrWhiteSpace(GetValue(index)))
        {
            return null;
        }
        int value;
        if (!int.TryParse(GetValue(index), out value))
        {
            return null;
        }
        return value;
    }

    public bool? GetBool(string key, bool? defaultValue)
    {
        int index = IndexOfKey(key);
        if (index < 0)
        {
            return defaultValue;
        }
        if (string.IsNullOrWhiteSpace(GetValue(index)))
        {
            return defaultValue;
        }
        int value;
        if (!int.TryParse(GetValue(index), out value))
        {
            return null;
        }
        if (value == 0)
        {
            return false;
        }
        if (value == 1)
        {
            return true;
        }
        if (value == 2)
        {
            return null;
        }
        return defaultValue;
    }
}
