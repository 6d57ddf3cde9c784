/*
 * Stores station setups in the application settings, all in one section, under the setup name plus
 * one of three suffixes. The suffixed entries hold distance standard errors, angle standard
 * errors, and orientation with tolerances and accuracies. LoadProject reads the three entries into
 * a new StationSetup, SaveProject writes them back, and DeleteProjectFiles writes null to all
 * three. ListProjectNames recovers names from the distance entries. Each entry is one row of
 * key/value pairs. Reading matches known keys and ignores the rest, so any missing key keeps its
 * default.
 */
using System;
using System.Collections.Generic;
using Zalsatra.Core.BaseTypes;

public static class ProjectStore
{
    /// <summary>
    /// Which standard errors of a setup are stored: the distance or the angle ones.
    /// </summary>
    private enum CoordinateKind
    {
        Distance,
        Angle
    }

    public static List<string> ListProjectNames()
    {
        List<string> keys = SettingsManager.GetKeys(CacheDecoder.LookupString(1405715934));

        List<string> names = new List<string>();

        foreach (string key in keys)
        {
            // Only keys carrying the distance suffix identify a setup. The name is the text before
            // the first occurrence of that suffix, and a key that starts with the suffix, giving
            // an empty name, is skipped.
            if (key.Contains(CodeString.PrimaryKey))
            {
                int index = key.IndexOf(CodeString.PrimaryKey, StringComparison.Ordinal);
                if (index > 0)
                {
                    names.Add(key.Substring(0, index)); // Just the name of the definition
                }
            }
        }

        // Names come back sorted with the default string comparison, whatever order the settings
        // return.
        names.Sort();

        return names;
    }

    /// <summary>
    /// Read standard errors from the given settings.
    /// </summary>
    private static StandardErrorSet LoadStandardErrors(string settings, GAngle firstDefault, GAngle secondDefault)
    {
        // The two defaults arrive as GAngle and are converted to double. They stay in effect for
        // any of these keys the row lacks.
        var cfg = new StandardErrorSet((double)firstDefault, (double)secondDefault);

        // Load the given setting configuration
        foreach (KeyValuePair<string, string> setting in IniFile.ParseRow(settings, null).GetPairs())
        {
            // This key ends the checks for that pair at once, and the set is left unchanged by it.
            if (setting.Key == CacheDecoder.LookupString(1405704695))
            {
                continue;
            }
            if (setting.Key == CacheDecoder.LookupString(1405715752))
            {
                cfg.SetFirst((GNumericItem)RecordFormat.ParseDouble(setting.Value));
            }
            else if (setting.Key == CacheDecoder.LookupString(1405715746))
            {
                cfg.SetSecond((GNumericItem)RecordFormat.ParseDouble(setting.Value));
            }
            else if (setting.Key == CacheDecoder.LookupString(1405715765))
            {
                cfg.SetLowerItem((GNumericItem)RecordFormat.ParseDouble(setting.Value));
            }
            else if (setting.Key == CacheDecoder.LookupString(1405744080))
            {
                // The item count is parsed as an integer. Every other value in the row is parsed
                // as a double.
                cfg.SetItemCount(RecordFormat.ParseInt(setting.Value));
            }
            else if (setting.Key == CacheDecoder.LookupString(1405715720))
            {
                cfg.SetScale(RecordFormat.ParseDouble(setting.Value));
            }
        }

        return cfg;
    }

    /// <summary>
    /// Read orientation, tolerances and accuracies from the given settings.
    /// </summary>
    private static void LoadSetup(StationSetup setup, string settings)
    {
        // Load the given setting configuration
        foreach (KeyValuePair<string, string> setting in IniFile.ParseRow(settings, null).GetPairs())
        {
            if (setting.Key == CacheDecoder.LookupString(1405715713))
            {
                setup.SetOrientation((GAngle)RecordFormat.ParseDouble(setting.Value));
            }
            else if (setting.Key == CacheDecoder.LookupString(1405715732))
            {
                setup.SetAngleTolerance(RecordFormat.ParseDouble(setting.Value));
            }
            else if (setting.Key == CacheDecoder.LookupString(1405715813))
            {
                setup.SetDistanceTolerance(RecordFormat.ParseDouble(setting.Value));
            }
            else if (setting.Key == CacheDecoder.LookupString(1405715831))
            {
                setup.DistanceAccuracy().SetSecond((GNumericItem)RecordFormat.ParseDouble(setting.Value));
            }
            else if (setting.Key == CacheDecoder.LookupString(1405715782))
            {
                setup.DistanceAccuracy().SetLowerItem((GNumericItem)RecordFormat.ParseDouble(setting.Value));
            }
            else if (setting.Key == CacheDecoder.LookupString(1405715797))
            {
                setup.AngleAccuracy().SetSecond((GNumericItem)RecordFormat.ParseDouble(setting.Value));
            }
            else if (setting.Key == CacheDecoder.LookupString(1405715626))
            {
                setup.AngleAccuracy().SetLowerItem((GNumericItem)RecordFormat.ParseDouble(setting.Value));
            }
        }
    }

    /// <summary>
    /// Store the distance or angle standard errors of the setup.
    /// </summary>
    private static bool SaveStandardErrors(StationSetup setup, CoordinateKind kind)
    {
        StandardErrorSet errors;
        string suffix;
        if (kind == CoordinateKind.Distance)
        {
            // The distance entry uses the primary suffix and the angle entry the secondary one.
            // LoadProject and DeleteProjectFiles pair the suffixes with the same kinds.
            errors = setup.DistanceStats();
            suffix = CodeString.PrimaryKey;
        }
        else if (kind == CoordinateKind.Angle)
        {
            errors = setup.AngleStats();
            suffix = CodeString.SecondaryKey;
        }
        else
        {
            // Reached only for a value outside the two enum members. Nothing is written and false
            // is returned.
            Logger.Log(CacheDecoder.LookupString(1405715647));
            return false;
        }

        string key = setup.Name() + suffix;
        // Seven values fill one format string: the constants 1 and 0 at the first and fifth
        // positions, and five values taken from the set.
        string value = string.Format(CacheDecoder.LookupString(1405715602), new object[]
        {
            1,
            errors.GetFirst().GetValue(),
            errors.GetSecond().GetValue(),
            errors.GetLowerItem().GetValue(),
            0,
            errors.GetItemCount(),
            errors.GetScale()
        });
        return SettingsManager.WriteValue(key, CacheDecoder.LookupString(1405715934), value);
    }

    /// <summary>
    /// Store orientation, tolerances and accuracies of the setup.
    /// </summary>
    private static bool SaveSetup(StationSetup setup)
    {
        string key = setup.Name() + CodeString.TertiaryKey;
        // Orientation, both tolerances and the second and lower items of both accuracies go into
        // one row, in that order.
        string value = string.Format(CacheDecoder.LookupString(1405715492), new object[]
        {
            (double)setup.Orientation(),
            setup.AngleTolerance(),
            setup.DistanceTolerance(),
            setup.DistanceAccuracy().GetSecond().GetValue(),
            setup.DistanceAccuracy().GetLowerItem().GetValue(),
            setup.AngleAccuracy().GetSecond().GetValue(),
            setup.AngleAccuracy().GetLowerItem().GetValue()
        });
        return SettingsManager.WriteValue(key, CacheDecoder.LookupString(1405715934), value);
    }

    /// <summary>
    /// Load the setup with the given name.
    /// </summary>
    public static StationSetup LoadProject(string cfgName)
    {
        // Loads in a fixed order: distance stats, angle stats, then the setup row. The setup row's
        // accuracy keys are applied through DistanceAccuracy and AngleAccuracy after both stats
        // are set.
        StationSetup setup = new StationSetup();
        setup.SetName(cfgName);

        string distanceSettings = SettingsManager.ReadValue(cfgName + CodeString.PrimaryKey, CacheDecoder.LookupString(1405715934));
        // Distance defaults 0.01 and 0.05, and angle defaults 0.02 and 0.05, apply to any value
        // the stored row does not supply.
        setup.SetDistanceStats(LoadStandardErrors(distanceSettings, (GAngle)0.01, (GAngle)0.05));

        string angleSettings = SettingsManager.ReadValue(cfgName + CodeString.SecondaryKey, CacheDecoder.LookupString(1405715934));
        setup.SetAngleStats(LoadStandardErrors(angleSettings, (GAngle)0.02, (GAngle)0.05));

        string setupSettings = SettingsManager.ReadValue(cfgName + CodeString.TertiaryKey, CacheDecoder.LookupString(1405715934));
        LoadSetup(setup, setupSettings);

        return setup;
    }

    /// <summary>
    /// Store the given setup.
    /// </summary>
    public static bool SaveProject(StationSetup setup)
    {
        // The three writes run in sequence and their results are not checked, so true is returned
        // whatever they report.
        SaveStandardErrors(setup, CoordinateKind.Distance);
        SaveStandardErrors(setup, CoordinateKind.Angle);
        SaveSetup(setup);

        return true;
    }

    public static bool DeleteProjectFiles(string cfgName)
    {
        // Writes null to each of the three entries of the name and reports true without checking
        // the writes.
        SettingsManager.WriteValue(cfgName + CodeString.PrimaryKey, CacheDecoder.LookupString(1405715934), null);
        SettingsManager.WriteValue(cfgName + CodeString.SecondaryKey, CacheDecoder.LookupString(1405715934), null);
        SettingsManager.WriteValue(cfgName + CodeString.TertiaryKey, CacheDecoder.LookupString(1405715934), null);

        return true;
    }
}
