using System;
using System.Diagnostics;
using System.Runtime.CompilerServices;

namespace Zalsatra.Core.Io
{
    [Serializable]
    [DebuggerDisplay("{ToStringDebug()}")]
    public abstract class GPathCommonBase
    {
        String path;

        protected GPathCommonBase()
        {}
        
        /// <summary>
        /// Gets the path string.
        /// </summary>
        public string GetPath()
        {
            // A null path reads as empty, so unset and empty paths compare equal and hash alike.
            return path ?? string.Empty;
        }

        /// <summary>
        /// Internally set the path string.
        /// </summary>
        protected void SetPath(string path)
        {
            this.path = path;
        }

        /// <summary>
        /// Gets the path text.
        /// </summary>
        public string GetPathText()
        {
            return GetPath();
        }

        /// <summary>
        /// Gets a value indicating if the path starts with a drive or root prefix.
        /// </summary>
        public bool HasDirectory()
        {
            PathUtil.SplitDrivePrefix(GetPath(), out var root, out _);
            return !string.IsNullOrEmpty(root);
        }

        /// <summary>
        /// Internally set the path string (the name the derived path classes call).
        /// </summary>
        protected void Set(string path)
        {
            SetPath(path);
        }

        /// <summary>
        /// Gets the path string; the derived path classes and their callers read it under these names.
        /// </summary>
        public string AsPath()
        {
            return GetPath();
        }

        public string aoka()
        {
            return GetPath();
        }

        public string getPath()
        {
            return GetPath();
        }

        public string GetPathString()
        {
            return GetPath();
        }

        public string GetText()
        {
            return GetPath();
        }

        /// <summary>
        /// Gets the path without its leading drive or root, so that it can be joined to another path.
        /// </summary>
        public string AsRelativePath()
        {
            PathUtil.SplitDrivePrefix(GetPath(), out _, out var dir);
            return (dir ?? string.Empty).TrimStart('\\', '/');
        }

        /// <summary>
        /// Gets the absolute form of the path; an invalid path stays as it is.
        /// </summary>
        public string GetFullPath()
        {
            if (!IsValid(this))
                return GetPath();
            try
            {
                return System.IO.Path.GetFullPath(GetPath());
            }
            catch (Exception)
            {
                return GetPath();
            }
        }

        public string FullPath()
        {
            return GetFullPath();
        }

        public string GetAsFullPath()
        {
            return GetFullPath();
        }

        /// <summary>
        /// Checks that the path is set (not null, not empty, not whitespace); the callers ask under these names.
        /// </summary>
        public static bool IsSpecified(GPathCommonBase obj)
        {
            return IsValid(obj);
        }

        public static bool IsDefined(GPathCommonBase obj)
        {
            return IsValid(obj);
        }

        public static bool IsSet(GPathCommonBase obj)
        {
            return IsValid(obj);
        }

        public static bool IsValidPath(GPathCommonBase obj)
        {
            return IsValid(obj);
        }

        public static bool IsNullOrEmpty(GPathCommonBase obj)
        {
            return !IsValid(obj);
        }

        /// <summary>
        /// Checks that the path names an existing file or folder.
        /// </summary>
        public static bool Exists(GPathCommonBase obj)
        {
            return IsValid(obj) && (System.IO.File.Exists(obj.GetPath()) || System.IO.Directory.Exists(obj.GetPath()));
        }

        /// <summary>
        /// Checks that the path names an existing file.
        /// </summary>
        public static bool FileExists(GPathCommonBase obj)
        {
            return IsValid(obj) && System.IO.File.Exists(obj.GetPath());
        }

        public static bool IsFile(GPathCommonBase obj)
        {
            return FileExists(obj);
        }

        /// <summary>
        /// Makes sure the folder of the path exists, creating it when missing.
        /// </summary>
        public static bool CommonUpdatePath(GPathCommonBase obj)
        {
            if (!IsValid(obj))
                return false;
            string dir = System.IO.Path.GetDirectoryName(obj.GetPath());
            if (string.IsNullOrEmpty(dir) || System.IO.Directory.Exists(dir))
                return true;
            return PathUtil.CreateDirectory(dir);
        }

        public static bool IsValid(GPathCommonBase obj)
        {
            // The cast to object skips the overloaded == operator, which would otherwise call back
            // into this code and recurse.
            if ((object)obj == null)
                return false;

            // Whitespace-only paths count as invalid.
            return !string.IsNullOrWhiteSpace(obj.GetPath());
        }
        
        public override bool Equals(Object obj)
        {
            // Any subclass is accepted, so two different path kinds with the same text compare
            // equal.
            GPathCommonBase other = obj as GPathCommonBase;
            if ((object)other == null)
                return false;

            return string.Equals(GetPath(), other.GetPath(), StringComparison.InvariantCultureIgnoreCase);
        }

        public override int GetHashCode()
        {
            // This must use the same case-insensitive comparer as Equals, or equal paths would
            // hash differently.
            return StringComparer.InvariantCultureIgnoreCase.GetHashCode(GetPath());
        }

        public static bool operator ==(GPathCommonBase o1, GPathCommonBase o2)
        {
            if ((object)o1 == null && (object)o2 == null)
                return true;

            if ((object)o1 == null || (object)o2 == null)
                return false;

            return o1.Equals(o2);
        }

        public static bool operator !=(GPathCommonBase o1, GPathCommonBase o2)
        {
            return !(o1 == o2);
        }

        public override string ToString()
        {
            return GetPath();
        }

        public string GetValidPath()
        {
            if (!IsValid(this))
                return I18n.E1116; // "<empty>";
            return GetPath();
        }
    }
}
