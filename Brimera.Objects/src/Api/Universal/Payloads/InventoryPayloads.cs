/*
 * Request and result contracts for inventory forms keyed by a sales order id. They cover fetching
 * a form, adding product lines, closing a form, closing a campaign by its reference and
 * duplicating a form. Each result returns the InventoryForm where one applies, along with flags or
 * counts of what happened: lines added and skipped, an already-recorded or already-closed state,
 * or the number of movements or archives.
 */
using System;
using System.Runtime.Serialization;

namespace Brimera.Objects.Api.Universal.Payloads
{
    [DataContract]
    public class InventoryFormResult
    {
        [DataMember]
        public Brimera.Objects.InventoryForm InventoryForm { get; set; }
        [DataMember]
        public bool AlreadyRecorded { get; set; }
    }

    [DataContract]
    public class InventoryAddLinesRequest
    {
        [DataMember]
        public Guid SalesOrderId { get; set; }
        /// <summary>
        /// Starts as an empty array, so a request built without products holds an empty array
        /// rather than null.
        /// </summary>
        [DataMember]
        public Guid[] ProductIds { get; set; } = new Guid[0];
    }

    [DataContract]
    public class InventoryAddLinesResult
    {
        [DataMember]
        public Brimera.Objects.InventoryForm InventoryForm { get; set; }
        [DataMember]
        public int Added { get; set; }
        [DataMember]
        public InventoryLineSkipped[] Skipped { get; set; } = new InventoryLineSkipped[0];
    }

    [DataContract]
    public class InventoryCloseFormRequest
    {
        [DataMember]
        public Guid SalesOrderId { get; set; }
        /// <summary>
        /// Nullable, so the request may leave the inventory date unset.
        /// </summary>
        [DataMember]
        public DateTime? InventoryDate { get; set; }
    }

    [DataContract]
    public class InventoryCloseFormResult
    {
        [DataMember]
        public Brimera.Objects.InventoryForm InventoryForm { get; set; }
        [DataMember]
        public bool AlreadyClosed { get; set; }
        [DataMember]
        public int Movements { get; set; }
    }

    [DataContract]
    public class InventoryFormIdRequest
    {
        [DataMember]
        public Guid SalesOrderId { get; set; }
    }

    [DataContract]
    public class InventoryCloseCampaignRequest
    {
        [DataMember]
        public string RefData { get; set; }
    }

    [DataContract]
    public class InventoryCloseCampaignResult
    {
        [DataMember]
        public int Archived { get; set; }
    }

    [DataContract]
    public class InventoryDuplicateFormRequest
    {
        [DataMember]
        public Guid SourceSalesOrderId { get; set; }
        [DataMember]
        public Guid NewSalesOrderId { get; set; }
        [DataMember]
        public string NewRefData { get; set; }
        [DataMember]
        public bool CopyQty { get; set; }
    }
}
