using System;
using System.Net.NetworkInformation;

namespace NinjectKernel.Wrappers
{
    public interface IPing
    {
        /// <summary>Pings the host of a server URL, or the host name or address itself.</summary>
        PingReply Send(string hostNameOrAddress);
    }

    internal class Ping : IPing
    {
        public PingReply Send(string hostNameOrAddress)
        {
            var host = Uri.TryCreate(hostNameOrAddress, UriKind.Absolute, out var uri) ? uri.Host : hostNameOrAddress;
            using (var ping = new System.Net.NetworkInformation.Ping())
            {
                return ping.Send(host);
            }
        }
    }
}
