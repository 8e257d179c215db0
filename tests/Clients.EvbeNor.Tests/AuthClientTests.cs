using Clients.EvbeNor.Clients;
using Clients.EvbeNor.Models;
using Serilog;
using Xunit;

namespace Clients.EvbeNor.Tests;

public class AuthClientTests : IClassFixture<BackEndFixture>
{
    private readonly BackEndFixture _backEnd;
    private readonly AuthClient _client;

    public AuthClientTests(BackEndFixture backEnd)
    {
        _backEnd = backEnd;
        _client = new AuthClient(backEnd.ClientSettings, new LoggerConfiguration().CreateLogger());
    }

    [Fact]
    public void Connect_AsMainTerminalThenAnother_GivesCredentialsWalletAndMainTerminal()
    {
        var main = _client.Connect(new[] { "127.0.0.1", "127.0.0.2" }, 9042, new Version(1, 2, 3), true);
        var other = _client.Connect(new[] { "127.0.0.3" }, 9043, new Version(1, 2, 3), false);

        foreach (var response in new[] { main, other })
        {
            Assert.True(response.IsSuccess);
            Assert.Equal(_backEnd.Settings["Login"], response.Credentials.Login);
            Assert.Equal(_backEnd.Settings["Password"], response.Credentials.Password);
            Assert.Equal(Guid.Parse(_backEnd.Settings["WalletId"]!), response.WalletId);
            Assert.True(response.PosEnabled);
            Assert.Equal("127.0.0.1", response.PosAddress);
            Assert.Equal(9042, response.PosPort);
        }
    }

    [Fact]
    public void Connect_WithoutIp_IsRefused()
    {
        // The empty array is joined to an empty string, which the back end splits into no ips and
        // refuses with 400.
        var response = _client.Connect(new string[0], 9042, new Version(1, 0), false);

        Assert.False(response.IsSuccess);
        Assert.NotEmpty(response.Errors);
        Assert.Null(response.Credentials);
    }

    [Fact]
    public void WrongToken_IsRefused()
    {
        var settings = new EvbeNorSettings { BaseUri = _backEnd.ClientSettings.BaseUri, AuthToken = "wrong" };
        var client = new AuthClient(settings, new LoggerConfiguration().CreateLogger());

        Assert.False(client.Connect(new[] { "127.0.0.1" }, 9042, new Version(1, 0), false).IsSuccess);
    }

    [Fact]
    public void Disconnect_SendsTheErrorWhenThereIsOne()
    {
        // The order of calls matters here: the second Disconnect sends no error parameter, so the
        // back end resets DisconnectError to null.
        Assert.True(_client.Disconnect(new InvalidOperationException("terminal closed")));
        Assert.Contains("terminal closed", _backEnd.Store.DisconnectError);

        Assert.True(_client.Disconnect());
        Assert.Null(_backEnd.Store.DisconnectError);
    }
}
