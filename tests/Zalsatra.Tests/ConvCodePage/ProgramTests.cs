using System.IO;
using System.Reflection;
using System.Text;
using Xunit;

namespace Zalsatra.Tests.ConvCodePage
{
    public class ProgramTests
    {
        static int Run(params string[] args) =>
            (int)Assembly.Load("ConvCodePage").EntryPoint.Invoke(null, new object[] { args });

        static string TempPath(string name) => Path.Combine(Path.GetTempPath(), "convcp-" + Path.GetRandomFileName() + name);

        [Fact]
        public void ConvertsWindows1250ToUtf8()
        {
            string input = TempPath(".in"), output = TempPath(".out");
            // "Žluťoučký kůň" in windows-1250.
            File.WriteAllBytes(input, new byte[] { 0x8E, 0x6C, 0x75, 0x9D, 0x6F, 0x75, 0xE8, 0x6B, 0xFD, 0x20, 0x6B, 0xF9, 0xF2 });

            Assert.Equal(0, Run(input, output, "windows-1250", "utf-8"));

            Assert.Equal(new byte[] { 0xC5, 0xBD, 0x6C, 0x75, 0xC5, 0xA5, 0x6F, 0x75, 0xC4, 0x8D, 0x6B, 0xC3, 0xBD, 0x20, 0x6B, 0xC5, 0xAF, 0xC5, 0x88 },
                File.ReadAllBytes(output));
        }

        [Fact]
        public void WrongArgumentCountGivesExitCode1()
        {
            Assert.Equal(1, Run("a", "b", "windows-1250"));
        }

        [Fact]
        public void UnknownEncodingOrMissingInputGivesExitCode2AndNoOutput()
        {
            string input = TempPath(".in"), output = TempPath(".out");
            File.WriteAllText(input, "abc");
            File.WriteAllText(output, "old");

            Assert.Equal(2, Run(input, output, "no-such-encoding", "utf-8"));
            Assert.False(File.Exists(output));

            Assert.Equal(2, Run(TempPath(".missing"), output, "windows-1250", "utf-8"));
            Assert.False(File.Exists(output));
        }

        [Fact]
        public void UnknownEncodingKeepsInputWhenOutputIsTheSamePath()
        {
            string path = TempPath(".txt");
            File.WriteAllText(path, "abc");

            Assert.Equal(2, Run(path, path, "no-such-encoding", "utf-8"));
            Assert.Equal("abc", File.ReadAllText(path));
        }
    }
}
