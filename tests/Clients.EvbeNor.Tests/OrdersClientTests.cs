using System.Globalization;
using System.Net;
using Clients.EvbeNor.Clients;
using Resto.Front.Api;
using Resto.Front.Api.Data.Orders;
using Xunit;

namespace Clients.EvbeNor.Tests;

public class OrdersClientTests : IClassFixture<BackEndFixture>
{
    private readonly BackEndFixture _backEnd;
    /// <summary>
    /// xUnit builds a new instance for each test, so _log and _operationService start empty every
    /// time, while the fixture's store is shared.
    /// </summary>
    private readonly LogEvents _log = new();
    private readonly OrdersClient _client;
    private readonly OperationService _operationService = new();

    public OrdersClientTests(BackEndFixture backEnd)
    {
        _backEnd = backEnd;
        _client = new OrdersClient(backEnd.ClientSettings, _log.Logger);
    }

    private class OperationService : IOperationService
    {
        public Dictionary<Guid, IDeliveryOrder> Deliveries { get; } = new();

        /// <summary>
        /// Ids that were never added to Deliveries give null, so those orders are sent as plain
        /// orders.
        /// </summary>
        public IDeliveryOrder? TryGetDeliveryOrderById(Guid orderId) => Deliveries.GetValueOrDefault(orderId);
    }

    private Guid StoredOrder()
    {
        var id = Guid.NewGuid();
        // The doubled braces are literal in the interpolated string, which produces
        // {"Id":"<guid>"}, the minimal order the back end accepts.
        Assert.True(_client.SetOrder($"{{\"Id\":\"{id}\"}}").IsSuccess);
        return id;
    }

    [Fact]
    public void SetOrder_HostOrder_IsStored()
    {
        var order = Fake.Of<IOrder>(new { Id = Guid.NewGuid(), Number = 42 });

        var response = _client.SetOrder(order);

        Assert.Equal(HttpStatusCode.OK, response.StatusCode);
        Assert.Equal(42, (int)_backEnd.Store.Orders[order.Id]["Number"]!);
    }

    [Fact]
    public void SetOrder_Json_IsStored_AndRefusedWithoutId()
    {
        var id = Guid.NewGuid();
        Assert.Equal(HttpStatusCode.OK, _client.SetOrder($"{{\"Id\":\"{id}\",\"Number\":7}}").StatusCode);
        Assert.Equal(7, (int)_backEnd.Store.Orders[id]["Number"]!);

        // Without an Id the back end answers 400, and SetOrder copies that status onto the
        // response it returns, so BadRequest can be asserted.
        var refused = _client.SetOrder("{\"Number\":7}");
        Assert.Equal(HttpStatusCode.BadRequest, refused.StatusCode);
        Assert.False(refused.IsSuccess);
    }

    [Fact]
    public void SetGuest_StoresPhone_AndRefusesEmptyPhoneAndUnknownOrder()
    {
        var id = StoredOrder();

        Assert.True(_client.SetGuest(id, "+79001234567").IsSuccess);
        Assert.Equal("+79001234567", (string?)_backEnd.Store.Orders[id]["Phone"]);
        Assert.False(_client.SetGuest(id, "").IsSuccess);
        Assert.False(_client.SetGuest(Guid.NewGuid(), "+79001234567").IsSuccess);

        // The phone is logged as the request's body; the token, a default header, never is.
        var logged = string.Join("\n", _log.Select(e => e.RenderMessage()));
        Assert.Contains("+79001234567", logged);
        Assert.DoesNotContain(_backEnd.ClientSettings.AuthToken, logged);
    }

    [Fact]
    public void SetBonusLimit_StoresInvariantLimit_AndRefusesUnknownOrder()
    {
        var id = StoredOrder();
        // Under ru-RU, 99.5 would be written as "99,5". The request must still carry "99.5" for
        // the back end's invariant parse to give 99.5.
        CultureInfo.CurrentCulture = new CultureInfo("ru-RU");

        Assert.True(_client.SetBonusLimit(id, 99.5m).IsSuccess);
        Assert.Equal(99.5m, (decimal)_backEnd.Store.Orders[id]["PaymentLimit"]!["maxSum"]!);
        Assert.False(_client.SetBonusLimit(Guid.NewGuid(), 1m).IsSuccess);
    }

    [Fact]
    public void DeleteOrder_RemovesOrder_AndRefusesUnknownOrder()
    {
        var id = StoredOrder();

        Assert.Equal(HttpStatusCode.OK, _client.DeleteOrder(id).StatusCode);
        Assert.False(_backEnd.Store.Orders.ContainsKey(id));
        Assert.Equal(HttpStatusCode.NotFound, _client.DeleteOrder(id).StatusCode);
    }

    [Fact]
    public void SetOrders_SendsDeliveryOrdersAsSuch()
    {
        var order = Fake.Of<IOrder>(new { Id = Guid.NewGuid() });
        var deliveryId = Guid.NewGuid();
        // The second order sent below is a plain IOrder whose id matches this registered delivery.
        // SetOrders therefore sends the delivery model in its place, and ClientName reaches the
        // store.
        _operationService.Deliveries[deliveryId] = Fake.Of<IDeliveryOrder>(new { Id = deliveryId, ClientName = "Anna" });

        var response = _client.SetOrders(new[] { order, Fake.Of<IOrder>(new { Id = deliveryId }) }, _operationService, quietSync: true);

        Assert.Equal(2, response.TotalOrders);
        // A property that is not present reads as null from the JObject indexer.
        Assert.Null(_backEnd.Store.Orders[order.Id]["ClientName"]);
        Assert.Equal("Anna", (string?)_backEnd.Store.Orders[deliveryId]["ClientName"]);
    }

    [Fact]
    public void SetOrderGroups_SendsEveryOrderInGroupsOfFifty()
    {
        var orders = Enumerable.Range(0, 120).Select(_ => Fake.Of<IOrder>(new { Id = Guid.NewGuid() })).ToList();

        _client.SetOrderGroups(orders, _operationService);

        Assert.All(orders, order => Assert.True(_backEnd.Store.Orders.ContainsKey(order.Id)));
        // 120 orders are sent in groups of 50, 50 and 20, which makes three posts to /orders. The
        // test expects one log entry naming that resource per request.
        Assert.Equal(3, _log.Count(e => e.RenderMessage().Contains("\"/orders\"")));
    }
}
