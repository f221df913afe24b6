/*
 * Gathers order-preparation printer documents and pending sales order ids for twelve printer slots
 * (four bar, four kitchen, four prepa) into one serializable result, then reshapes them for
 * display. Each query takes an EPrintLocation flag set and first collects the arrays of the
 * selected slots in a fixed bar, kitchen, prepa order. GetOrderPreparationSalesOrders builds one
 * order per printer document id, with its details split into levels.
 * GetOrderPreparationSalesOrderHolders calls it and wraps the orders into holders, merging orders
 * that share a sales order id in SalesOrder group mode. Orders and levels are built new on each
 * call and point back to each other through holder, order and LocalTag references.
 */
using Brimera.Objects.Extensions;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace Brimera.Objects
{
    /// <summary>
    /// Data contract carrying the per-slot arrays; the methods below only read those arrays and
    /// build new lists, orders, levels and holders from them.
    /// </summary>
    [DataContract]
    public class OrderPreparationPrinterDocumentResult
    {

        /// <summary>
        /// Deserialize returns null for a null or empty string and does not call ObjectHelper in
        /// that case; any other text goes straight to ObjectHelper.DeserializeObject.
        /// </summary>
        public static OrderPreparationPrinterDocumentResult Deserialize(string item)
        {
            if (string.IsNullOrEmpty(item))
                return null;
            return ObjectHelper.DeserializeObject<OrderPreparationPrinterDocumentResult>(item, false);
        }

        /// <summary>
        /// Counterpart of Deserialize, with the same false flag passed to ObjectHelper, so a round
        /// trip goes through the same helper settings.
        /// </summary>
        public static string Serialize(OrderPreparationPrinterDocumentResult item)
        {
            return ObjectHelper.SerializeObject(item, false);
        }

        /// <summary>
        /// Twelve document arrays, one per printer slot. Any of them may be null; every reader
        /// checks for null or treats it as length zero.
        /// </summary>
        [DataMember]
        public OrderPreparationPrinterDocument[] Documents_BarPrinter1 { get; set; }
        [DataMember]
        public OrderPreparationPrinterDocument[] Documents_BarPrinter2 { get; set; }
        [DataMember]
        public OrderPreparationPrinterDocument[] Documents_BarPrinter3 { get; set; }
        [DataMember]
        public OrderPreparationPrinterDocument[] Documents_BarPrinter4 { get; set; }
        [DataMember]
        public OrderPreparationPrinterDocument[] Documents_KitchenPrinter1 { get; set; }
        [DataMember]
        public OrderPreparationPrinterDocument[] Documents_KitchenPrinter2 { get; set; }
        [DataMember]
        public OrderPreparationPrinterDocument[] Documents_KitchenPrinter3 { get; set; }
        [DataMember]
        public OrderPreparationPrinterDocument[] Documents_KitchenPrinter4 { get; set; }
        [DataMember]
        public OrderPreparationPrinterDocument[] Documents_PrepaPrinter1 { get; set; }
        [DataMember]
        public OrderPreparationPrinterDocument[] Documents_PrepaPrinter2 { get; set; }
        [DataMember]
        public OrderPreparationPrinterDocument[] Documents_PrepaPrinter3 { get; set; }
        [DataMember]
        public OrderPreparationPrinterDocument[] Documents_PrepaPrinter4 { get; set; }

        /// <summary>
        /// Pending sales order ids per slot, parallel to the document arrays. Count ignores them;
        /// only GetDistinctSalesOrderIds reads them.
        /// </summary>
        [DataMember]
        public Guid[] AllPendingSalesOrderIds_BarPrinter1 { get; set; }
        [DataMember]
        public Guid[] AllPendingSalesOrderIds_BarPrinter2 { get; set; }
        [DataMember]
        public Guid[] AllPendingSalesOrderIds_BarPrinter3 { get; set; }
        [DataMember]
        public Guid[] AllPendingSalesOrderIds_BarPrinter4 { get; set; }
        [DataMember]
        public Guid[] AllPendingSalesOrderIds_KitchenPrinter1 { get; set; }
        [DataMember]
        public Guid[] AllPendingSalesOrderIds_KitchenPrinter2 { get; set; }
        [DataMember]
        public Guid[] AllPendingSalesOrderIds_KitchenPrinter3 { get; set; }
        [DataMember]
        public Guid[] AllPendingSalesOrderIds_KitchenPrinter4 { get; set; }
        [DataMember]
        public Guid[] AllPendingSalesOrderIds_PrepaPrinter1 { get; set; }
        [DataMember]
        public Guid[] AllPendingSalesOrderIds_PrepaPrinter2 { get; set; }
        [DataMember]
        public Guid[] AllPendingSalesOrderIds_PrepaPrinter3 { get; set; }
        [DataMember]
        public Guid[] AllPendingSalesOrderIds_PrepaPrinter4 { get; set; }

        /// <summary>
        /// Lets Count add up the slots without null checks: a null array counts as 0.
        /// </summary>
        private int GetLength(OrderPreparationPrinterDocument[] documents)
        {
            if (documents == null)
                return 0;
            return documents.Length;
        }
        /// <summary>
        /// Total number of documents across all twelve slots, regardless of any print location.
        /// Duplicate documents in several slots are counted once per slot.
        /// </summary>
        public int Count
        {
            get
            {
                return GetLength(Documents_BarPrinter1) + GetLength(Documents_BarPrinter2) + GetLength(Documents_BarPrinter3) + GetLength(Documents_BarPrinter4) + GetLength(Documents_KitchenPrinter1) + GetLength(Documents_KitchenPrinter2) + GetLength(Documents_KitchenPrinter3) + GetLength(Documents_KitchenPrinter4) + GetLength(Documents_PrepaPrinter1) + GetLength(Documents_PrepaPrinter2) + GetLength(Documents_PrepaPrinter3) + GetLength(Documents_PrepaPrinter4);
            }
        }

        /// <summary>
        /// Concatenates the id arrays of every selected slot, then removes repeats. For example,
        /// with BarPrinter1 holding {A, B}, KitchenPrinter1 holding {B, C} and flags BarPrinter1 |
        /// KitchenPrinter1, the result holds A, B and C once each.
        /// </summary>
        public List<Guid> GetDistinctSalesOrderIds(EPrintLocation printLocations)
        {
            List<Guid> itemsToReturn = new List<Guid>();
            // A slot is selected only when all bits of its flag are present in printLocations.
            // Null or empty arrays are skipped rather than added.
            if ((printLocations & EPrintLocation.BarPrinter1) == EPrintLocation.BarPrinter1
                && AllPendingSalesOrderIds_BarPrinter1 != null && AllPendingSalesOrderIds_BarPrinter1.Length > 0)
                itemsToReturn.AddRange(AllPendingSalesOrderIds_BarPrinter1);
            if ((printLocations & EPrintLocation.BarPrinter2) == EPrintLocation.BarPrinter2
                && AllPendingSalesOrderIds_BarPrinter2 != null && AllPendingSalesOrderIds_BarPrinter2.Length > 0)
                itemsToReturn.AddRange(AllPendingSalesOrderIds_BarPrinter2);
            if ((printLocations & EPrintLocation.BarPrinter3) == EPrintLocation.BarPrinter3
                && AllPendingSalesOrderIds_BarPrinter3 != null && AllPendingSalesOrderIds_BarPrinter3.Length > 0)
                itemsToReturn.AddRange(AllPendingSalesOrderIds_BarPrinter3);
            if ((printLocations & EPrintLocation.BarPrinter4) == EPrintLocation.BarPrinter4
                && AllPendingSalesOrderIds_BarPrinter4 != null && AllPendingSalesOrderIds_BarPrinter4.Length > 0)
                itemsToReturn.AddRange(AllPendingSalesOrderIds_BarPrinter4);
            if ((printLocations & EPrintLocation.KitchenPrinter1) == EPrintLocation.KitchenPrinter1
                && AllPendingSalesOrderIds_KitchenPrinter1 != null && AllPendingSalesOrderIds_KitchenPrinter1.Length > 0)
                itemsToReturn.AddRange(AllPendingSalesOrderIds_KitchenPrinter1);
            if ((printLocations & EPrintLocation.KitchenPrinter2) == EPrintLocation.KitchenPrinter2
                && AllPendingSalesOrderIds_KitchenPrinter2 != null && AllPendingSalesOrderIds_KitchenPrinter2.Length > 0)
                itemsToReturn.AddRange(AllPendingSalesOrderIds_KitchenPrinter2);
            if ((printLocations & EPrintLocation.KitchenPrinter3) == EPrintLocation.KitchenPrinter3
                && AllPendingSalesOrderIds_KitchenPrinter3 != null && AllPendingSalesOrderIds_KitchenPrinter3.Length > 0)
                itemsToReturn.AddRange(AllPendingSalesOrderIds_KitchenPrinter3);
            if ((printLocations & EPrintLocation.KitchenPrinter4) == EPrintLocation.KitchenPrinter4
                && AllPendingSalesOrderIds_KitchenPrinter4 != null && AllPendingSalesOrderIds_KitchenPrinter4.Length > 0)
                itemsToReturn.AddRange(AllPendingSalesOrderIds_KitchenPrinter4);
            if ((printLocations & EPrintLocation.PrepaPrinter1) == EPrintLocation.PrepaPrinter1
                && AllPendingSalesOrderIds_PrepaPrinter1 != null && AllPendingSalesOrderIds_PrepaPrinter1.Length > 0)
                itemsToReturn.AddRange(AllPendingSalesOrderIds_PrepaPrinter1);
            if ((printLocations & EPrintLocation.PrepaPrinter2) == EPrintLocation.PrepaPrinter2
                && AllPendingSalesOrderIds_PrepaPrinter2 != null && AllPendingSalesOrderIds_PrepaPrinter2.Length > 0)
                itemsToReturn.AddRange(AllPendingSalesOrderIds_PrepaPrinter2);
            if ((printLocations & EPrintLocation.PrepaPrinter3) == EPrintLocation.PrepaPrinter3
                && AllPendingSalesOrderIds_PrepaPrinter3 != null && AllPendingSalesOrderIds_PrepaPrinter3.Length > 0)
                itemsToReturn.AddRange(AllPendingSalesOrderIds_PrepaPrinter3);
            if ((printLocations & EPrintLocation.PrepaPrinter4) == EPrintLocation.PrepaPrinter4
                && AllPendingSalesOrderIds_PrepaPrinter4 != null && AllPendingSalesOrderIds_PrepaPrinter4.Length > 0)
                itemsToReturn.AddRange(AllPendingSalesOrderIds_PrepaPrinter4);

            // Distinct keeps each Guid once even if several slots listed it; the list is always
            // new, and it is empty when nothing is selected.
            return itemsToReturn.Distinct().ToList();
        }


        /// <summary>
        /// Returns a new list with the selected slots' documents in the order bar 1–4, kitchen 1–4,
        /// prepa 1–4. A document present in two selected slots appears twice; the callers below
        /// handle that repeat.
        /// </summary>
        public IEnumerable<OrderPreparationPrinterDocument> GetOrderPreparationPrinterDocuments(EPrintLocation printLocations)
        {
            List<OrderPreparationPrinterDocument> itemsToReturn = new List<OrderPreparationPrinterDocument>();
            // Same all-bits flag test as in GetDistinctSalesOrderIds, with the null and empty
            // checks made before the flag test here.
            if (Documents_BarPrinter1 != null && Documents_BarPrinter1.Length > 0
                && (printLocations & EPrintLocation.BarPrinter1) == EPrintLocation.BarPrinter1)
                itemsToReturn.AddRange(Documents_BarPrinter1);
            if (Documents_BarPrinter2 != null && Documents_BarPrinter2.Length > 0
                && (printLocations & EPrintLocation.BarPrinter2) == EPrintLocation.BarPrinter2)
                itemsToReturn.AddRange(Documents_BarPrinter2);
            if (Documents_BarPrinter3 != null && Documents_BarPrinter3.Length > 0
                && (printLocations & EPrintLocation.BarPrinter3) == EPrintLocation.BarPrinter3)
                itemsToReturn.AddRange(Documents_BarPrinter3);
            if (Documents_BarPrinter4 != null && Documents_BarPrinter4.Length > 0
                && (printLocations & EPrintLocation.BarPrinter4) == EPrintLocation.BarPrinter4)
                itemsToReturn.AddRange(Documents_BarPrinter4);
            if (Documents_KitchenPrinter1 != null && Documents_KitchenPrinter1.Length > 0
                && (printLocations & EPrintLocation.KitchenPrinter1) == EPrintLocation.KitchenPrinter1)
                itemsToReturn.AddRange(Documents_KitchenPrinter1);
            if (Documents_KitchenPrinter2 != null && Documents_KitchenPrinter2.Length > 0
                && (printLocations & EPrintLocation.KitchenPrinter2) == EPrintLocation.KitchenPrinter2)
                itemsToReturn.AddRange(Documents_KitchenPrinter2);
            if (Documents_KitchenPrinter3 != null && Documents_KitchenPrinter3.Length > 0
                && (printLocations & EPrintLocation.KitchenPrinter3) == EPrintLocation.KitchenPrinter3)
                itemsToReturn.AddRange(Documents_KitchenPrinter3);
            if (Documents_KitchenPrinter4 != null && Documents_KitchenPrinter4.Length > 0
                && (printLocations & EPrintLocation.KitchenPrinter4) == EPrintLocation.KitchenPrinter4)
                itemsToReturn.AddRange(Documents_KitchenPrinter4);
            if (Documents_PrepaPrinter1 != null && Documents_PrepaPrinter1.Length > 0
                && (printLocations & EPrintLocation.PrepaPrinter1) == EPrintLocation.PrepaPrinter1)
                itemsToReturn.AddRange(Documents_PrepaPrinter1);
            if (Documents_PrepaPrinter2 != null && Documents_PrepaPrinter2.Length > 0
                && (printLocations & EPrintLocation.PrepaPrinter2) == EPrintLocation.PrepaPrinter2)
                itemsToReturn.AddRange(Documents_PrepaPrinter2);
            if (Documents_PrepaPrinter3 != null && Documents_PrepaPrinter3.Length > 0
                && (printLocations & EPrintLocation.PrepaPrinter3) == EPrintLocation.PrepaPrinter3)
                itemsToReturn.AddRange(Documents_PrepaPrinter3);
            if (Documents_PrepaPrinter4 != null && Documents_PrepaPrinter4.Length > 0
                && (printLocations & EPrintLocation.PrepaPrinter4) == EPrintLocation.PrepaPrinter4)
                itemsToReturn.AddRange(Documents_PrepaPrinter4);
            return itemsToReturn;
        }

        /// <summary>
        /// Flattens the SalesOrderDetails of every selected document into one list, keeping repeats
        /// and document order.
        /// </summary>
        public IEnumerable<SalesOrderDetail> GetSalesOrderDetails(EPrintLocation printLocations)
        {
            var printerDocuments = GetOrderPreparationPrinterDocuments(printLocations);
            var salesOrderDetails = new List<SalesOrderDetail>();
            foreach (var printerDocument in printerDocuments)
            {
                // List.AddRange needs a non-null collection, so each selected document must have
                // SalesOrderDetails set.
                salesOrderDetails.AddRange(printerDocument.SalesOrderDetails);
            }
            return salesOrderDetails;
        }

        /// <summary>
        /// Collects the parent details of the selected documents, keyed by SalesOrderDetailId so
        /// each id appears once.
        /// </summary>
        public IEnumerable<SalesOrderDetail> GeParentSalesOrderDetails(EPrintLocation printLocations)
        {
            var printerDocuments = GetOrderPreparationPrinterDocuments(printLocations);
            var salesOrderDetails = new Dictionary<Guid, SalesOrderDetail>();
            foreach (var printerDocument in printerDocuments)
            {
                // Documents with no parent details, whether the list is null or empty, add
                // nothing.
                if (printerDocument.ParentSalesOrderDetails != null
                    && printerDocument.ParentSalesOrderDetails.Count > 0)
                {
                    foreach (var saleOrderDetail in printerDocument.ParentSalesOrderDetails)
                    {
                        // The first detail seen for an id wins; later ones with the same id, even
                        // from another slot, are ignored.
                        if (!salesOrderDetails.ContainsKey(saleOrderDetail.SalesOrderDetailId))
                            salesOrderDetails.Add(saleOrderDetail.SalesOrderDetailId, saleOrderDetail);
                    }
                }
            }
            // Returns the dictionary's value collection directly rather than a copied list.
            return salesOrderDetails.Values;
        }

        /// <summary>
        /// Builds display holders from the orders of GetOrderPreparationSalesOrders. In SalesOrder
        /// group mode it makes one holder per SalesOrderId; in any other mode it makes one holder
        /// per order.
        /// </summary>
        public IEnumerable<OrderPreparationSalesOrderHolder> GetOrderPreparationSalesOrderHolders(PreparationPrinterOrderScreenOptions options)
        {
            // Each call produces new orders and levels, so the merging below changes only objects
            // built for this call.
            var orderPreparationSalesOrders = GetOrderPreparationSalesOrders(options);

            var orderPreparationSalesOrderHolders = new List<OrderPreparationSalesOrderHolder>();
            // In SalesOrder mode, orders after the first one with the same SalesOrderId are not
            // added to the holder; their levels and details are folded into the holder's first
            // order.
            if (options.DocumentGroupMode == EPrintPreparationDocumentGroupMode.SalesOrder)
            {
                var orderPreparationSalesOrderHolderById = new Dictionary<Guid, OrderPreparationSalesOrderHolder>();
                foreach (var orderPreparationSalesOrder in orderPreparationSalesOrders)
                {
                    // First order for this SalesOrderId: it becomes the holder's only order, and
                    // the holder Id is the sales order id as text.
                    if (!orderPreparationSalesOrderHolderById.ContainsKey(orderPreparationSalesOrder.SalesOrder.SalesOrderId))
                    {
                        OrderPreparationSalesOrderHolder orderPreparationSalesOrderHolder = new OrderPreparationSalesOrderHolder();
                        orderPreparationSalesOrder.OrderPreparationSalesOrderHolder = orderPreparationSalesOrderHolder;

                        orderPreparationSalesOrderHolder.OrderPreparationSalesOrders.Add(orderPreparationSalesOrder);
                        orderPreparationSalesOrderHolder.Id = orderPreparationSalesOrder.SalesOrder.SalesOrderId.ToString();
                        orderPreparationSalesOrderHolderById.Add(orderPreparationSalesOrder.SalesOrder.SalesOrderId, orderPreparationSalesOrderHolder);

                    }
                    else
                    {
                        // A repeat sales order: the incoming order is pointed at the existing
                        // holder, and the holder's first order takes the incoming order's
                        // SalesOrder, so the last order enumerated supplies it.
                        OrderPreparationSalesOrderHolder orderPreparationSalesOrderHolder = orderPreparationSalesOrderHolderById[orderPreparationSalesOrder.SalesOrder.SalesOrderId];
                        orderPreparationSalesOrder.OrderPreparationSalesOrderHolder = orderPreparationSalesOrderHolder;
                        var salesOrder = orderPreparationSalesOrderHolder.OrderPreparationSalesOrders.FirstOrDefault();
                        salesOrder.SalesOrder = orderPreparationSalesOrder.SalesOrder;
                        foreach (var newLevel in orderPreparationSalesOrder.OrderPreparationSalesOrderLevels.ToArray())
                        {
                            orderPreparationSalesOrder.OrderPreparationSalesOrderHolder = orderPreparationSalesOrderHolder;
                            // Matches levels by Level number; the first level in the existing
                            // order with that number receives the merge.
                            var level = salesOrder.OrderPreparationSalesOrderLevels.Where(it => it.Level == newLevel.Level).FirstOrDefault();

                            // The target order has no such level, so the incoming level object
                            // itself is moved over, its back reference is set to the target order
                            // and the level list is re-sorted by Level, then OrderDate.
                            if (level == null)
                            {
                                newLevel.OrderPreparationSalesOrder = salesOrder;
                                salesOrder.OrderPreparationSalesOrderLevels.Add(newLevel);
                                salesOrder.OrderPreparationSalesOrderLevels = salesOrder.OrderPreparationSalesOrderLevels.OrderBy(it => it.Level).ThenBy(it => it.OrderDate).ToList(); ;
                            }
                            else
                            {
                                // The level exists already: its printer document ids are merged
                                // in, then the incoming details are merged one by one into its
                                // SalesOrderDetails dictionary.
                                level.MergeOrderPreparationPrinterDocumentIds(newLevel.OrderPreparationPrinterDocumentIds);
                                foreach (var salesOrderDetail in newLevel.SalesOrderDetails.Values.ToArray())
                                {                                    
                                    // Each incoming detail is tagged with the surviving level
                                    // whether it is merged or added, so it no longer points at the
                                    // discarded level.
                                    salesOrderDetail.LocalTag = level;
                                    if (level.SalesOrderDetails.ContainsKey(salesOrderDetail.SalesOrderDetailId))
                                    {
                                        var existingSalesOrderDetail = level.SalesOrderDetails[salesOrderDetail.SalesOrderDetailId];
                                        // For a detail id present in both, the existing entry
                                        // takes the incoming SendStatus when
                                        // ESendStatus.IsLessThan says the incoming one is lower,
                                        // so the lower status is kept.
                                        if (((ESendStatus)salesOrderDetail.SendStatus).IsLessThan(existingSalesOrderDetail.SendStatus))
                                            existingSalesOrderDetail.SendStatus = salesOrderDetail.SendStatus;
                                        // The child SalesOrderDetails arrays are concatenated,
                                        // existing first, then incoming: children [a] and [b] give
                                        // [a, b].
                                        var salesOrderDetails = level.SalesOrderDetails[salesOrderDetail.SalesOrderDetailId].SalesOrderDetails.ToList();
                                        salesOrderDetails.AddRange(salesOrderDetail.SalesOrderDetails);
                                        level.SalesOrderDetails[salesOrderDetail.SalesOrderDetailId].SalesOrderDetails = salesOrderDetails.ToArray();
                                    }
                                    else
                                        level.SalesOrderDetails.Add(salesOrderDetail.SalesOrderDetailId, salesOrderDetail);
                                }
                            }
                        }
                    }
                }
                orderPreparationSalesOrderHolders.AddRange(orderPreparationSalesOrderHolderById.Values);
            }
            else
            {
                // Any other group mode: each order gets its own holder, and the order's back
                // reference is set before the Id is computed.
                foreach (var orderPreparationSalesOrder in orderPreparationSalesOrders)
                {
                    OrderPreparationSalesOrderHolder orderPreparationSalesOrderHolder = new OrderPreparationSalesOrderHolder();
                    orderPreparationSalesOrder.OrderPreparationSalesOrderHolder = orderPreparationSalesOrderHolder;
                    orderPreparationSalesOrderHolder.OrderPreparationSalesOrders.Add(orderPreparationSalesOrder);
                    // The holder Id is the holder's document ids joined with "|". For ids d1 and
                    // d2 it is "d1|d2".
                    var ids = orderPreparationSalesOrderHolder.GetOrderPreparationDocumentIds();
                    orderPreparationSalesOrderHolder.Id = string.Join("|", ids.ToArray());
                    orderPreparationSalesOrderHolders.Add(orderPreparationSalesOrderHolder);
                }
            }
            return orderPreparationSalesOrderHolders;

        }

        /// <summary>
        /// Builds one OrderPreparationSalesOrder per printer document id from the documents
        /// selected by options.PrintLocations. It then adds the sync details from
        /// options.SyncPrintLocations and sorts each order's levels by Level.
        /// </summary>
        public IEnumerable<OrderPreparationSalesOrder> GetOrderPreparationSalesOrders(PreparationPrinterOrderScreenOptions options)
        {
            // Keyed by OrderPreparationPrinterDocumentId rather than by sales order, so two
            // documents for the same sales order give two orders.
            var orderPreparationSalesOrders = new Dictionary<string, OrderPreparationSalesOrder>();

            // Documents are taken oldest OrderDate first, so a level created here takes the
            // OrderDate and PositionDate of the earliest document that has details at that level.
            foreach (var document in GetOrderPreparationPrinterDocuments(options.PrintLocations).OrderBy(it => it.OrderDate))
            {
                // The first document with this id creates the order. A later one with the same id,
                // such as the same document in two selected slots, goes to the else branch.
                if (!orderPreparationSalesOrders.ContainsKey(document.OrderPreparationPrinterDocumentId))
                {
                    orderPreparationSalesOrders.Add(document.OrderPreparationPrinterDocumentId,
                        new OrderPreparationSalesOrder()
                        {
                            Options = options,
                            PrintLocations = options.PrintLocations,
                            SalesOrder = document.SalesOrder,
                        });
                    var order = orderPreparationSalesOrders[document.OrderPreparationPrinterDocumentId];

                    // PrintLocations is first set from the options in the initializer, then
                    // replaced by the document's own PrintLocation. The later-document branch does
                    // not change it.
                    order.PrintLocations = document.PrintLocation;

                    // Details are grouped by Level in ascending order, and each group is added to
                    // the order's level with that number, which is created when missing.
                    foreach (var group in document.SalesOrderDetails.GroupBy(it => it.Level).OrderBy(it => it.Key))
                    {
                        OrderPreparationSalesOrderLevel currentSalesOrderLevel = order.OrderPreparationSalesOrderLevels.Where(it => it.Level == group.Key).FirstOrDefault();
                        if (currentSalesOrderLevel == null)
                        {
                            currentSalesOrderLevel = new OrderPreparationSalesOrderLevel();
                            currentSalesOrderLevel.OrderDate = document.OrderDate;
                            currentSalesOrderLevel.PositionDate = document.PositionDate;
                            currentSalesOrderLevel.Level = group.Key;
                            currentSalesOrderLevel.OrderPreparationSalesOrder = order;
                            order.OrderPreparationSalesOrderLevels.Add(currentSalesOrderLevel);
                        }
                        var salesOrderDetailsInLevel = group.ToList();
                        // Adds filtered clones of the group's details to the level and merges
                        // repeats of a detail id into one entry.
                        AddSalesOrderDetailsInLevel(currentSalesOrderLevel, salesOrderDetailsInLevel);

                        // The document id is recorded on the level only once, and only if the
                        // level holds at least one detail, so a level whose details were all
                        // filtered out does not list the document.
                        if (!currentSalesOrderLevel.OrderPreparationPrinterDocumentIds.Contains(document.OrderPreparationPrinterDocumentId)
                        && currentSalesOrderLevel.SalesOrderDetails.Count > 0)
                            currentSalesOrderLevel.OrderPreparationPrinterDocumentIds.Add(document.OrderPreparationPrinterDocumentId);

                    }
                    // Parent details of every document for this id are handed to the order, in the
                    // same way in both branches.
                    order.AddToParentSalesOrderDetails(document.ParentSalesOrderDetails);
                }
                else
                {
                    // A repeat document id: the order keeps whichever SalesOrder has the later
                    // xModifiedDate; on equal dates the first one stays.
                    OrderPreparationSalesOrder orderPreparationSalesOrder = orderPreparationSalesOrders[document.OrderPreparationPrinterDocumentId];
                    // The comparison reads xModifiedDate on both SalesOrder objects, so both
                    // documents must carry a SalesOrder.
                    if (orderPreparationSalesOrder.SalesOrder.xModifiedDate < document.SalesOrder.xModifiedDate)
                        orderPreparationSalesOrder.SalesOrder = document.SalesOrder;
                    foreach (var group in document.SalesOrderDetails.GroupBy(it => it.Level).OrderBy(it => it.Key))
                    {
                        OrderPreparationSalesOrderLevel currentSalesOrderLevel = orderPreparationSalesOrder.OrderPreparationSalesOrderLevels.Where(it => it.Level == group.Key).FirstOrDefault();
                        if (currentSalesOrderLevel == null)
                        {
                            currentSalesOrderLevel = new OrderPreparationSalesOrderLevel();
                            currentSalesOrderLevel.Level = group.Key;
                            currentSalesOrderLevel.OrderDate = document.OrderDate;
                            currentSalesOrderLevel.PositionDate = document.PositionDate;
                            currentSalesOrderLevel.OrderPreparationSalesOrder = orderPreparationSalesOrder;
                            orderPreparationSalesOrder.OrderPreparationSalesOrderLevels.Add(currentSalesOrderLevel);
                        }
                        var salesOrderDetails = group.ToList();
                        AddSalesOrderDetailsInLevel(currentSalesOrderLevel, salesOrderDetails);
                        if (!currentSalesOrderLevel.OrderPreparationPrinterDocumentIds.Contains(document.OrderPreparationPrinterDocumentId)
                        && currentSalesOrderLevel.SalesOrderDetails.Count > 0)
                            currentSalesOrderLevel.OrderPreparationPrinterDocumentIds.Add(document.OrderPreparationPrinterDocumentId);
                    }
                    orderPreparationSalesOrder.AddToParentSalesOrderDetails(document.ParentSalesOrderDetails);
                }
            }

            // Sync pass: documents from options.SyncPrintLocations contribute only to orders whose
            // document id was already built above; other sync documents are ignored.
            foreach (var syncDocument in GetOrderPreparationPrinterDocuments(options.SyncPrintLocations))
            {
                if (orderPreparationSalesOrders.ContainsKey(syncDocument.OrderPreparationPrinterDocumentId))
                {
                    OrderPreparationSalesOrder orderPreparationSalesOrder = orderPreparationSalesOrders[syncDocument.OrderPreparationPrinterDocumentId];

                    // These groups are not sorted, and levels may be created here in any order,
                    // which is why every order's levels are re-sorted at the end.
                    foreach (var group in syncDocument.SalesOrderDetails.GroupBy(it => it.Level))
                    {
                        OrderPreparationSalesOrderLevel currentSalesOrderLevel = orderPreparationSalesOrder.OrderPreparationSalesOrderLevels.Where(it => it.Level == group.Key).FirstOrDefault();
                        if (currentSalesOrderLevel == null)
                        {
                            currentSalesOrderLevel = new OrderPreparationSalesOrderLevel();
                            currentSalesOrderLevel.OrderDate = syncDocument.OrderDate;
                            currentSalesOrderLevel.PositionDate = syncDocument.PositionDate;
                            currentSalesOrderLevel.Level = group.Key;
                            currentSalesOrderLevel.OrderPreparationSalesOrder = orderPreparationSalesOrder;
                            orderPreparationSalesOrder.OrderPreparationSalesOrderLevels.Add(currentSalesOrderLevel);
                        }
                        // Sync details are stored as the document's own objects, not clones, and
                        // the first detail per id wins. Setting LocalTag therefore changes the
                        // detail held by the document.
                        foreach (var salesOrderDetail in group)
                        {
                            if (!currentSalesOrderLevel.SyncSalesOrderDetails.ContainsKey(salesOrderDetail.SalesOrderDetailId))
                            {
                                salesOrderDetail.LocalTag = currentSalesOrderLevel;
                                currentSalesOrderLevel.SyncSalesOrderDetails.Add(salesOrderDetail.SalesOrderDetailId, salesOrderDetail);
                            }
                        }
                    }
                }
            }

            // Final sort by Level for every order. OrderBy keeps the existing relative order of
            // levels with the same number.
            foreach (var orderPreparationSalesOrder in orderPreparationSalesOrders.Values)
            {
                orderPreparationSalesOrder.OrderPreparationSalesOrderLevels = orderPreparationSalesOrder.OrderPreparationSalesOrderLevels.OrderBy(it => it.Level).ToList();
            }
            return orderPreparationSalesOrders.Values;
        }

        /// <summary>
        /// Adds the details of one level to orderLevel.SalesOrderDetails, keyed by
        /// SalesOrderDetailId. orderLevel must not be null, since its Level and SalesOrderDetails
        /// are read without checks.
        /// </summary>
        public static void AddSalesOrderDetailsInLevel(OrderPreparationSalesOrderLevel orderLevel, List<SalesOrderDetail> salesOrderDetailsInLevel)
        {
            // The product name filter comes through level, order and holder; if any link or the
            // filter is null or empty, every detail at the level passes.
            var productNameFilter = orderLevel?.OrderPreparationSalesOrder?.OrderPreparationSalesOrderHolder?.ProductNameFilter;
            foreach (var salesOrderDetail in salesOrderDetailsInLevel)
            {
                // Details of another Level are skipped. With a filter set, only details whose Name
                // equals it exactly, case included, are kept.
                if (salesOrderDetail.Level == orderLevel.Level
                            && (string.IsNullOrEmpty(productNameFilter) || !(salesOrderDetail.Name != productNameFilter))
                            )
                {
                    // The stored detail is a clone, so changes to it or its LocalTag leave the
                    // source document's detail as it is.
                    var newSalesOrderDetail = SalesOrderDetail.Clone(salesOrderDetail);
                    // New id: the clone is stored and tagged with this level.
                    if (!orderLevel.SalesOrderDetails.ContainsKey(newSalesOrderDetail.SalesOrderDetailId))
                    {
                        newSalesOrderDetail.LocalTag = orderLevel;
                        orderLevel.SalesOrderDetails.Add(newSalesOrderDetail.SalesOrderDetailId, newSalesOrderDetail);
                    }
                    else
                    {
                        // same salesOrderDetailId already exists
                        var salesOrderDetails = orderLevel.SalesOrderDetails[newSalesOrderDetail.SalesOrderDetailId].SalesOrderDetails.ToList();
                        // Repeat id: only the clone's child SalesOrderDetails are appended to the
                        // stored entry's array, and the rest of the clone is dropped. Stored
                        // children [a] plus incoming [b] give [a, b].
                        salesOrderDetails.AddRange(newSalesOrderDetail.SalesOrderDetails);
                        orderLevel.SalesOrderDetails[newSalesOrderDetail.SalesOrderDetailId].SalesOrderDetails = salesOrderDetails.ToArray();
                    }
                }
            }
        }

        /// <summary>
        /// Set to the local time when the object is built; it is separate from the documents' own
        /// xModifiedDate values used by GetxModifiedDateMax.
        /// </summary>
        [DataMember]
        public DateTime xModifiedDate { get; set; } = DateTime.Now;

        /// <summary>
        /// Latest xModifiedDate among the selected documents, or null when no document is selected.
        /// </summary>
        public DateTime? GetxModifiedDateMax(EPrintLocation printLocations)
        {
            // Count > 0 skips building the list when every slot is empty. When some slot is not
            // empty, the selected documents are gathered once for Any and again for Max.
            if (Count > 0 && GetOrderPreparationPrinterDocuments(printLocations).Any())
            {
                // Max runs only on a non-empty sequence here, so the empty case returns null
                // instead of Max throwing.
                return GetOrderPreparationPrinterDocuments(printLocations).Max(it => it.xModifiedDate);
            }
            else
            {
                return null;
            }
        }

    }
}
