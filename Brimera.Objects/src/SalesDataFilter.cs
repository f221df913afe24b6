/*
 * Carries query criteria for sales data: an optional closed-date window, include flags for each
 * kind of line or report block, and optional cash drawer, machine and report number values. Most
 * flags have a matching array or member on SalesDataResult, such as WithSalesDetailLines and
 * SalesDetailLines.
 */
using System;
using System.Runtime.Serialization;

namespace Brimera.Objects
{
    [DataContract]
    public class SalesDataFilter : BaseObject
    {
        /// <summary>
        /// Both bounds are nullable, so either end of the window may be left unset.
        /// </summary>
        [DataMember]
        public DateTime? ClosedBeginDate { get; set; }
        [DataMember]
        public DateTime? ClosedEndDate { get; set; }

        //salesDetailLine
        [DataMember]
        public bool WithSalesDetailLines { get; set; }
        [DataMember]
        public bool WithCancelledSalesDetailLines { get; set; }
        [DataMember]
        public bool WithLostSalesDetailLines { get; set; }

        //salesEventLogs
        [DataMember]
        public bool WithSalesEventLogs { get; set; }

        [DataMember]
        public bool WithSalesHeaderLines { get; set; }
        [DataMember]
        public bool WithLostSalesHeaderLines { get; set; }

        [DataMember]
        public bool WithCashInSalesOrderLines { get; set; }
        /// <summary>
        /// This flag and WithCashInCashControlLines have no same-named counterpart on
        /// SalesDataResult.
        /// </summary>
        [DataMember]
        public bool WithCancelledCashInSalesOrderLines { get; set; }
        [DataMember]
        public bool WithCashInCashControlLines { get; set; }

        [DataMember]
        public bool WithCancelledSalesOrderHeaderLines { get; set; }

        [DataMember]
        public bool WithZEReporting { get; set; }

        [DataMember]
        public bool WithOthersTotals { get; set; }

        [DataMember]
        public string CashDrawerCode { get; set; }

        [DataMember]
        public string ClosedPosMachineName { get; set; }

        [DataMember]
        public string ReportNumber { get; set; }

        [DataMember]
        public bool ExcludeLostAndCancelled { get; set; }

        public SalesDataFilter()
            : base()
        {
        }
    }
}
