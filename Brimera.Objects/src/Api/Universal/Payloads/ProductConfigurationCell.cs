/*
 * One cell of a product's size and colour configuration grid, keyed by configuration, size and
 * colour ids, with its barcode, state flags and pricing.
 */
using System;
using System.Runtime.Serialization;

namespace Brimera.Objects.Api.Universal.Payloads
{
    [DataContract]
    public class ProductConfigurationCell
    {
        [DataMember]
        public Guid ProductConfigurationId { get; set; }

        [DataMember]
        public Guid ProductSizeId { get; set; }

        [DataMember]
        public Guid ProductColorId { get; set; }

        [DataMember]
        public string BarCode { get; set; }

        [DataMember]
        public bool IsCreated { get; set; }

        [DataMember]
        public bool HasStockMovement { get; set; }

        [DataMember]
        public bool IsDeactivated { get; set; }

        [DataMember]
        public bool HasHistory { get; set; }

        /// <summary>
        /// Paired with StandardUnitSellPrice, which is non-nullable and so always holds a value,
        /// zero when never set.
        /// </summary>
        [DataMember]
        public bool IsCustomStandardUnitSellPrice { get; set; }

        [DataMember]
        public decimal StandardUnitSellPrice { get; set; }

        [DataMember]
        public decimal? UnitCostPriceTaxExcluding { get; set; }

        [DataMember]
        public decimal? Ratio { get; set; }
    }
}
