/*
 * Full configuration grid of one product: its sizes and colours as the two axes, the cells between
 * them, and whether the product is configurable.
 */
using System;
using System.Runtime.Serialization;

namespace Brimera.Objects.Api.Universal.Payloads
{
    [DataContract]
    public class ProductConfigurationMatrix
    {
        [DataMember]
        public Guid ProductId { get; set; }

        [DataMember]
        public bool IsConfigurable { get; set; }

        /// <summary>
        /// These arrays start empty when the object is built with new.
        /// </summary>
        [DataMember]
        public ProductSize[] Sizes { get; set; } = new ProductSize[0];

        [DataMember]
        public ProductColor[] Colors { get; set; } = new ProductColor[0];

        [DataMember]
        public ProductConfigurationCell[] Cells { get; set; } = new ProductConfigurationCell[0];
    }
}
