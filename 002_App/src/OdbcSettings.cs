/// <summary>
/// Holds ODBC login, database and project fields plus import, export and sync options as a
/// ConfigurableItem in the ODBC setting section. Each property tagged with a Setting name only
/// reads or writes its backing field. The only logic is PwdPlain, which converts through
/// PasswordCipher. The four export and sync flags initialised below default to true; every other
/// field starts false, null or zero.
/// </summary>
[Setting(Section = "ODBC")]
public sealed class OdbcSettings : ConfigurableItem
{
    private string loginName;
    /// <summary>
    /// Holds whatever Pwd is given: PwdPlain writes PasswordCipher.Encrypt output here and decrypts
    /// it on read, while setting Pwd directly skips the cipher.
    /// </summary>
    private string pwd;
    private string db;
    private string server;
    private string profile;
    private string projectId;
    private bool storePwd;
    private bool importExcludeVbOld;
    private bool importExcludeVbNew;
    private bool syncActive;
    private double syncXYTol;
    private bool syncReportOnly;
    private bool exportCheckCoords = true;
    private bool exportCheckNums = true;
    private bool exportAddMerNums = true;
    private bool syncByNumbers = true;
    public OdbcSettings()
    {
    }
    [Setting(Name = "LoginName")]
    public string LoginName
    {
        get
        {
            return loginName;
        }
        set
        {
            loginName = value;
        }
    }
    [Setting(Name = "Pwd")]
    public string Pwd
    {
        get
        {
            return pwd;
        }
        set
        {
            pwd = value;
        }
    }
    /// <summary>
    /// Has no Setting attribute: reading returns PasswordCipher.Decrypt(Pwd) and writing stores
    /// Encrypt(value) into Pwd, so only the ciphered form sits behind the setting named Pwd.
    /// </summary>
    public string PwdPlain
    {
        get
        {
            return PasswordCipher.Decrypt(Pwd);
        }
        set
        {
            Pwd = PasswordCipher.Encrypt(value);
        }
    }
    [Setting(Name = "Db")]
    public string Db
    {
        get
        {
            return db;
        }
        set
        {
            db = value;
        }
    }
    [Setting(Name = "Server")]
    public string Server
    {
        get
        {
            return server;
        }
        set
        {
            server = value;
        }
    }
    [Setting(Name = "Profile")]
    public string Profile
    {
        get
        {
            return profile;
        }
        set
        {
            profile = value;
        }
    }
    [Setting(Name = "ProjectId")]
    public string ProjectId
    {
        get
        {
            return projectId;
        }
        set
        {
            projectId = value;
        }
    }
    [Setting(Name = "StorePwd")]
    public bool StorePwd
    {
        get
        {
            return storePwd;
        }
        set
        {
            storePwd = value;
        }
    }
    [Setting(Name = "ImportExcludeVbOld")]
    public bool ImportExcludeVbOld
    {
        get
        {
            return importExcludeVbOld;
        }
        set
        {
            importExcludeVbOld = value;
        }
    }
    [Setting(Name = "ImportExcludeVbNew")]
    public bool ImportExcludeVbNew
    {
        get
        {
            return importExcludeVbNew;
        }
        set
        {
            importExcludeVbNew = value;
        }
    }
    [Setting(Name = "ExportCheckCoords")]
    public bool ExportCheckCoords
    {
        get
        {
            return exportCheckCoords;
        }
        set
        {
            exportCheckCoords = value;
        }
    }
    [Setting(Name = "ExportCheckNums")]
    public bool ExportCheckNums
    {
        get
        {
            return exportCheckNums;
        }
        set
        {
            exportCheckNums = value;
        }
    }
    [Setting(Name = "ExportAddMerNums")]
    public bool ExportAddMerNums
    {
        get
        {
            return exportAddMerNums;
        }
        set
        {
            exportAddMerNums = value;
        }
    }
    [Setting(Name = "SyncByNumbers")]
    public bool SyncByNumbers
    {
        get
        {
            return syncByNumbers;
        }
        set
        {
            syncByNumbers = value;
        }
    }
    /// <summary>
    /// Sync-active state has get and set methods but no property and no Setting attribute, unlike
    /// the sync options around it.
    /// </summary>
    public bool GetSyncActive()
    {
        return syncActive;
    }
    public void SetSyncActive(bool value)
    {
        syncActive = value;
    }
    /// <summary>
    /// Sync tolerance held as a double, starting at 0; no range is enforced here.
    /// </summary>
    [Setting(Name = "SyncXYTol")]
    public double SyncXYTol
    {
        get
        {
            return syncXYTol;
        }
        set
        {
            syncXYTol = value;
        }
    }
    [Setting(Name = "SyncReportOnly")]
    public bool SyncReportOnly
    {
        get
        {
            return syncReportOnly;
        }
        set
        {
            syncReportOnly = value;
        }
    }
}
