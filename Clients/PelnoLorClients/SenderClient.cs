/*
 * Asks the loyalty service to send an SMS code, either to a user identified by a user id pair or
 * to a bare phone number. Both overloads build a GET request with the fixed text template first,
 * add the recipient, run it on the inherited authenticated RestClient and return the deserialized
 * SmsCodeResponce, converting any exception into an error response with its message.
 */
using Clients.PelnoLorClients.Extensions;
using Clients.PelnoLorClients.Models;
using System;
using System.Collections.Generic;
using RestSharp;
using Clients.PelnoLorClients.Enums;

namespace Clients.PelnoLorClients
{
    /// <summary>
    /// SMS code sending. The service fills in the $[sms_code] placeholder in the text.
    /// </summary>
    public class SenderClient : BasePelnoLorClient, ISenderClient
    {
        #region Private Fields

        private const string UriPathForSendUserSmsCode = "api/v2/users/sms-code";

        private const string UriPathForSendSmsCode = "api/v2/sender/messages/send/sms-code";

        private const string NameParamText = "text";

        private const string NameParamPhone = "phone";

        /// <summary>
        /// Both overloads send this exact template as the text parameter, so changing it changes
        /// every SMS sent through this client.
        /// </summary>
        private const string SmsText = "Ваш код $[sms_code]";

        #endregion

        #region Constructors

        public SenderClient() : base() { }

        #endregion

        #region Public Methods

        /// <summary>
        /// Sends the code to an identified user on the users endpoint.
        /// </summary>
        public SmsCodeResponce SendSmsCode(KeyValuePair<UserIdParam, object> userIdParam)
        {
            try
            {
                var request = new RestRequest()
                {
                    Resource = UriPathForSendUserSmsCode,
                    Method = Method.Get
                }.AddParameterIfNotNull(NameParamText, SmsText)
                .AddParameterIfNotNull(userIdParam);
                // The response type matches the phone overload, so callers handle both paths with
                // the same SmsCodeResponce fields.
                return RestClient.Execute<SmsCodeResponce>(request, Logger).Data;
            }
            catch (Exception ex)
            {
                Logger.Error(ex, ex.Message);
                return new SmsCodeResponce()
                {
                    Status = ResponceStatus.error,
                    Message = ex.Message
                };
            }
        }

        /// <summary>
        /// Sends the code to a bare phone number on the sender endpoint, so no user id is needed.
        /// </summary>
        public SmsCodeResponce SendSmsCode(string phone)
        {
            try
            {
                // Only text and phone are added here; unlike the other overload there is no user
                // id, and phone is passed to AddParameterIfNotNull without a check.
                var request = new RestRequest()
                {
                    Resource = UriPathForSendSmsCode,
                    Method = Method.Get
                }.AddParameterIfNotNull(NameParamText, SmsText)
                .AddParameterIfNotNull(NameParamPhone, phone);
                return RestClient.Execute<SmsCodeResponce>(request, Logger).Data;
            }
            catch (Exception ex)
            {
                // Failures are logged through the logger set up in BasePelnoLorClient, shared in
                // name with the other loyalty clients, before the error response is returned.
                Logger.Error(ex, ex.Message);
                return new SmsCodeResponce()
                {
                    Status = ResponceStatus.error,
                    Message = ex.Message
                };
            }
        }
        #endregion
    }
}
