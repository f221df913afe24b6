/*
 * Data contracts for reading and changing a business entity's fiscal settings.
 * FiscalConfigurationState carries the entity's identity and legal fields, its tax settings and
 * its sales types. FiscalConfigurationRequest carries only the editable tax settings, the entity's
 * modified date and the ids of on-site sales types. FiscalConfigurationResult returns an optional
 * validation date and a list of reasons.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Brimera.Objects.Api.Universal.Payloads
{
    [DataContract]
    public class FiscalConfigurationState
    {
        [DataMember]
        public Guid BusinessEntityId { get; set; }
        [DataMember]
        public DateTime? BusinessEntityModifiedDate { get; set; }
        [DataMember]
        public string Name { get; set; }
        [DataMember]
        public string Siret { get; set; }
        [DataMember]
        public string Siren { get; set; }
        [DataMember]
        public string Naf { get; set; }
        [DataMember]
        public string VatNumber { get; set; }
        [DataMember]
        public string Address { get; set; }
        [DataMember]
        public string LegalForm { get; set; }
        [DataMember]
        public string Rcs { get; set; }
        [DataMember]
        public string ShareCapital { get; set; }
        /// <summary>
        /// A plain integer rather than an enum, so the contract itself sets no bound on its range.
        /// </summary>
        [DataMember]
        public int TaxRegime { get; set; }
        [DataMember]
        public bool VatOnDebits { get; set; }
        [DataMember]
        public string CurrencyCode { get; set; }
        [DataMember]
        public DateTime? RfeValidatedDate { get; set; }
        [DataMember]
        public List<FiscalConfigurationSalesType> SalesTypes { get; set; } = new List<FiscalConfigurationSalesType>();
    }

    [DataContract]
    public class FiscalConfigurationRequest
    {
        [DataMember]
        public int TaxRegime { get; set; }
        [DataMember]
        public bool VatOnDebits { get; set; }
        [DataMember]
        public string CurrencyCode { get; set; }
        /// <summary>
        /// Has the same name and type as the member in FiscalConfigurationState, so a client can
        /// send back the value it read.
        /// </summary>
        [DataMember]
        public DateTime? BusinessEntityModifiedDate { get; set; }
        [DataMember]
        public List<Guid> OnSiteSalesTypeIds { get; set; } = new List<Guid>();
    }

    [DataContract]
    public class FiscalConfigurationResult
    {
        [DataMember]
        public DateTime? RfeValidatedDate { get; set; }
        [DataMember]
        public List<string> Reasons { get; set; } = new List<string>();
    }
}
