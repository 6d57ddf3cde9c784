using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using Zalsatra.Core.BaseTypes;

[Setting(Section = "MeasData")]
public sealed class MeasDataSettings : ConfigurableItem
{
    private bool markByStations;
    private bool markByCoords;
    private bool markByCode;
    private bool markByMinNum;
    private bool markByNumPrefix;
    private bool markByMinNumPrefix;
    private bool markUpdateAll;
    [Setting(Key = "MarkByStations")]
    public bool MarkByStations
    {
        get { return markByStations; }
        set { markByStations = value; }
    }
    [Setting(Key = "MarkByCoords")]
    public bool MarkByCoords
    {
        get { return markByCoords; }
        set { markByCoords = value; }
    }
    [Setting(Key = "MarkByCode")]
    public bool MarkByCode
    {
        get { return markByCode; }
        set { markByCode = value; }
    }
    [Setting(Key = "MarkByMinNum")]
    public bool MarkByMinNum
    {
        get { return markByMinNum; }
        set { markByMinNum = value; }
    }
    [Setting(Key = "MarkByNumPrefix")]
    public bool MarkByNumPrefix
    {
        get { return markByNumPrefix; }
        set { markByNumPrefix = value; }
    }
    [Setting(Key = "MarkByMinNumPrefix")]
    public bool MarkByMinNumPrefix
    {
        get { return markByMinNumPrefix; }
        set { markByMinNumPrefix = value; }
    }
    [Setting(Key = "MarkUpdateAll")]
    public bool MarkUpdateAll
    {
        get { return markUpdateAll; }
        set { markUpdateAll = value; }
    }
    private Zalsatra.Core.BaseTypes.GNum markMinNum;
    private Zalsatra.Core.BaseTypes.GNumPrefix markMinNumPrefix;
    private Zalsatra.Core.BaseTypes.GNumPrefix markNumPrefix;
    [Setting(Key = "MarkMinNum")]
    public Zalsatra.Core.BaseTypes.GNum MarkMinNum
    {
        get { return markMinNum; }
        set { markMinNum = value; }
    }
    [Setting(Key = "MarkMinNumPrefix")]
    public Zalsatra.Core.BaseTypes.GNumPrefix MarkMinNumPrefix
    {
        get { return markMinNumPrefix; }
        set { markMinNumPrefix = value; }
    }
    [Setting(Key = "MarkNumPrefix")]
    public Zalsatra.Core.BaseTypes.GNumPrefix MarkNumPrefix
    {
        get { return markNumPrefix; }
        set { markNumPrefix = value; }
    }
    private bool sortStations = true;
    private bool sortOrsFirst = true;
    private bool sortMeas;
    [Setting(Key = "SortStations")]
    public bool SortStations
    {
        get { return sortStations; }
        set { sortStations = value; }
    }
    [Setting(Key = "SortOrsFirst")]
    public bool SortOrsFirst
    {
        get { return sortOrsFirst; }
        set { sortOrsFirst = value; }
    }
    [Setting(Key = "SortMeas")]
    public bool SortMeas
    {
        get { return sortMeas; }
        set { sortMeas = value; }
    }
    private bool networkErase = true;
    [Setting(Key = "NetworkErase")]
    public bool NetworkErase
    {
        get { return networkErase; }
        set { networkErase = value; }
    }
    private double networkTrimLength = 20.0;
    [Setting(Key = "NetworkTrimLength", Decimals = 2)]
    public double NetworkTrimLength
    {
        get { return networkTrimLength; }
        set { networkTrimLength = value; }
    }
    private double networkMinGap = 5.0;
    [Setting(Key = "NetworkMinGap", Decimals = 2)]
    public double NetworkMinGap
    {
        get { return networkMinGap; }
        set { networkMinGap = value; }
    }
    private double networkMaxOrLength = 200.0;
    [Setting(Key = "NetworkMaxOrLength", Decimals = 2)]
    public double NetworkMaxOrLength
    {
        get { return networkMaxOrLength; }
        set { networkMaxOrLength = value; }
    }
    public MeasDataSettings()
    {
        MarkMinNum = new Zalsatra.Core.BaseTypes.GNum();
        MarkMinNumPrefix = new Zalsatra.Core.BaseTypes.GNumPrefix();
        MarkNumPrefix = new Zalsatra.Core.BaseTypes.GNumPrefix();
    }
    public NumberingContext BuildMarkingFilter()
    {
        NumberingContext context = new NumberingContext();
        if (AppHost.GetUserSettings().GetMeasDataSettings().MarkByStations)
        {
            context.SetSource(context.GetSource() | StationCalculator.ObjectHandle.Station);
        }
        if (AppHost.GetUserSettings().GetMeasDataSettings().MarkByCoords)
        {
            context.SetSource(context.GetSource() | StationCalculator.ObjectHandle.Drawing);
        }
        if (AppHost.GetUserSettings().GetMeasDataSettings().MarkByCode)
        {
            context.SetSource(context.GetSource() | StationCalculator.ObjectHandle.Code);
        }
        if (AppHost.GetUserSettings().GetMeasDataSettings().MarkByMinNum)
        {
            context.SetSource(context.GetSource() | StationCalculator.ObjectHandle.NumberRange);
            context.SetNumber(AppHost.GetUserSettings().GetMeasDataSettings().MarkMinNum);
        }
        if (AppHost.GetUserSettings().GetMeasDataSettings().MarkByMinNumPrefix)
        {
            context.SetSource(context.GetSource() | StationCalculator.ObjectHandle.PrefixRange);
            context.SetPrimaryPrefix(AppHost.GetUserSettings().GetMeasDataSettings().MarkMinNumPrefix);
        }
        if (AppHost.GetUserSettings().GetMeasDataSettings().MarkByNumPrefix)
        {
            context.SetSource(context.GetSource() | StationCalculator.ObjectHandle.Prefix);
            context.SetSecondaryPrefix(AppHost.GetUserSettings().GetMeasDataSettings().MarkNumPrefix);
        }
        context.SetIsEnabled(AppHost.GetUserSettings().GetMeasDataSettings().MarkUpdateAll);
        return context;
    }
}
