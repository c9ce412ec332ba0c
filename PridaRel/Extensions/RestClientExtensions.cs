/*
 * Wraps RestClient.Execute so that each call through these overloads is logged with Serilog after
 * it ends, whether it worked or not. The finally block passes the request and whatever response
 * exists to ExecuteToLog, which builds anonymous summaries and logs them as structured objects.
 * Transport exceptions are rethrown after logging. A failure inside logging is itself logged and
 * swallowed, so it never replaces the call's outcome.
 */
using RestSharp;
using RestSharp.Serializers.NewtonsoftJson;
using Serilog;
using System;
using System.Linq;


namespace PridaRel.Extensions
{
    internal static class RestClientExtensions
    {
        private static void ExecuteToLog(RestClient client, RestRequest request, RestResponse response, ILogger logger)
        {
            try
            {
                // ToDictionary throws when two parameters share a name; the catch below then logs
                // only that exception. Header parameters are listed as Cookies, and Authorization
                // is left out case-insensitively so the bearer token stays out of the logs. Only
                // the first body parameter's value is kept.
                var requestLog = new
                {
                    Resource = request.Resource,
                    Parameters = request.Parameters?.Where(i => i.Type == ParameterType.GetOrPost).ToDictionary(item => item.Name, item => item.Value),
                    Cookies = request.Parameters?.Where(i => i.Type == ParameterType.HttpHeader && !string.Equals(i.Name, "Authorization", StringComparison.OrdinalIgnoreCase)).ToDictionary(item => item.Name, item => item.Value),
                    Body = request.Parameters?.Where(i => i.Type == ParameterType.RequestBody).ToDictionary(item => item.Name, item => item.Value).FirstOrDefault().Value
                };
                var responseLog = new
                {
                    Status = response?.StatusCode,
                    Content = response?.Content,
                    Error = response?.ErrorMessage,
                    Uri = response?.ResponseUri,
                };
                // Response is null only when Execute returned null, because the catch blocks put
                // in a response carrying the exception.
                if (response == null)
                    logger?.Error("{Method} {PathAndQuery} не выполнен.", request.Method, client.BuildUri(request).PathAndQuery);
                else if (response.ErrorException != null || !response.IsSuccessful)
                    logger?.Error(response.ErrorException, "{Method} {PathAndQuery} не выполнен.\n{@Request}\n{@Response}", request.Method, client.BuildUri(request).PathAndQuery, requestLog, responseLog);
                else
                    logger?.Information(response.ErrorException, "{Method} {PathAndQuery}\n{@Request}\n{@Response}", request.Method, client.BuildUri(request).PathAndQuery, requestLog, responseLog);
            }
            catch(Exception e)
            {
                logger?.Error(e, e.Message);
            }
        }

        public static RestResponse<T> Execute<T>(this RestClient client, RestRequest request, ILogger logger)
        {
            if (client == null)
                throw new ArgumentNullException(nameof(client));
            if (request == null)
                throw new ArgumentNullException(nameof(request));
            RestResponse<T> response = null;
            try {
                // Assigning inside the return lets the finally block see the response.
                return response = client.Execute<T>(request);
            } catch(Exception e) {
                response = new RestResponse<T>() { ErrorMessage = e.Message, ErrorException = e };
                throw;
            } finally {
                ExecuteToLog(client, request, response, logger);
            }
        }
        /// <summary>
        /// Same flow as the generic overload, without deserialization.
        /// </summary>
        public static RestResponse Execute(this RestClient client, RestRequest request, ILogger logger)
        {
            if (client == null)
                throw new ArgumentNullException(nameof(client));
            if (request == null)
                throw new ArgumentNullException(nameof(request));

            RestResponse response = null;
            try {
                return response = client.Execute(request);
            } catch(Exception e) {
                response = new RestResponse() { ErrorMessage = e.Message, ErrorException = e };
                throw;
            } finally {
                ExecuteToLog(client, request, response, logger);
            }
        }
    }
}
