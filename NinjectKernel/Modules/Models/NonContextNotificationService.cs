using System;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using Resto.Front.Api;
using Resto.Front.Api.Data.Common;
using Resto.Front.Api.Data.Orders;

namespace NinjectKernel.Modules.Models
{
    /// <summary>
    /// Notifications outside the host: there are no orders, so the streams never fire.
    /// </summary>
    internal class NonContextNotificationService : INotificationService
    {
        public IObservable<EntityChangedEventArgs<IOrder>> OrderChanged => Observable.Never<EntityChangedEventArgs<IOrder>>();

        public IObservable<EntityChangedEventArgs<IDeliveryOrder>> DeliveryOrderChanged => Observable.Never<EntityChangedEventArgs<IDeliveryOrder>>();

        public IDisposable SubscribeOnOrderStorning(Action<IOrder> onStorning) => Disposable.Empty;
    }
}
