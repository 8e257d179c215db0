using Clients.EvbeNor.Interfaces;
using RestSharp;
using RestSharp.Serializers.NewtonsoftJson;

namespace Clients.EvbeNor.Extensions
{
    internal static class SettingsExtensions
    {
        /// <summary>
        /// A client of the back end: Newtonsoft JSON, and the token as a default header, so it is never logged.
        /// </summary>
        internal static RestClient CreateRestClient(this IEvbeNorSettings settings)
        {
            var client = new RestClient(settings.BaseUri).UseNewtonsoftJson();
            client.AddDefaultHeader("Authorization", settings.AuthToken);
            return client;
        }
    }
}
