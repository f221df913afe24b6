/*
 * One stock movement for a product, or for one configuration of it. It carries a quantity, an
 * optional unit cost excluding tax, type, reason and comment strings, and an optional supplier.
 */
using System;
using System.Runtime.Serialization;

namespace Brimera.Objects.Api.Universal.Payloads
{
    [DataContract]
    public class StockMovementRequest
    {
        [DataMember]
        public string OperationId { get; set; }

        [DataMember]
        public Guid ProductId { get; set; }

        [DataMember]
        public Guid? ProductConfigurationId { get; set; }

        /// <summary>
        /// A decimal, so fractional quantities fit.
        /// </summary>
        [DataMember]
        public decimal Qty { get; set; }

        [DataMember]
        public decimal? UnitCostPriceTaxExcluding { get; set; }

        [DataMember]
        public string Type { get; set; }

        [DataMember]
        public string Reason { get; set; }

        [DataMember]
        public string Comment { get; set; }

        [DataMember]
        public Guid? SupplierId { get; set; }
    }
}
