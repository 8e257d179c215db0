using Clients.EvbeNor.Models;
using RestSharp;
using Resto.Front.Api;
using Resto.Front.Api.Data.Orders;
using System;
using System.Collections.Generic;

namespace Clients.EvbeNor.Clients
{
    /// <summary>
    /// Клиент работы с заказами.
    /// </summary>
    public interface IOrdersClient
    {
        /// <summary>
        /// Установить негативный бонусный лимит.
        /// </summary>
        /// <param name="orderId">Идентификатор заказа.</param>
        /// <param name="maxSum">Лимит.</param>
        SetBonusLimitResponse SetBonusLimit(Guid orderId, decimal maxSum);

        /// <summary>
        /// Установка гостя в заказ.
        /// </summary>
        /// <param name="orderId">Идентификатор заказа.</param>
        /// <param name="phone">Номер телефона.</param>
        SetGuestResponse SetGuest(Guid orderId, string phone);

        /// <summary>
        /// Обновление 1 заказа.
        /// </summary>
        SetOrderResponse SetOrder(IOrder order);

        /// <summary>
        /// Обновление 1 заказа.
        /// </summary>
        SetOrderResponse SetOrder(string orderJson);

        /// <summary>
        /// Удаление 1 заказа.
        /// </summary>
        RestResponse DeleteOrder(Guid iikoOrderId);

        /// <summary>
        /// Обновление групп заказов.
        /// </summary>
        void SetOrderGroups(IEnumerable<IOrder> orders, IOperationService operationService, bool? quietSync = null, bool? trackDiscrepancy = null);

        /// <summary>
        /// Обновление нескольких заказов.
        /// </summary>
        SetOrdersResponse SetOrders(IEnumerable<IOrder> orders, IOperationService operationService, bool? quietSync = null, bool? trackDiscrepancy = null);
    }
}
