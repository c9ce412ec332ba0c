/*
 * Extension helpers on the operation service: one authenticates with a fixed pin and returns the
 * credentials, logging and rethrowing authentication failures; the other returns the stored orders
 * that OrderExtensions reads from the cache.
 */
using System;
using Resto.Front.Api;
using Resto.Front.Api.Data.Security;
using Resto.Front.Api.Exceptions;
using PluginKernel.Extensions.Models;
using System.Collections.Generic;

namespace PluginKernel.Extensions
{
    public static class OperationServiceExtensions
    {
        public static ICredentials GetCredentials(this IOperationService operationService)
        {
            if (operationService == null) throw new ArgumentNullException(nameof(operationService));

            var logger = LogManager.LogDIController.GetLogger(nameof(GetCredentials));

            try
            {
                return operationService.AuthenticateByPin("PLUGIN_USER_PIN");
            }
            catch (AuthenticationException ex)
            {
                logger.Error(ex, "Cannot authenticate. Check pin for plugin user.");
                // The bare rethrow keeps the original stack trace, so callers still see the
                // failure after it is logged.
                throw;
            }
        }

        public static IEnumerable<StornedOrder> GetStornedOrders(this IOperationService operationService)
        {
            return OrderExtensions.StornedOrders;
        }
    }
}
