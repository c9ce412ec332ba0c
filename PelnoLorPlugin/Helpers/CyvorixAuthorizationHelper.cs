/*
 * Maps the host terminals group to an access token through a Base64-encoded JSON table held in the
 * class. It can also test a token by requesting an order from the terminal API.
 * TryGetAuthenticationToken decodes the table on each call and looks up the current group id.
 * CheckToken builds a RestSharp client whose authenticator reads the given config and returns the
 * response for the caller to judge.
 */
using PridaRel.Clients;
using PridaRel.Models;
using LogManager;
using Newtonsoft.Json;
using Resto.Front.Api;
using Resto.Front.Api.Data.Common;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using PeanutButter.Utils;
using RestSharp;
using RestSharp.Serializers.NewtonsoftJson;
using Clients.PelnoLorClients.Extensions;

namespace PelnoLorPlugin.Helpers
{
    public class CyvorixAuthorizationHelper
    {
        /// <summary>
        /// Base64 of a JSON object deserialized as a string-to-string map, with group ids as keys
        /// and tokens as values.
        /// </summary>
        private const string _authorizationData = "e30=";

        public static string ApiUrl = "https://terminal-api.example/apis/terminal";

        private Dictionary<string, string> DecodeAuthenticationData()
        {
            var authorizationDataBytes = Convert.FromBase64String(_authorizationData);
            return JsonConvert.DeserializeObject<Dictionary<string, string>>(Encoding.UTF8.GetString(authorizationDataBytes));
        }

        /// <summary>
        /// Nothing here interprets the result; the caller decides from the returned status code
        /// whether the token is usable.
        /// </summary>
        public static RestResponse<NorvimexOrder> CheckToken(INorvimexClientConfig norvimexClientConfig, ILogger logger)
        {
            RestClient restClient = new RestClient(norvimexClientConfig.ApiUrl)
            {
                Authenticator = new DeliveryClientAuthenticator(norvimexClientConfig, logger.GetSerilogLogger())
            }.UseNewtonsoftJson();
            // Requests a fixed order id.
            var request = new RestRequest
            {
                Resource = $"/orders/{99999999}",
                Method = Method.Get
            };
            return restClient.Execute<NorvimexOrder>(request, logger.GetSerilogLogger());
        }

        public string TryGetAuthenticationToken()
        {
            var authenticationData = DecodeAuthenticationData();
            var hostTerminalsGroupId = PluginContext.Operations.GetHostTerminalsGroup().Id.ToString();

            // Returns null when no key, after trimming, equals the group id's string form;
            // otherwise the token is read by the untrimmed id.
            if (authenticationData.Keys.Where(key => key.Trim() == hostTerminalsGroupId).IsEmpty())
            {
                return null;
            }
            return authenticationData[hostTerminalsGroupId];
        }
    }
}
