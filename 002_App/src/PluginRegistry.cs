/*
 * Discovers every concrete IRecordValidator class in the executing assembly, caches one
 * TypeBinding record per class, and runs the validators for an export format in priority order.
 * ProcessFile wraps a path and format in ExportOptions. ProcessDocument then creates a fresh
 * validator for each matching binding until one of them accepts.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Zalsatra.Core.Io;


public static class PluginRegistry
{
    private static List<TypeBinding> m_actionTypes;
    /// <summary>
    /// The first call scans the assembly; later calls return the cached list.
    /// </summary>
    public static List<TypeBinding> GetPlugins()
    {
        if (m_actionTypes == null)
        {
            m_actionTypes = LoadPlugins();
        }
        return m_actionTypes;
    }
    public static List<TypeBinding> LoadPlugins()
    {
        Type baseType = typeof(IRecordValidator);
        List<Type> newTypes = Assembly.GetExecutingAssembly().GetTypes().Where(l => l.IsClass && !l.IsAbstract && baseType.IsAssignableFrom(l)).ToList();
        List<TypeBinding> data = new List<TypeBinding>();
        foreach (Type t in newTypes)
        {
            // Each class needs a public parameterless constructor for CreateInstance. Its record
            // is stamped with the class's type so that ProcessDocument can create new instances
            // later.
            IRecordValidator o = Activator.CreateInstance(t) as IRecordValidator;
            o.GetRecord().SetTargetType(t);
            data.Add(o.GetRecord());
        }
        return data;
    }

    public static List<TypeBinding> LoadPluginsFor(Marker.ExportFormat type)
    {
        // Keeps bindings whose ValueKind equals the format, ordered by ascending Priority; OrderBy
        // is stable, so equal priorities keep discovery order.
        return GetPlugins().Where(r => r.ValueKind() == type).OrderBy(r => r.Priority()).ToList();
    }
    public static void ProcessFile(GPathName data, Marker.ExportFormat type)
    {
        // A missing file returns quietly; exceptions during processing are logged with the path
        // and not rethrown.
        if (!PathUtil.FileExists(data, FileHandle.FileCheckOptions.Quiet))
            return;
        try
        {
            var act = new ExportOptions();
            act.SetPath(data);
            act.SetFormat(type);
            ProcessDocument(act);
        }
        catch (Exception err)
        {
            Logger.Log(LocalizedStrings.ResourceString134(), data, err, Logger.LogOptions.None);
        }
    }

    #region ExecuteActions
    public static void ProcessDocument(ExportOptions activity)
    {
        List<TypeBinding> actions = LoadPluginsFor(activity.GetFormat());
        if (actions == null || actions.Count == 0)
        {
            Logger.LogObject(activity);
            return;
        }
        // Stops at the first validator whose Validate returns true; if none does, the loop simply
        // ends.
        foreach (TypeBinding afi in actions)
        {
            object obj = Activator.CreateInstance(afi.TargetType()) as IRecordValidator;
            if (((IRecordValidator)obj).Validate(activity))
                return;
        }
    }

    #endregion
}
