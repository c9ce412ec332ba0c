using RestSharp;

namespace Clients.PelnoLorClients.Queues
{
    /// <summary>
    ///     Очередь для хранения исходящих запросов, которые необходимо выполнить позже.
    /// </summary>
    public interface IFailedRequestQueue
    {
        /// <summary>
        ///     Добавляет запрос в очередь
        /// </summary>
        /// <param name="request">Запрос</param>
        void Enqueue(RestRequest request);

        /// <summary>
        ///     Возвращает запрос из начала очереди без его удаления
        /// </summary>
        /// <returns></returns>
        RestRequest Peek();

        /// <summary>
        ///     Удаляет запрос из очереди и возвращает его.
        /// </summary>
        /// <returns></returns>
        RestRequest Dequeue();
    }
}
