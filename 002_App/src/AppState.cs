/*
 * Holds process-wide state in static fields: a level, busy and enabled switches, four flags that
 * start true, and a list of pending document references. Callers reach all of it through paired
 * getters and setters, without creating an instance. AddPending and RemovePending maintain the
 * pending list, and HasPending reports whether it has any entries. IsLicensed reads licence
 * validity from the user settings once and caches it, while IsRestricted asks the settings again
 * on every call.
 */
using System;
using System.Collections.Generic;
using System.Linq;

public static class AppState
{
    private static int level;
    private static bool isBusy;
    private static bool isEnabled = false;
    private static List<DocumentReference> pending = new List<DocumentReference>();
    /// <summary>
    /// Stays null until the first IsLicensed call and then keeps that answer, so later licence
    /// changes in the settings are not seen by IsLicensed.
    /// </summary>
    private static bool? licensed = default(bool?);
    private static bool flagA = true;
    private static bool flagB = true;
    private static bool flagC = true;
    private static bool flagD = true;

    public static int GetLevel()
    {
        return level;
    }

    public static void SetLevel(int value)
    {
        level = value;
    }

    public static bool GetIsEnabled()
    {
        return isEnabled;
    }

    public static void SetIsEnabled(bool value)
    {
        isEnabled = value;
    }

    public static bool GetIsBusy()
    {
        return isBusy;
    }

    public static void SetIsBusy(bool value)
    {
        isBusy = value;
    }

    public static bool HasPending()
    {
        return pending.Count > 0;
    }

    public static bool IsLicensed()
    {
        if (!licensed.HasValue)
        {
            // The settings are queried only on this first call; every later call returns the
            // cached value.
            licensed = AppHost.GetUserSettings().GetLicenseInfo().IsValid;
        }
        return licensed == true;
    }

    public static bool GetFlagA()
    {
        return flagA;
    }

    public static void SetFlagA(bool value)
    {
        flagA = value;
    }

    public static bool GetFlagB()
    {
        return flagB;
    }

    public static void SetFlagB(bool value)
    {
        flagB = value;
    }

    public static bool GetFlagC()
    {
        return flagC;
    }

    public static void SetFlagC(bool value)
    {
        flagC = value;
    }

    public static bool GetFlagD()
    {
        return flagD;
    }

    public static void SetFlagD(bool value)
    {
        flagD = value;
    }

    public static bool IsRestricted()
    {
        // Unlike IsLicensed, this reads the settings each time, so a change in FullAccess is seen
        // at once.
        return !AppHost.GetUserSettings().GetFeatures().FullAccess;
    }

    public static void Reset()
    {
    }

    /// <summary>
    /// Duplicates are allowed: adding the same document twice gives two entries, and each
    /// RemovePending call takes out only one of them.
    /// </summary>
    public static void AddPending(DocumentHandle document, string title)
    {
        DocumentReference reference = new DocumentReference();
        reference.SetDocument(document);
        reference.SetTitle(title);
        pending.Add(reference);
    }

    public static void RemovePending(DocumentHandle document)
    {
        // Takes the first entry whose handle compares equal with ==, so the oldest of several
        // duplicates is removed first.
        DocumentReference reference = pending.FirstOrDefault(item => item.GetDocument() == document);
        if (reference == null)
        {
            // When no entry matches, the miss is logged together with the handle and the list is
            // left unchanged.
            Logger.Log(CacheDecoder.LookupString(1405688776), document, (Exception)null, Logger.LogOptions.None);
            return;
        }
        pending.Remove(reference);
    }

    public static class DisabledFeatures
    {
        public static bool Enabled;

        public static bool IsFeatureOne()
        {
            return Enabled && false;
        }

        public static bool IsFeatureTwo()
        {
            return Enabled && false;
        }

        public static bool IsFeatureThree()
        {
            return Enabled && false;
        }

        public static bool IsFeatureFour()
        {
            return Enabled && false;
        }
    }
}
