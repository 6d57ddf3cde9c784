using System;

/// <summary>
/// State bits of a stored point or measurement, kept in one integer column of the database
/// (SqliteDataStore) and in the task settings (Linked: the base file is linked, not copied).
/// </summary>
[Flags]
public enum ItemFlags
{
    None = 0,
    Auxiliary = 1,
    ChangedAgainstDb = 2,
    Deactivated = 4,
    Hidden = 8,
    Highlighted = 16,
    Linked = 32,
}
