/*
 * Loads the plugin settings from config.json in the configs directory that the Front API reports,
 * using Newtonsoft.Json. If the file is absent, it builds a default configuration with every rule
 * switched off and a new machine id. It then writes that default back as indented JSON, so the
 * next load reads the same values. Nothing here catches exceptions, so a malformed file or a
 * failed write reaches the caller.
 */
using System;
using System.IO;
using ConfigManager.Enums;
using ConfigManager.Models;
using Newtonsoft.Json;
using Resto.Front.Api;

namespace ConfigManager.DIModules.Helpers
{
  static class ConfigLoader
  {
    public const string ConfigFileName = "config.json";


    /// <summary>
    /// Загрузка конфигураций плагина
    /// </summary>
    public static IPluginConfig PluginConfigLoad()
    {
      // The path is built from PluginContext.Integration, so that must be available whenever this
      // runs.
      var path = Path.Combine( PluginContext.Integration.GetConfigsDirectoryPath(), ConfigFileName );

      // An existing file wins outright. Sections missing from it stay null, because the defaults
      // below are not merged in, and nothing is written back.
      if ( File.Exists( path ) )
      {
        return JsonConvert.DeserializeObject< PluginConfig >( File.ReadAllText( path ) );
      }

      // Every rule is inactive. The time rules start at 21:00 and the status rules at OnWay and
      // Cooking, the first member of each enum. MachineId is a new GUID, so each machine that
      // creates its own file gets a distinct id, which stays fixed once written.
      var result = new PluginConfig
      {
        DeliverySessionCloseRule = new DeliverySessionCloseRuleConfig
        {
          IsActive                  = false,
          IsClosingDeliveredStatus  = false,
          IsClosingOnWayStatus      = false
        },
        DeliveryStatusCloseRule = new DeliveryStatusCloseRuleConfig
        {
          IsActive    = false,
          ClosingStatus = DeliveryStatus.OnWay
        },
        DeliveryTimeCloseRule = new DeliveryTimeCloseRuleConfig
        {
          IsActive                  = false,
          IsClosingDeliveredStatus  = false,
          IsClosingOnWayStatus      = false,
          Time                      = new TimeSpan( 21, 0, 0 )
        },
        SelfDeliverySessionCloseRule = new SelfDeliverySessionCloseRuleConfig
        {
          IsActive              = false,
          IsClosingCookedStatus = false,
          IsClosingCookingStatus = false
        },
        SelfDeliveryStatusCloseRule = new SelfDeliveryStatusCloseRuleConfig
        {
          IsActive    = false,
          ClosingStatus = SelfDeliveryStatus.Cooking
        },
        SelfDeliveryTimeCloseRule = new SelfDeliveryTimeCloseRuleConfig
        {
          IsActive                 = false,
          IsClosingCookedStatus    = false,
          IsClosingCookingStatus   = false,
          Time                     = new TimeSpan( 21, 0, 0 )
        },
        MachineId = Guid.NewGuid() .ToString()
      };

      var serializeOptions = new JsonSerializerSettings
      {
        Formatting = Formatting.Indented
      };

      // Writing the file saves the generated MachineId. If the write fails, the exception
      // propagates and no config is returned.
      File.WriteAllText( path, JsonConvert.SerializeObject( result, serializeOptions ) );

      return result;
    }
  }
}
