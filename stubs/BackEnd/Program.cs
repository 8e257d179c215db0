// Small working stand-in of the loyalty back end, which cannot be had here: it keeps to the HTTP contract
// that the library's clients speak, holds orders in memory and reads its token, credentials, wallets,
// restaurant code and join-us url from appsettings.json. Start it only on a loopback address (--urls).
using System.Collections.Concurrent;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Security.Cryptography;
using Clients.EvbeNor.Helpers;
using Clients.EvbeNor.Models;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace BackEnd;

/// <summary>What the stand-in remembers between calls.</summary>
public class Store
{
    public ConcurrentDictionary<Guid, JObject> Orders { get; } = new();
    public string? MainAddress { get; set; }
    public int MainPort { get; set; }
    public string? DisconnectError { get; set; }
}

public static class Program
{
    private const string KeyCharacters = "abcdefghijklmnopqrstuvwxyzABCDEFGHIJKLMNOPQRSTUVWXYZ0123456789";

    public static void Main(string[] args) => Create(args).Run();

    public static WebApplication Create(string[] args)
    {
        var builder = WebApplication.CreateBuilder(new WebApplicationOptions { Args = args, ContentRootPath = AppContext.BaseDirectory });
        builder.Services.AddSingleton<Store>();
        var app = builder.Build();
        var settings = app.Configuration.GetSection("BackEnd");
        var store = app.Services.GetRequiredService<Store>();

        app.Use(async (context, next) =>
        {
            if (context.Request.Headers.Authorization != settings["AuthToken"])
                await Refuse(401, "Wrong or missing token.").ExecuteAsync(context);
            else
                await next(context);
        });

        app.MapPost("connect", async (HttpRequest request) =>
        {
            var form = await ReadForm(request);
            var ips = form["ips"].ToString().Split(',', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries);
            if (ips.Length == 0 || !int.TryParse(form["port"], out var port) || port < 1 || port > 65535)
                return Refuse(400, "An ip and a port from 1 to 65535 are required.");

            if (bool.TryParse(form["is_main_terminal"], out var isMainTerminal) && isMainTerminal)
            {
                store.MainAddress = ips[0];
                store.MainPort = port;
            }

            var password = RandomNumberGenerator.GetString(KeyCharacters, 32);
            var iv = RandomNumberGenerator.GetString(KeyCharacters, 16);
            var credentials = JsonConvert.SerializeObject(new Credentials { Login = settings["Login"], Password = settings["Password"] });
            return Answer(new ConnectResponse
            {
                IsSuccess = true,
                Key = $"{password}:{iv}",
                CredentialsString = Cryptography.Encrypt(credentials, password, iv),
                WalletId = settings.GetValue<Guid?>("WalletId"),
                DepositWalletId = settings.GetValue<Guid?>("DepositWalletId"),
                RestaurantCode = settings["RestaurantCode"],
                JoinUsUrl = settings["JoinUsUrl"],
                PosEnabled = store.MainAddress != null,
                PosAddress = store.MainAddress,
                PosPort = store.MainPort,
            });
        });

        app.MapPost("disconnect", async (HttpRequest request) =>
        {
            var form = await ReadForm(request);
            store.DisconnectError = form.TryGetValue("error", out var error) ? error.ToString() : null;
            app.Logger.LogInformation("Plug-in disconnected. Error: {Error}", store.DisconnectError ?? "none");
            return Success();
        });

        app.MapPost("order", async (HttpRequest request) =>
        {
            var order = ReadOrder(await ReadJson(request));
            if (order == null)
                return Refuse(400, "The order is not readable JSON with an Id.");

            store.Orders[order.Value.Id] = order.Value.Json;
            return Success();
        });

        app.MapPost("orders", async (HttpRequest request) =>
        {
            if (await ReadJson(request) is not JArray orders)
                return Refuse(400, "The orders are not a readable JSON array.");

            var stored = 0;
            foreach (var order in orders.Select(ReadOrder).OfType<(Guid Id, JObject Json)>())
            {
                store.Orders[order.Id] = order.Json;
                stored++;
            }
            app.Logger.LogInformation("Orders stored: {Count}. quiet_sync={QuietSync}, track_discrepancy={TrackDiscrepancy}",
                stored, request.Query["quiet_sync"].ToString(), request.Query["track_discrepancy"].ToString());
            return Answer(new SetOrdersResponse { IsSuccess = true, TotalOrders = stored });
        });

        app.MapPost("order/{id:guid}/bonus-limit", async (Guid id, HttpRequest request) =>
        {
            var form = await ReadForm(request);
            if (!store.Orders.TryGetValue(id, out var order))
                return Refuse(404, "Unknown order.");

            order["PaymentLimit"] = JObject.FromObject(new PaymentLimit { MaxSum = decimal.Parse(form["max_sum"].ToString(), CultureInfo.InvariantCulture) });
            return Success();
        });

        app.MapPost("order/{id:guid}/guest", async (Guid id, HttpRequest request) =>
        {
            var form = await ReadForm(request);
            if (!store.Orders.TryGetValue(id, out var order))
                return Refuse(404, "Unknown order.");
            if (string.IsNullOrWhiteSpace(form["phone"]))
                return Refuse(400, "The phone is empty.");

            order["Phone"] = form["phone"].ToString();
            return Success();
        });

        app.MapDelete("order/{id:guid}", (Guid id) => store.Orders.TryRemove(id, out _)
            ? Success()
            : Refuse(404, "Unknown order."));

        return app;
    }

    private static async Task<IFormCollection> ReadForm(HttpRequest request) =>
        request.HasFormContentType ? await request.ReadFormAsync() : FormCollection.Empty;

    /// <summary>The request's JSON body, else null.</summary>
    private static async Task<JToken?> ReadJson(HttpRequest request)
    {
        using var reader = new StreamReader(request.Body);
        try
        {
            return JToken.Parse(await reader.ReadToEndAsync());
        }
        catch (JsonReaderException)
        {
            return null;
        }
    }

    /// <summary>An order with a readable Id, else null.</summary>
    private static (Guid Id, JObject Json)? ReadOrder(JToken? token) =>
        token is JObject order && Guid.TryParse(order.Value<string>("Id"), out var id) ? (id, order) : null;

    private static IResult Answer(ResponseBase body, int status = 200) =>
        Results.Text(JsonConvert.SerializeObject(body), "application/json", statusCode: status);

    private static IResult Success() => Answer(new ResponseBase { IsSuccess = true });

    private static IResult Refuse(int status, string error) =>
        Answer(new ResponseBase { Errors = new ReadOnlyCollection<string>(new[] { error }) }, status);
}
