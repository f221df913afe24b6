/*
 * Carries sales figures as a data contract. It has paired session and closed values: a due amount,
 * a tax-excluding due amount, a guest count and an operation count. It also has several breakdown
 * arrays of sales lines. Its members line up by name with the flags of CurrentSalesFilter. No
 * array has an initializer, so each stays null until assigned.
 */
using System.Runtime.Serialization;
using Brimera.Objects;

namespace Brimera.Dtos
{
    [DataContract]
    public class CurrentSalesData
    {
        [DataMember]
        public decimal SessionTotalDue { get; set; }

        [DataMember]
        public decimal SessionTotalDueTaxExcluding { get; set; }

        [DataMember]
        public int SessionGuestsCount { get; set; }

        [DataMember]
        public int SessionOperationCount { get; set; }

        [DataMember]
        public decimal ClosedTotalDue { get; set; }

        [DataMember]
        public decimal ClosedTotalDueTaxExcluding { get; set; }

        [DataMember]
        public int ClosedGuestsCount { get; set; }

        [DataMember]
        public int ClosedOperationCount { get; set; }

        [DataMember]
        public SalesDetailLine[] RevenueByHour { get; set; }

        [DataMember]
        public SalesDetailLine[] RevenueBySalesType { get; set; }

        [DataMember]
        public SalesDetailLine[] RevenueByProductCategory { get; set; }

        /// <summary>
        /// This is the only breakdown typed as CashInSalesOrderLine; the others use
        /// SalesDetailLine.
        /// </summary>
        [DataMember]
        public CashInSalesOrderLine[] CashInByPaymentType { get; set; }

        [DataMember]
        public SalesDetailLine[] OfferedByUser { get; set; }

        [DataMember]
        public SalesDetailLine[] DiscountByUser { get; set; }
    }
}
