/*
 * Filters an issue report by date range and cash drawer, with the report type and a PDF flag. It
 * also holds a fixed list of the report types the client may export.
 */
using System;
using Newtonsoft.Json;
using System.Runtime.Serialization;

namespace Brimera.Objects
{
    [DataContract]
    public class SalesOrderIssueDetailFilter
    {
        [DataMember]
        public DateTime? BeginDate { get; set; }

        [DataMember]
        public DateTime? EndDate { get; set; }

        [DataMember]
        public string CashDrawerCode { get; set; }

        [DataMember]
        public EReportType ReportType { get; set; }

        [DataMember]
        public bool Pdf { get; set; }
    }

    /// <summary>
    /// Liste blanche des rapports d'incidents exportables par le client.
    /// </summary>
    public static class SalesOrderIssueDetailTypes
    {
        /// <summary>
        /// A read-only wrapper over an array of 12 types. All hands out this same instance, so
        /// callers cannot add or remove entries.
        /// </summary>
        private static readonly System.Collections.ObjectModel.ReadOnlyCollection<EReportType> S_All =
            new System.Collections.ObjectModel.ReadOnlyCollection<EReportType>(new[]
            {
                EReportType.SalesOrderAbort,
                EReportType.SalesOrderCancel,
                EReportType.SalesOrderNegative,
                EReportType.SalesOrderDuplicata,
                EReportType.SalesOrderMultiNote,
                EReportType.SalesOrderDetailMinus,
                EReportType.SalesOrderDetailFreePerUser,
                EReportType.SalesOrderDetailLostPerUser,
                EReportType.SalesOrderDetailDiscountPerUser,
                EReportType.SalesOrderDetailCancelPerUser,
                EReportType.SalesOrderPaymentMinusPerUser,
                EReportType.ManualCashDrawerOpen
            });

        public static System.Collections.Generic.IReadOnlyList<EReportType> All => S_All;

        public static bool IsAllowed(EReportType type)
        {
            // Searches the 12 entries one by one; any other EReportType value is refused.
            return S_All.Contains(type);
        }
    }
}
