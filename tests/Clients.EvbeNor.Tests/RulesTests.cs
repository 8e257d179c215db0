/*
 * Checks rules that need no back end: the round trip through the Cryptography helper, how
 * ConnectResponse.Credentials chooses between decrypted and fallback credentials, and how
 * SafeExecute retries and logs when nothing listens on the port.
 */
using System.Net;
using System.Net.Sockets;
using Clients.EvbeNor.Extensions;
using Clients.EvbeNor.Helpers;
using Clients.EvbeNor.Models;
using RestSharp;
using Xunit;

namespace Clients.EvbeNor.Tests;

public class RulesTests
{
    private const string Password = "0123456789abcdefghijklmnopqrstuv";
    private const string Iv = "ABCDEFGHIJKLMNOP";

    [Fact]
    public void Cryptography_DecryptsWhatItEncrypted()
    {
        // Mixing Cyrillic and Latin text checks that non-ASCII characters survive the round trip.
        var encrypted = Cryptography.Encrypt("Привет, terminal", Password, Iv);

        Assert.NotEqual("Привет, terminal", encrypted);
        Assert.Equal("Привет, terminal", Cryptography.Decrypt(encrypted, Password, Iv));
    }

    [Fact]
    public void ConnectResponse_Credentials_DecryptsOrFallsBackToPosCredentials_AndGivesNullForBadKey()
    {
        var response = new ConnectResponse
        {
            Key = $"{Password}:{Iv}",
            CredentialsString = Cryptography.Encrypt("{\"login\":\"user\",\"password\":\"pass\"}", Password, Iv),
            PosCredentials = new Credentials { Login = "pos" },
        };
        Assert.Equal("user", response.Credentials.Login);
        Assert.Equal("pass", response.Credentials.Password);

        // Only the case of the password changes, and decryption with this wrong key is expected to
        // yield null credentials rather than throw.
        response.Key = $"{Password.ToUpperInvariant()}:{Iv}";
        Assert.Null(response.Credentials);

        // A whitespace-only string is expected to make Credentials fall back to PosCredentials.
        response.CredentialsString = " ";
        Assert.Equal("pos", response.Credentials.Login);
    }

    [Fact]
    public void SafeExecute_RetriesRefusedConnection_AndReturnsTheLastResponse()
    {
        // Port 0 lets the system choose a free port. Stopping the listener at once leaves that
        // port closed, so connection attempts are refused.
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        var port = ((IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();
        var client = new RestClient($"http://127.0.0.1:{port}");

        var log = new LogEvents();
        // A sleepSeconds of 0 keeps the retries from waiting between attempts.
        var typed = client.SafeExecute<ResponseBase>(new RestRequest("connect"), log.Logger, retryCount: 2, sleepSeconds: 0);
        var plain = client.SafeExecute(new RestRequest("connect"), log.Logger, retryCount: 2, sleepSeconds: 0);

        foreach (var response in new RestResponse[] { typed, plain })
        {
            Assert.Equal(0, (int)response.StatusCode);
            Assert.NotNull(response.ErrorException);
        }
        // With retryCount 2, the two calls are expected to log four "Request failed" entries, two
        // per call, and six errors in all, three per call.
        Assert.Equal(4, log.Count(e => e.MessageTemplate.Text.StartsWith("Request failed")));
        Assert.Equal(6, log.Count(e => e.Level == Serilog.Events.LogEventLevel.Error));
    }
}
