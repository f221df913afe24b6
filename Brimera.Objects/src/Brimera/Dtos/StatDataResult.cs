/*
 * Holds statistics results as fourteen serialized arrays. Most are SalesDetailLine arrays grouped
 * by time unit, sales type or product grouping, or covering cancelled, offered and discount lines.
 * Payment types use CashInSalesOrderLine and lost sales use LostSalesOrderDetailLine.
 * StatDataResultX builds it by copying its lists into these arrays.
 */
using System.Runtime.Serialization;
using Brimera.Objects;

namespace Brimera.Dtos
{
    [DataContract]
    public class StatDataResult
    {
        /// <summary>
        /// None of the arrays has an initializer, so each is null until assigned.
        /// </summary>
        [DataMember]
        public SalesDetailLine[] HourStats { get; set; }

        [DataMember]
        public SalesDetailLine[] DayStats { get; set; }

        [DataMember]
        public SalesDetailLine[] DayOfWeekStats { get; set; }

        [DataMember]
        public SalesDetailLine[] MonthStats { get; set; }

        [DataMember]
        public SalesDetailLine[] YearStats { get; set; }

        [DataMember]
        public SalesDetailLine[] TotalStats { get; set; }

        [DataMember]
        public SalesDetailLine[] SalesTypeStats { get; set; }

        [DataMember]
        public SalesDetailLine[] ProductTypeStats { get; set; }

        [DataMember]
        public SalesDetailLine[] ProductLineStats { get; set; }

        [DataMember]
        public CashInSalesOrderLine[] PaymentTypeStats { get; set; }

        [DataMember]
        public SalesDetailLine[] CanceledStats { get; set; }

        [DataMember]
        public SalesDetailLine[] OfferedStats { get; set; }

        [DataMember]
        public SalesDetailLine[] DiscountStats { get; set; }

        [DataMember]
        public LostSalesOrderDetailLine[] LostStats { get; set; }
    }
}
