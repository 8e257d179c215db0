/*
 * Sends the host's orders to the back end over REST. Single orders go as JSON bodies, batches are
 * cut into groups, and the bonus limit, guest phone and deletion calls put the order id in the
 * path. Every call goes through SafeExecute on the one RestClient built from the settings. Before
 * a batch is sent, each order is looked up in the operation service, so that delivery orders are
 * sent in their delivery shape.
 */
using Clients.EvbeNor.Extensions;
using Clients.EvbeNor.Interfaces;
using Clients.EvbeNor.Models;
using Newtonsoft.Json;
using RestSharp;
using Resto.Front.Api;
using Resto.Front.Api.Data.Orders;
using Serilog;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace Clients.EvbeNor.Clients
{
    /// <summary>
    /// Клиент работы с заказами.
    /// </summary>
    public class OrdersClient : IOrdersClient
    {
        /// <summary>
        /// Наибольшее число заказов в одной группе.
        /// </summary>
        private const int OrderGroupSize = 50;

        private readonly RestClient _client;
        private readonly ILogger _logger;

        public OrdersClient(IEvbeNorSettings settings, ILogger logger)
        {
            _client = settings.CreateRestClient();
            _logger = logger;
        }

        public SetBonusLimitResponse SetBonusLimit(Guid orderId, decimal maxSum)
        {
            // The invariant culture keeps the decimal point fixed: under ru-RU, 99.5 would
            // otherwise be written as "99,5".
            var request = new RestRequest($"order/{orderId}/bonus-limit", Method.Post)
                .AddParameter("max_sum", maxSum.ToString(CultureInfo.InvariantCulture));

            return _client.SafeExecute<SetBonusLimitResponse>(request, _logger).Data;
        }

        public SetGuestResponse SetGuest(Guid orderId, string phone)
        {
            var request = new RestRequest($"order/{orderId}/guest", Method.Post)
                .AddParameter("phone", phone);

            return _client.SafeExecute<SetGuestResponse>(request, _logger).Data;
        }

        public SetOrderResponse SetOrder(IOrder order)
        {
            // The host order is wrapped in the Order model and serialized, then passed to the
            // string overload, so both paths handle status codes the same way.
            return SetOrder(JsonConvert.SerializeObject(new Order(order)));
        }

        public SetOrderResponse SetOrder(string orderJson)
        {
            var request = new RestRequest("order", Method.Post)
                .AddStringBody(orderJson, DataFormat.Json);

            var response = _client.SafeExecute<SetOrderResponse>(request, _logger);
            // When no body was deserialized, an empty response stands in so that the HTTP status
            // can still be returned; a 400 refusal then shows as BadRequest with IsSuccess false.
            var result = response.Data ?? new SetOrderResponse();
            result.StatusCode = response.StatusCode;

            return result;
        }

        public RestResponse DeleteOrder(Guid iikoOrderId)
        {
            // The raw RestResponse is returned, so callers read its StatusCode, for example 404
            // for an unknown id.
            return _client.SafeExecute<DeleteOrderData>(new RestRequest($"order/{iikoOrderId}", Method.Delete), _logger);
        }

        public void SetOrderGroups(IEnumerable<IOrder> orders, IOperationService operationService, bool? quietSync = null, bool? trackDiscrepancy = null)
        {
            // Materializing the orders once keeps Skip and Take from enumerating the source again
            // for every group.
            var list = orders.ToList();
            // For 120 orders, i takes the values 0, 50 and 100, giving groups of 50, 50 and 20 and
            // three requests; an empty list sends nothing. The responses are not kept.
            for (var i = 0; i < list.Count; i += OrderGroupSize)
                SetOrders(list.Skip(i).Take(OrderGroupSize), operationService, quietSync, trackDiscrepancy);
        }

        public SetOrdersResponse SetOrders(IEnumerable<IOrder> orders, IOperationService operationService, bool? quietSync = null, bool? trackDiscrepancy = null)
        {
            // Select is lazy, so the lookups run one per order while SerializeObject enumerates
            // the sequence. The cast to object lets the lambda return either model type.
            var body = orders.Select(order =>
            {
                var deliveryOrder = operationService.TryGetDeliveryOrderById(order.Id);
                return deliveryOrder != null ? (object)new DeliveryOrder(deliveryOrder) : new Order(order);
            });

            var request = new RestRequest("orders", Method.Post)
                .AddStringBody(JsonConvert.SerializeObject(body), DataFormat.Json);
            // The query flags are added only when a value is given, so null leaves them out of the
            // URL.
            if (quietSync.HasValue)
                request.AddQueryParameter("quiet_sync", quietSync.Value);
            if (trackDiscrepancy.HasValue)
                request.AddQueryParameter("track_discrepancy", trackDiscrepancy.Value);

            return _client.SafeExecute<SetOrdersResponse>(request, _logger).Data;
        }
    }
}
