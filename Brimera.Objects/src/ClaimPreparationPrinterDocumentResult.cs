/*
 * Holds preparation printer documents split into twelve arrays, one per bar, kitchen and prepa
 * printer, and turns them into flat lists chosen by an EPrintLocation bit mask. Deserialize and
 * Serialize round-trip the whole object as a string through ObjectHelper. Every query starts from
 * GetClaimPreparationPrinterDocuments. GetClaimPreparationSalesOrders merges documents sharing an
 * id into one ClaimPreparationSalesOrder and then adds sync details from a second mask.
 * GetClaimPreparationSalesOrderHolders wraps those results, grouped by sales order or one per
 * item. Each call builds new lists, so results are not cached between calls.
 */
using Brimera.Objects;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;

namespace Brimera.Objects
{
    [DataContract]
    public class ClaimPreparationPrinterDocumentResult
    {


        public static ClaimPreparationPrinterDocumentResult Deserialize(string item)
        {
            // A null or empty string returns null without calling the deserializer, so callers
            // must handle a null result.
            if (string.IsNullOrEmpty(item))
            {
                return null;
            }
            else
            {
                return ObjectHelper.DeserializeObject<ClaimPreparationPrinterDocumentResult>(item, false);
            }
        }


        public static string Serialize(ClaimPreparationPrinterDocumentResult item)
        {
            return ObjectHelper.SerializeObject(item, false);
        }







        /// <summary>
        /// Each array may be null; GetLength and GetClaimPreparationPrinterDocuments both treat
        /// null as empty.
        /// </summary>
        [DataMember]
        public ClaimPreparationPrinterDocument[] Documents_BarPrinter1 { get; set; }
        [DataMember]
        public ClaimPreparationPrinterDocument[] Documents_BarPrinter2 { get; set; }
        [DataMember]
        public ClaimPreparationPrinterDocument[] Documents_BarPrinter3 { get; set; }
        [DataMember]
        public ClaimPreparationPrinterDocument[] Documents_BarPrinter4 { get; set; }
        [DataMember]
        public ClaimPreparationPrinterDocument[] Documents_KitchenPrinter1 { get; set; }
        [DataMember]
        public ClaimPreparationPrinterDocument[] Documents_KitchenPrinter2 { get; set; }
        [DataMember]
        public ClaimPreparationPrinterDocument[] Documents_KitchenPrinter3 { get; set; }
        [DataMember]
        public ClaimPreparationPrinterDocument[] Documents_KitchenPrinter4 { get; set; }
        [DataMember]
        public ClaimPreparationPrinterDocument[] Documents_PrepaPrinter1 { get; set; }
        [DataMember]
        public ClaimPreparationPrinterDocument[] Documents_PrepaPrinter2 { get; set; }
        [DataMember]
        public ClaimPreparationPrinterDocument[] Documents_PrepaPrinter3 { get; set; }
        [DataMember]
        public ClaimPreparationPrinterDocument[] Documents_PrepaPrinter4 { get; set; }


        /// <summary>
        /// Treating null as length 0 lets Count add up all twelve arrays without null checks at
        /// each term.
        /// </summary>
        int GetLength(ClaimPreparationPrinterDocument[] documents)
        {
            if (documents == null) { return 0; }
            return documents.Length;
        }


        /// <summary>
        /// Sums every array whatever mask a caller later uses. For example, 2 documents in
        /// BarPrinter1, 3 in KitchenPrinter2 and all others null gives 5.
        /// </summary>
        public int Count
        {
            get
            {
                return GetLength(Documents_BarPrinter1) +
                    GetLength(Documents_BarPrinter2) +
                    GetLength(Documents_BarPrinter3) +
                    GetLength(Documents_BarPrinter4) +
                    GetLength(Documents_KitchenPrinter1) +
                    GetLength(Documents_KitchenPrinter2) +
                    GetLength(Documents_KitchenPrinter3) +
                    GetLength(Documents_KitchenPrinter4) +
                    GetLength(Documents_PrepaPrinter1) +
                    GetLength(Documents_PrepaPrinter2) +
                    GetLength(Documents_PrepaPrinter3) +
                    GetLength(Documents_PrepaPrinter4);
            }
        }


        /// <summary>
        /// An array is added only when it is non-empty and all bits of its location are set in
        /// printLocations. The output always follows the fixed order bar 1 to 4, kitchen 1 to 4,
        /// then prepa 1 to 4. For example, BarPrinter1 | PrepaPrinter2 yields the bar 1 documents
        /// followed by the prepa 2 documents. A document present in two selected arrays appears
        /// twice, because nothing here removes duplicates.
        /// </summary>
        public IEnumerable<ClaimPreparationPrinterDocument> GetClaimPreparationPrinterDocuments(EPrintLocation printLocations)
        {
            List<ClaimPreparationPrinterDocument> rt = new List<ClaimPreparationPrinterDocument>();

            if (Documents_BarPrinter1 != null && Documents_BarPrinter1.Length > 0 && (EPrintLocation.BarPrinter1 & printLocations) == EPrintLocation.BarPrinter1)
            {
                rt.AddRange(Documents_BarPrinter1);
            }

            if (Documents_BarPrinter2 != null && Documents_BarPrinter2.Length > 0 && (EPrintLocation.BarPrinter2 & printLocations) == EPrintLocation.BarPrinter2)
            {
                rt.AddRange(Documents_BarPrinter2);
            }

            if (Documents_BarPrinter3 != null && Documents_BarPrinter3.Length > 0 && (EPrintLocation.BarPrinter3 & printLocations) == EPrintLocation.BarPrinter3)
            {
                rt.AddRange(Documents_BarPrinter3);
            }

            if (Documents_BarPrinter4 != null && Documents_BarPrinter4.Length > 0 && (EPrintLocation.BarPrinter4 & printLocations) == EPrintLocation.BarPrinter4)
            {
                rt.AddRange(Documents_BarPrinter4);
            }

            if (Documents_KitchenPrinter1 != null && Documents_KitchenPrinter1.Length > 0 && (EPrintLocation.KitchenPrinter1 & printLocations) == EPrintLocation.KitchenPrinter1)
            {
                rt.AddRange(Documents_KitchenPrinter1);
            }

            if (Documents_KitchenPrinter2 != null && Documents_KitchenPrinter2.Length > 0 && (EPrintLocation.KitchenPrinter2 & printLocations) == EPrintLocation.KitchenPrinter2)
            {
                rt.AddRange(Documents_KitchenPrinter2);
            }

            if (Documents_KitchenPrinter3 != null && Documents_KitchenPrinter3.Length > 0 && (EPrintLocation.KitchenPrinter3 & printLocations) == EPrintLocation.KitchenPrinter3)
            {
                rt.AddRange(Documents_KitchenPrinter3);
            }

            if (Documents_KitchenPrinter4 != null && Documents_KitchenPrinter4.Length > 0 && (EPrintLocation.KitchenPrinter4 & printLocations) == EPrintLocation.KitchenPrinter4)
            {
                rt.AddRange(Documents_KitchenPrinter4);
            }

            if (Documents_PrepaPrinter1 != null && Documents_PrepaPrinter1.Length > 0 && (EPrintLocation.PrepaPrinter1 & printLocations) == EPrintLocation.PrepaPrinter1)
            {
                rt.AddRange(Documents_PrepaPrinter1);
            }

            if (Documents_PrepaPrinter2 != null && Documents_PrepaPrinter2.Length > 0 && (EPrintLocation.PrepaPrinter2 & printLocations) == EPrintLocation.PrepaPrinter2)
            {
                rt.AddRange(Documents_PrepaPrinter2);
            }

            if (Documents_PrepaPrinter3 != null && Documents_PrepaPrinter3.Length > 0 && (EPrintLocation.PrepaPrinter3 & printLocations) == EPrintLocation.PrepaPrinter3)
            {
                rt.AddRange(Documents_PrepaPrinter3);
            }

            if (Documents_PrepaPrinter4 != null && Documents_PrepaPrinter4.Length > 0 && (EPrintLocation.PrepaPrinter4 & printLocations) == EPrintLocation.PrepaPrinter4)
            {
                rt.AddRange(Documents_PrepaPrinter4);
            }

            return rt;
        }


        /// <summary>
        /// Concatenates the details of every selected document in document order, keeping
        /// duplicates when documents share a detail.
        /// </summary>
        public IEnumerable<SalesOrderDetail> GetSalesOrderDetails(EPrintLocation printLocations)
        {
            var items = GetClaimPreparationPrinterDocuments(printLocations);
            List<SalesOrderDetail> rt = new List<SalesOrderDetail>();
            foreach (var i in items)
            {
                rt.AddRange(i.SalesOrderDetails);
            }
            return rt;
        }

        /// <summary>
        /// Keeps only the first detail seen for each SalesOrderDetailId. For example, details A, B,
        /// then A2 with the same id as A give A and B.
        /// </summary>
        public IEnumerable<SalesOrderDetail> GetDistinctSalesOrderDetails(EPrintLocation printLocations)
        {
            Dictionary<Guid, SalesOrderDetail> map = new Dictionary<Guid, SalesOrderDetail>();
            var items = GetSalesOrderDetails(printLocations);
            foreach (var i in items)
            {
                if (!map.ContainsKey(i.SalesOrderDetailId))
                {
                    map.Add(i.SalesOrderDetailId, i);
                }
            }
            return map.Values;
        }


        /// <summary>
        /// In SalesOrder group mode, items with the same SalesOrderId share one holder, filled in
        /// the order the items arrive. Any other mode gives each item its own holder. For example,
        /// three items where two share a sales order give two holders in SalesOrder mode and three
        /// otherwise.
        /// </summary>
        public IEnumerable<ClaimPreparationSalesOrderHolder> GetClaimPreparationSalesOrderHolders(PreparationPrinterClaimScreenOptions options)
        {
            var cpsos = GetClaimPreparationSalesOrders(options);
            List<ClaimPreparationSalesOrderHolder> images = new List<ClaimPreparationSalesOrderHolder>();
            if (options.DocumentGroupMode == EPrintPreparationDocumentGroupMode.SalesOrder)
            {
                Dictionary<Guid, ClaimPreparationSalesOrderHolder> map = new Dictionary<Guid, ClaimPreparationSalesOrderHolder>();
                foreach (var i in cpsos)
                {
                    if (!map.ContainsKey(i.SalesOrder.SalesOrderId))
                    {
                        ClaimPreparationSalesOrderHolder holder = new ClaimPreparationSalesOrderHolder();
                        // The item's back-reference to its holder is set here and again at the
                        // else branch, so every item points at the holder that contains it.
                        i.ClaimPreparationSalesOrderHolder = holder;
                        holder.ClaimPreparationSalesOrders.Add(i);
                        map.Add(i.SalesOrder.SalesOrderId, holder);
                    }
                    else
                    {
                        i.ClaimPreparationSalesOrderHolder = map[i.SalesOrder.SalesOrderId];
                        map[i.SalesOrder.SalesOrderId].ClaimPreparationSalesOrders.Add(i);
                    }
                }
                images.AddRange(map.Values);
            }
            else
            {
                foreach (var i in cpsos)
                {
                    ClaimPreparationSalesOrderHolder holder = new ClaimPreparationSalesOrderHolder();
                    i.ClaimPreparationSalesOrderHolder = holder;
                    holder.ClaimPreparationSalesOrders.Add(i);                    
                    images.Add(holder);
                }
            }
            return images;
        }


        /// <summary>
        /// Merges documents by their string ClaimPreparationPrinterDocumentId. Sorting by ClaimDate
        /// ascending makes the first document seen for an id the earliest one, and that document
        /// supplies ClaimDate, Level and the initial PrintLocations.
        /// </summary>
        public IEnumerable<ClaimPreparationSalesOrder> GetClaimPreparationSalesOrders(PreparationPrinterClaimScreenOptions options)
        {
            Dictionary<string, ClaimPreparationSalesOrder> mainmap = new Dictionary<string, ClaimPreparationSalesOrder>();


            var docs = GetClaimPreparationPrinterDocuments(options.PrintLocations).OrderBy(it => it.ClaimDate);
            foreach (var doc in docs)
            {
                if (!mainmap.ContainsKey(doc.ClaimPreparationPrinterDocumentId))
                {
                    mainmap.Add(doc.ClaimPreparationPrinterDocumentId, new ClaimPreparationSalesOrder()
                    {
                        Options = options, 
                        ClaimPreparationPrinterDocumentId = doc.ClaimPreparationPrinterDocumentId,
                        PrintLocations = options.PrintLocations,
                        Level = options.DocumentGroupMode == EPrintPreparationDocumentGroupMode.SalesOrder ? null : doc.Level,
                        ClaimDate = doc.ClaimDate,
                        SalesOrder = doc.SalesOrder                        
                    });

                    var item = mainmap[doc.ClaimPreparationPrinterDocumentId];
                    // This overwrites the options.PrintLocations value from the initializer, so
                    // the item ends up with the first document's own location. Later documents
                    // with the same id do not change it.
                    item.PrintLocations = doc.PrintLocation;

                    foreach (var i in doc.SalesOrderDetails)
                    {
                        if (!item.SalesOrderDetails.ContainsKey(i.SalesOrderDetailId))
                        {
                            // Only the first detail instance for each id is tagged with its owning
                            // item; later duplicates keep whatever LocalTag they had.
                            i.LocalTag = item;
                            item.SalesOrderDetails.Add(i.SalesOrderDetailId, i);
                        }
                    }
                }
                else
                {
                    var item = mainmap[doc.ClaimPreparationPrinterDocumentId];
                    // Replaces the sales order only with a strictly newer xModifiedDate, so on a
                    // tie the earlier document's sales order stays.
                    if (item.SalesOrder.xModifiedDate < doc.SalesOrder.xModifiedDate)
                    {
                        item.SalesOrder = doc.SalesOrder;
                    }
                    foreach (var i in doc.SalesOrderDetails)
                    {
                        if (!item.SalesOrderDetails.ContainsKey(i.SalesOrderDetailId))
                        {
                            i.LocalTag = item;
                            item.SalesOrderDetails.Add(i.SalesOrderDetailId, i);
                        }
                    }
                }
            }

            // This second pass uses SyncPrintLocations and is not sorted. Documents whose id was
            // not created in the first pass are ignored. Their details are deduplicated by id into
            // SyncSalesOrderDetails and are not given a LocalTag.
            foreach (var doc in GetClaimPreparationPrinterDocuments(options.SyncPrintLocations))
            {
                if (mainmap.ContainsKey(doc.ClaimPreparationPrinterDocumentId))
                {
                    var item = mainmap[doc.ClaimPreparationPrinterDocumentId];
                    foreach (var i in doc.SalesOrderDetails)
                    {
                        if (!item.SyncSalesOrderDetails.ContainsKey(i.SalesOrderDetailId))
                        {
                            item.SyncSalesOrderDetails.Add(i.SalesOrderDetailId, i);
                        }                        
                    }
                }
            }

            return mainmap.Values;
        }




        /// <summary>
        /// Defaults to the local time when the object is constructed.
        /// </summary>
        [DataMember]
        public DateTime xModifiedDate { get; set; } = DateTime.Now;

        /// <summary>
        /// Returns null when nothing is selected, which also keeps Max away from an empty sequence,
        /// where it would throw. For example, Count 5 with a mask matching only empty arrays
        /// returns null.
        /// </summary>
        public DateTime? GetxModifiedDateMax(EPrintLocation printLocations)
        {
            var docs = GetClaimPreparationPrinterDocuments(printLocations);
            if (Count > 0 && docs.Any())
            {
                return docs.Max(it => it.xModifiedDate);
            }
            else
            {
                return null;
            }
        }
    }
}
