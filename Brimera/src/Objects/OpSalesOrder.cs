using System;
using System.Collections.Generic;
using System.Linq;

namespace Brimera.Objects
{
    /// <summary>
    /// Operational sales order model wrapping a transaction with its details, payments and events.
    ///
    /// This class pairs a SalesOrder with a details dictionary for fast access during operations.
    /// </summary>
    /// <remarks>
    /// Design: Two-tier structure separates persisted transaction data from operational structure.
    /// SalesOrder holds persisted details; the SalesOrderDetails dictionary (keyed by detail id) enables O(1) lookup.
    /// Synchronization between the two must be maintained by mutation code.
    /// </remarks>
    public class OpSalesOrder
    {
        public OpSalesOrder(SalesOrder salesOrder)
        {
            SalesOrderDetails = new Dictionary<Guid, SalesOrderDetail>();
            SalesOrderPayments = new List<SalesOrderPayment>();
            EventLogs = new List<EventLog>();
            PosMachineEvents = new List<PosMachineEvent>();
            // New orders start in Merge mode; IsReadMode and the mobile IsMergeMode flag depend on
            // this value.
            MergeMode = EMergeMode.Merge;
            SalesOrder = salesOrder;
        }
        /// <summary>
        /// The underlying transaction object containing the sales order header and persisted details.
        /// </summary>
        public SalesOrder SalesOrder { get; set; }

        /// <summary>
        /// Operational dictionary of top-level sales order details keyed by detail identifier for O(1) access.
        /// Child details hang under each detail's own SalesOrderDetails collection.
        /// </summary>
        public Dictionary<Guid, SalesOrderDetail> SalesOrderDetails { get; set; }

        /// <summary>
        /// Returns flattened list of all SalesOrderDetails including nested children.
        /// Performs a recursive traversal of each detail's child details.
        /// </summary>
        /// <remarks>
        /// Used for bulk operations that need to process all details regardless of hierarchical depth.
        /// Returns a new list — does not modify the hierarchy.
        /// </remarks>
        public List<SalesOrderDetail> GetLinearSalesOrderDetails()
        {
            // The setter allows a null dictionary, so an empty list is returned rather than
            // throwing.
            if (SalesOrderDetails == null)
            {
                return new List<SalesOrderDetail>();
            }
            List<SalesOrderDetail> linearDetails = new List<SalesOrderDetail>();
            // The walk is depth-first: each parent is added before its children. Dictionary
            // enumeration order is not guaranteed, so top-level order may differ from insertion
            // order.
            foreach (var detail in SalesOrderDetails.Values)
            {
                Populate(linearDetails, detail);
            }
            return linearDetails;
        }
        /// <summary>
        /// The recursion has no cycle guard. A detail that lists itself among its descendants would
        /// recurse without end.
        /// </summary>
        private void Populate(List<SalesOrderDetail> linearDetails, SalesOrderDetail salesOrderDetail)
        {
            linearDetails.Add(salesOrderDetail);
            if (salesOrderDetail.SalesOrderDetails != null)
            {
                foreach (var salesOrderDetailChild in salesOrderDetail.SalesOrderDetails)
                {
                    Populate(linearDetails, salesOrderDetailChild);
                }
            }
        }
        /// <summary>
        /// Payment records applied to this sales order.
        /// </summary>
        public List<SalesOrderPayment> SalesOrderPayments { get; set; }

        /// <summary>
        /// Operational event logs captured during sale processing and state transitions.
        /// </summary>
        public List<EventLog> EventLogs { get; set; }

        /// <summary>
        /// Machine events recorded during order processing.
        /// </summary>
        public List<PosMachineEvent> PosMachineEvents { get; set; }

        /// <summary>
        /// Specifies how this order is combined or opened (e.g. Merge, Read).
        /// </summary>
        public EMergeMode MergeMode { get; set; }

        /// <summary>True when this order was opened in READ mode.</summary>
        public bool IsReadMode { get { return MergeMode == EMergeMode.Read; } }

        /// <summary>
        /// Whether child details are at maximum visibility,
        /// which determines whether they may be edited in merge mode.
        /// </summary>
        public bool IsMaxVisibility { get; set; }

        /// <summary>
        /// The arrays and SalesOrder share their elements with this order. EventLogs is passed as
        /// the same list, so later changes show through.
        /// </summary>
        public SalesOrderMobileObject ToSalesOrderMobileObject()
        {
            return new SalesOrderMobileObject()
            {
                SalesOrder = this.SalesOrder,
                // sent as an array rather than a dictionary to keep the JSON light
                SalesOrderDetails = this.SalesOrderDetails.Values.ToArray(),
                SalesOrderPayments = this.SalesOrderPayments.ToArray(),
                EventLogs = this.EventLogs,
                PosMachineEvents = this.PosMachineEvents.ToArray(),
                IsMergeMode = MergeMode != EMergeMode.Sync,
                IdemPotentId = Guid.NewGuid().ToString()
            };
        }


    }
}
