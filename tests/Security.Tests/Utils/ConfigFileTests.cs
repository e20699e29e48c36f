/*
 * Round-trips values through a config file in the working directory under a unique name, and
 * deletes it afterwards. xUnit creates a new instance for each test and calls Dispose after it, so
 * every run gets its own file.
 */
using System;
using System.IO;
using cz.ralnoria.telvator.utils.configuration;
using Xunit;

namespace Security.Tests.Utils
{
    public class ConfigFileTests : IDisposable
    {
        /// <summary>
        /// The "N" format gives 32 hex digits without dashes, so concurrent runs never share a
        /// file.
        /// </summary>
        string name = "configfile-" + Guid.NewGuid().ToString("N") + ".conf";

        public void Dispose()
        {
            // File.Delete does not throw when the file was never created.
            File.Delete(Path.Combine(Environment.CurrentDirectory, name));
        }

        [Fact]
        public void MissingFileReadsEmptyAndSavedValuesReadBack()
        {
            ConfigFile config = ConfigFile.Read(name, ConfigFileLocation.WORKING_DIRECTORY);
            Assert.Null(config["safe.autotype.speed"]);

            config["safe.autotype.speed"] = "FAST";
            // The value contains a backslash and an equals sign; reading it back checks that both
            // survive saving.
            config["safe.backup.folder.Card_1"] = @"C:\a=b";
            config.Save();

            Assert.True(File.Exists(Path.Combine(Environment.CurrentDirectory, name)));
            ConfigFile again = ConfigFile.Read(name, ConfigFileLocation.WORKING_DIRECTORY);
            Assert.Equal("FAST", again["safe.autotype.speed"]);
            Assert.Equal(@"C:\a=b", again["safe.backup.folder.Card_1"]);
        }
    }
}
