/*
 * Keeps two recent-item lists and the combo text strings that hold them in the settings "Toolbar"
 * group. The string properties are what gets stored, and the lists are what the rest of the code
 * works with. After loading, each stored text is parsed into its list. Before saving, each list is
 * joined back into quoted, comma-separated text. GetPrefixItems and PrefixCombo go together, as do
 * GetScaleItems and ScaleCombo.
 */
using System;
using System.Collections.Generic;
using System.Text;

using Zalsatra.Core.BaseTypes;

[SettingAttribute(Section = "Toolbar", Kind = SettingAttribute.AttributeKind.Group)]
public sealed class ToolbarCombos : ConfigurableItem
{
    private string printerName;
    private string paperSize;

    private RecentItems<string> m_PrintersCollection = new RecentItems<string>();
    private RecentItems<string> m_PaperSizeCollection = new RecentItems<string>();

    public ToolbarCombos()
    {
    }

    public RecentItems<string> GetPrefixItems()
    {
        return m_PrintersCollection;
    }

    public void SetPrefixItems(RecentItems<string> value)
    {
        m_PrintersCollection = value;
    }

    public RecentItems<string> GetScaleItems()
    {
        return m_PaperSizeCollection;
    }

    public void SetScaleItems(RecentItems<string> value)
    {
        m_PaperSizeCollection = value;
    }

    [SettingAttribute(Key = "PrefixCombo")]
    public string PrefixCombo
    {
        get { return printerName; }
        set { printerName = value; }
    }

    [SettingAttribute(Key = "ScaleCombo")]
    public string ScaleCombo
    {
        get { return paperSize; }
        set { paperSize = value; }
    }


    /// <summary>
    /// The list is cleared first, so null or empty text leaves it empty. A configured substring is
    /// removed from the text before splitting. Fields are added from last to first: with fields a,
    /// b and c, AddRecent receives c, then b, then a.
    /// </summary>
    private static void ParseItems(RecentItems<string> aValues, string storedString)
    {
        aValues.Clear();

        if (!string.IsNullOrEmpty(storedString))
        {
            TextParser aParserIni = new TextParser();
            aParserIni.SetWhitespace(CacheDecoder.LookupString(1405707037));
            aParserIni.SetStripQuotes(true);
            storedString = storedString.Replace(CacheDecoder.LookupString(1405703542), string.Empty);
            aParserIni.SplitFields(storedString);

            for (int i = aParserIni.GetFields().Count - 1; i >= 0; --i)
            {
                aValues.AddRecent(aParserIni.GetFields()[i]);
            }
        }
    }

    /// <summary>
    /// Each item is wrapped in double quotes and the items are joined by commas, so items x and y
    /// give "x","y". A null list is logged and returns an empty string, and a null ToList result
    /// also returns an empty string.
    /// </summary>
    private static string JoinItems(RecentItems<string> aValues)
    {
        if (aValues == null)
        {
            Logger.Log(CacheDecoder.LookupString(1405769546));
            return string.Empty;
        }

        StringBuilder aResults = new StringBuilder();
        List<string> aList = aValues.ToList();

        if (aList == null)
            return string.Empty;

        foreach (string v in aList)
        {
            // The comma goes before every item except the first, so no separator leads or trails.
            if (aResults.Length > 0)
            {
                aResults.Append(',');
            }
            aResults.Append('"');
            aResults.Append(v);
            aResults.Append('"');
        }
        return aResults.ToString();
    }

    /// <summary>
    /// After loading, each list is rebuilt only from its own stored combo text, prefix from
    /// PrefixCombo and scale from ScaleCombo.
    /// </summary>
    public override void OnAfterLoad()
    {
        ParseItems(GetPrefixItems(), PrefixCombo);
        ParseItems(GetScaleItems(), ScaleCombo);
    }

    /// <summary>
    /// Before saving, the lists are written into the combo texts that are stored.
    /// </summary>
    public override void OnBeforeSave()
    {
        // Whatever text PrefixCombo and ScaleCombo held is replaced by the joined list contents.
        PrefixCombo = JoinItems(GetPrefixItems());
        ScaleCombo = JoinItems(GetScaleItems());
    }
}
