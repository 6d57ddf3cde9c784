using Xunit;

namespace Zalsatra.Tests.Shell
{
    /// <summary>
    /// A command that a DDE client executes on the program's service (DdeSessionServer.OnExecute
    /// hands the text to CommandRouter.Execute) is split into its command word and the rest:
    /// the word is compared without case, the rest goes to the command's handler.
    /// </summary>
    public class DdeCommandTests
    {
        [Fact]
        public void TheFirstWordIsTheCommandInCapitalsAndTheRestItsArgument()
        {
            Assert.True(CommandRouter.SplitCommand("  point 1001 100.5  200.25 ", out string command, out string argument));
            Assert.Equal("POINT", command);
            Assert.Equal("1001 100.5  200.25", argument);
        }

        [Fact]
        public void ACommandWithoutArgumentKeepsItsCaseAndGetsAnEmptyArgument()
        {
            Assert.False(CommandRouter.SplitCommand(" Exit ", out string command, out string argument));
            Assert.Equal("Exit", command);
            Assert.Equal(string.Empty, argument);
            Assert.True(CommandRouter.EqualsIgnoreCase(command, "EXIT"));
        }
    }
}
