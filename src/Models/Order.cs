/*
 * Mutable snapshot of an order built from any IOrder: each interface member is a settable
 * auto-property and the constructor copies them from the source. Reference values are shared with
 * the source rather than cloned, and Guests is the only member the constructor changes, turning
 * null or empty into an empty list. Phone, BillCode, IsBonusesSpend, Client and PaymentLimit are
 * not read from the source and keep their defaults until set.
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
	/// Implements both IOrder and IOrderStub but can only be built from an IOrder, since there is
	/// no parameterless constructor.
	/// </summary>
	public sealed class Order : IOrder, IOrderStub
    {
        #region IEntity

        public Guid Id { get; set; }

        #endregion

        #region IOrder

        /// <summary>
        /// Sums are copied as stored; nothing here recomputes them from Items, Discounts or
        /// Payments.
        /// </summary>
        public decimal FullSum { get; set; }

        public decimal ResultSum { get; set; }

        public DateTime OpenTime { get; set; }

        public DateTime? BillTime { get; set; }

        public DateTime? CloseTime { get; set; }

        public int RepeatBillNumber { get; set; }

        public int Number { get; set; }

        public bool IsBanquetOrder { get; set; }

        public decimal ProcessedPaymentsSum { get; set; }

        public int EstimatedGuestsCount { get; set; }

        public string OriginName { get; set; }

        public string Comment { get; set; }

        public DateTime? PricingTime { get; set; }

        public bool WasPrepaid { get; set; }

        public bool IsTopCookingPriority { get; set; }

        public int CookingPriority { get; set; }
        
        public string TabName { get; set; }

        public Guid? StornedOrderId { get; set; }
        
        public Guid LastChangedTerminalId { get; set; }

        #endregion

        #region IVersionedEntity

        /// <summary>
        /// Value copy fixed at construction; later changes to the source do not reach this
        /// snapshot.
        /// </summary>
        public int Revision { get; set; }

        #endregion

        #region IOrderStub

        public OrderStatus Status { get; set; }

		public IIikoCard51OrderInfo IikoCard51Info { get; set; }

		public IReadOnlyList<IDiscountItem> Discounts { get; set; }

		public IReadOnlyList<IAppliedDiscountItem> AppliedDiscounts { get; set; }

        public IReadOnlyList<Guid> CustomerIds { get; set; }
        
        /// <summary>
        /// Never null after construction; the constructor replaces a null or empty source list.
        /// </summary>
        public IReadOnlyList<IOrderGuestItem> Guests { get; set; }
        
        public IPriceCategory PriceCategory { get; set; }

        public IOrderType OrderType { get; set; }

        public IUser Cashier { get; set; }

        public IUser Waiter { get; set; }

        public IReadOnlyList<IPaymentItem> Payments { get; set; }

        public IReadOnlyList<IPaymentItem> Donations { get; set; }

        public IReadOnlyList<ITable> Tables { get; set; }

        public IReadOnlyList<IOrderCombo> Combos { get; set; }

        /// <summary>
        /// Items, Payments and the other read-only lists hold the same list objects the source
        /// returns; replacing one here leaves the source untouched.
        /// </summary>
        public IReadOnlyList<IOrderRootItem> Items { get; set; }

        public IReadOnlyList<IAppliedDiscountItem> PaymentDiscounts { get; set; }

        public IReadOnlyList<IRemovedOrderItem> RemovedItems { get; set; }

        /// <summary>
        /// Holds whatever IList the source returns, without copying it, so writes through this list
        /// reach that same list object.
        /// </summary>
        public IList<int> FiscalChequeNumbers { get; set; }

        public IReserve Reserve { get; set; }

        public bool IsFastFoodOrder { get; set; }

        public string ExternalNumber { get; set; }

        public Guid? ParentOrderId { get; set; }

        public Guid? GroupOrderId { get; set; }

        public ChequeAdditionalInfo ChequeAdditionalInfo { get; set; }

        /// <summary>
        /// Phone, BillCode, IsBonusesSpend and Client are not assigned by the constructor; they
        /// start as null or false.
        /// </summary>
        public string Phone { get; set; }

        public string BillCode { get; set; }

        public bool IsBonusesSpend { get; set; }

        public IClient Client { get; set; }

        #endregion

        #region extra properties

        /// <summary>
        /// Not part of the copy; stays null until assigned.
        /// </summary>
        public PaymentLimit PaymentLimit { get; set; }

        #endregion

        /// <summary>
        /// Copies members one by one from order, validating nothing; a null order throws
        /// NullReferenceException on the first read.
        /// </summary>
        public Order(IOrder order)
        {
            Id = order.Id;
            FullSum = order.FullSum;
            ResultSum = order.ResultSum;
            OpenTime = order.OpenTime;
            BillTime = order.BillTime;
            CloseTime = order.CloseTime;
            RepeatBillNumber = order.RepeatBillNumber;
            Number = order.Number;
            IsBanquetOrder = order.IsBanquetOrder;
            ProcessedPaymentsSum = order.ProcessedPaymentsSum;
            EstimatedGuestsCount = order.EstimatedGuestsCount;
            OriginName = order.OriginName;
            Comment = order.Comment;
            PricingTime = order.PricingTime;
            WasPrepaid = order.WasPrepaid;
            IsTopCookingPriority = order.IsTopCookingPriority;
            CookingPriority = order.CookingPriority;
            TabName = order.TabName;
            StornedOrderId = order.StornedOrderId;
            LastChangedTerminalId = order.LastChangedTerminalId;
            Revision = order.Revision;
            Status = order.Status;
            IikoCard51Info = order.IikoCard51Info;
            Discounts = order.Discounts;
            AppliedDiscounts = order.AppliedDiscounts;
            CustomerIds = order.CustomerIds;
            // A null or empty source list becomes a new empty List; for a null Guests, null?.Any()
            // is null and null == true is false, so the empty list is used, while a non-empty list
            // is kept as the same object.
            Guests = (order.Guests?.Any() == true)
                ? order.Guests
                : Enumerable.Empty<IOrderGuestItem>().ToList();
            PriceCategory = order.PriceCategory;
            OrderType = order.OrderType;
            Cashier = order.Cashier;
            Waiter = order.Waiter;
            Payments = order.Payments;
            Donations = order.Donations;
            Tables = order.Tables;
            Combos = order.Combos;
            Items = order.Items;
            PaymentDiscounts = order.PaymentDiscounts;
            RemovedItems = order.RemovedItems;
            FiscalChequeNumbers = order.FiscalChequeNumbers;
            Reserve = order.Reserve;
            IsFastFoodOrder = order.IsFastFoodOrder;
            ExternalNumber = order.ExternalNumber;
            ParentOrderId = order.ParentOrderId;
            GroupOrderId = order.GroupOrderId;
            ChequeAdditionalInfo = order.ChequeAdditionalInfo;
        }

        public void GetObjectData(SerializationInfo info, StreamingContext context) { }
    }
}
