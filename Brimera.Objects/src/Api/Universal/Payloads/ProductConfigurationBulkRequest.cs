/*
 * Bulk update for several configurations of one product. The price, cost, ratio and active fields
 * are nullable, so each can be left unset.
 */
using System;
using System.Runtime.Serialization;

namespace Brimera.Objects.Api.Universal.Payloads
{
    [DataContract]
    public class ProductConfigurationBulkRequest
    {
        [DataMember]
        public Guid ProductId { get; set; }

        /// <summary>
        /// Starts as an empty array when the request is built with new, so callers need no null
        /// check.
        /// </summary>
        [DataMember]
        public Guid[] ProductConfigurationIds { get; set; } = new Guid[0];

        [DataMember]
        public bool UseProductPrice { get; set; }

        [DataMember]
        public decimal? StandardUnitSellPrice { get; set; }

        [DataMember]
        public decimal? UnitCostPriceTaxExcluding { get; set; }

        [DataMember]
        public decimal? Ratio { get; set; }

        [DataMember]
        public bool? IsActive { get; set; }
    }
}
