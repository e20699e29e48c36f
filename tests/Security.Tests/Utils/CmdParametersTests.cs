using System;
using cz.ralnoria.telvator.utils.cmdline;
using Xunit;

namespace Security.Tests.Utils
{
    public class CmdParametersTests
    {
        CmdParameters parameters = new CmdParameters();
        CmdParameter encrypt, source, target;

        public CmdParametersTests()
        {
            encrypt = parameters.AddParameter('e', "encrypt", false);
            source = parameters.AddParameter('s', "source", true);
            source.MultipleOccurrences = true;
            target = parameters.AddParameter('t', "destination", true);
        }

        [Fact]
        public void ShortAndLongOptionsArgumentsAndFreeNames()
        {
            parameters.Parse(new[] { "a.txt", "--encrypt", "-s", "b.txt", "--source", "c.txt", "-t", "out", "d.txt" });

            Assert.True(encrypt.IsPresent);
            Assert.Equal(new[] { "b.txt", "c.txt" }, source.Arguments);
            Assert.Equal(new[] { "out" }, target.Arguments);
            Assert.Equal(new[] { "a.txt", "d.txt" }, parameters.FileNameArguments);
        }

        [Theory]
        [InlineData("cannot be given more than once", "-t", "x", "--destination", "y")]
        [InlineData("Unknown parameter -x", "-x")]
        [InlineData("Unknown parameter --bogus", "--bogus")]
        [InlineData("needs a value", "-t")]
        [InlineData("needs a value", "-t", "-e")]
        [InlineData("not written correctly", "-es")]
        public void RefusesWithReadableMessage(string message, params string[] args)
        {
            Exception e = Assert.ThrowsAny<Exception>(() => parameters.Parse(args));
            Assert.Contains(message, e.Message);
        }
    }
}
