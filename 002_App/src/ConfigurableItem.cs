/*
 * Names a group of settings from a class-level SettingAttribute and converts each public instance
 * property marked with SettingAttribute to text and back. A caller lists the marked properties
 * with GetConfigurableProperties. It writes each one with FormatPropertyValue and reads it back
 * with TrySetPropertyValue, and both methods handle the same set of property types, checked in a
 * fixed order. Each instance registers itself with a change tracker or sync service when it is
 * built. A modified flag is kept for callers to set and read. Three empty virtual hooks let
 * derived classes act around saving, loading and reset.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows;
using Zalsatra.Core.BaseTypes;
using Zalsatra.Core.Io;

public class ConfigurableItem
{
    /// <summary>
    /// Cache of the Kind read from the class attribute. It stays null until a lookup finds the
    /// attribute.
    /// </summary>
    private SettingAttribute.AttributeKind? _baseOperation;
    /// <summary>
    /// Backing flag for IsModified and SetModified; nothing else in this class reads or writes it.
    /// </summary>
    private bool _isClipboardElem;

    /// <summary>
    /// Registers with the tracker returned by SettingsManager.GetChangeTracker, so every instance
    /// built this way is tracked from construction.
    /// </summary>
    public ConfigurableItem()
    {
        SettingsManager.GetChangeTracker().Upsert(this);
    }

    /// <summary>
    /// Registers with the given service instead; passing null leaves the instance unregistered.
    /// </summary>
    public ConfigurableItem(SyncService syncService)
    {
        syncService?.Upsert(this);
    }

    public string GetName()
    {
        // The attribute is looked up on the runtime type, so a derived class's own
        // SettingAttribute is the one that counts.
        SettingAttribute? e = Attribute.GetCustomAttribute(GetType(), typeof(SettingAttribute)) as SettingAttribute;
        // A missing attribute and an empty Section are treated alike: the problem is logged and an
        // empty string is returned.
        if (e != null && !string.IsNullOrEmpty(e.Section))
        {
            return e.Section;
        }

        Logger.Log(CacheDecoder.LookupString(1405691806));
        return string.Empty;
    }

    /// <summary>
    /// Joins FileName (or a looked-up default when FileName is empty) and Section with a looked-up
    /// separator. For FileName "a" and Section "b" the result is "a", then the separator, then "b".
    /// </summary>
    public string GetFullName()
    {
        var prefix = CacheDecoder.LookupString(1405690452);
        string? suffix = null;
        SettingAttribute? e = Attribute.GetCustomAttribute(GetType(), typeof(SettingAttribute)) as SettingAttribute;
        if (e != null)
        {
            if (!string.IsNullOrEmpty(e.FileName))
            {
                prefix = e.FileName;
            }

            if (!string.IsNullOrEmpty(e.Section))
            {
                suffix = e.Section;
            }
        }

        // A missing section is logged but does not stop the join. The null suffix concatenates as
        // nothing, so the result then ends with the separator.
        if (string.IsNullOrWhiteSpace(suffix))
        {
            Logger.Log(CacheDecoder.LookupString(1405691852));
        }

        return prefix + CacheDecoder.LookupString(1405701916) + suffix;
    }

    /// <summary>
    /// Unlike GetName, this returns null rather than an empty string when there is no attribute or
    /// no FileName.
    /// </summary>
    public string GetTitle()
    {
        string? prefix = null;

        SettingAttribute? e = Attribute.GetCustomAttribute(GetType(), typeof(SettingAttribute)) as SettingAttribute;
        if (e != null && !string.IsNullOrEmpty(e.FileName))
        {
            prefix = e.FileName;
        }

        return prefix;
    }

    public SettingAttribute.AttributeKind GetFlags()
    {
        // The Kind is cached only when the attribute exists. A type without one repeats the
        // reflection lookup on every call and gets None.
        if (!_baseOperation.HasValue)
        {
            SettingAttribute? e = Attribute.GetCustomAttribute(GetType(), typeof(SettingAttribute)) as SettingAttribute;
            if (e != null)
            {
                _baseOperation = e.Kind;
            }
        }

        return _baseOperation ?? SettingAttribute.AttributeKind.None;
    }

    public bool HasBaseFlag()
    {
        // True whenever the Base bit is set, including when it is combined with other kinds.
        return (GetFlags() & SettingAttribute.AttributeKind.Base) != 0;
    }

    public bool IsModified()
    {
        return _isClipboardElem;
    }

    public void SetModified(bool modified)
    {
        _isClipboardElem = modified;
    }

    public List<PropertyInfo> GetConfigurableProperties()
    {
        // Includes inherited public instance properties, in the order reflection returns them,
        // filtered to those carrying SettingAttribute.
        return GetType().GetProperties(BindingFlags.Instance | BindingFlags.Public | BindingFlags.GetProperty)
          .Where(property => Attribute.IsDefined(property, typeof(SettingAttribute))).ToList();
    }

    /// <summary>
    /// The type tests run top to bottom and the first match wins; an unsupported type is logged and
    /// written as an empty string.
    /// </summary>
    public string FormatPropertyValue(PropertyInfo property)
    {
        if (property.PropertyType == typeof(string))
        {
            var value = property.GetValue(this, null) as string;
            // A null string is written as empty, so it reads back as an empty string, not null.
            if (value == null)
            {
                return string.Empty;
            }

            return value;
        }

        if (property.PropertyType == typeof(bool))
        {
            // The false text here is the same looked-up string that TrySetPropertyValue compares
            // against, so booleans round-trip.
            if ((bool)property.GetValue(this, null))
            {
                return CacheDecoder.LookupString(1405699136);
            }

            return CacheDecoder.LookupString(1405707109);
        }

        if (property.PropertyType == typeof(short)
            || property.PropertyType == typeof(int)
            || property.PropertyType == typeof(long))
        {
            return property.GetValue(this, null).ToString();
        }

        if (property.PropertyType == typeof(double))
        {
            // The format string is a looked-up prefix followed by the attribute's Decimals. It
            // reads the attribute from the property itself, which properties from
            // GetConfigurableProperties always carry.
            SettingAttribute e = property.GetCustomAttribute<SettingAttribute>();
            return ((double)property.GetValue(this, null)).ToString(CacheDecoder.LookupString(1405691682) + e.Decimals);
        }

        // Enums are found by their base type and are written as numbers, not names. For example, a
        // value whose underlying int is 5 is written as "5".
        if (property.PropertyType.BaseType == typeof(Enum))
        {
            Type enumType = property.PropertyType.GetEnumUnderlyingType();
            if (enumType == typeof(ulong))
            {
                return ((ulong)property.GetValue(this, null)).ToString();
            }

            if (enumType == typeof(long))
            {
                return ((long)property.GetValue(this, null)).ToString();
            }

            // Every other underlying type is widened to long before it is written.
            return Convert.ToInt64(property.GetValue(this, null)).ToString();
        }

        if (property.PropertyType == typeof(GNum))
        {
            return ((GNum)property.GetValue(this, null)).ToString();
        }

        if (property.PropertyType == typeof(GNumPrefix))
        {
            return ((GNumPrefix)property.GetValue(this, null)).GetValue().ToString();
        }

        // The three point-code types are each written as the single character from ToCharOrZero.
        if (property.PropertyType == typeof(GPntPrec))
        {
            return ((GPntPrec)property.GetValue(this, null)).ToCharOrZero().ToString();
        }

        if (property.PropertyType == typeof(GPntType))
        {
            return ((GPntType)property.GetValue(this, null)).ToCharOrZero().ToString();
        }

        if (property.PropertyType == typeof(GPntOrigin))
        {
            return ((GPntOrigin)property.GetValue(this, null)).ToCharOrZero().ToString();
        }

        if (property.PropertyType == typeof(Point))
        {
            var pt = (Point)property.GetValue(this, null);
            // X and Y fill the two slots of a looked-up format string.
            return string.Format(CacheDecoder.LookupString(1405691706), pt.X, pt.Y);
        }

        if (property.PropertyType == typeof(GHeight))
        {
            var hgt = (GHeight)property.GetValue(this, null);
            // Height and distance are formatted by the shared formatter from GeometryFactory, the
            // same one TrySetPropertyValue parses with.
            return GeometryFactory.GetFormatter().Format(hgt);
        }

        if (property.PropertyType == typeof(GDistance))
        {
            var dst = (GDistance)property.GetValue(this, null);
            return GeometryFactory.GetFormatter().Format(dst);
        }

        if (property.PropertyType == typeof(TextStyle))
        {
            return SymbolOptions.FormatTextStyle((TextStyle)property.GetValue(this, null));
        }

        if (property.PropertyType == typeof(GPathName))
        {
            // These two path types may return null when the property is unset, unlike PathName and
            // ResourcePath below, which return an empty string.
            return ((GPathName)property.GetValue(this, null))?.GetPath();
        }

        if (property.PropertyType == typeof(FilePath))
        {
            return ((FilePath)property.GetValue(this, null))?.GetPath();
        }

        if (property.PropertyType == typeof(PathName))
        {
            var str = (PathName)property.GetValue(this, null);
            if (str != null)
            {
                return str.GetPath();
            }

            return string.Empty;
        }

        if (property.PropertyType == typeof(ResourcePath))
        {
            var guid = (ResourcePath)property.GetValue(this, null);
            if (guid != null)
            {
                return guid.GetPath();
            }

            return string.Empty;
        }

        Logger.Log(CacheDecoder.LookupString(1405691656), property, null, Logger.LogOptions.None);
        return string.Empty;
    }

    /// <summary>
    /// pom is the text to apply, and val is used only when pom is null. The method returns true for
    /// every handled type, even when blank text leaves the property unchanged. It returns false
    /// only for a failed Point or TextStyle parse or an unsupported type.
    /// </summary>
    public bool TrySetPropertyValue(PropertyInfo property, string? pom, string val)
    {
        if (pom == null)
        {
            pom = val;
        }

        // Any non-null text, including an empty one, is stored as is.
        if (property.PropertyType == typeof(string))
        {
            if (pom != null)
            {
                property.SetValue(this, pom);
            }

            return true;
        }

        if (property.PropertyType == typeof(bool))
        {
            // Blank text leaves the value alone. Any other text except the false string written by
            // FormatPropertyValue sets true.
            if (!string.IsNullOrWhiteSpace(pom))
            {
                property.SetValue(this, pom != CacheDecoder.LookupString(1405707109));
            }

            return true;
        }

        // short.Parse and long.Parse throw on text that is not a number; those exceptions are not
        // caught here.
        if (property.PropertyType == typeof(short))
        {
            if (!string.IsNullOrWhiteSpace(pom))
            {
                property.SetValue(this, short.Parse(pom));
            }

            return true;
        }

        if (property.PropertyType == typeof(int))
        {
            if (!string.IsNullOrWhiteSpace(pom))
            {
                property.SetValue(this, RecordFormat.ParseInt(pom));
            }

            return true;
        }

        if (property.PropertyType == typeof(long))
        {
            if (!string.IsNullOrWhiteSpace(pom))
            {
                property.SetValue(this, long.Parse(pom));
            }

            return true;
        }

        if (property.PropertyType == typeof(double))
        {
            if (!string.IsNullOrWhiteSpace(pom))
            {
                property.SetValue(this, RecordFormat.ParseDouble(pom));
            }

            return true;
        }

        // Enums with other underlying types are parsed as int and wrapped with Enum.ToObject,
        // mirroring the widened number written by FormatPropertyValue.
        if (property.PropertyType.BaseType == typeof(Enum))
        {
            if (!string.IsNullOrWhiteSpace(pom))
            {
                Type enumType = property.PropertyType.GetEnumUnderlyingType();
                if (enumType == typeof(ulong))
                {
                    property.SetValue(this, ulong.Parse(pom));
                }
                else if (enumType == typeof(long))
                {
                    property.SetValue(this, long.Parse(pom));
                }
                else
                {
                    property.SetValue(this, Enum.ToObject(property.PropertyType, RecordFormat.ParseInt(pom)));
                }
            }

            return true;
        }

        if (property.PropertyType == typeof(GNum))
        {
            // A failed parse keeps the old value and still reports true.
            if (!string.IsNullOrWhiteSpace(pom))
            {
                if (GeometryFactory.GetFormatter().TryParseNum(pom, out GNum result, ValueFormatter.ParseOptions.All))
                {
                    property.SetValue(this, result);
                }
            }

            return true;
        }

        if (property.PropertyType == typeof(GNumPrefix))
        {
            if (!string.IsNullOrWhiteSpace(pom))
            {
                if (GeometryFactory.GetFormatter().TryParsePrefix2(pom, out GNumPrefix result, ValueFormatter.ParseOptions.All))
                {
                    property.SetValue(this, result);
                }
            }

            return true;
        }

        // The false text maps to the default value. Text longer than one character must parse as
        // an int, or the default is stored. A single character is passed on as a string.
        if (property.PropertyType == typeof(GPntPrec))
        {
            if (!string.IsNullOrWhiteSpace(pom))
            {
                GPntPrec result = default;
                if (pom != CacheDecoder.LookupString(1405707109))
                {
                    if (pom.Length > 1)
                    {
                        if (int.TryParse(pom, out int r))
                        {
                            result = new GPntPrec(r);
                        }
                    }
                    else
                    {
                        result = new GPntPrec(pom);
                    }
                }

                property.SetValue(this, result);
            }

            return true;
        }

        // This and GPntOrigin follow the same rules as GPntPrec, except that a single character is
        // passed as a char.
        if (property.PropertyType == typeof(GPntType))
        {
            if (!string.IsNullOrWhiteSpace(pom))
            {
                GPntType result = default;
                if (pom != CacheDecoder.LookupString(1405707109))
                {
                    if (pom.Length > 1)
                    {
                        if (int.TryParse(pom, out int r))
                        {
                            result = new GPntType(r);
                        }
                    }
                    else if (pom.Length == 1)
                    {
                        result = new GPntType(pom[0]);
                    }
                }

                property.SetValue(this, result);
            }

            return true;
        }

        if (property.PropertyType == typeof(GPntOrigin))
        {
            if (!string.IsNullOrWhiteSpace(pom))
            {
                GPntOrigin result = default;
                if (pom != CacheDecoder.LookupString(1405707109))
                {
                    if (pom.Length > 1)
                    {
                        if (int.TryParse(pom, out int r))
                        {
                            result = new GPntOrigin(r);
                        }
                    }
                    else if (pom.Length == 1)
                    {
                        result = new GPntOrigin(pom[0]);
                    }
                }

                property.SetValue(this, result);
            }

            return true;
        }

        if (property.PropertyType == typeof(GDistance))
        {
            if (!string.IsNullOrWhiteSpace(pom))
            {
                if (GeometryFactory.GetFormatter().TryParseDistance(pom, out GDistance result, ValueFormatter.ParseOptions.All))
                {
                    property.SetValue(this, result);
                }
            }

            return true;
        }

        if (property.PropertyType == typeof(GHeight))
        {
            if (!string.IsNullOrWhiteSpace(pom))
            {
                if (GeometryFactory.GetFormatter().TryParseHeight(pom, out GHeight result, ValueFormatter.ParseOptions.All))
                {
                    property.SetValue(this, result);
                }
            }

            return true;
        }

        // The text is split by ColumnDescriptor and fields 0 and 1 are parsed as ints. Any
        // exception is logged, the property is left unchanged and false is returned.
        if (property.PropertyType == typeof(Point))
        {
            if (!string.IsNullOrWhiteSpace(pom))
            {
                try
                {
                    var sg = new ColumnDescriptor(pom);
                    var px = (string)sg.FieldAt(0, CacheDecoder.LookupString(1405707037));
                    var py = (string)sg.FieldAt(1, CacheDecoder.LookupString(1405707037));
                    int x = RecordFormat.ParseInt(px);
                    int y = RecordFormat.ParseInt(py);

                    var result = new Point(x, y);
                    property.SetValue(this, result);
                    return true;
                }
                catch
                {
                    Logger.Log(CacheDecoder.LookupString(1405691775), pom, null, null, Logger.LogOptions.None);
                    return false;
                }
            }

            return true;
        }

        // There is no blank check here. A failed parse replaces the property with a new TextStyle,
        // so the old value is never kept.
        if (property.PropertyType == typeof(TextStyle))
        {
            try
            {
                var result = SymbolOptions.ParseTextStyle(pom);
                property.SetValue(this, result);
                return true;
            }
            catch
            {
                var result = new TextStyle();
                property.SetValue(this, result);
                return false;
            }
        }

        // The four path types are built from pom even when it is null or empty, and always report
        // true.
        if (property.PropertyType == typeof(GPathName))
        {
            var result = new GPathName(pom);
            property.SetValue(this, result);
            return true;
        }

        if (property.PropertyType == typeof(FilePath))
        {
            var result = new FilePath(pom);
            property.SetValue(this, result);
            return true;
        }

        if (property.PropertyType == typeof(PathName))
        {
            var result = new PathName(pom);
            property.SetValue(this, result);
            return true;
        }

        if (property.PropertyType == typeof(ResourcePath))
        {
            var result = new ResourcePath(pom);
            property.SetValue(this, result);
            return true;
        }

        // Unsupported property types are logged and report false without touching the property.
        Logger.Log(CacheDecoder.LookupString(1405691731), property, null, Logger.LogOptions.None);
        return false;
    }

    /// <summary>
    /// This hook and the two after it are empty here, so a derived class only needs to override the
    /// ones it uses.
    /// </summary>
    public virtual void OnBeforeSave()
    {
    }

    public virtual void OnAfterLoad()
    {
    }

    public virtual void OnReset()
    {
    }
}
