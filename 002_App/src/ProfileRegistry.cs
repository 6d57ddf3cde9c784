using System;
using System.Collections.Generic;

/// <summary>
/// The database profiles the program knows, by name (DatabaseManager.FindByName): each project's
/// profile is registered when its options are read (ProjectInfo.Profile); a profile of the same name
/// replaces the earlier one.
/// </summary>
internal static class ProfileRegistry
{
    private static readonly List<ProfileSettings> profiles = new List<ProfileSettings>();

    internal static IEnumerable<ProfileSettings> Profiles
    {
        get { return profiles; }
    }

    internal static void Register(ProfileSettings profile)
    {
        profiles.RemoveAll(known => string.Equals(known.GetName(), profile.GetName(), StringComparison.InvariantCultureIgnoreCase));
        profiles.Add(profile);
    }
}
