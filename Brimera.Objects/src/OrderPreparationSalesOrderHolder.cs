/*
 * Holds the preparations shown for one root order and aggregates across all their levels: minimum
 * send status, minimum current print step, detail ids, details and printer document ids. Root
 * values are read from the first preparation and cached. Setting RootSalesOrder assigns the order
 * to every preparation. SetPositionDate writes the date through each preparation down to its
 * levels and into the root cache. Change notifications go through NotifyPropertyChanged from
 * BaseObject.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Brimera.Objects.api.DTO;

namespace Brimera.Objects
{
    public class OrderPreparationSalesOrderHolder : BaseObject
    {
        private string _ProductNameFilter = null;

        public string ProductNameFilter
        {
            get => this._ProductNameFilter;
            set
            {
                if (this._ProductNameFilter == value)
                    return;

                this._ProductNameFilter = value;
                this.NotifyPropertyChanged("ProductNameFilter");
            }
        }

        private UserStore _UserStore = null;

        public UserStore UserStore
        {
            get => this._UserStore;
            set
            {
                // Null is ignored, so once a store is set it can be replaced but not cleared.
                if (this._UserStore == value || value == null)
                    return;
                
                this._UserStore = value;
                this.NotifyPropertyChanged("UserStore");
            }
        }
        private DateTime? _RootPositionDate = null;
        public DateTime RootPositionDate
        {
            get
            {
                // The date is cached from the first preparation, or from the current time when no
                // preparation exists yet; only SetPositionDate replaces it afterwards.
                if (!this._RootPositionDate.HasValue)
                {
                    OrderPreparationSalesOrder OrderPreparationSalesOrder = this.OrderPreparationSalesOrders
                        .FirstOrDefault();

                    this._RootPositionDate = OrderPreparationSalesOrder != null ? OrderPreparationSalesOrder.PositionDate : DateTime.Now;
                }

                return this._RootPositionDate.Value;
            }
        }

        public DateTime? RootOrderDate
        {
            get
            {
                // This value is not cached, and it is null while there are no preparations.
                return this.OrderPreparationSalesOrders
                    .FirstOrDefault()?.OrderDate;
            }
        }

        public DateTime? RootDisplayOrderDate
        {
            get
            {
                // A planification date on the root order takes precedence over the first
                // preparation's display date.
                if (this.RootSalesOrder != null &&
                    this.RootSalesOrder.PlanificationDate != null)
                    return this.RootSalesOrder.PlanificationDate.Value;

                OrderPreparationSalesOrder OrderPreparationSalesOrder = this.OrderPreparationSalesOrders
                    .FirstOrDefault();

                return OrderPreparationSalesOrder?.DisplayOrderDate;
            }
        }

        private SalesOrder _RootSalesOrder = null;
        public SalesOrder RootSalesOrder
        {
            get
            {
                // The root order is taken lazily from the first preparation. While it is still
                // null, each read tries again.
                if (this._RootSalesOrder == null)
                    this._RootSalesOrder = this.OrderPreparationSalesOrders
                        .FirstOrDefault()?.SalesOrder;

                return this._RootSalesOrder;
            }
            set
            {
                if (this._RootSalesOrder == value || value == null)
                    return;

                // An incoming order with the same xModifiedDate as the current one is ignored. For
                // example, a current value of T and an incoming T leave everything unchanged,
                // while an incoming T2 is applied and pushed down.
                if (this._RootSalesOrder != null && this._RootSalesOrder.xModifiedDate == value.xModifiedDate)
                    return;

                this._RootSalesOrder = value;

                foreach (OrderPreparationSalesOrder OrderPreparationSalesOrder in this.OrderPreparationSalesOrders)
                    OrderPreparationSalesOrder.SalesOrder = this._RootSalesOrder;

                this.NotifyPropertyChanged("RootSalesOrder");
                // RootDisplayOrderDate depends on the root order's PlanificationDate, so it is
                // notified as well.
                this.NotifyPropertyChanged("RootDisplayOrderDate");
            }
        }

        public List<string> GetOrderPreparationDocumentIds()
        {
            List<string> documentIds = new List<string>();

            foreach (OrderPreparationSalesOrder preparation in this.OrderPreparationSalesOrders)
            {
                foreach (OrderPreparationSalesOrderLevel level in preparation.OrderPreparationSalesOrderLevels)
                {
                    // Ids are appended without removing duplicates, so an id held by two levels
                    // appears twice, in preparation order and then level order.
                    documentIds.AddRange(level.OrderPreparationPrinterDocumentIds);
                }
            }

            return documentIds;
        }
      
        public string Id { get; set; }
        public object Tag { get; set; }

        private ObservableCollection<OrderPreparationSalesOrder> _OrderPreparationSalesOrders = new ObservableCollection<OrderPreparationSalesOrder>();
        /// <summary>
        /// The collection is exposed without a setter: callers can add or remove items but cannot
        /// swap the instance.
        /// </summary>
        public ObservableCollection<OrderPreparationSalesOrder> OrderPreparationSalesOrders => this._OrderPreparationSalesOrders;

        /// <summary>
        /// Lowest level status above Possible. Example: levels 1, 3, 2 with Possible = 1 give 2;
        /// levels 3, 1, 2 give 2. Empty input gives Requested.
        /// </summary>
        public ESendStatus GetOverallSendStatusGreaterOrEqualRequested()
        {
            int? status = null;
            foreach (var salesOrder in this.OrderPreparationSalesOrders)
            {
                foreach (var level in salesOrder.OrderPreparationSalesOrderLevels)
                {
                    // Levels at or below Possible never count toward the result.
                    if ((int)level.OverallSendStatus > (int)ESendStatus.Possible &&
                        (status == null || (int)level.OverallSendStatus < status))
                        status = (int)level.OverallSendStatus;
                }
                // Checked per preparation, so Requested is only the fallback while no level above
                // Possible has been seen yet.
                if (status == null)
                    status = (int)ESendStatus.Requested;
            }
            return (ESendStatus)status.Value;
        }

        public ESendStatus GetOverallSendStatus()
        {
            int? status = null;
            foreach (var salesOrder in this.OrderPreparationSalesOrders)
            {
                foreach (var level in salesOrder.OrderPreparationSalesOrderLevels)
                {
                    // The lowest numeric level status across every preparation wins.
                    if (status == null || (int)level.OverallSendStatus < status)
                        status = (int)level.OverallSendStatus;
                }
                // A preparation with no levels sets Possible only while nothing else has been
                // found. Later levels can still lower that value.
                if (status == null)
                    status = (int)ESendStatus.Possible;
            }
            return (ESendStatus)status.Value;
        }

        public EPrintLocation GetOverallCurrentStep(EPrintLocation maxStep)
        {
            int? step = null;
            foreach (var salesOrder in this.OrderPreparationSalesOrders)
            {
                foreach (var level in salesOrder.OrderPreparationSalesOrderLevels)
                {
                    // Each level computes its own step against maxStep, and the lowest numeric
                    // step wins. maxStep is the fallback while no level has been seen.
                    var levelStep = level.GetOverallCurrentStep(maxStep);

                    if (step == null || (int)levelStep < step)
                        step = (int)levelStep;
                }
                if (step == null)
                    step = (int)maxStep;
            }
            return (EPrintLocation)step.Value;
        }

        public List<Guid> ExtractSalesOrderDetailIds(ESendStatus? targetSendStatus)
        {            
            List<Guid> result = new List<Guid>();

            foreach (OrderPreparationSalesOrder OrderPreparationSalesOrder in this.OrderPreparationSalesOrders)
                foreach (Guid id in OrderPreparationSalesOrder.ExtractSalesOrderDetailIds(targetSendStatus))
                    if (!result.Contains(id))
                        result.Add(id);

            return result;
        }

        public Dictionary<Guid, SalesOrderDetail> GetSalesOrderDetails(ESendStatus? targetSendStatus, string productNameFilter = null)
        {
            Dictionary<Guid, SalesOrderDetail> results = new Dictionary<Guid, SalesOrderDetail>();

            foreach (OrderPreparationSalesOrder OrderPreparationSalesOrder in this.OrderPreparationSalesOrders)
                foreach (var SalesOrderDetail in OrderPreparationSalesOrder.GetSalesOrderDetails(targetSendStatus).Values)
                {
                    // The filter is an exact, case-sensitive match on Name; a null or empty filter
                    // disables it.
                    if (!string.IsNullOrEmpty(productNameFilter) && SalesOrderDetail.Name != productNameFilter)
                        continue;

                    // When two preparations return the same id, the detail from the earlier
                    // preparation is kept.
                    if (!results.ContainsKey(SalesOrderDetail.SalesOrderDetailId))
                        results.Add(SalesOrderDetail.SalesOrderDetailId, SalesOrderDetail);
                }

            return results;
        }

        public void SetPositionDate(DateTime newPositionDate)
        {
            foreach(var salesOrder in this.OrderPreparationSalesOrders)
                salesOrder.SetPositionDate(newPositionDate);

            // The cache is overwritten directly, so RootPositionDate returns the new date without
            // raising a change notification.
            this._RootPositionDate = newPositionDate;
        }
    }
}
