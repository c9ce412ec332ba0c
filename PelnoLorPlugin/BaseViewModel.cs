using System.ComponentModel;
using Clients;
using Clients.PelnoLorClients;
using ConfigManager;
using ConfigManager.Models;
using Ninject;
using NinjectKernel;
using NinjectKernel.Wrappers;
using Resto.Front.Api;

namespace PelnoLorPlugin
{
    /// <summary>
    /// Base of the screens' view models: change notification and the services and loyalty clients
    /// they use, taken from the kernels.
    /// </summary>
    public abstract class BaseViewModel : INotifyPropertyChanged
    {
        private IOperationService operationService;

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>The host's service unless a screen was given its own.</summary>
        public IOperationService OperationService
        {
            get => operationService ??= PluginDIController.Get<IOperationService>();
            set => operationService = value;
        }

        public IPing Ping => PluginDIController.Get<IPing>();
        public IPelnoLorConfig PelnoLorConfig => ConfigDIController.Get<IPelnoLorConfig>();
        public IUserClient UserClient => ClientsDIController.Kernel.Get<IUserClient>();
        public ISenderClient SenderClient => ClientsDIController.Kernel.Get<ISenderClient>();
        public IPromocodeClient PromocodeClient => ClientsDIController.Kernel.Get<IPromocodeClient>();
        public IPurchaseClient PurchaseClient => ClientsDIController.Kernel.Get<IPurchaseClient>();

        protected void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
