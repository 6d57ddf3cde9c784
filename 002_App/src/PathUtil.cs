using System;
using System.IO;
using System.Linq;
using System.Text;
using Zalsatra.Core.Io;

/// <summary>
/// File and directory helper functions.
/// </summary>
public static partial class PathUtil
{
    /// <summary>
    /// How RelativePath makes a file path relative to a base folder: with parent steps where the
    /// folders part (Relative), or by cutting the base folder off the front (Replace).
    /// </summary>
    [Flags]
    public enum RelativeMode
    {
        Relative = 0,
        Replace = 1
    }

    private static PathName cacheDirectory;

    /// <summary>
    /// Text put in place of the dropped middle of a shortened path; ShortenPath bases its length
    /// sums on it.
    /// </summary>
    private static string LongLabel = CacheDecoder.LookupString(1405682403);

    // Characters accepted as directory separators.
    private static string slashSeparator
    {
        get { return CacheDecoder.LookupString(1405642230); }
    }

    /// <summary>
    /// Folder given by the environment for cached data.
    /// </summary>
    public static PathName GetCacheDirectory()
    {
        // The value is read from the environment once and kept; it is read again only while the
        // kept path fails the IsValid check.
        if (!GPathCommonBase.IsValid(cacheDirectory))
        {
            cacheDirectory = new PathName(Environment.GetEnvironmentVariable(CacheDecoder.LookupString(1405642120)));
        }

        if (!GPathCommonBase.IsValid(cacheDirectory))
        {
            Logger.Log(CacheDecoder.LookupString(1405642138));
        }

        return cacheDirectory;
    }

    /// <summary>
    /// Show an error message for a file.
    /// </summary>
    public static DialogResult ReportError(LogLevel3 level, string message, GPathName fileName, Exception e, MessageOptions options)
    {
        return ReportError(level, message, new FileHandle(fileName), e, options);
    }

    /// <summary>
    /// Show an error message for a file.
    /// </summary>
    public static DialogResult ReportError(LogLevel3 level, string message, FileHandle fileHandle, Exception e, MessageOptions options)
    {
        return fileHandle.ShowMessage(level, message, fileHandle, e, options);
    }

    /// <summary>
    /// Folder inside the temporary folder. Falls back to the temporary
    /// folder when it can't be created.
    /// </summary>
    public static PathName GetTempSubdirectory(ResourcePath subFolder)
    {
        // The folder name is fixed, so all callers share one folder under the system temporary
        // path.
        PathName folder = new PathName(Path.GetTempPath()).Combine(new ResourcePath(CacheDecoder.LookupString(1405706637)));
        if (GPathCommonBase.IsValid(subFolder))
        {
            folder = folder.Combine(subFolder);
        }

        if (!Directory.Exists(folder.ToString()))
        {
            try
            {
                Directory.CreateDirectory(folder.ToString());
            }
            catch
            {
                // When the folder cannot be created, the plain temporary folder is returned, so
                // callers always get a path back.
                folder = new PathName(Path.GetTempPath());
            }
        }

        return folder;
    }

    /// <summary>
    /// Test if a path starts with a drive or network prefix.
    /// </summary>
    public static bool HasDrive(string path)
    {
        string drive, dir;
        SplitDrivePrefix(path, out drive, out dir);
        return !string.IsNullOrEmpty(drive);
    }

    /// <summary>
    /// Remove the last element of a path.
    /// </summary>
    public static string TrimTrailingSeparator(string path)
    {
        string drive, dir;
        SplitDrivePrefix(path, out drive, out dir);

        // Scans back from the end. Trailing separators are skipped first; the cut is made at the
        // first separator before a name. Example: "C:\a\b\" gives "C:\a\". With no such separator
        // only the drive part is left.
        int i = dir.Length - 1;
        bool isLetter = false;
        for (; i >= 0; i--)
        {
            if (isLetter && slashSeparator.Contains(dir[i]))
            {
                return drive + dir.Substring(0, i + 1);
            }

            if (!slashSeparator.Contains(dir[i]))
            {
                isLetter = true;
            }
        }

        return drive;
    }

    /// <summary>
    /// Put <paramref name="fileName"/> into the folder of <paramref name="file"/>.
    /// </summary>
    public static GPathName CombinePath(GPathName file, PathSegment fileName)
    {
        if (!GPathCommonBase.IsValid(file))
        {
            return new GPathName(fileName.GetPath());
        }

        try
        {
            // Path.GetDirectoryName can throw for malformed input; the bare file name is then used
            // instead.
            return new GPathName(JoinPaths(Path.GetDirectoryName(file.GetPath()), fileName.GetPath()));
        }
        catch (Exception e)
        {
            Logger.Log(CacheDecoder.LookupString(1405642191), e, Logger.LogOptions.None);
            return new GPathName(fileName.GetPath());
        }
    }

    /// <summary>
    /// Change the extension of a file name.
    /// </summary>
    public static string ChangeExtension(GPathName file, FileExtension data)
    {
        return Path.ChangeExtension(file.GetPath(), data.GetPath());
    }

    /// <summary>
    /// Remove one separator character from the end of a path.
    /// </summary>
    public static string TrimSeparator(string path)
    {
        if (string.IsNullOrWhiteSpace(path))
        {
            return path;
        }

        // Only one trailing separator is removed: "a\\" becomes "a\".
        if (slashSeparator.Contains(path[path.Length - 1]))
        {
            return path.Substring(0, path.Length - 1);
        }

        return path;
    }

    /// <summary>
    /// Check if two file names: <paramref name="f1"/> and
    /// <paramref name="f2"/> are equal, omitting case.
    /// </summary>
    private static bool IsSameFileName(string f1, string f2)
    {
        return string.Compare(f1, f2, StringComparison.CurrentCultureIgnoreCase) == 0;
    }

    /// <summary>
    /// Make relative path of <paramref name="file"/> against
    /// <paramref name="baseFolder"/>.
    /// Example:
    /// folder: c:\temp
    /// file: c:\temp\dir\subdir\image.tif
    /// result: dir\subdir\image.tif
    /// </summary>
    public static FilePath RelativePath(
        GPathName file,
        PathName baseFolder,
        RelativeMode inner)
    {
        // No file gives an empty relative path; no base folder gives the file path unchanged.
        if (file?.GetPath() == null)
        {
            return new FilePath(string.Empty);
        }

        if (baseFolder?.GetPath() == null)
        {
            return new FilePath(file.GetPath());
        }

        PathName fileFolder = file.GetDirectory();
        PathSegment fileName = new PathSegment(file.GetFileNameOnly());

        string fileDrive, fileDir;
        string baseDrive, baseDir;

        SplitDrivePrefix(fileFolder.aoka(), out fileDrive, out fileDir);
        SplitDrivePrefix(baseFolder.aoka(), out baseDrive, out baseDir);
        // Paths on different drives cannot be relative to each other, so the full path is
        // returned.
        if (!IsSameFileName(fileDrive, baseDrive))
        {
            return new FilePath(file.aoka());
        }

        string fileFolderDir = NormalizeSeparators(fileDir);
        string baseFolderDir = NormalizeSeparators(baseDir);

        // Replace mode only cuts the base folder prefix off when the file lies under it. The
        // prefix check is on characters, not folder names, so base "C:\ab" also matches "C:\abc\".
        if ((inner & RelativeMode.Replace) != 0)
        {
            if (fileFolderDir.Length >= baseFolderDir.Length
                && IsSameFileName(fileFolderDir.Substring(0, baseFolderDir.Length), baseFolderDir))
            {
                string newPath = fileFolderDir.Substring(baseFolderDir.Length);

                return new FilePath(newPath + fileName?.ToString());
            }

            return new FilePath(fileDrive + fileDir + fileName?.ToString());
        }

        // Folder names shared at the start of both paths are skipped. For each base folder left
        // over, a parent step is added, then the rest of the file folder follows. Example: base
        // "C:\a\b\", file folder "C:\a\c\" gives one step up, then "c\".
        StringBuilder sb = new StringBuilder();
        int folderDirPos = ReadPathSegment(fileDir, 0, out string folderDirFix);
        int baseDirPos = ReadPathSegment(baseDir, 0, out string baseDirFix);
        bool isDiverged = false;
        while (!string.IsNullOrEmpty(baseDirFix))
        {
            if (!isDiverged && !string.IsNullOrEmpty(folderDirFix) && IsSameFileName(folderDirFix, baseDirFix))
            {
                folderDirPos = ReadPathSegment(fileDir, folderDirPos, out folderDirFix);
            }
            else
            {
                isDiverged = true;
                sb.Append(CacheDecoder.LookupString(1405642025));
                sb.Append(Path.DirectorySeparatorChar);
            }

            baseDirPos = ReadPathSegment(baseDir, baseDirPos, out baseDirFix);
        }

        sb.Append(folderDirFix);
        TextUtil.AppendTail(sb, fileDir, folderDirPos);
        string ret = sb.ToString();

        return new FilePath(ret + fileName?.ToString());
    }

    /// <summary>
    /// Make absolute path from a relative <paramref name="path"/> and
    /// <paramref name="folder"/>.
    /// </summary>
    private static string ResolvePath(string path, string folder)
    {
        if (HasDrive(path))
        {
            return path;
        }

        string segment;
        // A blank path gives -1 and is returned unchanged.
        int pos = ReadPathSegment(path, 0, out segment);
        if (pos < 0)
        {
            return path;
        }

        string result = folder;
        do
        {
            segment = TrimSeparator(segment);
            // Each leading parent step removes the last folder from the result. The first normal
            // segment is added, and the rest of the path is appended as it stands.
            if (IsSameFileName(segment, CacheDecoder.LookupString(1405642025)))
            {
                result = TrimTrailingSeparator(result);
            }
            else
            {
                result += segment;
                if (pos >= path.Length)
                {
                    break;
                }

                result = EnsureTrailingSeparator(result);
                break;
            }

            pos = ReadPathSegment(path, pos, out segment);
        }
        while (!string.IsNullOrEmpty(segment));

        result += path.Substring(pos);
        return result;
    }

    /// <summary>
    /// Make absolute path from a relative <paramref name="path"/> and
    /// <paramref name="folder"/>.
    /// </summary>
    public static GPathName ResolvePath(FilePath path, PathName folder)
    {
        if (path is null)
        {
            return null;
        }

        return new GPathName(ResolvePath(path.GetPath(), folder.GetPath()));
    }

    /// <summary>
    /// Shorten a path to at most <paramref name="maxLength"/> characters.
    /// </summary>
    public static string ShortenPath(GPathName path, int maxLength)
    {
        if (path is null)
        {
            return string.Empty;
        }

        string s = path.aoka();

        if (s.Length <= maxLength)
        {
            return s;
        }

        string drive, dir;
        SplitDrivePrefix(s, out drive, out dir);

        // When the drive prefix is too long, the drive is dropped and only the folder part is
        // kept, with or without the label.
        if (drive.Length >= maxLength - 10)
        {
            if (dir.Length > maxLength - LongLabel.Length)
            {
                return dir;
            }

            return LongLabel + dir;
        }

        int maxPath = maxLength - drive.Length - LongLabel.Length;
        // Keeps the last characters of the folder part so the result is exactly maxLength long.
        // This assumes maxLength is larger than the drive plus label length, which the check above
        // only partly ensures.
        string short_path = dir.Substring(dir.Length - maxPath);

        return drive + LongLabel + short_path;
    }

    /// <summary>
    /// Add a folder separating character to the end of the path if the
    /// character is not already there. An empty or null path gives a
    /// single separator.
    /// </summary>
    public static string EnsureTrailingSeparator(string value)
    {
        if (value == null)
        {
            Logger.Log(CacheDecoder.LookupString(1405642018));
            return new string(Path.DirectorySeparatorChar, 1);
        }

        if (value.Length == 0)
        {
            return new string(Path.DirectorySeparatorChar, 1);
        }

        if (slashSeparator.Contains(Enumerable.Last(value)))
        {
            return value;
        }

        return value + Path.DirectorySeparatorChar.ToString();
    }

    /// <summary>
    /// Join two path parts with exactly one separator.
    /// </summary>
    public static string JoinPaths(string p1, string p2)
    {
        if (string.IsNullOrEmpty(p1))
        {
            return p2;
        }

        if (string.IsNullOrEmpty(p2))
        {
            return p1;
        }

        bool isP1EndsWithSeparator = false;
        // A separator at either side counts. When both have one, p2 loses its first character, so
        // "a\" + "\b" gives "a\b".
        if (slashSeparator.Contains(Enumerable.Last(p1)))
        {
            isP1EndsWithSeparator = true;
        }
        if (slashSeparator.Contains(Enumerable.First(p2)))
        {
            if (isP1EndsWithSeparator)
            {
                p2 = p2.Substring(1);
            }
            isP1EndsWithSeparator = true;
        }

        string result;
        if (isP1EndsWithSeparator)
        {
            result = p1 + p2;
        }
        else
        {
            result = EnsureTrailingSeparator(p1) + p2;
        }

        return result;
    }

    /// <summary>
    /// Test if a file can be written in the folder.
    /// </summary>
    public static bool IsWritable(PathName folder)
    {
        try
        {
            // The test is done by really creating and then deleting a file; any exception means
            // the folder is not writable.
            FileHandle testFile = new FileHandle(folder.Combine(new PathSegment(CacheDecoder.LookupString(1405641993))));
            testFile.Delete();

            testFile.Open(
                FileAccess.ReadWrite,
                FileMode.Open,
                FileHandle.LogWriterMode.Exclusive);
            testFile.Close();

            bool retBool = FileExists(testFile, FileHandle.FileCheckOptions.None);

            // Delete the file - we don't want to be flooded by empty temp
            // files.
            testFile.Delete();

            return retBool;
        }
        catch
        {
            return false;
        }
    }

    /// <summary>
    /// Replace all separator characters in a path with
    /// <see cref="Path.DirectorySeparatorChar"/>.
    /// </summary>
    public static string NormalizeSeparators(string path)
    {
        // Paths without the second separator character in slashSeparator are returned unchanged,
        // with no copy made.
        if (!path.Contains(slashSeparator[1]))
        {
            return path;
        }

        var sb = new StringBuilder(path);
        for (int i = 0; i < sb.Length; i++)
        {
            if (!slashSeparator.Contains(sb[i]))
            {
                continue;
            }
            sb[i] = Path.DirectorySeparatorChar;
        }

        return sb.ToString();
    }

    /// <summary>
    /// Read one path element, including its trailing separator.
    /// </summary>
    /// <param name="s">Path string. </param>
    /// <param name="startIndex">Start index.</param>
    /// <param name="result">The element read. </param>
    /// <returns>Position after the element, or -1 for an empty path.</returns>
    public static int ReadPathSegment(string s, int startIndex, out string result)
    {
        // Returns -1 for a blank path. Separators before the first name are kept with the segment,
        // and the segment ends after the first separator that follows a name.
        if (string.IsNullOrWhiteSpace(s))
        {
            result = string.Empty;
            return -1;
        }

        bool isLetter = false;
        var sb = new StringBuilder();
        int i = startIndex;
        for (; i < s.Length; i++)
        {
            if (!slashSeparator.Contains(s[i]))
            {
                isLetter = true;
            }

            sb.Append(s[i]);
            if (isLetter && slashSeparator.Contains(s[i]))
            {
                i++;
                break;
            }
        }

        result = sb.ToString();

        // At the end of the string the returned position is s.Length and the segment has no
        // trailing separator.
        return i;
    }

    /// <summary>
    /// Split full path specification to its prefix and the rest.
    /// </summary>
    /// <param name="s">Path string.</param>
    /// <param name="drive">Device name or network prefix. E.g.: 'D:\' </param>
    /// <param name="dir">Path and file name + extension. </param>
    public static void SplitDrivePrefix(string s, out string drive, out string dir)
    {
        if (string.IsNullOrWhiteSpace(s))
        {
            drive = string.Empty;
            dir = string.Empty;
            return;
        }

        int iStart = 0;
        int iDrive = s.IndexOf(':');
        var sb = new StringBuilder();
        // A colon at index 0 is not treated as a drive.
        if (iDrive > 0)
        {
            sb.Append(s, 0, iDrive + 1);
            iStart = iDrive + 1;
        }

        // Check network prefix '\\'.
        if (s.Length - iStart >= 2 && slashSeparator.Contains(s[iStart]) && slashSeparator.Contains(s[iStart + 1]))
        {
            string domain;
            // A leading double separator takes the first name after it, such as the server, into
            // the prefix.
            iStart = ReadPathSegment(s, iStart, out domain);
            sb.Append(domain);
        }

        // Put a single separator character, if present after the prefix.
        if (s.Length - iStart >= 1 && slashSeparator.Contains(s[iStart]))
        {
            sb.Append(s[iStart++]);
        }

        drive = sb.ToString();
        dir = s.Substring(iStart);
    }

    /// <summary>
    /// Create new directory <paramref name="s"/>.
    /// Errors are reported to the message log.
    /// </summary>
    /// <param name="s">Full name of directory to create.</param>
    /// <returns>
    /// <c>True</c> for success, otherwise <c>False</c>.
    /// </returns>
    public static bool CreateDirectory(string s)
    {
        try
        {
            Directory.CreateDirectory(s);
            return true;
        }
        catch (Exception e)
        {
            FileHandle.GetMessageSink().ShowMessage(LogLevel3.Error,
                Messages2.xii(), s, e, MessageOptions.None);
            return false;
        }
    }

    /// <summary>
    /// Extention to CreateDirectory(string) function.
    /// </summary>
    public static bool CreateDirectory(PathName f)
    {
        return CreateDirectory(f.GetPath());
    }

    /// <summary>
    /// Deletes file.
    /// </summary>
    /// <returns>
    /// <c>True</c> for success, otherwise <c>False</c>.
    /// </returns>
    public static bool DeleteFile(GPathName f)
    {
        try
        {
            File.Delete(f.ToString());
            return true;
        }
        catch
        {
            return false;
        }
    }

    /// <summary>
    /// Delete the folder with all content.
    /// </summary>
    public static bool DeleteDirectoryTree(PathName f)
    {
        try
        {
            var directory = new DirectoryInfo(f.ToString());
            foreach (FileInfo file in directory.EnumerateFiles())
            {
                file.Delete();
            }
            foreach (DirectoryInfo subDirectory in directory.EnumerateDirectories())
            {
                subDirectory.Delete(true);
            }
            // Files and subfolders are deleted first, because Directory.Delete without recursion
            // fails on a folder that is not empty.
            Directory.Delete(f.ToString());
            return true;
        }
        catch
        {
            return false;
        }
    }

    /// <summary>
    /// Check if file exists.
    /// </summary>
    public static bool FileExists(
        FileHandle fileReader,
        FileHandle.FileCheckOptions iLock)
    {
        return FileExists(fileReader.GetPathName(), iLock);
    }

    /// <summary>
    /// Check if file exists. Reports missing file when asked to.
    /// </summary>
    public static bool FileExists(
        GPathName fileName,
        FileHandle.FileCheckOptions iLock)
    {
        if (!GPathCommonBase.IsValid(fileName))
        {
            ReportError(LogLevel3.Warning,
                Messages2.xin(), new GPathName(), null, MessageOptions.None);
            return false;
        }

        if (File.Exists(fileName.GetPath()))
        {
            return true;
        }

        // A missing file is reported only when the Break option is set; an invalid name is always
        // reported.
        if ((iLock & FileHandle.FileCheckOptions.Break) != 0)
        {
            ReportError(
                LogLevel3.Warning,
                Messages2.xim(),
                fileName,
                null,
                MessageOptions.None);
        }
        return false;
    }

    /// <summary>
    /// Check if the file to be written already exists. If so the user is
    /// asked whether the file may be deleted.
    /// </summary>
    public static bool CanCreateFile(
        FileHandle fileHandle,
        FileHandle.AccessKind iMode)
    {
        if (File.Exists(fileHandle.GetPathName().GetPath()))
        {
            // Without the Pause option an existing file is never replaced, and the user is not
            // asked.
            if ((iMode & FileHandle.AccessKind.Pause) == 0)
            {
                return false;
            }
            if (ReportError(LogLevel3.Question,
                Messages2.xis(),
                fileHandle,
                null,
                MessageOptions.YesNo) != DialogResult.Yes)
            {
                return false;
            }
            if (!FileHandle.GetWriteCheck().CanWrite(fileHandle))
            {
                return false;
            }
            if (fileHandle.Delete())
            {
                return true;
            }
            return false;
        }
        return true;
    }

    /// <summary>
    /// Check if the file to be written already exists.
    /// </summary>
    public static bool CanCreateFile(
        GPathName fileName,
        FileHandle.AccessKind iMode)
    {
        var fileReader = new FileHandle(fileName);
        try
        {
            return CanCreateFile(fileReader, iMode);
        }
        finally
        {
            fileReader.Dispose();
        }
    }

    /// <summary>
    /// Create name for temporary file.
    /// </summary>
    public static GPathName GetTempFilePath()
    {
        string fileName = Path.GetTempFileName();
        // Path.GetTempFileName creates an empty file; it is deleted so only a unique unused name
        // is returned.
        File.Delete(fileName);

        return new GPathName(fileName);
    }

    /// <summary>
    /// Copy a file, and output any log message.
    /// </summary>
    public static bool CopyFile(
        GPathName source,
        GPathName destination)
    {
        try
        {
            // File.Copy without overwrite fails when the destination exists, so this returns false
            // in that case.
            File.Copy(source.ToString(), destination.ToString());
        }
        catch (Exception e)
        {
            string errorString = string.Format(
                Messages2.xik(),
                source.ToString(),
                destination.ToString());

            FileHandle.GetMessageSink().ShowMessage(LogLevel3.Error,
                errorString, null, e, MessageOptions.Error);

            return false;
        }

        return true;
    }

    /// <summary>
    /// Get last write time for file. Returns null in case it can't be get.
    /// </summary>
    public static DateTime? GetLastWriteTime(GPathName fileName)
    {
        try
        {
            DateTime lastWriteTime = File.GetLastWriteTime(fileName.ToString());

            // File.GetLastWriteTime gives a year-1601 value for a missing file instead of
            // throwing, so early years count as no time.
            if (lastWriteTime.Year > 1800)
            {
                return lastWriteTime;
            }
            else
            {
                return null;
            }
        }
        catch (Exception ex)
        {
            Logger.Log(CacheDecoder.LookupString(1405642004), ex, Logger.LogOptions.None);
        }

        return null;
    }
}
