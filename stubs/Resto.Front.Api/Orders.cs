// Stand-in for the POS host's plug-in API (not served by any registry): the order members that
// src/Models/Order.cs and src/Models/DeliveryOrder.cs read; the host program itself is not rebuilt.
using System;
using System.Collections.Generic;
using Resto.Front.Api.Data.Brd;
using Resto.Front.Api.Data.Common;
using Resto.Front.Api.Data.Organization;
using Resto.Front.Api.Data.Organization.Sections;
using Resto.Front.Api.Data.Payments;
using Resto.Front.Api.Data.Security;

namespace Resto.Front.Api.Data.Orders
{
    /// <summary>
    /// These enums have no members here, so every value read from them is 0, whereas the host API's
    /// OrderStatus and DeliveryStatus name their states.
    /// </summary>
    public enum OrderStatus { }

    public enum DeliveryStatus { }

    public interface IOrderType { }
    public interface IDiscountItem { }
    public interface IAppliedDiscountItem { }
    public interface IOrderGuestItem { }
    public interface IOrderRootItem { }
    public interface IOrderCombo { }
    public interface IRemovedOrderItem { }
    public interface IReserve { }
    public interface IIikoCard51OrderInfo { }
    public interface IExternalCourierServiceData { }
    public interface IDeliveryCancelCause { }
    public interface IMarketingSource { }

    public interface IOrder
    {
        Guid Id { get; }
        decimal FullSum { get; }
        decimal ResultSum { get; }
        DateTime OpenTime { get; }
        DateTime? BillTime { get; }
        DateTime? CloseTime { get; }
        int RepeatBillNumber { get; }
        int Number { get; }
        bool IsBanquetOrder { get; }
        decimal ProcessedPaymentsSum { get; }
        int EstimatedGuestsCount { get; }
        string OriginName { get; }
        string Comment { get; }
        DateTime? PricingTime { get; }
        bool WasPrepaid { get; }
        bool IsTopCookingPriority { get; }
        int CookingPriority { get; }
        string TabName { get; }
        Guid? StornedOrderId { get; }
        Guid LastChangedTerminalId { get; }
        int Revision { get; }
        OrderStatus Status { get; }
        IIikoCard51OrderInfo IikoCard51Info { get; }
        IReadOnlyList<IDiscountItem> Discounts { get; }
        IReadOnlyList<IAppliedDiscountItem> AppliedDiscounts { get; }
        IReadOnlyList<Guid> CustomerIds { get; }
        IReadOnlyList<IOrderGuestItem> Guests { get; }
        IPriceCategory PriceCategory { get; }
        IOrderType OrderType { get; }
        IUser Cashier { get; }
        IUser Waiter { get; }
        IReadOnlyList<IPaymentItem> Payments { get; }
        IReadOnlyList<IPaymentItem> Donations { get; }
        IReadOnlyList<ITable> Tables { get; }
        IReadOnlyList<IOrderCombo> Combos { get; }
        IReadOnlyList<IOrderRootItem> Items { get; }
        IReadOnlyList<IAppliedDiscountItem> PaymentDiscounts { get; }
        IReadOnlyList<IRemovedOrderItem> RemovedItems { get; }
        IList<int> FiscalChequeNumbers { get; }
        IReserve Reserve { get; }
        bool IsFastFoodOrder { get; }
        string ExternalNumber { get; }
        Guid? ParentOrderId { get; }
        Guid? GroupOrderId { get; }
        ChequeAdditionalInfo ChequeAdditionalInfo { get; }
    }

    public interface IDeliveryOrder : IOrder
    {
        Guid? SourceId { get; }
        Guid DeliveryId { get; }
        IClient Client { get; }
        IUser Courier { get; }
        IExternalCourierServiceData ExternalCourierServiceData { get; }
        IUser DeliveryOperator { get; }
        bool IsCourierSelectedManually { get; }
        DeliveryStatus DeliveryStatus { get; }
        IDeliveryCancelCause CancelCause { get; }
        string CancelComment { get; }
        DateTime? CancelTime { get; }
        string Phone { get; }
        string Email { get; }
        string ClientName { get; }
        IAddress Address { get; }
        DateTime CreateTime { get; }
        DateTime ExpectedDeliverTime { get; }
        DateTime? ConfirmTime { get; }
        DateTime? CookingFinishTime { get; }
        DateTime? PrintTime { get; }
        DateTime? SendTime { get; }
        DateTime? ActualDeliverTime { get; }
        DateTime? DeliveryCloseTime { get; }
        DateTime? PredictedCookingCompleteTime { get; }
        DateTime? PredictedDeliveryTime { get; }
        bool IsPrintedBillActual { get; }
        TimeSpan? Duration { get; }
        string CafeAddress { get; }
        bool HasProblem { get; }
        string ProblemComment { get; }
        bool SplitBetweenPersons { get; }
        IMarketingSource MarketingSource { get; }
        double? Latitude { get; }
        double? Longitude { get; }
        int? IndexInCourierRoute { get; }
        bool IsCustomerAuthorizedInIikoBiz { get; }
        string LastVerifiedDeliveryRestrictionsHash { get; }
        string CustomApiData { get; }
        TimeSpan? ExpectedDuration { get; }
        Guid? MovedFromDeliveryId { get; }
        Guid? MovedToDeliveryId { get; }
        Guid? MovedToTerminalGroupId { get; }
        Guid? MovedFromTerminalGroupId { get; }
        string Zone { get; }
    }
}
