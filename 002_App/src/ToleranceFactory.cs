/*
 * Keeps a static list of tolerance column definitions, filled by Initialize, which must run before
 * any method that walks the list because the list starts null. Named tolerance systems live in
 * settings as one entry per definition, keyed by the system name joined to the definition's name.
 * ChangeToActualSystem reads them into a ToleranceSystem, ChangeToDefaultSystem writes one back,
 * DeleteSystem clears them and GetSystemNames lists the names. The system built at start-up is
 * stored as the user's active settings, which GetActiveTolerance reads, and the remaining methods
 * build read-only text tables from rule-set dimension entries.
 */
using System;
using System.Collections.Generic;
using App.Views;

public static class ToleranceFactory
{
    private static List<ColumnDefinition2> _tolList = null;
    public static List<ColumnDefinition2> GetToleranceList()
    {
        return _tolList;
    }
    private static void SetToleranceList(List<ColumnDefinition2> pNewTolList)
    {
        _tolList = pNewTolList;
    }

    public static void Initialize()
    {
        // Each call replaces the list with a fresh one of thirteen definitions; their order here
        // is the order of bindings in every system ChangeToActualSystem builds.
        SetToleranceList(new List<ColumnDefinition2>());

        GetToleranceList().Add(new ColumnDefinition2(ToleranceKind.TOL_MXY, CacheDecoder.LookupString(1405703801), LocalizedStrings4.LocalizedText208(), Zalsatra.Core.BaseTypes.DataType.GridCoordinate));
        GetToleranceList().Add(new ColumnDefinition2(ToleranceKind.TOL_MXYDET, CacheDecoder.LookupString(1405703795), LocalizedStrings4.LocalizedText207(), Zalsatra.Core.BaseTypes.DataType.GridCoordinate));
        GetToleranceList().Add(new ColumnDefinition2(ToleranceKind.TOL_2DIST, CacheDecoder.LookupString(1405703747), LocalizedStrings4.LocalizedText203(), Zalsatra.Core.BaseTypes.DataType.Distance));
        GetToleranceList().Add(new ColumnDefinition2(ToleranceKind.TOL_INTERSECTANGLE, CacheDecoder.LookupString(1405703767), LocalizedStrings4.LocalizedText206(), Zalsatra.Core.BaseTypes.DataType.Angle));
        GetToleranceList().Add(new ColumnDefinition2(ToleranceKind.TOL_OR_PERP, CacheDecoder.LookupString(1405703591), LocalizedStrings4.LocalizedText212(), Zalsatra.Core.BaseTypes.DataType.Distance));
        GetToleranceList().Add(new ColumnDefinition2(ToleranceKind.TOL_OR_RAD, CacheDecoder.LookupString(1405703605), LocalizedStrings4.LocalizedText211(), Zalsatra.Core.BaseTypes.DataType.Distance));
        GetToleranceList().Add(new ColumnDefinition2(ToleranceKind.TOL_OR_HEIGHT, CacheDecoder.LookupString(1405703562), LocalizedStrings4.LocalizedText210(), Zalsatra.Core.BaseTypes.DataType.HeightDifference));
        GetToleranceList().Add(new ColumnDefinition2(ToleranceKind.TOL_TR_ANGLE, CacheDecoder.LookupString(1405703578), LocalizedStrings4.LocalizedText214(), Zalsatra.Core.BaseTypes.DataType.Angle));
        GetToleranceList().Add(new ColumnDefinition2(ToleranceKind.TOL_TR_POS, CacheDecoder.LookupString(1405703657), LocalizedStrings4.LocalizedText215(), Zalsatra.Core.BaseTypes.DataType.Distance));
        GetToleranceList().Add(new ColumnDefinition2(ToleranceKind.TOL_XFORM, CacheDecoder.LookupString(1405703678), LocalizedStrings4.LocalizedText218(), Zalsatra.Core.BaseTypes.DataType.GridCoordinate));
        GetToleranceList().Add(new ColumnDefinition2(ToleranceKind.TOL_DIST, CacheDecoder.LookupString(1405703667), LocalizedStrings4.LocalizedText204(), Zalsatra.Core.BaseTypes.DataType.Distance));
        GetToleranceList().Add(new ColumnDefinition2(ToleranceKind.TOL_SCALEFACTOR, CacheDecoder.LookupString(1405703622), LocalizedStrings4.LocalizedText219(), Zalsatra.Core.BaseTypes.DataType.Coefficient));
        GetToleranceList().Add(new ColumnDefinition2(ToleranceKind.TOL_OR, CacheDecoder.LookupString(1405703637), LocalizedStrings4.LocalizedText209(), Zalsatra.Core.BaseTypes.DataType.Angle));

        // Runs after the list is filled, because ChangeToActualSystem creates one binding per
        // definition and an empty list would give a system with no bindings.
        AppHost.GetUserSettings().SetActiveSettings(ChangeToActualSystem(AppHost.GetUserSettings().GetToleranceCheckSettings().SystemName));
    }

    public static ToleranceSystem GetActiveSystem()
    {
        return AppHost.GetUserSettings().GetActiveSettings();
    }


    [Marker(2)]
    public static ColumnDefinition2 GetTolbyEnum(ToleranceKind pTolItem)
    {
        // Linear search that returns the first definition owned by pTolItem; with no match it logs
        // and returns null, so callers must check.
        foreach (ColumnDefinition2 vTol in GetToleranceList())
        {
            if (vTol.GetOwner() == pTolItem)
            {
                return vTol;
            }
        }
        Logger.Log(CacheDecoder.LookupString(1405703460));
        return null;
    }

    public static List<string> GetSystemNames()
    {
        List<string> vSectionList = SettingsManager.GetKeys(CacheDecoder.LookupString(1405703426));
        List<string> vRetList = new List<string>();
        int vSplitPos;
        string vTestStr;
        foreach (string vSectionStr in vSectionList)
        {
            // Only the text before the first colon counts, and keys with no colon or a leading
            // colon are skipped. For keys A:x, A:y, B:z, :q and plain the result is A, B, with
            // duplicates removed and the list sorted.
            vSplitPos = vSectionStr.IndexOf(':');
            if (vSplitPos > 0)
            {
                vTestStr = vSectionStr.Substring(0, vSplitPos);
                if (!vRetList.Contains(vTestStr))
                {
                    vRetList.Add(vTestStr);
                }
            }
        }
        vRetList.Sort();
        return vRetList;
    }

    public static FieldBinding GetActiveTolerance(ToleranceKind pTolItem)
    {
        // No active system yields null rather than an exception.
        if (GetActiveSystem() == null)
        {
            return null;
        }
        return GetActiveSystem().FindBinding(pTolItem);
    }


    public static bool ChangeToDefaultSystem(ToleranceSystem pTol)
    {
        ColumnDescriptor vType, vFullSectionName, vValue;
        foreach (FieldBinding vTol in pTol.GetBindings())
        {
            vType = vTol.FindMatchingType();
            // Entries with no matching type (FindMatchingType gives an empty name) are skipped.
            if (!vType.IsEmpty())
            {
                // Each remaining binding is written under the system name joined by a fixed
                // separator to its type, with the label wrapped in fixed text; the method reports
                // true without checking the writes.
                vFullSectionName = (ColumnDescriptor)(pTol.GetName() + CacheDecoder.LookupString(1405701916) + (string)vType);
                vValue = (ColumnDescriptor)(CacheDecoder.LookupString(1405703526) + vTol.GetLabel() + CacheDecoder.LookupString(1405703542));
                SettingsManager.WriteValue((string)vFullSectionName, CacheDecoder.LookupString(1405703426), (string)vValue);
            }
        }
        return true;
    }

    public static ToleranceSystem ChangeToActualSystem(string rSystemName)
    {
        ToleranceSystem vTol = new ToleranceSystem();
        vTol.SetName(rSystemName);
        string vSection;
        FieldBinding vTol1;
        ColumnDescriptor vFullSectionName;
        foreach (ColumnDefinition2 l in GetToleranceList())
        {
            vTol1 = new FieldBinding(l.GetOwner());
            // A blank or whitespace system name skips the settings read, so every binding keeps
            // only its owner and no label.
            if (!string.IsNullOrWhiteSpace(rSystemName))
            {
                vFullSectionName = (ColumnDescriptor)(rSystemName + CacheDecoder.LookupString(1405701916) + l.GetName());
                vSection = SettingsManager.ReadValue((string)vFullSectionName, CacheDecoder.LookupString(1405703426));
                // A missing entry is parsed as empty text, which gives no pairs and leaves the
                // label unset.
                if (vSection == null)
                {
                    vSection = "";
                }
                TextParser vIniValuePairs = new TextParser();
                vIniValuePairs.SetSeparators(CacheDecoder.LookupString(1405701916));
                vIniValuePairs.Parse(vSection);
                foreach (DisplayName vParamPair in vIniValuePairs.GetPairs())
                {
                    // The label comes from the pair whose base name matches a fixed key, ignoring
                    // case; if several pairs match, the last one wins.
                    if (string.Compare(vParamPair.GetBaseName(), CacheDecoder.LookupString(1405703502), StringComparison.InvariantCultureIgnoreCase) == 0)
                    {
                        vTol1.SetLabel(vParamPair.GetDetail());
                    }
                }
            }
            // A binding is added for every definition whether or not a label was found, so the
            // system has one binding per list entry.
            vTol.GetBindings().Add(vTol1);
        }
        return vTol;
    }

    public static bool DeleteSystem(string pSystemName)
    {
        foreach (ColumnDefinition2 vTol in GetToleranceList())
        {
            // Writing null for each definition's key clears the system's entries; the result is
            // true regardless.
            ColumnDescriptor vFullSectionName = (ColumnDescriptor)(pSystemName + CacheDecoder.LookupString(1405701916) + vTol.GetName());
            SettingsManager.WriteValue((string)vFullSectionName, CacheDecoder.LookupString(1405703426), null);
        }
        return true;
    }


    public static void AddDimensionEntry(DimensionEntity pRLI, TextTable pS, CellFlags pFlags)
    {
        string pKeyword = string.Empty;
        string vParameter = pRLI.BuildLabelText(pFlags);
        // List dimensions use their layer as the keyword and are logged and dropped when it is
        // blank; every other kind builds the keyword from the primary and secondary texts through
        // two formatted messages.
        if (pRLI.GetKind() == DimensionKind.List)
        {
            if (string.IsNullOrWhiteSpace(pRLI.GetLayer()))
            {
                Logger.Log(CacheDecoder.LookupString(1405703516), pRLI, null, Logger.LogOptions.None);
                return;
            }
            pKeyword = pRLI.GetLayer();
        }
        else
        {
            pKeyword = pKeyword + string.Format(ErrorMessages2.GetMessage52(), pRLI.GetPrimaryText()) + CacheDecoder.LookupString(1405709714) + string.Format(ErrorMessages2.GetMessage51(), pRLI.GetSecondaryText());
        }
        // Entries are always read-only, and also emphasized when ComparePrimaryMagnitude is true;
        // pFlags only shapes the label text.
        CellFlags vFlags = CellFlags.ReadOnly;
        if (pRLI.ComparePrimaryMagnitude())
        {
            vFlags |= CellFlags.Emphasized;
        }

        pS.AddEntry(vParameter, pKeyword, pRLI.GetDataType(), vFlags);
    }

    public static TextTable CreateTable(RuleSet pDel, DimensionOwner pTmpl, CellFlags pFlags)
    {
        TextTable vSendDisplay = new TextTable();
        vSendDisplay.SetCaption(pDel.GetTitle());
        TextTable vS = vSendDisplay;
        foreach (DimensionEntity l in pDel.GetItems())
        {
            // Only items whose GetOwner2() equals pTmpl are added, in the rule set's order; a rule
            // set with none gives a table holding just the caption.
            if (l.GetOwner2() == pTmpl)
            {
                AddDimensionEntry(l, vS, pFlags);
            }
        }
        return vS;
    }

}

internal static class SessionFactory
{
    internal static IProjectSession CreateSession()
    {
        // Each call returns a new OdbcDatabase; nothing here is cached or shared between sessions.
        return new OdbcDatabase();
    }
}
