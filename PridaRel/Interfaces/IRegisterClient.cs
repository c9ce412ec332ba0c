/*
 * Contract for the connect call, which returns the raw RestSharp response with its deserialized
 * data.
 */
using RestSharp;
using PridaRel.Models;

namespace PridaRel.Interfaces
{
    public interface IRegisterClient
    {
        RestResponse<ConnectResponseData> Connect(string registrationToken, string terminalGroupId);
    }
}
