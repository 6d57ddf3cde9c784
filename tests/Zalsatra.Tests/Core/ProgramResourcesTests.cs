using Xunit;
using Zalsatra.Core.BaseTypes;

namespace Zalsatra.Tests.Core
{
    /// <summary>
    /// The resource classes' managers find the resources shipped with the program (002_App/res):
    /// the column labels of the start's format table (AppHost.GetFormatSettings builds it; its labels
    /// come from StringResources2, whose base name is hidden text) and a text of a class with a plain
    /// base name (LocalizedStrings2, "Zalsatra.Properties.Resources": the document editor's question).
    /// Each entry gives its own key, as the hidden-string stand-in gives its digits. A missing
    /// resource file throws in DataTypeTable's type initialiser, a missing entry reads null.
    /// </summary>
    public class ProgramResourcesTests
    {
        [Fact]
        public void TheStartsTableLabelsAndAPlainBaseNamesTextAreFoundUnderTheirKeys()
        {
            DataTypeTable table = new DataTypeTable(DataTypeTable.InitMode.DefaultValues);

            // The key StringResources2.GetText34 reads for the point number column.
            Assert.Equal(CacheDecoder.LookupString(1405711892), table[DataType.Num].GetLabel());
            Assert.Equal("f_scan_arrow", global::LocalizedStrings2.GetFirstText());
        }
    }
}
