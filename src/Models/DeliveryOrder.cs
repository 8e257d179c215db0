/*
 * Mutable snapshot of a delivery order from the Resto.Front.Api interfaces: every interface member
 * becomes a settable auto-property, and the constructor fills them from an existing
 * IDeliveryOrder. Values are assigned by reference, so lists, users and other interface objects
 * are shared with the source rather than cloned. The only normalisation is on Guests, which is
 * never null after construction. MovedDeliveryId, BillCode, IsBonusesSpend and PaymentLimit are
 * not read from the source and keep their defaults until set on the instance.
 */
using Resto.Front.Api.Data.Brd;
using Resto.Front.Api.Data.Common;
using Resto.Front.Api.Data.Organization;
using Resto.Front.Api.Data.Orders;
using Resto.Front.Api.Data.Organization.Sections;
using Resto.Front.Api.Data.Payments;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Resto.Front.Api.Data.Security;
using Resto.Front.Api.Editors.Stubs;

namespace Clients.EvbeNor.Models
{
    /// <summary>
    /// Sealed and with no parameterless constructor, so every instance starts as a copy of some
    /// IDeliveryOrder.
    /// </summary>
    public sealed class DeliveryOrder : IDeliveryOrder
    {
        #region IEntity

        public Guid Id { get; set; }

        #endregion

        #region IDeliveryOrder

        /// <summary>
        /// Copied as-is; null when the source has no value.
        /// </summary>
        public Guid? SourceId { get; set; }

        public Guid DeliveryId { get; set; }

        public IClient Client { get; set; }

        public IUser Courier { get; set; }

        public IExternalCourierServiceData ExternalCourierServiceData { get; set; }

        public IUser DeliveryOperator { get; set; }

        public bool IsCourierSelectedManually { get; set; }

        public DeliveryStatus DeliveryStatus { get; set; }

        public IDeliveryCancelCause CancelCause { get; set; }

        public string CancelComment { get; set; }

        public DateTime? CancelTime { get; set; }

        public string Phone { get; set; }

        public string Email { get; set; }

        public string ClientName { get; set; }

        public string Comment { get; set; }

        public IAddress Address { get; set; }

        /// <summary>
        /// CreateTime and ExpectedDeliverTime are non-nullable and always carry the source's value;
        /// the nullable times that follow stay null when the source has none for that stage.
        /// </summary>
        public DateTime CreateTime { get; set; }

        public DateTime ExpectedDeliverTime { get; set; }

        public DateTime? ConfirmTime { get; set; }

        public DateTime? CookingFinishTime { get; set; }

        public DateTime? PrintTime { get; set; }

        public DateTime? SendTime { get; set; }

        public DateTime? ActualDeliverTime { get; set; }

        public DateTime? DeliveryCloseTime { get; set; }

        public DateTime? PredictedCookingCompleteTime { get; set; }

        public DateTime? PredictedDeliveryTime { get; set; }

        public bool IsPrintedBillActual { get; set; }

        /// <summary>
        /// Duration and ExpectedDuration are separate nullable values copied independently; neither
        /// is derived from the times above.
        /// </summary>
        public TimeSpan? Duration { get; set; }

        public string CafeAddress { get; set; }

        public bool HasProblem { get; set; }

        public string ProblemComment { get; set; }

        public bool SplitBetweenPersons { get; set; }

        public IMarketingSource MarketingSource { get; set; }

        /// <summary>
        /// Latitude and Longitude are copied one by one; nothing here ties the two together or
        /// checks their ranges.
        /// </summary>
        public double? Latitude { get; set; }

        public double? Longitude { get; set; }

        public int? IndexInCourierRoute { get; set; }

        public bool IsCustomerAuthorizedInIikoBiz { get; set; }

        public string LastVerifiedDeliveryRestrictionsHash { get; set; }

        public string CustomApiData { get; set; }

        public TimeSpan? ExpectedDuration { get; set; }

        #endregion

        #region IDeliveryOrderStub

        /// <summary>
        /// Not assigned by the constructor, unlike MovedToDeliveryId and MovedFromDeliveryId, so it
        /// stays null on every new instance until set.
        /// </summary>
        public Guid? MovedDeliveryId { get; set; }

        #endregion

        #region IOrder

        /// <summary>
        /// FullSum and ResultSum are copied as stored; no sum is recomputed here from Items,
        /// Discounts or Payments.
        /// </summary>
        public decimal FullSum { get; set; }

        public decimal ResultSum { get; set; }

        /// <summary>
        /// The read-only list properties receive whatever list objects the source returns;
        /// replacing one through its setter leaves the source untouched, but the items inside are
        /// the same objects.
        /// </summary>
        public IReadOnlyList<IDiscountItem> Discounts { get; set; }

        public IReadOnlyList<IAppliedDiscountItem> AppliedDiscounts { get; set; }

        public IReadOnlyList<Guid> CustomerIds { get; set; }

        /// <summary>
        /// Never null after construction; a null or empty source list is replaced in the
        /// constructor.
        /// </summary>
        public IReadOnlyList<IOrderGuestItem> Guests { get; set; }

        public IReadOnlyList<IOrderRootItem> Items { get; set; }

        public IReadOnlyList<IPaymentItem> Payments { get; set; }

        public IReadOnlyList<IPaymentItem> Donations { get; set; }

        public OrderStatus Status { get; set; }

        public DateTime OpenTime { get; set; }

        public DateTime? BillTime { get; set; }

        public DateTime? CloseTime { get; set; }

        public int RepeatBillNumber { get; set; }

        public int Number { get; set; }

        public IReadOnlyList<ITable> Tables { get; set; }

        public IUser Waiter { get; set; }

        public IUser Cashier { get; set; }

        public bool IsBanquetOrder { get; set; }

        /// <summary>
        /// Copied as stored, not totalled from the Payments list.
        /// </summary>
        public decimal ProcessedPaymentsSum { get; set; }

        public int EstimatedGuestsCount { get; set; }

        public IOrderType OrderType { get; set; }

        public string OriginName { get; set; }

        public DateTime? PricingTime { get; set; }

        public IReadOnlyList<IOrderCombo> Combos { get; set; }

        public IIikoCard51OrderInfo IikoCard51Info { get; set; }

        public bool WasPrepaid { get; set; }

        public bool IsTopCookingPriority { get; set; }

        public int CookingPriority { get; set; }

        public IPriceCategory PriceCategory { get; set; }

        public string TabName { get; set; }

        public Guid? StornedOrderId { get; set; }

        public Guid LastChangedTerminalId { get; set; }

        #endregion

        #region IVersionedEntity

        /// <summary>
        /// A value copy fixed at construction, so later changes to the source do not update this
        /// snapshot.
        /// </summary>
        public int Revision { get; set; }

        #endregion

        /// <summary>
        /// Filled from the source's Zone like the interface members above.
        /// </summary>
        public string Zone { get; set; }

        /// <summary>
        /// The moved-to and moved-from delivery and terminal group ids are all copied; null means
        /// the source had none.
        /// </summary>
        public Guid? MovedToDeliveryId { get; set; }
        public Guid? MovedFromDeliveryId { get; set; }
        public Guid? MovedToTerminalGroupId { get; set; }
        public Guid? MovedFromTerminalGroupId { get; set; }
        
        public IReadOnlyList<IAppliedDiscountItem> PaymentDiscounts { get; set; }
        
        public IReadOnlyList<IRemovedOrderItem> RemovedItems { get; set; }
        
        /// <summary>
        /// The only mutable collection type here; the constructor stores the IList the source
        /// returns without copying it, so writes through it reach that same list object.
        /// </summary>
        public IList<int> FiscalChequeNumbers { get; set; }
        
        public IReserve Reserve { get; set; }
        public bool IsFastFoodOrder { get; set; }
        public string ExternalNumber { get; set; }
        public Guid? ParentOrderId { get; set; }
        public Guid? GroupOrderId { get; set; }
        public ChequeAdditionalInfo ChequeAdditionalInfo { get; set; }
        /// <summary>
        /// BillCode and IsBonusesSpend are not assigned by the constructor and start as null and
        /// false.
        /// </summary>
        public string BillCode { get; set; }
        public bool IsBonusesSpend { get; set; }

        /// <summary>
        /// Not filled from the source; stays null until assigned.
        /// </summary>
        public PaymentLimit PaymentLimit { get; set; }

        /// <summary>
        /// Copies each member from deliveryOrder in turn, validating nothing; a null deliveryOrder
        /// throws NullReferenceException on the first read. Since no assignment depends on another,
        /// their order has no effect.
        /// </summary>
        public DeliveryOrder(IDeliveryOrder deliveryOrder)
        {
            Id = deliveryOrder.Id;
            SourceId = deliveryOrder.SourceId;
            DeliveryId = deliveryOrder.DeliveryId;
            Client = deliveryOrder.Client;
            Courier = deliveryOrder.Courier;
            ExternalCourierServiceData = deliveryOrder.ExternalCourierServiceData;
            DeliveryOperator = deliveryOrder.DeliveryOperator;
            IsCourierSelectedManually = deliveryOrder.IsCourierSelectedManually;
            DeliveryStatus = deliveryOrder.DeliveryStatus;
            CancelCause = deliveryOrder.CancelCause;
            CancelComment = deliveryOrder.CancelComment;
            CancelTime = deliveryOrder.CancelTime;
            Phone = deliveryOrder.Phone;
            Email = deliveryOrder.Email;
            ClientName = deliveryOrder.ClientName;
            Comment = deliveryOrder.Comment;
            Address = deliveryOrder.Address;
            CreateTime = deliveryOrder.CreateTime;
            ExpectedDeliverTime = deliveryOrder.ExpectedDeliverTime;
            ConfirmTime = deliveryOrder.ConfirmTime;
            CookingFinishTime = deliveryOrder.CookingFinishTime;
            PrintTime = deliveryOrder.PrintTime;
            SendTime = deliveryOrder.SendTime;
            ActualDeliverTime = deliveryOrder.ActualDeliverTime;
            DeliveryCloseTime = deliveryOrder.DeliveryCloseTime;
            PredictedCookingCompleteTime = deliveryOrder.PredictedCookingCompleteTime;
            PredictedDeliveryTime = deliveryOrder.PredictedDeliveryTime;
            IsPrintedBillActual = deliveryOrder.IsPrintedBillActual;
            Duration = deliveryOrder.Duration;
            CafeAddress = deliveryOrder.CafeAddress;
            HasProblem = deliveryOrder.HasProblem;
            ProblemComment = deliveryOrder.ProblemComment;
            SplitBetweenPersons = deliveryOrder.SplitBetweenPersons;
            MarketingSource = deliveryOrder.MarketingSource;
            Latitude = deliveryOrder.Latitude;
            Longitude = deliveryOrder.Longitude;
            IndexInCourierRoute = deliveryOrder.IndexInCourierRoute;
            IsCustomerAuthorizedInIikoBiz = deliveryOrder.IsCustomerAuthorizedInIikoBiz;
            LastVerifiedDeliveryRestrictionsHash = deliveryOrder.LastVerifiedDeliveryRestrictionsHash;
            CustomApiData = deliveryOrder.CustomApiData;
            ExpectedDuration = deliveryOrder.ExpectedDuration;
            MovedFromDeliveryId = deliveryOrder.MovedFromDeliveryId;
            MovedToDeliveryId = deliveryOrder.MovedToDeliveryId;
            FullSum = deliveryOrder.FullSum;
            ResultSum = deliveryOrder.ResultSum;
            Discounts = deliveryOrder.Discounts;
            AppliedDiscounts = deliveryOrder.AppliedDiscounts;
            CustomerIds = deliveryOrder.CustomerIds;
            // A null or empty source list becomes a new empty List so readers can enumerate
            // without a null check. For a null Guests, null?.Any() is null and null == true is
            // false, so the empty list is used; a list of two guests is kept as the same object.
            Guests = (deliveryOrder.Guests?.Any() == true)
                ? deliveryOrder.Guests
                : Enumerable.Empty<IOrderGuestItem>().ToList();
            Items = deliveryOrder.Items;
            Payments = deliveryOrder.Payments;
            Donations = deliveryOrder.Donations;
            Status = deliveryOrder.Status;
            OpenTime = deliveryOrder.OpenTime;
            BillTime = deliveryOrder.BillTime;
            CloseTime = deliveryOrder.CloseTime;
            RepeatBillNumber = deliveryOrder.RepeatBillNumber;
            FiscalChequeNumbers = deliveryOrder.FiscalChequeNumbers;
            Number = deliveryOrder.Number;
            Tables = deliveryOrder.Tables;
            Waiter = deliveryOrder.Waiter;
            Cashier = deliveryOrder.Cashier;
            IsBanquetOrder = deliveryOrder.IsBanquetOrder;
            ProcessedPaymentsSum = deliveryOrder.ProcessedPaymentsSum;
            EstimatedGuestsCount = deliveryOrder.EstimatedGuestsCount;
            OrderType = deliveryOrder.OrderType;
            OriginName = deliveryOrder.OriginName;
            PricingTime = deliveryOrder.PricingTime;
            Combos = deliveryOrder.Combos;
            IikoCard51Info = deliveryOrder.IikoCard51Info;
            WasPrepaid = deliveryOrder.WasPrepaid;
            IsTopCookingPriority = deliveryOrder.IsTopCookingPriority;
            CookingPriority = deliveryOrder.CookingPriority;
            PriceCategory = deliveryOrder.PriceCategory;
            TabName = deliveryOrder.TabName;
            StornedOrderId = deliveryOrder.StornedOrderId;
            LastChangedTerminalId = deliveryOrder.LastChangedTerminalId;
            // Value copy; the snapshot keeps this revision even if the source moves on.
            Revision = deliveryOrder.Revision;
            Zone = deliveryOrder.Zone;
            MovedToTerminalGroupId = deliveryOrder.MovedToTerminalGroupId;
            MovedFromTerminalGroupId = deliveryOrder.MovedFromTerminalGroupId;
            PaymentDiscounts = deliveryOrder.PaymentDiscounts;
            RemovedItems = deliveryOrder.RemovedItems;
            Reserve = deliveryOrder.Reserve;
            IsFastFoodOrder = deliveryOrder.IsFastFoodOrder;
            ExternalNumber = deliveryOrder.ExternalNumber;
            ParentOrderId = deliveryOrder.ParentOrderId;
            GroupOrderId = deliveryOrder.GroupOrderId;
            ChequeAdditionalInfo = deliveryOrder.ChequeAdditionalInfo;
        }

        public void GetObjectData(SerializationInfo info, StreamingContext context) { }
    }
}
