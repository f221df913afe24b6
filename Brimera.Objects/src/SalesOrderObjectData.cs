/*
 * Bundles a sales order with its business entity, proofs, bill, detail, payment and tax lines,
 * footers and related receipt numbers. Found and ErrorMessage report the outcome of the lookup.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using Brimera.Objects;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace Brimera.Objects
{
    [DataContract]
    public class SalesOrderObjectData
    {
        [DataMember]
        public SalesOrder SalesOrder { get; set; }

        [DataMember]
        public BusinessEntityHeader BusinessEntity { get; set; }

        [DataMember]
        public List<SalesOrderProof> Proofs { get; set; }

        [DataMember]
        public SalesOrderBill Bill { get; set; }

        [DataMember]
        public string PosSoftwareVersion { get; set; }

        [DataMember]
        public string CustomerAccountNumber { get; set; }

        [DataMember]
        public string BillFootprint { get; set; }

        [DataMember]
        public string LegalFooter { get; set; }

        /// <summary>
        /// Json.NET leaves this out of its output when it is false, so a missing value reads back
        /// as false.
        /// </summary>
        [DataMember]
        [JsonProperty(DefaultValueHandling = DefaultValueHandling.Ignore)]
        public bool VatFranchise { get; set; }

        /// <summary>
        /// Json.NET leaves this out of its output when it is null.
        /// </summary>
        [DataMember]
        [JsonProperty(DefaultValueHandling = DefaultValueHandling.Ignore)]
        public string[] BillMentions { get; set; }

        [DataMember]
        public string OriginReceiptNumber { get; set; }

        [DataMember]
        public string OriginBillNumber { get; set; }

        [DataMember]
        public string NegativeReceiptNumber { get; set; }

        [DataMember]
        public bool Found { get; set; }

        [DataMember]
        public string ErrorMessage { get; set; }

        /// <summary>
        /// Starts as an empty list, so a new instance serializes an empty array rather than null.
        /// The same holds for Payments and TaxBreakdown, and CurrencyCode starts as an empty
        /// string.
        /// </summary>
        [DataMember]
        public List<SalesOrderDetail> Details { get; set; } = new List<SalesOrderDetail>();

        [DataMember]
        public List<SalesOrderPayment> Payments { get; set; } = new List<SalesOrderPayment>();

        [DataMember]
        public List<SalesOrderTaxBreakdownLine> TaxBreakdown { get; set; } = new List<SalesOrderTaxBreakdownLine>();

        [DataMember]
        public string CurrencyCode { get; set; } = string.Empty;
    }
}
