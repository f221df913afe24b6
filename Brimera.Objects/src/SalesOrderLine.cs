/*
 * Turns sales order details into summary lines. The constructor copies a detail's fields, folds
 * the amounts of any tax-part child details into the line, and lifts those children's own
 * sub-details up beside the other children. Append adds another detail's quantity and totals to an
 * existing line. GetGroupedSalesOrderLines uses Append to merge details whose deep name string is
 * equal, giving one line per key.
 */
using Brimera.ApplicationObjects;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace Brimera.Objects
{
   [DataContract]
    public class SalesOrderLine : SalesOrderDetail
    {
        public SalesOrderLine(SalesOrderDetail salesOrderDetail)
        {
            this.CreateDate = salesOrderDetail.CreateDate;

            this.OriginalSalesOrderDetail = salesOrderDetail;
            
            this.IsCancelled = salesOrderDetail.IsCancelled;
            this.CancelledSalesOrderDetailId = salesOrderDetail.CancelledSalesOrderDetailId;
            this.IsCustomized = salesOrderDetail.IsCustomized;
            this.IsFree = salesOrderDetail.IsFree;
            this.IsStockBinding = salesOrderDetail.IsStockBinding;
            this.IsUnitPriceChanged = salesOrderDetail.IsUnitPriceChanged;
            this.xModifiedDate = salesOrderDetail.xModifiedDate;
            this.OrderDate = salesOrderDetail.OrderDate;
            this.OrderPosMachineName = salesOrderDetail.OrderPosMachineName;

            this.OrderUserLogin = salesOrderDetail.OrderUserLogin;
            this.Name = salesOrderDetail.Name;
            this.ParentSalesOrderDetailId = salesOrderDetail.ParentSalesOrderDetailId;
            this.ParentInformation = salesOrderDetail.ParentInformation;
            this.PriceType = salesOrderDetail.PriceType;
            this.ProductId = salesOrderDetail.ProductId;
            this.InternalCode = salesOrderDetail.InternalCode;
            this.Qty = salesOrderDetail.Qty;
            this.Level = salesOrderDetail.Level;
            this.ItemsCount = salesOrderDetail.ItemsCount;
            this.SalesOrderDetailId = salesOrderDetail.SalesOrderDetailId;
            this.SalesOrderId = salesOrderDetail.SalesOrderId;
            this.Status = salesOrderDetail.Status;
            this.SendStatus = salesOrderDetail.SendStatus;
            this.SubTotal = salesOrderDetail.SubTotal;
            this.TaxAmount = salesOrderDetail.TaxAmount;
            this.TotalDueWoTax = salesOrderDetail.TotalDueWoTax;
            this.TaxRate = salesOrderDetail.TaxRate;
            this.TotalDue = salesOrderDetail.TotalDue;
            this.UnitPrice = salesOrderDetail.UnitPrice;
            this.DiscountValue = salesOrderDetail.DiscountValue;
            this.DiscountPercentInfo = salesOrderDetail.DiscountPercentInfo;
            this.PrintLocationName = salesOrderDetail.PrintLocationName;
            this.xFlags = salesOrderDetail.xFlags;

            this.ExtraS1 = salesOrderDetail.ExtraS1;
            this.ExtraS2 = salesOrderDetail.ExtraS2;

            this.ProductCategoryName = salesOrderDetail.ProductCategoryName;
            this.ProductSubCategoryName = salesOrderDetail.ProductSubCategoryName;
            this.UnitCode = salesOrderDetail.UnitCode;
            this.TareInG = salesOrderDetail.TareInG;

            this.PrintLocations = salesOrderDetail.PrintLocations;
            // When the source has no child array, SalesOrderDetails is left as the base
            // constructor set it.
            if (salesOrderDetail.SalesOrderDetails != null)
            {
                var subItems = new List<SalesOrderDetail>();
                var taxParts = new List<SalesOrderDetail>();
                // Children are split by the tax-part flag; subItems keeps the other children in
                // their original order.
                foreach (var it in salesOrderDetail.SalesOrderDetails)
                {
                    if (it.HasTaxPartElementDetailFlag)
                    {
                        taxParts.Add(it);
                    }
                    else subItems.Add(it);
                }

                // Each tax-part child's amounts are added onto this line, e.g. UnitPrice 10 with a
                // tax-part child at 2 gives 12. The tax part itself leaves the child list, and its
                // own children are appended after the non-tax children. Only one level is lifted:
                // a grandchild that is itself a tax part stays an ordinary item.
                if (taxParts.Count > 0)
                {
                    foreach (var it in taxParts)
                    {
                        this.UnitPrice += it.UnitPrice;
                        this.DiscountValue += it.DiscountValue;
                        this.TotalDue += it.TotalDue;
                        this.TotalDueWoTax += it.TotalDueWoTax;
                        this.SubTotal += it.SubTotal;
                        this.TaxAmount += it.TaxAmount;
                        if (it.SalesOrderDetails != null && it.SalesOrderDetails.Length > 0)
                        {
                            foreach (var exit in it.SalesOrderDetails)
                            {
                                subItems.Add(exit);

                            }

                        }
                    }
                }

                this.SalesOrderDetails = subItems.ToArray();
            }

            this.SalesOrderDetailAdjectives = salesOrderDetail.SalesOrderDetailAdjectives;

            PresentLevels = salesOrderDetail.PresentLevels;
        }

        public SalesOrderDetail OriginalSalesOrderDetail { get; set; }

        /// <summary>
        /// Builds a line from sod first, so sod's tax parts are already folded in, then adds its
        /// Qty, TotalDue, SubTotal, TaxAmount and TotalDueWoTax. UnitPrice, DiscountValue, names
        /// and flags stay those of the first detail. For example, two details of Qty 1 and TotalDue
        /// 4.5 merge into Qty 2, TotalDue 9.
        /// </summary>
        public void Append(SalesOrderDetail sod)
        {
            var line = new SalesOrderLine(sod);
            Qty += line.Qty;
            TotalDue += line.TotalDue;
            SubTotal += line.SubTotal;
            TaxAmount += line.TaxAmount;
            TotalDueWoTax += line.TotalDueWoTax;
        }

        /// <summary>
        /// Details with equal keys become one line whose non-summed fields come from the first
        /// detail seen. A null sequence throws when enumerated.
        /// </summary>
        public static List<SalesOrderLine> GetGroupedSalesOrderLines(IEnumerable<SalesOrderDetail> salesOrderDetails)
        {
            var watch = new System.Diagnostics.Stopwatch();
            watch.Start();
            Dictionary<string, SalesOrderLine> salesOrderLinesPerName = new Dictionary<string, SalesOrderLine>();
            foreach (SalesOrderDetail sod in salesOrderDetails)
            {
                // The key is the whole string from ToDeepNameString with a newline separator. The
                // dictionary's default string comparison is ordinal and case-sensitive, so details
                // merge only on an exact match.
                var key = sod.ToDeepNameString(Environment.NewLine,false,true);

                if (salesOrderLinesPerName.ContainsKey(key))
                {
                    salesOrderLinesPerName[key].Append(sod);
                }
                else
                {
                    salesOrderLinesPerName.Add(key, new SalesOrderLine(sod));
                }
            }

            return salesOrderLinesPerName.Values.ToList();
        }

    }
}
