/*
 * Data contracts for planified sales order documents: a result envelope holding a date window,
 * refresh stamps and the document list, plus update and status-change transactions and a query
 * filter. Only the result type has serialization helpers, and they hand the work to ObjectHelper.
 * When those helpers get no text, they build a default window running from today to tomorrow.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Brimera.Objects
{
    [DataContract]
    public class PlanifiedSalesOrderDocumentResult
    {
        /// <summary>
        /// Null or empty text gives a fresh default result rather than a deserialized one. Both
        /// this call and Serialize pass the same false flag to ObjectHelper, so the two stay
        /// consistent.
        /// </summary>
        public static PlanifiedSalesOrderDocumentResult Deserialize(string item)
        {
            if (!string.IsNullOrEmpty(item))
            {
                return ObjectHelper.DeserializeObject<PlanifiedSalesOrderDocumentResult>(item, false);
            }

            // The default window covers exactly the current day. For example, at 14:30 on a given
            // day, BeginDate is that day at 00:00 and EndDate is the next day at 00:00.
            PlanifiedSalesOrderDocumentResult result = new PlanifiedSalesOrderDocumentResult();
            DateTime now = DateTime.Now;
            result.BeginDate = now.Date;
            now = DateTime.Now;
            now = now.Date;
            result.EndDate = now.AddDays(1);
            result.RefreshDate = DateTime.Now;
            // DataDate starts at MonthObject.MinMonth rather than null.
            result.DataDate = MonthObject.MinMonth;
            return result;
        }

        public static string Serialize(PlanifiedSalesOrderDocumentResult item)
        {
            return ObjectHelper.SerializeObject(item, false);
        }

        [DataMember]
        public DateTime BeginDate { get; set; }

        [DataMember]
        public DateTime EndDate { get; set; }
        [DataMember]
        public DateTime RefreshDate { get; set; }
        [DataMember]
        public DateTime? DataDate { get; set; }
        /// <summary>
        /// The initializer means a newly constructed result starts with an empty list instead of
        /// null.
        /// </summary>
        [DataMember]
        public List<PlanifiedSalesOrderDocument> PlanifiedSalesOrderDocuments { get; set; } = [];
    }

    [DataContract]
    public class PlanifiedSalesOrderDocumentUpdateTransaction
    {
        [DataMember]
        public List<PlanifiedSalesOrderDocument> Documents { get; set; }
        [DataMember]
        public DateTime PlanificationDate { get; set; }
        [DataMember]
        public string PosId { get; set; }
    }

    /// <summary>
    /// The nullable members can be left unset, unlike TargetSendStatus, which is a plain int and
    /// always carries a value.
    /// </summary>
    [DataContract]
    public class PlanifiedSalesOrderDocumentSetSendStatusTransaction
    {
        [DataMember]
        public List<string> DocumentIds { get; set; }
        [DataMember]
        public Guid? SalesOrderId { get; set; }
        [DataMember]
        public int? Level { get; set; }
        [DataMember]
        public List<Guid> OnlyTheseSalesOrderDetailIds { get; set; }
        [DataMember]
        public int TargetSendStatus { get; set; }
        [DataMember]
        public int? OriginalSendStatus { get; set; }
        [DataMember]
        public DateTime? TargetPreparingDate { get; set; }
    }

    [DataContract]
    public class PlanifiedSalesOrderDocumentSetPrintLabelStatusTransaction
    {
        [DataMember]
        public List<string> DocumentIds { get; set; }
        [DataMember]
        public List<Guid> SalesOrderDetailIds { get; set; }
        [DataMember]
        public bool? IsLabelPrinted { get; set; }
    }

    [DataContract]
    public class PlanifiedSalesOrderFilter
    {
        [DataMember]
        public DateTime BeginDate { get; set; }
        [DataMember]
        public DateTime EndDate { get; set; }

        [DataMember]
        public bool IncludeSupplierOrderDates { get; set; }
        [DataMember]
        public string SupplierName { get; set; }
        [DataMember]
        public bool IncludeSendToPreparationDates { get; set; }
        /// <summary>
        /// IncludePlanifiedDates is the only switch that starts as true; the other Include flags
        /// and WithDetails start as false.
        /// </summary>
        [DataMember]
        public bool IncludePlanifiedDates { get; set; } = true;
        [DataMember]
        public bool WithDetails { get; set; }
    }
}
