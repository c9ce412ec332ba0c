/*
 * Builds the path of norvimex_config.json inside the configuration directory that the Resto front
 * API plugin integration reports.
 */
using System.IO;
using Resto.Front.Api;

namespace ConfigManager.Modules.Helpers
{
    public class ConfigHelper
    {
        public const string NorvimexConfigFileName = "norvimex_config.json";
        public static string GetNorvimexConfigPath()
        {
            return Path.Combine(PluginContext.Integration.GetConfigsDirectoryPath(), NorvimexConfigFileName);
        }
    }
}
