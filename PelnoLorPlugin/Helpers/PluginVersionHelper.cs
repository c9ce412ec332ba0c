/*
 * Fetches the latest version string for a project and release type. It downloads
 * "{projectName}/plugin/{releaseType}/version" from the given base URL with a RestClient taken
 * from the kernel. The string overload only wraps its argument in a Uri.
 */
using System;
using System.Text;
using Ninject;
using NinjectKernel;
using RestSharp;

namespace PelnoLorPlugin.Helpers
{
    public static class PluginVersionHelper
    {
        public static string GetLastVersion(string uri, string projectName, string releaseType)
        {
            return GetLastVersion(new Uri(uri), projectName, releaseType);
        }
        public static string GetLastVersion(Uri uri, string projectName, string releaseType)
        {
            RestClient client = PluginDIController.Kernel.Get<RestClient>();
            // The base URL is set on the resolved client before every request.
            client.Options.BaseUrl = uri;
            RestRequest request = new RestRequest($@"{projectName}/plugin/{releaseType}/version", Method.Get);
            // Strips all whitespace and curly braces from the UTF-8 body, so "{ 1.2.3 }\n" becomes
            // "1.2.3".
            return System.Text.RegularExpressions.Regex.Replace(Encoding.UTF8.GetString(client.DownloadData(request)), @"(([\s{}])*)", "");
        }
    }
}
