/*
 * Groups one order's preparation levels and aggregates over them, summing preparation counts,
 * taking the lowest level send status, merging detail ids and details, and reading dates from the
 * first level. Several derived values are cached on first read: OverallSendStatus, PositionDate
 * and OrderDate. Only RecomputeOverallSendStatus refreshes the status cache, and only
 * SetPositionDate refreshes the position date cache. Assigning SalesOrder makes every level
 * refresh its order info, and a registry of parent details by id can be filled, looked up and have
 * its children cleared.
 */
using System;
using System.Linq;
using System.Collections.Generic;

namespace Brimera.Objects
{
    /// <summary>
    /// Top-level container for one order plus its preparation levels.
    /// </summary>
    public class OrderPreparationSalesOrder : BaseObject
    {
        private OrderPreparationSalesOrderHolder _OrderPreparationSalesOrderHolder;
        public OrderPreparationSalesOrderHolder OrderPreparationSalesOrderHolder
        {
            get => this._OrderPreparationSalesOrderHolder;
            set
            {
                // Assigning the same holder again returns early, so no change notification is
                // raised.
                if (this._OrderPreparationSalesOrderHolder == value)
                    return;
                
                this._OrderPreparationSalesOrderHolder = value;
                this.NotifyPropertyChanged("OrderPreparationSalesOrderHolder");
            }
        }
        public DateTime xModifiedDate 
        {
            get => this._xModifiedDate;
            set
            {
                if (this._xModifiedDate == value)
                    return;

                this._xModifiedDate = value;
                this.NotifyPropertyChanged("xModifiedDate");
            }
        }
        /// <summary>
        /// The field starts at DateTime.MinValue, so the first assignment of any other date raises
        /// a notification.
        /// </summary>
        private DateTime _xModifiedDate = DateTime.MinValue;        

        /// <summary>
        /// Forwards to every level in list order; the SalesOrder setter calls this so that levels
        /// follow a newly assigned order.
        /// </summary>
        public void NotifyOrderInfos()
        {
            foreach (OrderPreparationSalesOrderLevel level in this.OrderPreparationSalesOrderLevels)
            {
                level.NotifyOrderInfos();
            }
        }

        /// <summary>
        /// Sum of the preparation counts of all OrderPreparationSalesOrderLevels.
        /// </summary>
        public double PreparationCount
        {
            get
            {
                // The total is recomputed on every read and is not cached; with no levels it is 0.
                double total = 0;
                foreach (OrderPreparationSalesOrderLevel level in this.OrderPreparationSalesOrderLevels)
                {
                    total += level.PreparationCount;
                }
                return total;
            }
        }

        /// <summary>
        /// Cache for OverallSendStatus, where null means not yet computed. Only
        /// RecomputeOverallSendStatus clears it, so changes in level statuses stay hidden until
        /// that method is called.
        /// </summary>
        private ESendStatus? _OverallSendStatus = null;
        public ESendStatus RecomputeOverallSendStatus()
        {
            // The cache is cleared before the getter runs, which makes the getter rebuild the
            // value from the current levels; the notification then lets listeners read the fresh
            // value.
            this._OverallSendStatus = null;
            var value = this.OverallSendStatus;
            this.NotifyPropertyChanged("OverallSendStatus");
            return value;
        }
        public List<Guid> ExtractSalesOrderDetailIds(ESendStatus? targetSendStatus)
        {
            List<Guid> result = new List<Guid>();

            // Ids are merged in level order. An id that several levels return is kept once, at the
            // position where it first appears.
            foreach (OrderPreparationSalesOrderLevel level in this.OrderPreparationSalesOrderLevels)
                foreach (Guid id in level.ExtractSalesOrderDetailIds(targetSendStatus))
                    if (!result.Contains(id))
                        result.Add(id);

            return result;
        }

        internal Dictionary<Guid, SalesOrderDetail> GetSalesOrderDetails(ESendStatus? targetSendStatus)
        {
            Dictionary<Guid, SalesOrderDetail> results = new Dictionary<Guid, SalesOrderDetail>();

            
            // Passes null as the second argument of each level's lookup. When levels return the
            // same SalesOrderDetailId, the instance from the earliest level is kept.
            foreach (OrderPreparationSalesOrderLevel level in this.OrderPreparationSalesOrderLevels)
                foreach (SalesOrderDetail SalesOrderDetail in level.GetSalesOrderDetails(targetSendStatus, null))
                {
                    if (!results.ContainsKey(SalesOrderDetail.SalesOrderDetailId))
                        results.Add(SalesOrderDetail.SalesOrderDetailId, SalesOrderDetail);
                }                    

            return results;
        }

        public ESendStatus OverallSendStatus
        {
            get
            {
                if (this._OverallSendStatus == null)
                {
                    int? status = null;

                    foreach (var level in this.OrderPreparationSalesOrderLevels)
                    {
                        // The lowest numeric status wins. For example, levels whose statuses are
                        // 3, 1 and 2 give 1.
                        if (status == null || (int)level.OverallSendStatus < status)
                            status = (int)level.OverallSendStatus;
                    }

                    // With no levels the status falls back to Possible.
                    if (status == null)
                        status = (int)ESendStatus.Possible;

                    this._OverallSendStatus= (ESendStatus)status.Value;
                }

                return this._OverallSendStatus.Value;
            }
        }

        private PreparationPrinterOrderScreenOptions _Options = null;
        public PreparationPrinterOrderScreenOptions Options
        {
            get => this._Options;
            set
            {
                if (this._Options == value)
                    return;
                
                this._Options = value;
                this.NotifyPropertyChanged("Options");
            }
        }
        private SalesOrder _SalesOrder = null;
        public SalesOrder SalesOrder
        {
            get => this._SalesOrder;
            set
            {
                if (this._SalesOrder == value)
                    return;
                
                this._SalesOrder = value;
                this.NotifyPropertyChanged("SalesOrder");
                // Runs after the notification so each level recomputes its order info against the
                // new order. Assigning the same instance skips both the notification and the
                // refresh.
                this.NotifyOrderInfos();
            }
        }

        /// <summary>
        /// Registry of parent details keyed by id. AddToParentSalesOrderDetails fills it and
        /// GetParentSalesOrderDetail reads it; nothing shown here removes entries.
        /// </summary>
        private Dictionary<Guid, SalesOrderDetail> _ParentSalesOrderDetails = new Dictionary<Guid, SalesOrderDetail>();
        public SalesOrderDetail GetParentSalesOrderDetail(Guid parentSalesOrderDetailId)
        {
            // An unknown id returns null instead of throwing.
            if (this._ParentSalesOrderDetails.ContainsKey(parentSalesOrderDetailId))
                return this._ParentSalesOrderDetails[parentSalesOrderDetailId];

            return null;
        }
        /// <summary>
        /// Clears the child details of the known parent details, optionally limited to one level.
        /// </summary>
        public void RefreshParentDetails(int? level)
        {
            foreach (SalesOrderDetail parent in this._ParentSalesOrderDetails.Values)
            {
                // A null level skips this filter, so every registered parent is cleared.
                if (level != null && parent.Level != level)
                    continue;

                // Only the parent's child list is dropped; the parent itself stays in the
                // registry.
                parent.SalesOrderDetails = null;
            }
        }

        public void AddToParentSalesOrderDetails(IEnumerable<SalesOrderDetail> parents)
        {
            if (parents == null)
                return;

            foreach (var parent in parents)
            {
                // The first registration of an id wins, and later parents with the same id are
                // ignored even when they are different instances.
                if (!this._ParentSalesOrderDetails.ContainsKey(parent.SalesOrderDetailId))
                    this._ParentSalesOrderDetails.Add(parent.SalesOrderDetailId, parent);
            }
        }

        /// <summary>
        /// The list starts empty, so the aggregates on a fresh instance see zero levels: a count of
        /// 0 and a status of Possible.
        /// </summary>
        private List<OrderPreparationSalesOrderLevel> _OrderPreparationSalesOrderLevels = new List<OrderPreparationSalesOrderLevel>();

        public List<OrderPreparationSalesOrderLevel> OrderPreparationSalesOrderLevels
        {
            get
            {
                return this._OrderPreparationSalesOrderLevels;
            }
            set
            {
                if (this._OrderPreparationSalesOrderLevels == value)
                    return;

                // Replacing the list leaves the cached OverallSendStatus, PositionDate and
                // OrderDate as they were computed from the old levels.
                this._OrderPreparationSalesOrderLevels = value;
                this.NotifyPropertyChanged("OrderPreparationSalesOrderLevels");
            }
        }

        public bool IsPreparingOrder { get; set; } = false;

        public EPrintLocation PrintLocations { get; set; }
       
        private DateTime? _PositionDate = null;
        public DateTime PositionDate
        {
            get
            {
                // The value comes from the first level on first read and is cached. With no levels
                // it is the current time at that read, and later reads keep that time until
                // SetPositionDate replaces it.
                if (!this._PositionDate.HasValue)
                {
                    OrderPreparationSalesOrderLevel OrderPreparationSalesOrderLevel = this.OrderPreparationSalesOrderLevels.FirstOrDefault();
                    if (OrderPreparationSalesOrderLevel != null)
                        this._PositionDate = OrderPreparationSalesOrderLevel.PositionDate;
                    else
                        this._PositionDate = DateTime.Now;
                }

                return this._PositionDate.Value;
            }
        }

        private DateTime? _OrderDate = null;
        public DateTime OrderDate
        {
            get
            {
                // The value is cached on first read, from the first level or else from
                // SalesOrder.CreateDate; nothing in this class resets it.
                if (!this._OrderDate.HasValue)
                {
                    OrderPreparationSalesOrderLevel OrderPreparationSalesOrderLevel = this.OrderPreparationSalesOrderLevels.FirstOrDefault();
                    if (OrderPreparationSalesOrderLevel != null)
                        this._OrderDate = OrderPreparationSalesOrderLevel.OrderDate;
                    else
                        this._OrderDate = SalesOrder.CreateDate;
                }

                return this._OrderDate.Value;
            }
        }

        public DateTime? DisplayOrderDate
        {
            get
            {
                OrderPreparationSalesOrderLevel OrderPreparationSalesOrderLevel = this.OrderPreparationSalesOrderLevels.FirstOrDefault();
                // This value is not cached. It prefers the first level's DisplayClaimDate, falls
                // back to that level's OrderDate, and gives null when there are no levels.
                return OrderPreparationSalesOrderLevel?.DisplayClaimDate ?? OrderPreparationSalesOrderLevel?.OrderDate;
            }
        }
        /// <summary>
        /// Writes the date to every level and to the local cache together, so PositionDate matches
        /// the levels without another read from them.
        /// </summary>
        internal void SetPositionDate(DateTime newPositionDate)
        {
            foreach (OrderPreparationSalesOrderLevel OrderPreparationSalesOrderLevel in this.OrderPreparationSalesOrderLevels)
            {
                OrderPreparationSalesOrderLevel.PositionDate = newPositionDate;
            }
            this._PositionDate = newPositionDate;
        }
    }
}
