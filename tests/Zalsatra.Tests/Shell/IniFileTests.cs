using System.IO;
using Xunit;

namespace Zalsatra.Tests.Shell
{
    /// <summary>
    /// The sectioned text files of the program (IniFile): a section's lines end at the next section
    /// head, a key is found only in its own section, and a missing one gives the default.
    /// </summary>
    public class IniFileTests
    {
        private static string WriteSample()
        {
            string path = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            using (var ini = new IniFile(path))
            {
                Assert.True(ini.Open(FileAccess.Write));
                ini.WriteSection("Header");
                ini.WriteLine("Kind", "Survey");
                ini.WriteSection("Points");
                ini.WriteLine("A 1");
                ini.WriteLine("B 2");
                ini.WriteSection("Notes");
                ini.WriteLine("Kind", "Other");
            }
            return path;
        }

        [Fact]
        public void ASectionGivesItsOwnLinesOnly()
        {
            string path = WriteSample();
            try
            {
                using var ini = new IniFile(path);
                Assert.True(ini.HasSection("points"));
                Assert.Equal("A 1", ini.ReadNextLine());
                Assert.Equal("B 2", ini.ReadNextLine());
                Assert.Null(ini.ReadNextLine());
                Assert.False(ini.HasSection("Missing"));
            }
            finally
            {
                File.Delete(path);
            }
        }

        [Fact]
        public void AValueIsLookedUpInItsSection()
        {
            string path = WriteSample();
            try
            {
                using var ini = new IniFile(path);
                Assert.Equal("Survey", ini.FindValue("Header", "Kind", "none"));
                Assert.Equal("Other", ini.FindValue("Notes", "Kind", "none"));
                Assert.Equal("none", ini.FindValue("Points", "Kind", "none"));
                Assert.Equal("none", ini.FindValue("Missing", "Kind", "none"));
            }
            finally
            {
                File.Delete(path);
            }
        }
    }
}
