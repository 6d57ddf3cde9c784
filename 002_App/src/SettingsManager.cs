/*
 * Locates the application settings file and makes sure it exists. The path comes from the caller,
 * else a per-user registry value, else a default in the cache directory; a missing file is copied
 * from the base folder or created empty. Shared state is a lazily created project file service
 * (the current store), a cached entry list read from a folder, and one SyncService.
 * ChangeSettingsPath loads entries from the new file's folder, synchronizes a new DocumentContext,
 * swaps the store to its projection, records the path in the registry and fully reloads the data
 * store. Small value holders and a parabola geometry result follow.
 */
using System;
using System.Collections.Generic;
using System.IO;

using Zalsatra.Core.BaseTypes;
using Zalsatra.Core.Io;

/// <summary>
/// Manages the location and contents of the application settings file.
/// </summary>
public static class SettingsManager
{
    /// <summary>
    /// Current store: null until GetStore creates a default or SetStore assigns one, and passing
    /// null to SetStore makes the next GetStore create a fresh default.
    /// </summary>
    private static IProjectFileService appServices;
    /// <summary>
    /// Stays null until LoadItems runs, so GetCachedItems and the index-based ChangeSettingsPath
    /// read it only after entries have been loaded.
    /// </summary>
    private static List<ProjectEntry> GAppSettingsList;

    /// <summary>
    /// File name of the settings file
    /// </summary>
    public static readonly PathSegment DefaultSettingsFile = new PathSegment("appsettings.xml");
    /// <summary>
    /// One instance shared by SaveProfile and ResetProfile, so both synchronize through the same
    /// tracker.
    /// </summary>
    private static readonly SyncService syncService = new SyncService();


    #region Accessing data from current store
    public static GPathName GetSettingsPath()
    {
        // GetStore creates a default when none is set, so this branch is reached only when that
        // creation yields null.
        if (GetStore() == null)
        {
            Logger.Log("No current session.");
            return null;
        }

        return GetStore().GetProjectPath();
    }

    public static PathName GetSettingsDirectory()
    {
        // GetSettingsPath is called a second time below; the parent folder is returned only when
        // the path passes the validity check, otherwise null.
        if (GPathCommonBase.IsValid(GetSettingsPath()))
        {
            return GetSettingsPath().ParentFolder();
        }
        return null;
    }
    #endregion

    /// <summary>
    /// This gets the default store if none was set
    /// </summary>
    public static IProjectFileService GetStore()
    {
        if (appServices == null)
        {
            appServices = ToolFactory.CreateDefaultTool();
        }
        return appServices;
    }

    public static void SetStore(IProjectFileService s)
    {
        appServices = s;
    }

    #region handling cached items
    public static List<ProjectEntry> GetCachedItems()
    {
        return GAppSettingsList;
    }

    private static void SetAppSettingsList(List<ProjectEntry> s)
    {
        GAppSettingsList = s;
    }
    #endregion


    public static SyncService GetChangeTracker()
    {
        return syncService;
    }

    /// <summary>
    /// Try reading key in Registry
    /// </summary>
    /// <returns></returns>
    public static GPathName ReadRegistryPath()
    {
        try
        {
            // A missing value yields the empty default, and a value that is not a string becomes
            // null through the cast; the check below turns both into null.
            string value = Microsoft.Win32.Registry.GetValue(@"HKEY_CURRENT_USER\Software\Zalsatra", "AppSettingsFile", String.Empty) as string;

            if (string.IsNullOrWhiteSpace(value))
            {
                return null;
            }

            return new GPathName(value);
        }
        catch
        {
            // Any failure reading the registry also returns null, so ValidAppsettingsFileName
            // falls through to the default path.
            return null;
        }
    }

    /// <summary>
    /// Write to Registry
    /// </summary>
    /// <param name="regkey"></param>
    /// <returns></returns>
    public static bool WriteRegistryPath(GPathName regkey)
    {
        try
        {
            Microsoft.Win32.Registry.SetValue(@"HKEY_CURRENT_USER\Software\Zalsatra", "AppSettingsFile", regkey);
            return true;
        }
        catch { }
        // Reached only when SetValue threw; the exception is swallowed and reported as false.
        return false;
    }

    public static GPathName GetDefaultPath()
    {
        // The default is the cache directory combined with the appsettings.xml segment.
        return PathUtil.GetCacheDirectory().Combine(DefaultSettingsFile);
    }

    public static void WriteToFile(GPathName pathName, string appSettingsFileText)
    {
        using (IniFile iniFile = new IniFile(pathName))
        {
            iniFile.CopyWithRetry("section", "key", appSettingsFileText, pathName.FullPath());
        }
    }

    /// <summary>
    /// Fallback order: given path, then registry path, then default path; for example a null
    /// argument with no registry value resolves to the cache-directory default.
    /// </summary>
    private static GPathName ValidAppsettingsFileName(GPathName appSettingsFileName)
    {
        GPathName resultAppSettingsFileName = appSettingsFileName;
        if (!GPathCommonBase.IsValid(resultAppSettingsFileName))
        {
            resultAppSettingsFileName = ReadRegistryPath();
        }
        if (!GPathCommonBase.IsValid(resultAppSettingsFileName))
        {
            resultAppSettingsFileName = GetDefaultPath();
        }
        if (!GPathCommonBase.IsValid(resultAppSettingsFileName))
        {
            // The still-invalid value is returned anyway after logging.
            Logger.Log("Failed to get any valid appsettings file name. This should not be possible.");
        }
        return resultAppSettingsFileName;
    }

    public static GPathName EnsureFileExists(GPathName appSettingsFileName)
    {
        GPathName resultAppSettingsFileName = ValidAppsettingsFileName(appSettingsFileName);
        if (!File.Exists(resultAppSettingsFileName.FullPath()))
        {
            Logger.WriteLog("Warning: " + resultAppSettingsFileName.FullPath() + " does not exist.", null);
            // Source for the copy is appsettings.xml in the base folder, which may differ from the
            // resolved target location.
            GPathName defaultAppSettingsFileName = AppHost.GetCommands().GetBaseFolder().Combine(DefaultSettingsFile);
            if (!File.Exists(defaultAppSettingsFileName.FullPath()))
            {
                Logger.WriteLog("Warning: " + defaultAppSettingsFileName.FullPath() + " does not exist.", null);
                // Create empty settings file if the default file does not exist
                try
                {
                    // Close releases the handle from File.Create at once, so later readers or
                    // writers can open the new empty file.
                    File.Create(resultAppSettingsFileName.FullPath()).Close();
                }
                catch (Exception e)
                {
                    Logger.WriteLog("Warning: Failed to create " + resultAppSettingsFileName.FullPath() + ". Exception: ", e);
                    Logger.Log(
                        string.Format(LocalizedStrings.ResourceString104(), resultAppSettingsFileName.FullPath()), e, Logger.LogOptions.None);
                }
            }
            else
            {
                Logger.WriteLog("Copying " + defaultAppSettingsFileName.FullPath() + ".", null);
                // Else, create settings file by copying the default file
                try
                {
                    // The target was checked above to be absent, so the copy does not need to
                    // overwrite.
                    File.Copy(defaultAppSettingsFileName.FullPath(), resultAppSettingsFileName.FullPath());
                }
                catch (Exception e)
                {
                    Logger.WriteLog("Copying " + defaultAppSettingsFileName.FullPath() + " to " + resultAppSettingsFileName.FullPath() + " failed.", e);
                    AppHost.ShowErrorMessage(LogLevel3.Warning,
                        string.Format(LocalizedStrings.ResourceString103(), defaultAppSettingsFileName.FullPath(), resultAppSettingsFileName.FullPath()), null, null, MessageOptions.None);
                }
            }
        }

        return resultAppSettingsFileName;
    }

    [Marker(2)]
    public static void SaveProfile(DocumentContext currentAppSetting, GPathName appSettingsFileName)
    {
        if (currentAppSetting == null)
        {
            currentAppSetting = new DocumentContext();
        }
        // The projection's path fills in only when the context has no valid path, and a valid
        // explicit argument then overrides both.
        if (!GPathCommonBase.IsValid(currentAppSetting.GetPath()) && currentAppSetting.GetProjection() != null)
        {
            currentAppSetting.SetPath(currentAppSetting.GetProjection().GetProjectPath());
        }
        if (GPathCommonBase.IsValid(appSettingsFileName))
        {
            currentAppSetting.SetPath(appSettingsFileName);
        }

        // Synchronization runs before the notifications so listeners see the saved settings.
        GetChangeTracker().Synchronize(currentAppSetting);
        RaiseConfigChanged();
    }

    public static void RaiseConfigChanged()
    {
        EventBus.Raise(NotificationKind.ConfigurationFileChanged, null);
        EventBus.Raise(NotificationKind.ConfigurationChanged, null);
        EventBus.Raise(NotificationKind.MetadataChanged, null);
        EventBus.Raise(NotificationKind.DisplayFormatsChanged, null);
        EventBus.Raise(NotificationKind.FontsChanged, null);
    }

    public static void ChangeSettingsPath(GPathName pathName)
    {
        DocumentContext currentAppSettings = new DocumentContext();
        currentAppSettings.SetPath(pathName);
        // Entries are listed by the store still current at this point, since the store is replaced
        // only after SaveProfile.
        LoadItems(pathName.ParentFolder());
        SaveProfile(currentAppSettings, null);
        // The new context's projection becomes the store that later reads and writes go through.
        SetStore(currentAppSettings.GetProjection());
        WriteRegistryPath(pathName);

        // A full refresh makes the data store reload against the newly selected settings.
        AppHost.GetDataStore().Reload(Zalsatra.Core.Data.DataSource.GDataSource.RefreshMode.Full);
    }

    /// <summary>
    /// Resets the profile and synchronizes it in the background.
    /// </summary>
    public static void ResetProfile()
    {
        DocumentContext currentAppSettings = new DocumentContext();
        // Only the user layer is set; synchronization is queued in the background instead of
        // blocking the caller.
        currentAppSettings.SetLayer(Layer.User);
        GetChangeTracker().SyncInBackground(currentAppSettings);
    }

    /// <summary>
    /// Reads the list of available entries from the given folder.
    /// </summary>
    /// <param name="appSettingsFilePath">The parent folder.</param>
    public static void LoadItems(PathName appSettingsFilePath)
    {
        SetAppSettingsList(GetStore().ListEntries(appSettingsFilePath));

        // An empty list is not an error; it is only logged with the folder path.
        if (GetCachedItems().Count <= 0)
        {
            Logger.Log(string.Format(LocalizedStrings.ResourceString105(), appSettingsFilePath.FullPath()));
        }
    }

    public static void ChangeSettingsPath(int index)
    {
        // Rejects indexes outside the cached list, for example index 3 when only three entries
        // exist.
        if (index < 0 || index >= GetCachedItems().Count)
        {
            Logger.Log("Index is out of bounds.", index, null, Logger.LogOptions.None);
            return;
        }
        ChangeSettingsPath(GetCachedItems()[index].GetPath());
    }

    public static void DeleteSetting(string name)
    {
        GetStore().DeleteFile(name);
    }

    public static List<string> GetKeys(string attribute)
    {
        return GetStore().ListNames(attribute);
    }

    /// <summary>
    /// Reads selected attribute from the current store
    /// </summary>
    /// <param name="attribute"></param>
    /// <param name="configOption"></param>
    /// <returns></returns>
    public static string ReadValue(string attribute, string configOption)
    {
        return GetStore().ResolvePath(null, attribute, configOption);
    }

    public static bool WriteValue(string attribute, string configOption, string value)
    {
        return GetStore().TryFindFile(null, attribute, configOption, value);
    }

    /// <summary>
    /// Clears numbered keys from the starting index until a read comes back empty; with
    /// configOptionPath "Item{0}" and index 2 it reads and clears Item2, Item3 and so on, and the
    /// first empty key is also cleared before the loop stops.
    /// </summary>
    public static void ClearNumberedKeys(IProjectFileService Services, string configOption, string configOptionPath, int index)
    {
        string data = null;

        do
        {
            string tem = string.Format(configOptionPath, index);
            data = Services.ResolvePath(null, tem, configOption);
            // Passing a null value is how each numbered key is cleared after its old value is
            // read.
            Services.TryFindFile(null, tem, configOption, null);
            index += 1;
        } while (!string.IsNullOrEmpty(data));
    }
}

/// <summary>
/// Immutable holder of an attribute kind, a curve spec and a label, all fixed at construction.
/// </summary>
public sealed class BoundElement
{
    private readonly AttributeCatalog.AttributeKind attributeKind;
    private readonly AttributeCatalog.CurveSpec curveSpec;
    private readonly string label;

    public BoundElement(AttributeCatalog.AttributeKind aKind, AttributeCatalog.CurveSpec aSpec, string aLabel)
    {
        attributeKind = aKind;
        curveSpec = aSpec;
        label = aLabel;
    }

    public AttributeCatalog.AttributeKind GetCurve()
    {
        return attributeKind;
    }

    public AttributeCatalog.CurveSpec GetSpec()
    {
        return curveSpec;
    }

    public string GetLabel()
    {
        return label;
    }
}

/// <summary>
/// Event arguments carrying a single MapView passed to the constructor.
/// </summary>
public class ItemEventArgs : EventArgs
{
    private readonly MapView item;

    public ItemEventArgs(MapView item)
    {
        this.item = item;
    }

    public MapView GetItem()
    {
        return item;
    }
}

/// <summary>
/// Parabola geometry result whose start and end angles are set directly by code in the same
/// assembly.
/// </summary>
public sealed class ParabolaElement : GeometryResultBase
{
    internal GAngle StartAngle;
    internal GAngle EndAngle;

    public ParabolaElement()
    {

    }

    internal override ElementKind GetDataKind()
    {
        // Identifies this result as a parabola element to code that dispatches on the element
        // kind.
        return global::ElementKind.ELEM_PARABOLA;
    }
}
