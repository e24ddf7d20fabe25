using Installer.Core.Services.CommandLineArgsParser;
using Xunit;

namespace Installer.Tests.Core
{
    public class ArgsPreparerTests
    {
        [Theory]
        [InlineData("/x", new[] { "-x" })]
        [InlineData("/xyz", new[] { "--xyz" })]
        [InlineData("-abc", new[] { "-a", "-b", "-c" })]
        public void PrepareRawArgs_RewritesWindowsStyleAndBundledOptions(string arg, string[] expected)
        {
            Assert.Equal(expected, new ArgsPreparer().PrepareRawArgs(new[] { arg }));
        }
    }
}
