/*
 * Tests the PKCS#11 module configuration and the selector that loads an application's default
 * module. Each test runs while UserModulesConfig holds the user's own configuration aside, so Load
 * and Save work on a scratch copy that Dispose puts back. AddGenericModule adds a "PKCS#11" entry
 * and sets its library path by reflection, because the driver parameters are only reached as an
 * object. The three facts cover loading the default module and unloading it, a library that cannot
 * be loaded reaching DisplayError, and a saved configuration read back unchanged.
 */
using System;
using System.IO;
using System.Linq;
using cz.ralnoria.telvator.pkcs11;
using cz.ralnoria.telvator.pkcs11.configuration;
using cz.ralnoria.telvator.utils;
using Xunit;

namespace Security.Tests.Pkcs11
{
    /// <summary>
    /// The module configuration of the tests stands in place of the user's own, which is put back.
    /// </summary>
    public class ModulesConfigTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance for every fact, so each test swaps the user's configuration
        /// aside on construction and Dispose restores it afterwards.
        /// </summary>
        readonly UserModulesConfig userConfig = new UserModulesConfig();

        public void Dispose()
        {
            userConfig.Dispose();
        }

        /// <summary>
        /// Returns the id that Add gives the new entry; the parameters object is fetched, its
        /// public "path" field is set by reflection, and the object is passed back through
        /// SetDriverParams so the entry holds the path.
        /// </summary>
        static string AddGenericModule(Pkcs11ModulesConfig config, string name, string path)
        {
            string id = config.Add(name, "PKCS#11");
            object p = config.GetDriverParams(id);
            p.GetType().GetField("path").SetValue(p, path);
            config.SetDriverParams(id, p);
            return id;
        }

        [Fact]
        public void DefaultConfigLoadsTheStandInForTheApplication()
        {
            using (StandInCard card = new StandInCard())
            {
                // The card's own module is finalised first, since the process may hold only one
                // initialised module and the selector must initialise its own load of the same
                // library.
                card.Module.FinalizePkcsModule(); // one initialised module per process
                PkcsModuleSelector selector = new PkcsModuleSelector();
                selector.ApplicationId = TelvaTorPackApplication.Disk.Id;
                Pkcs11Module loaded = null;
                int unloads = 0;
                // Rethrowing from DisplayError turns any load failure into a test failure instead
                // of a shown message.
                selector.DisplayError = (title, error) => throw error;
                selector.ModuleLoaded += (sender, module) => loaded = module;
                // Both unload events add to the same counter, so the count of 2 checked after
                // UnloadCurrentModule means each event fired exactly once.
                selector.BeforeUnloadModule += sender => unloads++;
                selector.AfterUnloadModule += sender => unloads++;
                selector.InitAndLoadDefault();

                // "Test card" is the label that StandInCard's init command gives the token.
                Assert.Equal("Test card", loaded.GetSlotList().Single().GetTokenInfo().Label);
                selector.UnloadCurrentModule();
                Assert.Equal(2, unloads);
                // Once unloaded, the module that was handed to ModuleLoaded throws Pkcs11Exception
                // on use.
                Assert.Throws<Pkcs11Exception>(() => loaded.GetSlotList());
            }
        }

        [Fact]
        public void UnloadableLibraryReachesDisplayError()
        {
            Pkcs11ModulesConfig config = Pkcs11ModulesConfig.Load();
            // The default module for application "Safe" points at a library path that does not
            // exist; the configuration is saved before the selector is made, because the selector
            // is given only the application id.
            config.SetDefaultModuleId("Safe", AddGenericModule(config, "Broken", "/nonexistent/libp11.so"));
            config.Save();

            PkcsModuleSelector selector = new PkcsModuleSelector();
            selector.ApplicationId = "Safe";
            Exception shown = null;
            // The error is captured rather than thrown, and ModuleLoaded fails the test if it ever
            // fires.
            selector.DisplayError = (title, error) => shown = error;
            selector.ModuleLoaded += (sender, module) => Assert.Fail("loaded");
            selector.InitAndLoadDefault();
            Assert.IsType<DllNotFoundException>(shown);
        }

        [Fact]
        public void SavedConfigReadsBackTheSame()
        {
            Pkcs11ModulesConfig config = Pkcs11ModulesConfig.Load();
            // A fresh configuration holds exactly one module, and its driver reports that it
            // cannot be added or removed.
            string ok = config.ModuleIDs.Single();
            Assert.False(Pkcs11Drivers.Get(config.GetDriver(ok)).CanBeAddedOrRemoved);
            string added = AddGenericModule(config, "HSM", "/usr/lib/libhsm.so");
            config.SetDefaultModuleId("Manager", added);
            config.Remove(ok);
            // Changed is true after the edits here and false again on the copy that Load returns.
            Assert.True(config.Changed);
            config.Save();

            Pkcs11ModulesConfig again = Pkcs11ModulesConfig.Load();
            Assert.False(again.Changed);
            Assert.Equal(new[] { added }, again.ModuleIDs);
            Assert.Equal("HSM", again.GetModuleName(added));
            Assert.Equal("PKCS#11", again.GetDriver(added));
            object p = again.GetDriverParams(added);
            Assert.Equal("/usr/lib/libhsm.so", p.GetType().GetField("path").GetValue(p));
            // Only "path" was set, so "path64" reads back as null.
            Assert.Null(p.GetType().GetField("path64").GetValue(p));
            Assert.Equal(added, again.GetDefaultModuleId("Manager"));
            // The saved file gives no default module to "Disk".
            Assert.Null(again.GetDefaultModuleId("Disk"));
        }
    }
}
