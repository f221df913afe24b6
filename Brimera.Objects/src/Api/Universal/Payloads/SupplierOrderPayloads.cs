/*
 * Payloads for the supplier order workflow. Requests name orders by SalesOrderId, for a plain
 * lookup, duplication into a new id, receipt validation, or a save with lines. Results wrap the
 * SupplierOrder with flags such as AlreadyRecorded or AlreadyClosed.
 */
using System;
using System.Runtime.Serialization;

namespace Brimera.Objects.Api.Universal.Payloads
{
    [DataContract]
    public class SupplierDocumentResult
    {
        [DataMember]
        public SupplierOrder SupplierOrder { get; set; }

        [DataMember]
        public bool AlreadyRecorded { get; set; }
    }

    [DataContract]
    public class SupplierOrderIdRequest
    {
        [DataMember]
        public Guid SalesOrderId { get; set; }
    }

    /// <summary>
    /// The caller supplies both the source order id and the id for the new copy.
    /// </summary>
    [DataContract]
    public class SupplierDuplicateRequest
    {
        [DataMember]
        public Guid SourceSalesOrderId { get; set; }

        [DataMember]
        public Guid NewSalesOrderId { get; set; }
    }

    [DataContract]
    public class SupplierFinalizeResult
    {
        [DataMember]
        public SupplierOrder SupplierOrder { get; set; }

        [DataMember]
        public Guid? ReceiptSalesOrderId { get; set; }

        [DataMember]
        public bool AlreadyClosed { get; set; }
    }

    [DataContract]
    public class SupplierReceiptValidateRequest
    {
        [DataMember]
        public Guid SalesOrderId { get; set; }

        /// <summary>
        /// ReceiptDate is nullable, so validation can be asked for without a date.
        /// </summary>
        [DataMember]
        public DateTime? ReceiptDate { get; set; }

        [DataMember]
        public bool CreateMissing { get; set; }
    }

    [DataContract]
    public class SupplierValidateResult
    {
        [DataMember]
        public SupplierOrder SupplierOrder { get; set; }

        [DataMember]
        public int Movements { get; set; }

        [DataMember]
        public Guid? MissingReceiptSalesOrderId { get; set; }

        [DataMember]
        public bool AlreadyClosed { get; set; }
    }

    [DataContract]
    public class SupplierOrderSaveRequest
    {
        [DataMember]
        public Guid SalesOrderId { get; set; }

        [DataMember]
        public string RefData { get; set; }

        [DataMember]
        public string Information { get; set; }

        [DataMember]
        public DateTime? PlanificationDate { get; set; }

        [DataMember]
        public DateTime? ReceiptDate { get; set; }

        /// <summary>
        /// Lines starts as an empty array when built with new. Each entry names one product and
        /// optional configuration, with a quantity, an optional unit cost and a comment.
        /// </summary>
        [DataMember]
        public SupplierOrderLineEntry[] Lines { get; set; } = new SupplierOrderLineEntry[0];
    }

    [DataContract]
    public class SupplierOrderLineEntry
    {
        [DataMember]
        public Guid ProductId { get; set; }

        [DataMember]
        public Guid? ProductConfigurationId { get; set; }

        /// <summary>
        /// Qty is a non-nullable decimal, while UnitCost is nullable, so a line can carry no cost.
        /// </summary>
        [DataMember]
        public decimal Qty { get; set; }

        [DataMember]
        public decimal? UnitCost { get; set; }

        [DataMember]
        public string Comment { get; set; }
    }
}
