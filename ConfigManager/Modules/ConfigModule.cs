/*
 * Registers the three configuration contracts with Ninject, so each is built by ConfigLoader on
 * first request and then shared.
 */
using ConfigManager.Models;
using ConfigManager.Modules.Helpers;
using PridaRel.Models;
using Newtonsoft.Json;
using Ninject.Modules;

namespace ConfigManager.Modules
{
    internal class ConfigModule : NinjectModule
    {
        public override void Load()
        {
            // The loader runs on first resolution, not during Load, so a missing config.json
            // throws at that point.
            Bind<IPelnoLorConfig>().ToMethod(context => ConfigLoader.PelnoLorConfigLoad()).InSingletonScope();
            Bind<IPluginConfig>().ToMethod(context => ConfigLoader.PluginConfigLoad()).InSingletonScope();
            Bind<INorvimexClientConfig>().ToMethod(context => ConfigLoader.NorvimexClientConfigLoad()).InSingletonScope();
        }
    }
}
