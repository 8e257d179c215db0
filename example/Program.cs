// Drives the library against a back end, such as the stand-in in stubs/BackEnd:
// dotnet run --project example -- <back-end address> <token> <order JSON file>
using Clients.EvbeNor.Clients;
using Clients.EvbeNor.Models;
using Newtonsoft.Json.Linq;
using Serilog;

var settings = new EvbeNorSettings { BaseUri = new Uri(args[0]), AuthToken = args[1] };
var logger = new LoggerConfiguration().WriteTo.Console().CreateLogger();
var authClient = new AuthClient(settings, logger);
var ordersClient = new OrdersClient(settings, logger);

var connect = authClient.Connect(new[] { "127.0.0.1" }, 9042, new Version(1, 0), true);
Console.WriteLine($"Connect: login {connect?.Credentials?.Login}, wallet {connect?.WalletId}");

var orderJson = File.ReadAllText(args[2]);
var orderId = Guid.Parse(JObject.Parse(orderJson).Value<string>("Id")!);
Console.WriteLine($"SetOrder: {ordersClient.SetOrder(orderJson).StatusCode}");
Console.WriteLine($"SetGuest: success {ordersClient.SetGuest(orderId, "+79001234567")?.IsSuccess}");
Console.WriteLine($"SetBonusLimit: success {ordersClient.SetBonusLimit(orderId, 100m)?.IsSuccess}");
Console.WriteLine($"DeleteOrder: {ordersClient.DeleteOrder(orderId).StatusCode}");
Console.WriteLine($"Disconnect: {authClient.Disconnect()}");
