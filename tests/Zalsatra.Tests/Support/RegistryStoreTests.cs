using System.IO;
using Xunit;
using Zalsatra.Core.Io;

namespace Zalsatra.Tests.Support
{
    /// <summary>
    /// Settings kept in the project's INI-style file: a value reads back as written, per section and
    /// key, and a key never written reads as missing.
    /// </summary>
    public class RegistryStoreTests
    {
        [Fact]
        public void AValueReadsBackAsWrittenAndAMissingKeyIsNull()
        {
            string file = Path.Combine(Path.GetTempPath(), "zalsatra-settings-" + System.Guid.NewGuid().ToString("N") + ".ini");
            try
            {
                var store = new RegistryStore();
                store.SetProjectPath(new GPathName(file));
                Assert.True(store.TryFindFile(null, "Scale", "Print", "1000"));
                store.TryFindFile(null, "Scale", "Plot", "500");
                store.TryFindFile(null, "Margin", "Print", "12.5");
                store.TryFindFile(null, "Scale", "Print", "2000");

                Assert.Equal("2000", store.ResolvePath(null, "Scale", "Print"));
                Assert.Equal("500", store.ResolvePath(null, "scale", "plot"));
                Assert.Equal("12.5", store.ResolvePath("", "Margin", "Print"));
                Assert.Null(store.ResolvePath(null, "Width", "Print"));
                Assert.Null(store.ResolvePath(null, "Scale", "Export"));
            }
            finally
            {
                File.Delete(file);
            }
        }
    }
}
