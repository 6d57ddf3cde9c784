using System;

namespace Zalsatra.Core.Io
{
    /// <summary>
    /// A file path as it is written down: absolute, or relative to a folder that the reader knows
    /// (a project folder, a settings folder). PathUtil.ResolvePath makes it a GPathName again.
    /// </summary>
    [Serializable]
    public sealed class FilePath : GPathCommonBase
    {
        public FilePath()
        {
        }

        public FilePath(string path)
        {
            SetPath(path);
        }
    }
}
