/*
 * Holds a date range and eight lists of sales detail, cash-in sales order, cash control and sales
 * header lines, split into day sets and month sets. Each list starts empty when the object is
 * built with new, so code that fills the result can call Add right away.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Brimera.Objects;

namespace Brimera.Dtos
{
    [DataContract]
    public class GroupDataResult
    {
        [DataMember]
        public DateTime BeginDate { get; set; }

        [DataMember]
        public DateTime EndDate { get; set; }

        /// <summary>
        /// These initializers run only through a constructor. DataContractSerializer creates
        /// instances without calling one, so after deserialization a list that is absent from the
        /// payload is null rather than empty.
        /// </summary>
        [DataMember]
        public List<SalesDetailLine> DaySalesDetailLines { get; set; } = new List<SalesDetailLine>();

        [DataMember]
        public List<CashInSalesOrderLine> DayCashInSalesOrderLines { get; set; } = new List<CashInSalesOrderLine>();

        [DataMember]
        public List<CashInCashControlLine> DayCashInCashControlLine { get; set; } = new List<CashInCashControlLine>();

        [DataMember]
        public List<SalesHeaderLine> DaySalesHeaderLines { get; set; } = new List<SalesHeaderLine>();

        [DataMember]
        public List<SalesDetailLine> MonthSalesDetailLines { get; set; } = new List<SalesDetailLine>();

        [DataMember]
        public List<CashInSalesOrderLine> MonthCashInSalesOrderLines { get; set; } = new List<CashInSalesOrderLine>();

        [DataMember]
        public List<CashInCashControlLine> MonthCashInCashControlLine { get; set; } = new List<CashInCashControlLine>();

        [DataMember]
        public List<SalesHeaderLine> MonthSalesHeaderLines { get; set; } = new List<SalesHeaderLine>();
    }
}
