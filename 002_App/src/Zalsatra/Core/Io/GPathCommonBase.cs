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

            return o1.Equals((object)o2);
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
