/*
 * Config editor for the delivery partner. The constructor copies the address and token into bound
 * properties. SaveCommand writes them back onto the same config object, serializes the whole
 * object as indented JSON to the path ConfigHelper gives, and ends the session.
 */
using System;
using System.IO;
using ConfigManager.Modules.Helpers;
using LogManager;
using Newtonsoft.Json;
using PridaRel.Models;

namespace PelnoLorPlugin.Views.NorvimexConfig
{
    /// <summary>
    /// Edits the delivery partner's API address and token; Save writes them to
    /// norvimex_config.json, the file the config loader reads, and closes.
    /// </summary>
    internal class NorvimexConfigViewModel : BaseViewModel
    {
        private readonly INorvimexClientConfig Config;
        private readonly ILogger Logger;

        public NorvimexConfigViewModel(INorvimexClientConfig config)
        {
            // The instance is kept and changed on save, so any holder of it sees the new values
            // even if the file write then fails.
            Config = config;
            Logger = LogDIController.GetLogger(nameof(NorvimexConfigViewModel));
            ApiUrl = config.ApiUrl;
            AccessToken = config.AccessToken;
        }

        public string ApiUrl { get; set; }
        public string AccessToken { get; set; }

        public RelayCommand<IView> SaveCommand => new RelayCommand<IView>(view =>
        {
            try
            {
                Config.ApiUrl = ApiUrl;
                Config.AccessToken = AccessToken;
                File.WriteAllText(ConfigHelper.GetNorvimexConfigPath(), JsonConvert.SerializeObject(Config, Formatting.Indented));
                WindowDIController.GetViewController().CloseSession();
            }
            catch (Exception e)
            {
                // On failure the session stays open, so the user can try again or close.
                Logger.Error(e, e.Message);
                OperationService.AddErrorMessage("Не удалось сохранить конфигурацию. " + e.Message, "PelnoLor", TimeSpan.FromSeconds(3));
            }
        });

        public RelayCommand<IView> CloseCommand => new RelayCommand<IView>(view => WindowDIController.GetViewController().CloseSession());
    }
}
