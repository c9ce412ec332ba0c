using System.Collections.Generic;

using Clients.PelnoLorClients.Models;
using Clients.PelnoLorClients.Enums;


namespace Clients.PelnoLorClients
{
    /// <summary>
    /// Purchases are addressed by orderNum, the order_num given to CreatePurchase. A userIdParam
    /// left at default has key user_phone and a null value. If it is passed through
    /// AddParameterIfNotNull, no user parameter is added.
    /// </summary>
    public interface IPurchaseClient
    {
        /// <summary>
        /// Расчет бонусов в заказе – дополнительная оценка по базе программы лояльности
        /// </summary>
        /// <param name="requestParams"></param>
        /// <param name="userIdParam"></param>
        /// <returns></returns>
        CalcResponce Calc(Dictionary<CalcParam, object> requestParams, KeyValuePair<UserIdParam, object> userIdParam = default);

        /// <summary>
        /// Подтверждение покупки, то изменяет её статус на "Подтверждённая". Возвращает данные по покупке.
        /// </summary>
        /// <param name="orderNum"></param>
        /// <returns></returns>
        PurchaseResponce ConfirmPurchase(string orderNum);

        /// <summary>
        /// Создаёт покупку. Учитывайте, что при auto_confirm равном yes, покупка будет созда уже подтверждённой, статус GotPurchase выдан не будет.
        /// </summary>
        /// <param name="requestParams"></param>
        /// <param name="userIdParam"></param>
        /// <returns></returns>
        PurchaseResponce CreatePurchase(Dictionary<CreatePurchaseParam, object> requestParams, KeyValuePair<UserIdParam, object> userIdParam = default);

        /// <summary>
        /// Удаляет покупку по её номер
        /// </summary>
        /// <param name="orderNum"></param>
        /// <returns></returns>
        DeletedPurchaseResponce DeletePurchase(string orderNum);

        /// <summary>
        /// Получает данные о покупке
        /// </summary>
        /// <param name="orderNum"></param>
        /// <returns></returns>
        PurchaseResponce GetPurchase(string orderNum);

        /// <summary>
        /// Возврат корзины
        /// </summary>
        /// <param name="orderNum"></param>
        /// <param name="returnCart"></param>
        /// <returns></returns>
        PurchaseResponce ReturnPurchase(string orderNum, Dictionary<int, ReturnPosition> returnCart);

        /// <summary>
        /// Обновление покупки по её номер
        /// </summary>
        /// <param name="orderNum"></param>
        /// <param name="requestParams"></param>
        /// <returns></returns>
        PurchaseResponce UpdatePurchase(string orderNum, Dictionary<UpdatePurchaseParam, object> requestParams);
    }
}
