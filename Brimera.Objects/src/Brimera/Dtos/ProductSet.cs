/*
 * Describes one product with its display colors, an image source, an optional unit price, five
 * numbered unit prices, an integer type code and a sequence of ProductSetPage entries. It is the
 * element type of the ProductSetResult array, and all its properties are serialized.
 */
using Brimera.Objects;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Brimera.Dtos
{
    [DataContract]
    public class ProductSet
    {
        [DataMember]
        public Guid ProductId { get; set; }

        [DataMember]
        public string ProductCode { get; set; }

        [DataMember]
        public string ProductName { get; set; }

        [DataMember]
        public string ProductBackColor { get; set; }

        [DataMember]
        public string ProductForeColor { get; set; }

        [DataMember]
        public string ProductImageSource { get; set; }

        /// <summary>
        /// This price is nullable, unlike the five numbered prices below, which read 0 when unset.
        /// </summary>
        [DataMember]
        public decimal? ProductUnitPrice { get; set; }

        [DataMember]
        public decimal ProductUnitPrice1 { get; set; }

        [DataMember]
        public decimal ProductUnitPrice2 { get; set; }

        [DataMember]
        public decimal ProductUnitPrice3 { get; set; }

        [DataMember]
        public decimal ProductUnitPrice4 { get; set; }

        [DataMember]
        public decimal ProductUnitPrice5 { get; set; }

        [DataMember]
        public IEnumerable<ProductSetPage> ProductSetPages { get; set; }

        [DataMember]
        public int ProductSetType { get; set; }
    }
}
