using System;
using System.IO;

namespace Zalsatra.Core.Io
{
    /// <summary>
    /// Full name of a file: the folder, the file name and its extension.
    /// </summary>
    [Serializable]
    public sealed class GPathName : GPathCommonBase
    {
        /// <summary>
        /// Longest text of a shortened path (see GetShortPath).
        /// </summary>
        private const int ShortPathLength = 40;

        public GPathName()
        {
        }

        public GPathName(string path)
        {
            SetPath(path);
        }

        /// <summary>
        /// Gets the file name with its extension, without the folder.
        /// </summary>
        public string GetFileName()
        {
            return Path.GetFileName(GetPath());
        }

        /// <summary>
        /// Gets the file name with its extension, without the folder, as text.
        /// </summary>
        public string GetFileNameOnly()
        {
            return Path.GetFileName(GetPath());
        }

        /// <summary>
        /// Gets the path as it is shown to the user.
        /// </summary>
        public string GetPrettyName()
        {
            return GetPath();
        }

        /// <summary>
        /// Gets the file name without folder and extension.
        /// </summary>
        public GPathName GetBaseName()
        {
            return new GPathName(Path.GetFileNameWithoutExtension(GetPath()));
        }

        /// <summary>
        /// Gets the extension, with its dot.
        /// </summary>
        public FileExtension GetExtension()
        {
            return new FileExtension(Path.GetExtension(GetPath()));
        }

        /// <summary>
        /// Gets the same path with another extension.
        /// </summary>
        public GPathName WithExtension(FileExtension extension)
        {
            return new GPathName(Path.ChangeExtension(GetPath(), extension.GetPath()));
        }

        /// <summary>
        /// Gets the folder that holds the file.
        /// </summary>
        public PathName GetDirectory()
        {
            return new PathName(Path.GetDirectoryName(GetPath()));
        }

        public PathName GetFolder()
        {
            return GetDirectory();
        }

        public PathName ParentFolder()
        {
            return GetDirectory();
        }

        public FileInfo GetFileInfo()
        {
            return new FileInfo(GetPath());
        }

        /// <summary>
        /// Gets the partial path: the file name alone.
        /// </summary>
        public GPathName GetNamePath()
        {
            return new GPathName(GetFileName());
        }

        /// <summary>
        /// Gets the path shortened for display.
        /// </summary>
        public GPathName GetShortPath()
        {
            return new GPathName(PathUtil.ShortenPath(this, ShortPathLength));
        }

        public string ToDisplayString()
        {
            return GetValidPath();
        }

        public string GetDebugString()
        {
            return GetValidPath();
        }

        /// <summary>
        /// Gets the path as a folder name.
        /// </summary>
        public PathName ToPathName()
        {
            return new PathName(GetPath());
        }
    }
}
