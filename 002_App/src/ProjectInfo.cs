using System;

/// <summary>
/// The database options of a project (ProjectReference.GetOptions), filled from the project element
/// of the projects file: the profile's name and file, the database the project lives in (owner) and
/// the connection template. The profile (its document) is built from the name and registered in
/// ProfileRegistry, where the database scripts find it by name (DatabaseManager.FindByName); a
/// project without a profile name has no document and is not listed.
/// </summary>
public sealed class ProjectInfo
{
    private string filePath;
    private string name;
    private string owner;
    private string description;
    private ProfileSettings profile;

    public ProjectInfo()
    {
    }

    public string GetFilePath()
    {
        return filePath;
    }

    public void SetFilePath(string value)
    {
        filePath = value;
        profile = null;
    }

    public string GetName()
    {
        return name;
    }

    public void SetName(string value)
    {
        name = value;
        profile = null;
    }

    public void SetOwner(string value)
    {
        owner = value;
    }

    public void SetDescription(string value)
    {
        description = value;
        profile = null;
    }

    /// <summary>The database the project's tables live in (the owner of the project element).</summary>
    public string GetDatabaseName()
    {
        return owner;
    }

    /// <summary>The connection template; ProjectManager fills its placeholders from the labels.</summary>
    public string GetConnectionTemplate()
    {
        return description;
    }

    /// <summary>The project's database profile; null while the project names none.</summary>
    public ProfileSettings Profile
    {
        get
        {
            if (profile == null && !string.IsNullOrWhiteSpace(name))
            {
                profile = new ProfileSettings();
                profile.SetName(name);
                profile.SetPath(filePath);
                profile.SetDescription(description);
                ProfileRegistry.Register(profile);
            }
            return profile;
        }
    }

    /// <summary>The profile document of the project (the same profile); null without a profile name.</summary>
    public ProfileSettings Document
    {
        get { return Profile; }
    }
}
