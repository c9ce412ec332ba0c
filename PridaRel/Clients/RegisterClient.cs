/*
 * Posts a registration token and terminal id as JSON to the connect URL and returns the response
 * that holds the access token and API URL for later delivery calls. It calls RestSharp's own
 * Execute, not the logging extension, so only failures reach the logger.
 */
using RestSharp;
using PridaRel.Base;
using PridaRel.Extensions;
using PridaRel.Interfaces;
using PridaRel.Models;
using Serilog;
using System;

namespace PridaRel.Clients
{
    public class RegisterClient : RegisterClientBase, IRegisterClient
    {
        public RegisterClient(ILogger logger, string connectUrl) : base(logger, connectUrl)
        {
        }

        /// <summary>
        /// Подключиться к сервису доставки
        /// </summary>
        /// <param name="registrationToken">Регистрационный токен</param>
        /// <param name="terminalGroupId">Идентификатор точки из лицензии</param>
        /// <returns>Данные для создания и отправки запроса на сервер доставки</returns>
        public RestResponse<ConnectResponseData> Connect(string registrationToken, string terminalGroupId)
        {
            try {
                var request = new RestRequest()
                {
                    Method = Method.Post
                };
                var requestData = new ConnectRequestData()
                {
                    RegistrationToken = registrationToken,
                    TerminalId = terminalGroupId
                };
                request.AddJsonBody(requestData);
                var response = RestClient.Execute<ConnectResponseData>(request);
                // A reply counts as success only if both AccessToken and ApiUrl are set, whatever
                // the HTTP status.
                if(response.Data?.AccessToken == null || response.Data?.ApiUrl == null) {
                    // Data is null when nothing deserialized; TryGetError then returns null and
                    // the raw body becomes the message.
                    var error = response.Data.TryGetError();
                    if(error == null)
                        throw new InvalidOperationException(response.Content);
                    throw new InvalidOperationException(error);
                }
                return response;
            } catch(Exception exception) {
                Logger.Error(exception, exception.Message);
                // No exception escapes: the caller gets a response built here, with a null Data
                // and the failure in ErrorException and Content.
                return new RestResponse<ConnectResponseData>() { ErrorException = exception, Content = exception.Message };
            }
        }
    }
}
