/*
 * Supplies a PelnoLor login token to outgoing RestSharp requests. On each Authenticate call it
 * logs in when needed, using the store department key, id and PIN code from config. It keeps the
 * login response and the time it was received, then sets the token and the store department id on
 * the request being sent. Failures are logged and handed back as a faulted ValueTask rather than
 * thrown.
 */
using Clients.PelnoLorClients.Extensions;
using Clients.PelnoLorClients.Models;
using ConfigManager;
using ConfigManager.Models;
using LogManager;
using NinjectKernel;
using NinjectKernel.Wrappers;
using RestSharp;
using RestSharp.Authenticators;
using RestSharp.Serializers.NewtonsoftJson;
using Serilog;
using System;
using System.Collections.Concurrent;
using System.Threading.Tasks;
using Ninject;

namespace Clients.PelnoLorClients
{

    public class PelnoLorAuthenticator : IAuthenticator
    {
        #region private Fields

        private const string UriPathForLogin = "api/v2/login";

        private const string NameParamStoreDepKey = "store_department_key";

        private const string NameParamStoreDepId = "store_department_id";

        private const string NameParamPinCode = "pin_code";

        private const string NameParamToken = "token";


        private readonly Serilog.ILogger Logger;

        /// <summary>
        /// Shared by every request that goes through this instance and replaced as a whole by each
        /// login.
        /// </summary>
        private AuthenticationResponce _lastAuthenticationData;

        /// <summary>
        /// Taken from IDateTimeOffset at the last login, and set even when that login returned no
        /// data.
        /// </summary>
        private DateTime _lastAuthenticationDate = DateTime.MinValue;      

        /// <summary>
        /// Guards the check-and-login step so only one thread performs a login at a time.
        /// </summary>
        private readonly object _loginLock = new object();

        #endregion

        #region Constructors

        public PelnoLorAuthenticator()
        {
            this.Logger = LogDIController.GetLogger("PelnoLorAuthenticator").GetSerilogLogger();
        }

        #endregion

        #region Public Methods
        
        public ValueTask Authenticate(RestClient client, RestRequest request)
        {
            try
            {
                // Config and clock are resolved from their kernels on every call instead of being
                // kept in fields.
                var config = ConfigDIController.Kernel.Get<IPelnoLorConfig>();
                var dateTimeOffset = PluginDIController.Kernel.Get<IDateTimeOffset>();
                // Logs in when there is no cached token or when at least 12 hours have passed
                // since the last login; DateTime.MinValue makes the first call log in. One login at
                // a time, so concurrent requests share its token.
                lock (_loginLock)
                {
                    // For example, a login at 08:00 is reused until 20:00, and the first call at
                    // or after 20:00 logs in again.
                    if (_lastAuthenticationData is null || dateTimeOffset.Now.DateTime >= _lastAuthenticationDate.AddHours(12))
                    {
                        var tmpRequest = new RestRequest(UriPathForLogin, Method.Get)
                            .AddParameter(NameParamStoreDepKey, config.StoreDepartmentKey)
                            .AddParameter(NameParamStoreDepId, config.StoreDepartmentId)
                            .AddParameter(NameParamPinCode, config.PinCode);
                        var restClientOptions = new RestClientOptions()
                        {
                            BaseUrl = new Uri(config.Server),
                            MaxTimeout = (int)TimeSpan.FromSeconds(5).TotalMilliseconds,
                            FollowRedirects = true,
                            MaxRedirects = 1,
                            ThrowOnDeserializationError = false
                        };
                        // A separate client with no authenticator, so the login call does not
                        // re-enter Authenticate; it lives only for this login.
                        using var tmpRestClient = new RestClient(restClientOptions);
                        tmpRestClient.UseNewtonsoftJson();
                        // If Execute yields no data, null is stored here. The next call then logs
                        // in again whatever the stored date says.
                        _lastAuthenticationData =
                            tmpRestClient.Execute<AuthenticationResponce>(tmpRequest, Logger).Data;
                        _lastAuthenticationDate = dateTimeOffset.Now.DateTime;
                    }
                }
                // With a null request only the login step runs. AddOrUpdate replaces any token or
                // department id the request already carries, so a resent request gets the current
                // values.
                if (request is not null)
                    request.AddOrUpdateParameter(NameParamToken, _lastAuthenticationData?.Token).AddOrUpdateParameter(NameParamStoreDepId, config.StoreDepartmentId);
                return new ValueTask();
            }
            catch (Exception ex)
            {
                Logger.Error(ex, ex.Message);
                // The exception is returned inside the ValueTask, so it surfaces where the caller
                // awaits the authentication.
                return new ValueTask(Task.FromException(ex));
            }
        }

        #endregion
    }
}
