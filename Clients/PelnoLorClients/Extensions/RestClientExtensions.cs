/*
 * Wraps RestSharp execution with logging, retries and a fallback queue. SafeExecute runs
 * Execute<T> under a Polly policy that retries when no status code arrived or an error was
 * captured. After the last try it hands a still-failing request to the shared failed-request
 * queue. Both Execute overloads log each attempt, successful or not, through ExecuteToLog, which
 * builds request and response summaries and picks the log level. Logging errors are swallowed so
 * they never replace the result or the exception of the call.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Clients.PelnoLorClients.Queues;
using Ninject;
using Polly;
using RestSharp;
using Serilog;

namespace Clients.PelnoLorClients.Extensions
{
    public static class RestClientExtensions
    {
        /// <summary>
        ///     Выполняет запрос type-model с учетом политики: <br />
        ///     При возникновении ошибки сервера или отсутствии сети будет выполнено <paramref name="retryCount" />
        ///     повторных попыток с паузой в <paramref name="sleepSeconds" /> секунд.<br />
        ///     Запрос будет записан в лог.
        /// </summary>
        /// <typeparam name="T">Тип модели для десерилизации</typeparam>
        /// <param name="client">RestClient</param>
        /// <param name="request">Запрос</param>
        /// <param name="retryCount">Количество попыток</param>
        /// <param name="sleepSeconds">Пауза перед повторной попыткой</param>
        /// <returns></returns>
        /// <exception cref="ArgumentNullException">
        ///     <paramref name="client" />
        ///     is
        ///     <see langword="null" />
        ///     <para>- or -</para>
        ///     <paramref name="request" />
        ///     is <see langword="null" />
        /// </exception>
        public static RestResponse<T> SafeExecute<T>(this RestClient client,
            RestRequest request,
            ILogger logger,
            int retryCount = 5,
            int sleepSeconds = 1)
        {
            // request is not checked here; a null request reaches Execute<T>, whose
            // ArgumentNullException escapes the policy unretried.
            if (client == null)
                throw new ArgumentNullException(nameof(client));

            // Each attempt goes through Execute<T>, so every try gets its own log entry besides
            // the retry notice below.
            RestResponse<T> Func() => Execute<T>(client, request, logger);

            // StatusCode equal to default (0) means no HTTP answer was received. A response that
            // has a status code and no captured exception is returned as is, whatever the status.
            // With the defaults 5 and 1 this makes up to 6 calls with 1 second between them. Only
            // results are handled, so an exception thrown by Execute<T> propagates without retry
            // or enqueueing.
            RestResponse<T> response = Policy
                .HandleResult<
                    RestResponse<T>
                >(item => item.StatusCode == default)
                .OrResult(item => item.ErrorException != null)
                .WaitAndRetry(
                    retryCount,
                    item => TimeSpan.FromSeconds(sleepSeconds),
                    (restResponse, timeSpan, retryNumber, context) =>
                        logger.Information(
                            "Запрос завершился ошибкой. HttpStatusCode={StatusCode}. Ожидание {TimeSpan} перед повторной попыткой. Номер попытки {RetryNumber}. Uri={ResponseUri}; RequestResponse={Content}",
                            restResponse.Result.StatusCode,
                            timeSpan,
                            retryNumber,
                            restResponse.Result.ResponseUri,
                            restResponse.Result.Content))
                .Execute(Func);

            // A request that still failed after the last attempt is kept to be sent again later.
            if (response.StatusCode == default || response.ErrorException != null)
            {
                // Resolved from the static kernel on each failure; the singleton binding makes all
                // failures share one queue.
                ClientsDIController.Kernel.Get<IFailedRequestQueue>().Enqueue(request);
            }

            // The response is returned even when it failed and was queued, so callers must check
            // StatusCode and ErrorException themselves.
            return response;
        }

        /// <summary>
        ///     Выполняет запрос type-model. <br />
        ///     Запрос будет записан в лог.
        /// </summary>
        /// <typeparam name="T">Тип модели для десериализации.</typeparam>
        /// <param name="client">RestClient</param>
        /// <param name="request">Запрос</param>
        /// <returns></returns>
        /// <exception cref="ArgumentNullException">
        ///     <paramref name="client" />
        ///     <para>or</para>
        ///     <paramref name="request" />
        ///     <para>is <see langword="null" /></para>
        /// </exception>
        public static RestResponse<T> Execute<T>(this RestClient client, RestRequest request, ILogger logger)
        {
            if (client == null)
                throw new ArgumentNullException(nameof(client));

            if (request == null)
                throw new ArgumentNullException(nameof(request));

            var response = default(RestResponse<T>);
            try
            {
                // The assignment completes before finally runs, so the log sees the real response.
                return response = client.Execute<T>(request);
            }
            catch (Exception Exp)
            {
                // A synthetic response carries the exception into the finally-block log, and the
                // bare throw keeps the original stack trace.
                response = new RestResponse<T> { ErrorException = Exp, ErrorMessage = Exp.Message };
                throw;
            }
            finally
            {
                // Runs on both paths, so a call that threw is logged before the exception leaves.
                ExecuteToLog(client, request, response, logger);
            }
        }

        /// <summary>
        ///     Выполняет запрос. <br />
        ///     Запрос будет записан в лог.
        /// </summary>
        /// <param name="client">RestClient</param>
        /// <param name="request">Запрос</param>
        /// <returns></returns>
        /// <exception cref="ArgumentNullException">
        ///     <paramref name="client" />
        ///     <para>or</para>
        ///     <paramref name="request" />
        ///     <para>is <see langword="null" /></para>
        /// </exception>
        public static RestResponse Execute(this RestClient client, RestRequest request, ILogger logger)
        {
            if (client == null)
                throw new ArgumentNullException(nameof(client));

            if (request == null)
                throw new ArgumentNullException(nameof(request));

            // Same flow as Execute<T>, but the response is not deserialized into a model.
            var response = default(RestResponse);
            try
            {
                return response = client.Execute(request);
            }
            catch (Exception Exp)
            {
                response = new RestResponse { ErrorException = Exp, ErrorMessage = Exp.Message };
                throw;
            }
            finally
            {
                ExecuteToLog(client, request, response, logger);
            }
        }

        /// <summary>
        ///     Записывает сообщение в лог.
        /// </summary>
        private static void ExecuteToLog(RestClient client, RestRequest request, RestResponse response,
            ILogger logger)
        {
            try
            {
                // Only GetOrPost and QueryString parameters are logged, as name/value maps, while
                // other parameter types are left out. A repeated name makes ToDictionary throw,
                // which lands in the catch below instead of a normal log entry.
                var requestLog = new
                {
                    Resource = request.Resource,
                    Parameters = request.Parameters?.Where(i => i.Type == ParameterType.GetOrPost)
                        .ToDictionary(item => item.Name, item => item.Value),
                    QueryParameters = request.Parameters?.Where(i => i.Type == ParameterType.QueryString)
                        .ToDictionary(item => item.Name, item => item.Value)
                };

                var responseLog = new
                {
                    HttpStatusCode = response?.StatusCode,
                    ResponseBody = response?.Content,
                    ResponseStatus = response?.ErrorMessage,
                    ResponseUri = response?.ResponseUri
                };

                // Reached when client.Execute returned null; only method and path are written.
                if (response == null)
                {
                    logger.Error("{Method} {PathAndQuery} не выполнен.",
                        request.Method,
                        client.BuildUri(request).PathAndQuery);
                    return;
                }

                if (response.ErrorException != null || !response.IsSuccessful)
                {
                    // Exact type match, so a derived exception type falls through to the general
                    // error entry. Timeouts are logged without request or response detail.
                    if (response.ErrorException?.GetType() == typeof(TaskCanceledException))
                    {
                        logger.Error("{Method} {PathAndQuery} не выполнен: Превышено время ожидания по ответу.",
                            request.Method,
                            client.BuildUri(request).PathAndQuery);
                        return;
                    }

                    logger.Error(response.ErrorException,
                        "{Method} {PathAndQuery} не выполнен.\n{@Request}\n{@Response}",
                        request.Method,
                        client.BuildUri(request).PathAndQuery,
                        requestLog,
                        responseLog);
                    return;
                }

                // Success is logged at Information level with the same request and response
                // summaries.
                logger.Information(response.ErrorException,
                    "{Method} {PathAndQuery}\n{@Request}\n{@Response}",
                    request.Method,
                    client.BuildUri(request).PathAndQuery,
                    requestLog,
                    responseLog);
            }
            catch (Exception Exp)
            {
                // Catching here keeps a logging failure inside the finally blocks of Execute from
                // hiding the call's own result or exception.
                logger.Error(Exp, Exp.Message);
            }
        }
    }
}
