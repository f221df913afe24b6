/*
 * Collects statistics in growable lists with the same fourteen categories as StatDataResult, then
 * converts them with ToStatDataResult. Each list starts empty, so building code can append to it
 * directly. ToStatDataResult copies each list into a new array, so the result is a snapshot that
 * later appends do not change.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using Brimera.Objects;

namespace Brimera.Dtos
{
    [DataContract]
    public class StatDataResultX
    {
        /// <summary>
        /// Each list must be non-null when this is called, or the call throws
        /// NullReferenceException. The initializers ensure this only for instances made with new,
        /// because DataContractSerializer does not run them. An empty list becomes an empty array,
        /// not null.
        /// </summary>
        public StatDataResult ToStatDataResult()
        {
            // List<T>.ToArray copies the elements into a fresh array, so adding to or removing
            // from a list afterwards leaves the result unchanged. LostsStats feeds LostStats, the
            // one pair whose names differ.
            return new StatDataResult
            {
                HourStats = HourStats.ToArray(),
                DayStats = DayStats.ToArray(),
                DayOfWeekStats = DayOfWeekStats.ToArray(),
                MonthStats = MonthStats.ToArray(),
                YearStats = YearStats.ToArray(),
                TotalStats = TotalStats.ToArray(),
                SalesTypeStats = SalesTypeStats.ToArray(),
                ProductTypeStats = ProductTypeStats.ToArray(),
                ProductLineStats = ProductLineStats.ToArray(),
                PaymentTypeStats = PaymentTypeStats.ToArray(),
                CanceledStats = CanceledStats.ToArray(),
                OfferedStats = OfferedStats.ToArray(),
                DiscountStats = DiscountStats.ToArray(),
                LostStats = LostsStats.ToArray()
            };
        }

        [DataMember]
        public List<SalesDetailLine> HourStats { get; set; } = new List<SalesDetailLine>();

        [DataMember]
        public List<SalesDetailLine> DayStats { get; set; } = new List<SalesDetailLine>();

        [DataMember]
        public List<SalesDetailLine> DayOfWeekStats { get; set; } = new List<SalesDetailLine>();

        [DataMember]
        public List<SalesDetailLine> MonthStats { get; set; } = new List<SalesDetailLine>();

        [DataMember]
        public List<SalesDetailLine> YearStats { get; set; } = new List<SalesDetailLine>();

        [DataMember]
        public List<SalesDetailLine> TotalStats { get; set; } = new List<SalesDetailLine>();

        [DataMember]
        public List<SalesDetailLine> SalesTypeStats { get; set; } = new List<SalesDetailLine>();

        [DataMember]
        public List<SalesDetailLine> ProductTypeStats { get; set; } = new List<SalesDetailLine>();

        [DataMember]
        public List<SalesDetailLine> ProductLineStats { get; set; } = new List<SalesDetailLine>();

        /// <summary>
        /// This is the only list of CashInSalesOrderLine, and it matches PaymentTypeStats in
        /// StatDataResult.
        /// </summary>
        [DataMember]
        public List<CashInSalesOrderLine> PaymentTypeStats { get; set; } = new List<CashInSalesOrderLine>();

        [DataMember]
        public List<SalesDetailLine> CanceledStats { get; set; } = new List<SalesDetailLine>();

        [DataMember]
        public List<SalesDetailLine> OfferedStats { get; set; } = new List<SalesDetailLine>();

        [DataMember]
        public List<SalesDetailLine> DiscountStats { get; set; } = new List<SalesDetailLine>();

        /// <summary>
        /// This list is serialized like the others. Its name maps to LostStats.
        /// </summary>
        [DataMember]
        public List<LostSalesOrderDetailLine> LostsStats { get; set; } = new List<LostSalesOrderDetailLine>();

    }
}
