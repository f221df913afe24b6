/*
 * Edit for one configuration cell: barcode, custom-price flag with its price, optional cost and
 * ratio, and a Deactivate flag.
 */
using System;
using System.Runtime.Serialization;

namespace Brimera.Objects.Api.Universal.Payloads
{
    [DataContract]
    public class ProductConfigurationCellRequest
    {
        [DataMember]
        public Guid ProductConfigurationId { get; set; }

        [DataMember]
        public string BarCode { get; set; }

        [DataMember]
        public bool IsCustomStandardUnitSellPrice { get; set; }

        [DataMember]
        public decimal StandardUnitSellPrice { get; set; }

        [DataMember]
        public decimal? UnitCostPriceTaxExcluding { get; set; }

        [DataMember]
        public decimal? Ratio { get; set; }

        /// <summary>
        /// A plain bool, so a request built without setting it carries false.
        /// </summary>
        [DataMember]
        public bool Deactivate { get; set; }
    }
}
