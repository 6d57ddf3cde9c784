using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

using System.IO;
using System.IO.Compression;

using System.Security.Cryptography;
using System.Xml.Linq;

using Zalsatra.Core.Io;

public sealed partial class UpdateClient : EmptyBase
{

    private int productId;
    private int channelId;
    private int majorVersion;
    private int minorVersion;

    private string executableName;
    private string resourceUrl;
    private string updateUrl;
    private string manifestPath;
    private string manifestXml;

    private string packageName;
    private bool loaded;
    private string sourceName;
    private string baseDirectory;
    private string versionName;
    private int totalRevision;
    private bool parsed;
    private int retryCount;

    private List<FileRecord> files = new List<FileRecord>();

    public UpdateClient() : base()
    {
    }

    /// <summary>
    /// packageName: package to download; when empty the manifest is read from the file system
    /// manifestPath: location of xml configuration file of upgrade definition
    /// sourceName: name used until the manifest gives one
    /// </summary>
    /// <param name="packageName">package to download</param>
    /// <param name="manifestPath">location of the xml manifest</param>
    /// <param name="sourceName">initial name</param>
    public UpdateClient(string packageName, string manifestPath, string sourceName)
    {
        this.SetPackageName(packageName);
        this.SetManifestPath(manifestPath);
        this.SetLoaded(true);

        // Loaded is set to true first and dropped back to false on either failure, so a failed
        // load still leaves an object that can be returned but is not usable.
        if (!this.LoadManifest(packageName, manifestPath, sourceName))
        {
            this.SetLoaded(false);
            return;
        }

        if (!this.ParseManifest())
        {
            this.SetLoaded(false);
            return;
        }

        // Falls back to the manifest's own folder, keeping the trailing '/'. For example,
        // "a/b/manifest.xml" gives "a/b/". Only '/' is searched for, so a path without one leaves
        // the base directory unset.
        if (string.IsNullOrWhiteSpace(this.GetBaseDirectory()))
        {
            int index1 = manifestPath.LastIndexOf('/');
            if (index1 >= 0)
                this.SetBaseDirectory(manifestPath.Substring(0, index1 + 1));
        }

        // This must run after the base directory is settled, because each file's title is built
        // from it.
        this.ResolveFileTargets();
    }

    public int GetProductId()
    {
        return this.productId;
    }
    public void SetProductId(int value)
    {
        this.productId = value;
    }

    public int GetChannelId()
    {
        return this.channelId;
    }
    public void SetChannelId(int value)
    {
        this.channelId = value;
    }

    public int GetMajorVersion()
    {
        return this.majorVersion;
    }
    public void SetMajorVersion(int value)
    {
        this.majorVersion = value;
    }

    public int GetMinorVersion()
    {
        return this.minorVersion;
    }
    public void SetMinorVersion(int value)
    {
        this.minorVersion = value;
    }

    public string GetExecutableName()
    {
        return this.executableName;
    }
    public void SetExecutableName(string value)
    {
        this.executableName = value;
    }

    public string GetResourceUrl()
    {
        return this.resourceUrl;
    }
    public void SetResourceUrl(string value)
    {
        this.resourceUrl = value;
    }

    public string GetUpdateUrl()
    {
        return this.updateUrl;
    }
    public void SetUpdateUrl(string value)
    {
        this.updateUrl = value;
    }

    public string GetManifestPath()
    {
        return this.manifestPath;
    }
    public void SetManifestPath(string value)
    {
        this.manifestPath = value;
    }

    public string GetManifestXml()
    {
        return this.manifestXml;
    }
    public void SetManifestXml(string value)
    {
        this.manifestXml = value;
    }

    public string GetPackageName()
    {
        return this.packageName;
    }
    public void SetPackageName(string value)
    {
        this.packageName = value;
    }

    private bool GetLoaded()
    {
        return this.loaded;
    }
    private void SetLoaded(bool value)
    {
        this.loaded = value;
    }

    public List<FileRecord> GetFiles()
    {
        return this.files;
    }
    public void SetFiles(List<FileRecord> value)
    {
        this.files = value;
    }

    private string GetSourceName()
    {
        return this.sourceName;
    }
    private void SetSourceName(string value)
    {
        this.sourceName = value;
    }

    public string GetBaseDirectory()
    {
        return this.baseDirectory;
    }
    public void SetBaseDirectory(string value)
    {
        this.baseDirectory = value;
    }

    public string GetVersionName()
    {
        return this.versionName;
    }
    public void SetVersionName(string value)
    {
        this.versionName = value;
    }

    private int GetTotalRevision()
    {
        return this.totalRevision;
    }
    private void SetTotalRevision(int value)
    {
        this.totalRevision = value;
    }

    public bool HasFiles()
    {
        // Requires a successful parse as well as a non-empty list. A failed extraction clears
        // parsed, so this reports false afterwards.
        return this.parsed && this.GetFiles() != null && this.GetFiles().Count > 0;
    }

    public PathName GetInstallDirectory()
    {
        return this.GetVersionDirectory().Combine(Paths.GameFolder);
    }

    public PathName GetBackupDirectory()
    {
        return this.GetVersionDirectory().Combine(Paths.BackupFolder);
    }

    public static string GetPlatformTag()
    {
        if (AppState.DisabledFeatures.Enabled)
        {
            return CacheDecoder.LookupString(1405776140);
        }
        else
        {
            return CacheDecoder.LookupString(1405776146);
        }
    }

    public static string BuildResourceUrl()
    {
        string format;
        if (AppState.DisabledFeatures.Enabled)
        {
            format = CacheDecoder.LookupString(1405776247);
        }
        else
        {
            format = CacheDecoder.LookupString(1405776219);
        }

        if (!string.IsNullOrWhiteSpace(GlobalState.Instance.Header))
        {
            format = format + GlobalState.Instance.Header.ToLower() + CacheDecoder.LookupString(1405701933);
        }

        // The format is filled with the lowercased footer, Major and Minor as arguments 0, 1 and
        // 2. Any header text is appended before formatting, so it must not contain format braces.
        return string.Format(format, GlobalState.Instance.Footer.ToLower(), GlobalState.Instance.Major, GlobalState.Instance.Minor);
    }

    public PathName GetVersionDirectory()
    {
        return UpdateClient.GetUpdatesRoot().Combine(new ResourcePath(this.GetVersionName()));
    }

    public GPathName GetLogFile()
    {
        return this.GetVersionDirectory().Combine(Paths.LogFile);
    }

    public bool IsUpdateAvailable()
    {
        // upgrade if version is later
        if (GlobalState.Instance.Major == this.GetProductId() && GlobalState.Instance.Minor == this.GetChannelId())
        {
            // Only applies to the same product and channel as the running state. The comparison is
            // lexicographic: with Revision 3 and Timeout 5, a manifest of 3.6 or 4.0 is newer,
            // while 3.5 and 2.9 are not.
            if (this.GetMajorVersion() > GlobalState.Instance.Revision
                || (this.GetMajorVersion() == GlobalState.Instance.Revision && this.GetMinorVersion() > GlobalState.Instance.Timeout))
                return true;
        }
        return false;
    }

    /// <summary>
    /// Layout: temp/GameFolder/(prefix + Major)/Minor, plus the lowercased header when one is set.
    /// Every version folder lives below this root, and the staging, backup and log paths live below
    /// the version folder.
    /// </summary>
    private static PathName GetUpdatesRoot()
    {
        PathName simpleZalsatraPath = PathUtil.GetTempSubdirectory(null).Combine(Paths.GameFolder).Combine(new ResourcePath(CacheDecoder.LookupString(1405776032) + GlobalState.Instance.Major.ToString())).Combine(new ResourcePath(GlobalState.Instance.Minor.ToString()));

        if (!string.IsNullOrWhiteSpace(GlobalState.Instance.Header))
        {
            simpleZalsatraPath = simpleZalsatraPath.Combine(GlobalState.Instance.Header.ToLower());
        }

        return simpleZalsatraPath;
    }

    /// <summary>
    /// returns true for upgrade OK, false upgrade not ok
    /// </summary>
    /// <returns></returns>
    public bool HasValidExecutable()
    {
        if (!ExecutableChecker.CompNumber(this.GetExecutableName(), GlobalState.Instance.Timeout))
            return false;

        return true;
    }

    /// <summary>
    /// seek all upgrade package folders
    /// find matching name of zalsatra install
    /// find later version of zalsatra install
    /// once found latest version upgrade, use it
    /// </summary>
    /// <returns></returns>
    public static UpdateClient FindLatestInstalled()
    {
        #region find latest upgrade folder
        var upgradePackagesFolder = GetUpdatesRoot();
        Logger.WriteLog(string.Format(CacheDecoder.LookupString(1405776056), upgradePackagesFolder), null);

        int maxVersionNumber = -1;
        UpdateClient latestUpgrade = null;

        if (!Directory.Exists(upgradePackagesFolder.ToString()))
        {
            return null;
        }

        try
        {
            // we have the system folder 
            // do we have a sub folder containing a zalsatra upgrade?
            foreach (string directoryEntry in Directory.GetDirectories(upgradePackagesFolder.ToString()))
            {
                if (directoryEntry == CacheDecoder.LookupString(1405703273) || directoryEntry == CacheDecoder.LookupString(1405642025))
                    continue;

                var directoryPath = new PathName(directoryEntry);

                var containedFolder = directoryPath.Combine(Paths.ManifestFile);

                // Each folder is tried on its own, so an unreadable or malformed manifest only
                // skips that folder and the scan goes on.
                try
                {
                    Logger.WriteLog(string.Format(CacheDecoder.LookupString(1405776021), containedFolder), null);
                    var upgrade = new UpdateClient(null, containedFolder.ToString(), CacheDecoder.LookupString(1405695100));

                    // The executable check runs before the product and channel match, so a failing
                    // candidate is never considered at all.
                    if (!upgrade.HasValidExecutable())
                        continue;   // not a usable upgrade candidate

                    Logger.WriteLog(string.Format(CacheDecoder.LookupString(1405776079), upgrade), null);


                    // Ranks candidates by major * 10000 + minor, so 2.15 scores 20015 and beats
                    // 1.9999 at 19999. The ranking only stays strictly ordered while minor
                    // versions are below 10000. Because the best score starts at -1, even version
                    // 0.0 (score 0) can be picked.
                    if (upgrade.GetProductId() == GlobalState.Instance.Major
                        && upgrade.GetChannelId() == GlobalState.Instance.Minor
                        && (upgrade.GetMajorVersion() * 10000 + upgrade.GetMinorVersion()) > maxVersionNumber)
                    {
                        maxVersionNumber = upgrade.GetMajorVersion() * 10000 + upgrade.GetMinorVersion();
                        latestUpgrade = upgrade;
                    }
                }
                catch (Exception ex)
                {
                    Logger.WriteLog(string.Format(CacheDecoder.LookupString(1405775915), containedFolder, ex.Message), null);
                    // that package file is broken, can't be used
                }
            }

            if (maxVersionNumber >= 0)
            {
                // ok, we found an upgrade file, containing the upgrade
                Logger.WriteLog(string.Format(CacheDecoder.LookupString(1405775895), latestUpgrade.GetVersionDirectory()), null);
                return latestUpgrade;
            }
            else
            {
                Logger.WriteLog(CacheDecoder.LookupString(1405775946), null);
                return null;
            }
        }
        catch (Exception ex)
        {
            Logger.Log(CacheDecoder.LookupString(1405777855), ex, Logger.LogOptions.None);
            return null;
        }
        #endregion

    }

    private static string GetTimestamp()
    {
        return DateTime.Now.ToString(CacheDecoder.LookupString(1405777888));
    }

    public void WriteLog(string message)
    {
        string messageWithTime = GetTimestamp() + message;

        // if we can't write to log file, then never mind
        var fileWriter = new FileHandle(this.GetLogFile());

        try
        {
            // Opens with FileMode.Open, so the log file has to exist already. When it cannot be
            // opened the message is dropped, and the handle is still disposed in the finally
            // block.
            fileWriter.Open(FileAccess.ReadWrite, FileMode.Open, FileHandle.LogWriterMode.None);

            if (!fileWriter.IsOpen())
                return;
            fileWriter.SeekToEnd();
            fileWriter.WriteLine(messageWithTime);
        }
        finally
        {
            fileWriter.Dispose();
        }
    }


    public void WriteLog(string message, Exception e)
    {
        WriteLog(message + CacheDecoder.LookupString(1405699992) + e.Message);
    }

    private static string ComputeFileHash(HashAlgorithm algorithm, GPathName file)
    {
        using (FileStream fs = File.OpenRead(file.ToString()))
        {
            byte[] hash = algorithm.ComputeHash(fs);
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < hash.Length; i++)
            {
                // Appends one formatted piece per hash byte, in the order the algorithm returns
                // them.
                sb.Append(hash[i].ToString(CacheDecoder.LookupString(1405730461)));
            }
            return sb.ToString();
        }
    }

    public bool CreateBackup(PathName sourcePath)
    {
        WriteLog(CacheDecoder.LookupString(1405777860));
        WriteLog(CacheDecoder.LookupString(1405777883));
        WriteLog(CacheDecoder.LookupString(1405777717));
        WriteLog(CacheDecoder.LookupString(1405777665) + sourcePath.ToString());
        WriteLog(CacheDecoder.LookupString(1405777687) + this.GetBackupDirectory()?.ToString());

        // Backs up into the version's backup folder, which RestoreBackup later copies from. It
        // must run before ApplyUpdate for a restore to have anything to put back.
        bool ok = this.EnsureDirectory(this.GetBackupDirectory());

        if (ok)
            ok = this.CopyDirectory(sourcePath, this.GetBackupDirectory(), CopyOptions.batch);

        if (ok)
            WriteLog(CacheDecoder.LookupString(1405777765));
        else
            WriteLog(CacheDecoder.LookupString(1405777729));

        WriteLog(CacheDecoder.LookupString(1405777860));

        return ok;

    }

    #region methods for confirming upgrade file source
    private bool VerifyFile(FileRecord fileRecord)
    {
        try
        {
            using (var md5Hash = System.Security.Cryptography.MD5.Create())
            {
                string hash = ComputeFileHash(md5Hash, fileRecord.GetLocation());

                // if hash not match config, then don't execute further
                if (fileRecord.GetComment().ToLower() != hash.ToLower())
                {
                    WriteLog(CacheDecoder.LookupString(1405777549) + hash);
                    PathUtil.DeleteFile(fileRecord.GetLocation());
                    return false;
                }
            }
        }
        catch (Exception ex)
        {
            WriteLog(string.Format(CacheDecoder.LookupString(1405777562), fileRecord.GetLocation()), ex);
            return false;
        }

        return true;
    }
    public bool VerifyAllFiles()
    {
        WriteLog(CacheDecoder.LookupString(1405777654));

        // Stops at the first bad file, and files after it are not checked. An empty list passes.
        foreach (FileRecord entry in this.GetFiles())
        {
            if (!this.VerifyFile(entry))
            {
                WriteLog(CacheDecoder.LookupString(1405777620));
                WriteLog(CacheDecoder.LookupString(1405777463) + entry.GetLocation()?.ToString());
                return false;
            }
        }

        WriteLog(CacheDecoder.LookupString(1405777412));

        return true;
    }
    #endregion

    #region upgrade backups
    private bool EnsureDirectory(PathName directory)
    {
        try
        {
            // CreateDirectory also succeeds when the folder already exists. Only an exception
            // counts as failure.
            return Directory.CreateDirectory(directory.ToString()) != null;   // returns DirectoryInfo, so can do chained call of c# command
        }
        catch
        {
            WriteLog(string.Format(CacheDecoder.LookupString(1405777516), directory));
            return false;
        }
    }

    /// <summary>
    /// make backup location folder
    /// </summary>
    /// <returns></returns>
    public bool EnsureVersionDirectory()
    {
        return this.EnsureDirectory(this.GetVersionDirectory());
    }

    private void ResolveFileTarget(FileRecord record)
    {
        // The location is always under the version folder. The title is a plain string
        // concatenation, so the base directory needs its trailing separator (see the constructor
        // fallback).
        record.SetLocation(this.GetVersionDirectory().Combine(record.GetSource()));

        if (this.GetBaseDirectory() != null)
            record.SetTitle(this.GetBaseDirectory() + record.GetSource().ToString());

    }

    public void ResolveFileTargets()
    {
        foreach (var fileInfo in this.GetFiles())
        {
            this.ResolveFileTarget(fileInfo);
        }
    }
    #endregion

    #region methods for performing upgrade
    private bool ExtractFile(FileRecord record)
    {
        try
        {
            // ExtractToDirectory in this form throws when a target file already exists. That is
            // why ApplyUpdate empties the staging folder first, and why two archives with
            // overlapping entries would fail here.
            System.IO.Compression.ZipFile.ExtractToDirectory(record.GetLocation().ToString(), this.GetInstallDirectory().ToString());
            return true;
        }
        catch (Exception e)
        {
            this.parsed = false;
            this.WriteLog(CacheDecoder.LookupString(1405777481), e);
            this.WriteLog(CacheDecoder.LookupString(1405777665) + record.GetLocation()?.ToString());
            this.WriteLog(CacheDecoder.LookupString(1405777687) + this.GetInstallDirectory()?.ToString());
            return false;
        }
    }

    /// <summary>
    /// extract files from the zip to extraction staging folder
    /// passes integrity check
    /// </summary>
    /// <returns></returns>
    private bool ExtractAll()
    {
        // Verification runs before anything is written to the staging folder, so a bad download
        // never gets extracted.
        if (!this.VerifyAllFiles())
            return false;

        WriteLog(CacheDecoder.LookupString(1405777317));

        try
        {
            // we want to make the extraction staging folder
            Directory.CreateDirectory(this.GetInstallDirectory().ToString());

            // Recomputes the locations against the current version folder before extracting from
            // them.
            ResolveFileTargets();

            foreach (var record in this.GetFiles())
            {
                if (!this.ExtractFile(record))
                    return false;
            }

            WriteLog(CacheDecoder.LookupString(1405777295));

            // and at this point we have a complete copy of the new upgrade in place
            // although not yet copied to its proper place
            return true;

        }
        catch (Exception e)
        {
            WriteLog(CacheDecoder.LookupString(1405777302), e);
            return false;
        }
    }

    public bool CopyDirectory(PathName sourcePath, PathName destPath, CopyOptions options)
    {
        string sp = sourcePath.ToString();
        string dp = destPath.ToString();

        try
        {
            if (!Directory.Exists(dp))
            {
                Directory.CreateDirectory(dp);
            }

            foreach (string file in Directory.GetFiles(sp))
            {
                // iff you can't copy the file, keep trying, maybe concurrently something else is using it
                bool copyingOk = true;
                while (copyingOk)
                {
                    string fileName = System.IO.Path.GetFileName(file);
                    string destFile = System.IO.Path.Combine(dp, fileName);
                    try
                    {
                        // File.Copy without overwrite throws if the target exists, so the target
                        // is deleted first. Deleting a missing file does not throw.
                        System.IO.File.Delete(destFile);
                        System.IO.File.Copy(file, destFile);
                        copyingOk = false;
                    }
                    catch (Exception ex)
                    {
                        WriteLog(CacheDecoder.LookupString(1405777356), ex);
                        WriteLog(CacheDecoder.LookupString(1405777365) + file);
                        WriteLog(CacheDecoder.LookupString(1405777188) + destFile);
                        WriteLog(CacheDecoder.LookupString(1405777211) + this.retryCount.ToString());
                        // The retry budget is the instance field, shared by every file and every
                        // call on this client, not counted per file. At most 10 retries, 2 seconds
                        // apart.
                        if (this.retryCount < 10)
                        {
                            System.Threading.Thread.Sleep(2000);
                            this.retryCount++;
                        }
                        else
                        {
                            copyingOk = false;
                            // Without the required flag, a copy that still fails stops the whole
                            // copy with false. With required, that file is skipped and copying
                            // continues, which is how the backup restore tries to put back as much
                            // as possible.
                            if ((options & CopyOptions.required) == 0)
                                return false;
                        }
                    }
                }

            }

            // Copy subdirectories recursively
            foreach (var subPath in Directory.GetDirectories(sp))
            {
                var subDirName = System.IO.Path.GetFileName(subPath);
                string destSubDir = System.IO.Path.Combine(dp, subDirName);

                // Options are passed down, so subfolders follow the same failure rule as the top
                // folder.
                if (!this.CopyDirectory(new PathName(subPath), new PathName(destSubDir), options))
                    return false;
            }

            return true;
        }
        catch (Exception ex)
        {
            WriteLog(CacheDecoder.LookupString(1405777176), ex);
            return false;
        }
    }

    private bool InstallFromStaging(PathName destination)
    {
        WriteLog(CacheDecoder.LookupString(1405777860));
        WriteLog(CacheDecoder.LookupString(1405777251));
        WriteLog(CacheDecoder.LookupString(1405777665) + this.GetInstallDirectory()?.ToString());
        WriteLog(CacheDecoder.LookupString(1405777687) + destination?.ToString());

        bool result = this.CopyDirectory(this.GetInstallDirectory(), destination, CopyOptions.batch);

        if (result)
            WriteLog(CacheDecoder.LookupString(1405777217));
        else
            WriteLog(CacheDecoder.LookupString(1405777077));

        WriteLog(CacheDecoder.LookupString(1405777860));

        return result;
    }

    private bool RestoreBackup(PathName destination)
    {
        WriteLog(CacheDecoder.LookupString(1405777860));
        WriteLog(CacheDecoder.LookupString(1405777145));
        WriteLog(CacheDecoder.LookupString(1405777665) + this.GetBackupDirectory()?.ToString());
        WriteLog(CacheDecoder.LookupString(1405777687) + destination?.ToString());
        // Uses required so that one stuck file does not stop the remaining files from being
        // restored.
        bool result = this.CopyDirectory(this.GetBackupDirectory(), destination, CopyOptions.required);
        WriteLog(CacheDecoder.LookupString(1405777108));
        WriteLog(CacheDecoder.LookupString(1405777860));

        return result;
    }
    #endregion methods for performing upgrade

    #region main entry methods

    /// <summary>
    /// deletes the folder of this upgrade version
    /// </summary>
    /// <returns></returns>
    public bool DeleteVersionFolder()
    {
        Logger.WriteLog(string.Format(CacheDecoder.LookupString(1405776945), this.GetVersionDirectory()), null);

        // Removes staging, backup and log together, since all of them sit under the version
        // folder.
        return PathUtil.DeleteDirectoryTree(this.GetVersionDirectory());
    }

    /// <summary>
    /// Safely perform upgrade
    /// 
    /// * unzip source to the staging folder
    /// * copy the staging folder to the destination
    /// * on failure, put back the backup
    /// </summary>
    /// <returns></returns>
    public bool ApplyUpdate(PathName destination)
    {
        WriteLog(CacheDecoder.LookupString(1405777860));
        WriteLog(CacheDecoder.LookupString(1405776994));

        bool catchResult = false;


        ExecutionScope scope = new ExecutionScope();

        try
        {
            // clear out the upgrade staging folder
            // extract the upgrade over the top of the staging folder
            PathUtil.DeleteDirectoryTree(this.GetInstallDirectory());

            catchResult = this.ExtractAll();


            if (catchResult)
            {
                catchResult = this.InstallFromStaging(destination);
            }

            // Staging is removed whether or not the install succeeded, so only the version
            // folder's backup and log remain.
            PathUtil.DeleteDirectoryTree(this.GetInstallDirectory());


            if (catchResult)
            {
                // our upgrade completed OK
                WriteLog(CacheDecoder.LookupString(1405776968));
            }
            else
            {
                // This runs on any failure, including a failed hash check before the destination
                // was touched, and its own result is not passed on: the method still returns
                // false.
                this.RestoreBackup(destination);  // failed upgrade, put back the original stuff

                WriteLog(CacheDecoder.LookupString(1405778852));

            }

            WriteLog(CacheDecoder.LookupString(1405777860));
        }
        finally
        {
            scope.Dispose();
        }


        return catchResult;
    }
    #endregion

    /// <summary>
    /// Sets the source name before anything else, so the caller's value stays in effect unless the
    /// manifest supplies its own. A non-empty package name downloads the manifest and returns false
    /// if that fails; otherwise the manifest is read from disk, and a missing file throws out of
    /// the constructor instead of returning false.
    /// </summary>
    private bool LoadManifest(string packageName, string manifestPath, string sourceName)
    {
        this.SetSourceName(sourceName);

        if (!string.IsNullOrWhiteSpace(packageName))
        {
            string content;
            if (NetworkHelper.TryDownloadString(packageName, manifestPath, ProxySettings.GetProxy2(), out content))
            {
                this.SetManifestXml(content);
                return true;
            }
            return false;
        }

        this.SetManifestXml(File.ReadAllText(manifestPath));
        return true;
    }

    /// <summary>
    /// Fills the client from the manifest XML. Any exception, including a missing versions or
    /// file-list element (which leaves a null to iterate), is logged and turns into false, and
    /// parsed stays false. If there are several version elements, later ones overwrite the scalar
    /// fields while their files are appended to the same list.
    /// </summary>
    private bool ParseManifest()
    {
        this.SetTotalRevision(0);

        try
        {
            XElement root = XElement.Parse(this.GetManifestXml());
            XElement versions = root.Elements(XName.Get(CacheDecoder.LookupString(1405778817))).FirstOrDefault();

            foreach (XElement versionElement in versions.Elements(XName.Get(CacheDecoder.LookupString(1405778832))))
            {
                foreach (XAttribute attribute in versionElement.Attributes())
                {
                    // Attribute names are lowercased before matching, so their case in the
                    // manifest does not matter.
                    string attributeName = attribute.Name.ToString().ToLower();

                    if (attributeName == CacheDecoder.LookupString(1405695009))
                    {
                        this.SetSourceName(attribute.Value);
                    }
                    else if (attributeName == CacheDecoder.LookupString(1405695261))
                    {
                        this.SetVersionName(attribute.Value);
                    }
                    else if (attributeName == CacheDecoder.LookupString(1405696669))
                    {
                        this.SetBaseDirectory(attribute.Value);
                    }
                    else if (attributeName == CacheDecoder.LookupString(1405778918))
                    {
                        this.SetResourceUrl(attribute.Value);
                    }
                    else if (attributeName == CacheDecoder.LookupString(1405778928))
                    {
                        this.SetUpdateUrl(attribute.Value);
                    }
                    else if (attributeName == CacheDecoder.LookupString(1405685519))
                    {
                        // A value that does not parse as an int is ignored and the previous value
                        // is kept, which is 0 for a fresh client.
                        int value;
                        if (int.TryParse(attribute.Value, out value))
                            this.SetProductId(value);
                    }
                    else if (attributeName == CacheDecoder.LookupString(1405778881))
                    {
                        int value;
                        if (int.TryParse(attribute.Value, out value))
                            this.SetChannelId(value);
                    }
                    else if (attributeName == CacheDecoder.LookupString(1405778898))
                    {
                        int value;
                        if (int.TryParse(attribute.Value, out value))
                            this.SetMajorVersion(value);
                    }
                    else if (attributeName == CacheDecoder.LookupString(1405778720))
                    {
                        int value;
                        if (int.TryParse(attribute.Value, out value))
                            this.SetMinorVersion(value);
                    }
                    else if (attributeName == CacheDecoder.LookupString(1405778740))
                    {
                        this.SetExecutableName(attribute.Value);
                    }
                }

                XElement fileList = versionElement.Elements(XName.Get(CacheDecoder.LookupString(1405778695))).FirstOrDefault();

                foreach (XElement fileElement in fileList.Elements(XName.Get(CacheDecoder.LookupString(1405778715))))
                {
                    var record = new FileRecord();

                    foreach (XAttribute attribute in fileElement.Attributes())
                    {
                        string attributeName = attribute.Name.ToString().ToLower();

                        // Uses the same attribute key as the version-level source name, but here
                        // it becomes the file's relative path.
                        if (attributeName == CacheDecoder.LookupString(1405695009))
                        {
                            record.SetSource(new PathSegment(attribute.Value));
                        }
                        else if (attributeName == CacheDecoder.LookupString(1405778798))
                        {
                            int revision;
                            // Only revisions that parse are added to the total. For example, files
                            // with revisions 2, "x" and 5 give a total of 7.
                            if (int.TryParse(attribute.Value, out revision))
                            {
                                record.SetRevision(revision);
                                this.SetTotalRevision(this.GetTotalRevision() + record.GetRevision());
                            }
                        }
                        else if (attributeName == CacheDecoder.LookupString(1405778785))
                        {
                            record.SetComment(attribute.Value);
                        }
                    }

                    // The list is never cleared, so parsing a second time on the same instance
                    // would duplicate every record.
                    this.GetFiles().Add(record);
                }
            }

            this.parsed = true;
            return true;
        }
        catch (Exception ex)
        {
            Logger.Log(CacheDecoder.LookupString(1405778811) + this.GetManifestPath() + CacheDecoder.LookupString(1405706470), ex, Logger.LogOptions.Silent);
            return false;
        }
    }

    internal static class Paths
    {
        public static readonly ResourcePath GameFolder = new ResourcePath(CacheDecoder.LookupString(1405776328));
        public static readonly ResourcePath BackupFolder = new ResourcePath(CacheDecoder.LookupString(1405776349));
        public static readonly PathSegment ManifestFile = new PathSegment(CacheDecoder.LookupString(1405776338));
        public static readonly PathSegment LogFile = new PathSegment(CacheDecoder.LookupString(1405776163));
        public static readonly PathSegment ConfigFile = new PathSegment(CacheDecoder.LookupString(1405706974));
    }
}
