/*
 * Checks how settings reach the plug-in. The loyalty config and the partner config are read
 * through ConfigDIController from files that TestEnvironment writes. Registry values go through
 * the IRegistry bound in RegistryDIController, and the latest version is fetched from the server.
 * Each config test deletes its file and calls Reset so that the next Get reads from disk again.
 */
using System.IO;
using ConfigManager;
using ConfigManager.Models;
using Ninject;
using PelnoLorPlugin.Helpers;
using PridaRel.Models;
using RegistryManager;
using Xunit;

namespace Tests
{
    public class SettingsTests
    {
        [Fact]
        public void LoyaltyConfigIsReadFromThePluginFolderAndIsRequired()
        {
            // The callback edits the JObject before config.json is written, so only this key
            // differs from the defaults.
            using (var env = new TestEnvironment(config => config["EnabledBonusWriteOff"] = false))
            {
                var config = ConfigDIController.Get<IPelnoLorConfig>();
                // The file's PelnoLorServer key surfaces here as Server.
                Assert.Equal(env.Server.BaseUrl, config.Server);
                Assert.Equal(77, config.StoreDepartmentId);
                Assert.False(config.EnabledBonusWriteOff);
                Assert.True(config.EnabledChequeProcessor);

                File.Delete(Path.Combine(env.PluginDirectory, "config.json"));
                // Without Reset, the previously loaded config would be returned and the deleted
                // file would go unnoticed.
                ConfigDIController.Reset();
                // A missing loyalty config is fatal: Get throws FileNotFoundException.
                Assert.IsType<FileNotFoundException>(Record.Exception(() => ConfigDIController.Get<IPelnoLorConfig>()));
            }
        }

        [Fact]
        public void PartnerConfigIsReadFromTheConfigsDirectoryOrDefaults()
        {
            using (var env = new TestEnvironment())
            {
                // The token is the one TestEnvironment writes into the host's configs directory.
                Assert.Equal("PARTNER-TOKEN-1", ConfigDIController.Get<INorvimexClientConfig>().AccessToken);

                File.Delete(Path.Combine(env.Host.GetConfigsDirectoryPath(), "norvimex_config.json"));
                ConfigDIController.Reset();
                // Unlike the loyalty config, a missing partner config yields an object whose
                // fields are null.
                var missing = ConfigDIController.Get<INorvimexClientConfig>();
                Assert.Null(missing.AccessToken);
                Assert.Null(missing.ApiUrl);
            }
        }

        [Fact]
        public void RegistryValuesAreWrittenAndReadBackWithADefaultWhenAbsent()
        {
            using (new TestEnvironment())
            {
                var registry = RegistryDIController.Kernel.Get<IRegistry>();
                // The second argument is returned when the value was never written.
                Assert.Equal("none", registry.ReadRegistryValue("TestsNeverWritten", "none"));
                registry.WriteRegistryValue("TestsLastVersion", "1.2.0");
                // Reading back through a freshly resolved IRegistry shows the value outlives the
                // instance that wrote it.
                Assert.Equal("1.2.0", RegistryDIController.Kernel.Get<IRegistry>().ReadRegistryValue("TestsLastVersion", "none"));
            }
        }

        [Fact]
        public void LastVersionComesFromTheUpdateServer()
        {
            using (var env = new TestEnvironment())
            {
                // The server is queried by plug-in name and the "prod" channel.
                Assert.Equal("1.2.0", PluginVersionHelper.GetLastVersion(env.Server.BaseUrl, "PelnoLorPlugin", "prod"));
            }
        }
    }
}
