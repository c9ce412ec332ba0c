/*
 * Reads plugin settings from JSON files with Json.NET. Plugin and PelnoLor settings both come from
 * Plugins/Resto.Front.Api.PelnoLorPlugin/config.json under the current directory, and either load
 * throws FileNotFoundException if that file is absent. Norvimex settings come from the host's
 * configuration directory and fall back to default-constructed settings when that file is missing.
 */
using System;
using System.IO;
using ConfigManager.Models;
using PridaRel.Models;
using Newtonsoft.Json;

namespace ConfigManager.Modules.Helpers
{
    internal static class ConfigLoader
    {
        public const string IikoPluginsFolderName = "Plugins";
        public const string PluginFolderName = "Resto.Front.Api.PelnoLorPlugin";
        public const string ConfigFileName = "config.json";
        

        public static IPluginConfig PluginConfigLoad()
        {
            // The path is relative to Environment.CurrentDirectory, so it depends on the host
            // process's working directory rather than on where the assembly is.
            string configPath = Path.Combine(Environment.CurrentDirectory,IikoPluginsFolderName, PluginFolderName, ConfigFileName);
            if (File.Exists(configPath))
            {
                return JsonConvert.DeserializeObject<PluginConfig>(File.ReadAllText(configPath));
            }
            throw new FileNotFoundException($"File {configPath} not exists");
        }
        
        internal static INorvimexClientConfig NorvimexClientConfigLoad()
        {
            if (File.Exists(ConfigHelper.GetNorvimexConfigPath()))
            {
                return JsonConvert.DeserializeObject<NorvimexClientConfig>(File.ReadAllText(ConfigHelper.GetNorvimexConfigPath()));
            }

            // A missing file is not an error here, unlike in the other two loaders.
            return new NorvimexClientConfig();
        }
        
        public static IPelnoLorConfig PelnoLorConfigLoad()
        {
            string configPath = Path.Combine(Environment.CurrentDirectory,IikoPluginsFolderName, PluginFolderName, ConfigFileName);
            if (File.Exists(configPath))
            {
                // Same file as PluginConfigLoad, deserialized into a different type; keys not in
                // PelnoLorConfig are ignored.
                return JsonConvert.DeserializeObject<PelnoLorConfig>(File.ReadAllText(configPath));
            }
            throw new FileNotFoundException($"File {configPath} not exists");
        }
    }
}
