/*
 * Holds one logged event as a data contract: when it happened, the user login and POS machine
 * name, a category, a message and source text, an EEventLogType, a decimal amount, and optional
 * source and target ids for a sales order, an order line and a payment. Every property except
 * TypeName carries DataMember, so TypeName is worked out on each read and never travels with the
 * contract. LogResult returns these in arrays.
 */
namespace Brimera.Objects
{
    using System;
    using System.Runtime.Serialization;

    [DataContract]
    public class EventLog
    {
        #region contructors
        public EventLog()
        {
        }
        #endregion

        #region properties

        [DataMember]
        public Guid EventLogId { get; set; }

        [DataMember]
        public DateTime Date { get; set; }

        [DataMember]
        public string UserLogin { get; set; }

        [DataMember]
        public string PosMachineName { get; set; }

        [DataMember]
        public string Category { get; set; }

        [DataMember]
        public string Message { get; set; }

        [DataMember]
        public string SourceInfo { get; set; }

        [DataMember]
        public EEventLogType Type { get; set; }

        /// <summary>
        /// Maps Type to a short French label through a chain of equality tests. Order-level and
        /// line-level types share a label: CreateNegativeSalesOrder and
        /// CreateNegativeSalesOrderDetail both give "ANNULATION", and DownQtySalesOrderDetail and
        /// DownSalesOrderPayment both give "CORRECTION".
        /// </summary>
        public string TypeName
        {
            get
            {
                if (this.Type == EEventLogType.ApplicationStarting)
                {
                    return "ABANDON";
                }
                else if (this.Type == EEventLogType.CreateNegativeSalesOrder)
                {
                    return "ANNULATION";
                }
                else if (this.Type == EEventLogType.CreateNegativeSalesOrderDetail)
                {
                    return "ANNULATION";
                }
                else if (this.Type == EEventLogType.DuplicateSalesOrderPrint)
                {
                    return "IMPRESSION";
                }
                else if (this.Type == EEventLogType.DownQtySalesOrderDetail)
                {
                    return "CORRECTION";
                }
                else if (this.Type == EEventLogType.DownSalesOrderPayment)
                {
                    return "CORRECTION";
                }
                else if (this.Type == EEventLogType.DownTotalDueSalesOrder)
                {
                    return "REMISE";
                }
                else if (this.Type == EEventLogType.DownTotalDueSalesOrderDetail)
                {
                    return "REMISE";
                }
                else if (this.Type == EEventLogType.FreeSalesOrder)
                {
                    return "OFFERT";
                }
                else if (this.Type == EEventLogType.FreeSalesOrderDetail)
                {
                    return "OFFERT";
                }
                else if (this.Type == EEventLogType.ManualOpenCashDrawer)
                {
                    return "TIROIR";
                }
                // Any type not tested above gets an empty string, not null, so callers can show or
                // join the label without a null check.
                return string.Empty;
            }

        }

        /// <summary>
        /// The six nullable ids are independent of each other: any of them may stay null, and
        /// nothing in this class requires a source id to come with a matching target id.
        /// </summary>
        [DataMember]
        public Guid? SourceSalesOrderId { get; set; }

        [DataMember]
        public Guid? SourceSalesOrderDetailId { get; set; }
        [DataMember]
        public Guid? SourceSalesOrderPaymentId { get; set; }

        [DataMember]
        public Guid? TargetSalesOrderId { get; set; }

        [DataMember]
        public Guid? TargetSalesOrderDetailId { get; set; }

        [DataMember]
        public Guid? TargetSalesOrderPaymentId { get; set; }

        /// <summary>
        /// Not nullable, so an event with no amount carries 0.
        /// </summary>
        [DataMember]
        public decimal Value { get; set; }
        #endregion
    }
}
