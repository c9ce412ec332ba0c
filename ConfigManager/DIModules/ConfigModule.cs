/*
 * Binds IPluginConfig so the first request runs ConfigLoader.PluginConfigLoad, and the kernel then
 * returns that same object on every later request.
 */
using ConfigManager.DIModules.Helpers;
using ConfigManager.Models;
using Ninject.Modules;
namespace ConfigManager.DIModules
{
  internal class ConfigModule : NinjectModule
  {
    /// <summary>
    ///   Загрузка модуля
    /// </summary>
    public override void Load()
    {
      Bind< IPluginConfig >().ToMethod( x => ConfigLoader.PluginConfigLoad() ).InSingletonScope();
    }
  }
}
