using System.IO;
using System.Linq;
using Xunit;
using Zalsatra.Core.Io;

namespace Zalsatra.Tests.Data
{
    // Before a file is saved or a folder is used (file new/save, export), PathUtil probes the
    // folder by writing a file there, and refuses to replace an existing file unless asked to.
    public class FileAccessTests
    {
        static string NewFolder()
        {
            string folder = Path.Combine(Path.GetTempPath(), "zal-data-" + Path.GetRandomFileName());
            Directory.CreateDirectory(folder);
            return folder;
        }

        [Fact]
        public void WritableFolderIsProbedAndLeftClean()
        {
            string folder = NewFolder();

            Assert.True(PathUtil.IsWritable(new PathName(folder)));
            Assert.Empty(Directory.GetFiles(folder));

            Assert.False(PathUtil.IsWritable(new PathName(Path.Combine(folder, "missing"))));
        }

        [Fact]
        public void ExistingFileIsNotReplacedWithoutAsking()
        {
            string folder = NewFolder();
            string existing = Path.Combine(folder, "points.txt");
            File.WriteAllText(existing, "1 100.00 200.00");

            Assert.False(PathUtil.CanCreateFile(new GPathName(existing), FileHandle.AccessKind.Write));
            Assert.True(File.Exists(existing));
            Assert.True(PathUtil.CanCreateFile(new GPathName(Path.Combine(folder, "new.txt")), FileHandle.AccessKind.Write));
        }

        [Fact]
        public void MissingFileIsNotReportedWithoutBreak()
        {
            string folder = NewFolder();
            string existing = Path.Combine(folder, "a.txt");
            File.WriteAllText(existing, "x");

            Assert.True(PathUtil.FileExists(new GPathName(existing), FileHandle.FileCheckOptions.None));
            Assert.False(PathUtil.FileExists(new GPathName(Path.Combine(folder, "b.txt")), FileHandle.FileCheckOptions.None));
        }

        [Fact]
        public void TempFilePathIsFreeAndUnique()
        {
            GPathName first = PathUtil.GetTempFilePath();
            GPathName second = PathUtil.GetTempFilePath();

            Assert.False(File.Exists(first.GetPath()));
            Assert.NotEqual(first.GetPath(), second.GetPath());
        }
    }
}
