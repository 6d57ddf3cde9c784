using System;
using System.Collections.Generic;
using System.IO;
using Zalsatra.Core.BaseTypes;
using Zalsatra.Core.Io;

public sealed class StyleSet
{
    private RunningStatistics primary = new RunningStatistics();
    private RunningStatistics secondary = new RunningStatistics();
    private RunningStatistics tertiary = new RunningStatistics();
    private RunningStatistics quaternary = new RunningStatistics();

    public StyleSet()
    {
    }

    public RunningStatistics GetPrimary()
    {
        return primary;
    }

    public void SetPrimary(RunningStatistics msg)
    {
        primary = msg;
    }

    public RunningStatistics GetSecondary()
    {
        return secondary;
    }

    public void SetSecondary(RunningStatistics msg)
    {
        secondary = msg;
    }

    public RunningStatistics GetTertiary()
    {
        return tertiary;
    }

    public void SetTertiary(RunningStatistics msg)
    {
        tertiary = msg;
    }

    public RunningStatistics GetQuaternary()
    {
        return quaternary;
    }

    public void SetQuaternary(RunningStatistics msg)
    {
        quaternary = msg;
    }
}
