/*
 * Builds a discount or surcharge display line from a sales order detail. The constructor copies
 * the discount value, cancelled state and detail id, then picks a label from the sign of
 * DiscountValue. It appends the percentage when DiscountPercentInfo is set.
 */
using System;
using System.Runtime.Serialization;
using Brimera.ApplicationObjects;


namespace Brimera.Objects
{
    [DataContract]
    public sealed class SalesOrderDetailSpecialOffer
    {
        public SalesOrderDetailSpecialOffer(SalesOrderDetail salesOrderDetail)
        {
            this.DiscountValue = salesOrderDetail.DiscountValue;    

            // A positive value is labelled SUPPLEMENT, and zero or negative is REMISE. The P
            // format multiplies by 100, so DiscountPercentInfo 0.1 shows as a 10 percent figure
            // with two decimals in the current culture's style.
            if (this.DiscountValue > 0)
            {
                if(salesOrderDetail.DiscountPercentInfo != null)
                {
                    Name = $"SUPPLEMENT {salesOrderDetail.DiscountPercentInfo:P}";
                }
                else
                {
                    Name = "SUPPLEMENT";
                }
            }
            else
            {
                if (salesOrderDetail.DiscountPercentInfo != null)
                {
                    Name = $"REMISE {salesOrderDetail.DiscountPercentInfo:P}";
                }
                else
                {
                    Name = "REMISE";
                }
            }

            IsCancelled = salesOrderDetail.IsCancelled;

            SalesOrderDetailId = salesOrderDetail.SalesOrderDetailId;
        }

        public decimal DiscountValue { get; set; }
        /// <summary>
        /// Two decimals followed by SystemConfig.CurrencySymbol, read at each access; for example,
        /// -2.5 gives "-2.50 " followed by the symbol.
        /// </summary>
        public string DiscountValueWithCurrency => $"{DiscountValue:0.00} {SystemConfig.CurrencySymbol}";

        public bool IsCancelled { get; set; }

        public Guid SalesOrderDetailId { get; set; }

        public string Name { get; set; }
    }
}
