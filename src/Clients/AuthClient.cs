/*
 * Wraps the back end's connect and disconnect calls: each builds a form-style POST and runs it
 * through SafeExecute on a RestClient made once from the settings. Only the deserialized body
 * leaves these methods.
 */
using Clients.EvbeNor.Extensions;
using Clients.EvbeNor.Interfaces;
using Clients.EvbeNor.Models;
using RestSharp;
using Serilog;
using System;

namespace Clients.EvbeNor.Clients
{
    /// <summary>
    /// Клиент работы с подключением.
    /// </summary>
    public class AuthClient : IAuthClient
    {
        private readonly RestClient _client;
        private readonly ILogger _logger;

        public AuthClient(IEvbeNorSettings settings, ILogger logger)
        {
            _client = settings.CreateRestClient();
            _logger = logger;
        }

        public ConnectResponse Connect(string[] pluginIps, int pluginPort, Version pluginVersion, bool isMainTerminal)
        {
            var request = new RestRequest("connect", Method.Post)
                .AddParameter("ips", string.Join(",", pluginIps))
                .AddParameter("port", pluginPort)
                .AddParameter("version", pluginVersion.ToString())
                .AddParameter("is_main_terminal", isMainTerminal);

            return _client.SafeExecute<ConnectResponse>(request, _logger).Data;
        }

        public bool Disconnect(Exception exception = null)
        {
            var request = new RestRequest("disconnect", Method.Post);
            // The error parameter is added only when an exception is given, so a call without one
            // leaves it out entirely.
            if (exception != null)
                request.AddParameter("error", exception.ToString());

            // Comparing with true turns a missing body into false instead of throwing.
            return _client.SafeExecute<ResponseBase>(request, _logger).Data?.IsSuccess == true;
        }
    }
}
