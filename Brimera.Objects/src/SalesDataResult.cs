/*
 * Holds the outcome of a sales data query: the covered date span, arrays of detail, header and
 * cash-in lines, event logs and report blocks. The computed totals sum the arrays on read, and
 * because they lack DataMember they are left out of the data contract. GetSalesAndCashInLines
 * flattens detail and cash-in lines into one sorted list of SalesAndCashInLine rows.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Linq;
using Brimera.Objects.Services.Models;

namespace Brimera.Objects
{
    [DataContract]
    public class SalesDataResult : BaseObject
    {
        [DataMember]
        public DateTime BeginDate { get; set; }
        [DataMember]
        public DateTime EndDate { get; set; }

        //salesDetailLine
        [DataMember]
        public SalesDetailLine[] SalesDetailLines { get; set; }
        [DataMember]
        public SalesDetailLine[] CancelledSalesDetailLines { get; set; }
        [DataMember]
        public SalesDetailLine[] LostSalesDetailLines { get; set; }

        [DataMember]
        public SalesHeaderLine[] SalesHeaderLines { get; set; }

        [DataMember]
        public SalesHeaderLine[] LostSalesHeaderLines { get; set; }

        [DataMember]
        public SalesHeaderLine[] CancellesSalesOrderHeaderLines { get; set; }

        [DataMember]
        public CashInSalesOrderLine[] CashInSalesOrderLines { get; set; }

        [DataMember]
        public EventLog[] SalesOrderEventLog { get; set; }

        [DataMember]
        public ZEReportingData ZEReporting { get; set; }

        [DataMember]
        public ZOthersTotals OthersTotals { get; set; }

        public decimal TotalSalesDetailLines
        {
            get
            {
                // A null array yields 0, and DefaultIfEmpty(0) makes an empty one yield 0 too; two
                // lines with TotalDue 10.50 and 4.50 give 15.00.
                decimal value = 0;
                if (SalesDetailLines != null)
                {
                    value= SalesDetailLines.Select(it => it.TotalDue).DefaultIfEmpty(0).Sum();
                }
                return value;
            }
        }

        public decimal TotalSalesHeaderLines
        {
            get
            {
                decimal value = 0;
                if (SalesHeaderLines != null)
                {
                    value = SalesHeaderLines.Select(it => it.TotalDue).DefaultIfEmpty(0).Sum();
                }
                return value;
            }
        }


        public decimal TotalCashInSalesOrderLines
        {
            get
            {
                decimal value = 0;
                if (CashInSalesOrderLines != null)
                {
                    // Sums each cash-in line's Value rather than a TotalDue.
                    value = CashInSalesOrderLines.Select(it => it.Value).DefaultIfEmpty(0).Sum();
                }
                return value;
            }
        }

        public List<SalesAndCashInLine> GetSalesAndCashInLines()
        {
            // Detail lines are added before cash-in lines, and this order matters because OrderBy
            // is stable.
            var lines = new List<SalesAndCashInLine>();
            //AddSalesDetailLines
            if (SalesDetailLines != null)
            {
                foreach (var detailLine in SalesDetailLines)
                {
                    lines.Add(SalesAndCashInLine.FromSalesDetailLine(detailLine));
                }
            }

            //AddcashInSalesOrderLines
            if (CashInSalesOrderLines != null)
            {
                foreach (var cashInLine in CashInSalesOrderLines)
                {
                    lines.Add(SalesAndCashInLine.FromCashInSalesOrderLine(cashInLine));
                }
            }
            // Sort keys run ClosedDate, ReceiptNumber, PaymentType, CreatedDate. Null PaymentType
            // values sort first under the default string comparer. Rows tied on all four keys keep
            // insertion order, so a detail line comes before a cash-in line.
            return lines.OrderBy(it => it.ClosedDate).ThenBy(it => it.ReceiptNumber).ThenBy(it => it.PaymentType).ThenBy(it => it.CreatedDate).ToList();
        }

    }
}
