/*
 * Wraps an existing sales order detail as a display item that also knows the quantity of its
 * parent. The constructor copies a chosen set of fields from the source detail and keeps a
 * reference to it. ElementQty divides the item quantity by ParentQty. DisplayName, DisplayCode and
 * DisplayPreparationName put either that per-element quantity or the plain quantity in front of
 * the name or internal code, depending on the detail's flags.
 */
using Brimera.ApplicationObjects;
using System;
using System.Runtime.Serialization;

namespace Brimera.Objects
{
    [DataContract]
    public class SalesOrderDetailItem : SalesOrderDetail
    {
        /// <summary>
        /// A null salesOrderDetail fails at the first member read. Fields not assigned here, such
        /// as CreateDate, TotalDueWoTax or the child SalesOrderDetails, keep whatever the base
        /// constructor leaves; SalesOrderLine does copy those.
        /// </summary>
        public SalesOrderDetailItem(SalesOrderDetail salesOrderDetail, double parentQty)
        {

            this.OriginalSalesOrderDetail = salesOrderDetail;

            this.IsCancelled = salesOrderDetail.IsCancelled;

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
            this.SalesOrderDetailAdjectives = salesOrderDetail.SalesOrderDetailAdjectives;
            this.SalesOrderDetailId = salesOrderDetail.SalesOrderDetailId;
            this.SalesOrderId = salesOrderDetail.SalesOrderId;
            this.Status = salesOrderDetail.Status;
            this.SendStatus = salesOrderDetail.SendStatus;
            this.SubTotal = salesOrderDetail.SubTotal;
            this.TaxAmount = salesOrderDetail.TaxAmount;
            this.TaxRate = salesOrderDetail.TaxRate;
            this.DiscountValue = salesOrderDetail.DiscountValue;
            this.TotalDue = salesOrderDetail.TotalDue;
            this.UnitPrice = salesOrderDetail.UnitPrice;
            this.DiscountPercentInfo = salesOrderDetail.DiscountPercentInfo;
            this.PrintLocationName = salesOrderDetail.PrintLocationName;
            // ParentQty comes from the caller, not from the source detail, and is the divisor used
            // by ElementQty.
            this.ParentQty = parentQty;
            this.xFlags = salesOrderDetail.xFlags;
            this.IsSyncItem = salesOrderDetail.IsSyncItem;
            this.IsInPrintLocation = salesOrderDetail.IsInPrintLocation;
            this.UnitCode = salesOrderDetail.UnitCode;
            this.TareInG = salesOrderDetail.TareInG;
            this.PrintLocations = salesOrderDetail.PrintLocations;
            this.PresentLevels = salesOrderDetail.PresentLevels;
        }

        /// <summary>
        /// Not a DataMember, so it is left out when the item goes through a DataContractSerializer,
        /// while ParentQty below is kept.
        /// </summary>
        public SalesOrderDetail OriginalSalesOrderDetail { get; set; }

        [DataMember]
        public double ParentQty { get; set; }

        /// <summary>
        /// Quantity per parent unit, rounded to two decimals with midpoints away from zero; the
        /// zero guard returns 0 instead of an infinite or NaN result. For example, Qty 6 over
        /// ParentQty 4 gives 1.5, Qty 1 over 3 gives 0.33, and Qty -5 over 2 gives -2.5.
        /// </summary>
        public double ElementQty
        {
            get
            {
                if (ParentQty == 0)
                {
                    return 0;
                }
                else return Math.Round(Qty / ParentQty,2,MidpointRounding.AwayFromZero);
            }
        }

        public override string DisplayName
        {
            get
            {
                // Side-dish and compo-element details show the per-element quantity. A quantity of
                // exactly 1 is left out. Kilogram units always show three decimals ("0.000"),
                // others up to three ("0.###"), so ElementQty 2.5 shows "2.5 Name", or "2.500
                // Name" in kg; the decimal separator follows the current culture.
                if (this.HasCompoElementDetailFlag || this.HasDetailSideDishFlag)
                {
                    //show q par element
                    if (this.Qty < 0)
                    {
                        string format = "0.###";
                        if (UnitCode == Brimera.Objects.UnitCode.Kg.Code)
                        {
                            format = "0.000";
                        }
                        double parentitemQty = (ElementQty);
                        return $"{(parentitemQty == 1 ? "" : parentitemQty.ToString(format) + " ")}{Name}";
                    }
                    else
                    {
                        double qty = (ElementQty);
                        string format = "0.###";
                        if (UnitCode == Brimera.Objects.UnitCode.Kg.Code)
                        {
                            format = "0.000";
                        }
                        return $"{(qty == 1 ? "" : qty.ToString(format) + " ")}{Name}";
                    }

                }


                // Details without those flags use their own Qty: Qty 1 shows just Name, and Qty 3
                // shows "3 Name".
                double q = Qty;
                string itemformat = "0.###";
                if (UnitCode == Brimera.Objects.UnitCode.Kg.Code)
                {
                    itemformat = "0.000";
                }
                return $"{(q == 1 ? "" : q.ToString(itemformat) + " ")}{Name}";
            }
        }

        public string DisplayCode
        {
            get
            {
                // Same quantity choice, omission of 1 and formats as DisplayName, with
                // InternalCode in place of Name.
                if (this.HasCompoElementDetailFlag || this.HasDetailSideDishFlag)
                {

                    //show q par element
                    if (this.Qty < 0)
                    {
                        string format = "0.###";
                        if (UnitCode == Brimera.Objects.UnitCode.Kg.Code)
                        {
                            format = "0.000";
                        }
                        double parentitemQty = (ElementQty);
                        return $"{(parentitemQty == 1 ? "" : parentitemQty.ToString(format) + " ")}{InternalCode}";
                    }
                    else
                    {
                        double qty = (ElementQty);
                        string format = "0.###";
                        if (UnitCode == Brimera.Objects.UnitCode.Kg.Code)
                        {
                            format = "0.000";
                        }
                        return $"{(qty == 1 ? "" : qty.ToString(format) + " ")}{InternalCode}";
                    }

                }



                double q = Qty;
                string itemformat = "0.###";
                if (UnitCode == Brimera.Objects.UnitCode.Kg.Code)
                {
                    itemformat = "0.000";
                }
                return $"{(q == 1 ? "" : q.ToString(itemformat) + " ")}{InternalCode}";
            }
        }

        /// <summary>
        /// Set-element details get BusinessContext.Current.SetElementDetailSymbol and a space in
        /// front of DisplayName; all others show DisplayName unchanged.
        /// </summary>
        public string DisplayPreparationName
        {
            get
            {

                if (this.HasSetElementDetailFlag)
                {
                    return $"{BusinessContext.Current.SetElementDetailSymbol} {this.DisplayName}";
                }
                else return this.DisplayName;
            }
        }
    }
}
