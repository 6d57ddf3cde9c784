/*
 * Resolves the program's folders on first request and caches each one in its field. The base
 * folder is the directory of the executing assembly. The configuration, data, temporary and plugin
 * folders lie under it, and the report, log and export folders under the configuration folder.
 * GetSystemFolder is read from PathUtil on every call and does not depend on the base folder.
 */
using System;
using System.IO;
using System.Reflection;
using Zalsatra.Core.Io;

public sealed class ApplicationPaths {
    private PathName baseFolder;
    private PathName configFolder;
    private PathName dataFolder;
    private PathName tempFolder;
    private PathName reportFolder;
    private PathName logFolder;
    private PathName exportFolder;
    private PathName pluginFolder;

    public PathName GetSystemFolder() {
        return PathUtil.GetCacheDirectory();
    }

    public PathName GetBaseFolder() {
        // If the assembly location cannot be read, the exception is logged and the field stays
        // null, so the next call tries again. A path that is set but fails the validity check is
        // logged once and stays cached.
        if (baseFolder is null) {
            try {
                baseFolder = new PathName(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location));
            } catch (Exception ex) {
                Logger.Log(CacheDecoder.LookupString(1405708170), ex, Logger.LogOptions.None);
            }
            if (!GPathCommonBase.IsValid(baseFolder)) {
                Logger.Log(CacheDecoder.LookupString(1405708276));
            }
        }
        return baseFolder;
    }

    public PathName GetConfigFolder() {
        if (configFolder is null) {
            configFolder = GetBaseFolder().Combine(new ResourcePath(CacheDecoder.LookupString(1405708074)));
        }
        return configFolder;
    }

    public PathName GetDataFolder() {
        if (dataFolder is null) {
            dataFolder = GetBaseFolder().Combine(new ResourcePath(CacheDecoder.LookupString(1405708095)));
        }
        return dataFolder;
    }

    public PathName GetTempFolder() {
        if (tempFolder is null) {
            tempFolder = GetBaseFolder().Combine(new ResourcePath(CacheDecoder.LookupString(1405708044)));
        }
        return tempFolder;
    }

    public PathName GetReportFolder() {
        if (reportFolder is null) {
            // Built from GetConfigFolder, so the first call also resolves the configuration and
            // base folders.
            reportFolder = GetConfigFolder().Combine(CacheDecoder.LookupString(1405708034));
        }
        return reportFolder;
    }

    public PathName GetLogFolder() {
        if (logFolder is null) {
            logFolder = GetConfigFolder().Combine(CacheDecoder.LookupString(1405708049));
        }
        return logFolder;
    }

    public PathName GetExportFolder() {
        if (exportFolder is null) {
            exportFolder = GetConfigFolder().Combine(CacheDecoder.LookupString(1405708128));
        }
        return exportFolder;
    }

    public PathName GetPluginFolder() {
        if (pluginFolder is null) {
            pluginFolder = GetBaseFolder().Combine(CacheDecoder.LookupString(1405708108));
        }
        return pluginFolder;
    }
}
