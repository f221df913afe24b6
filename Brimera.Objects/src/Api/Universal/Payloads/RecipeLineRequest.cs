/*
 * One recipe line: a component product and its quantity, linked by id to the product and to the
 * recipe product.
 */
using System;
using System.Runtime.Serialization;

namespace Brimera.Objects.Api.Universal.Payloads
{
    [DataContract]
    public class RecipeLineRequest
    {
        [DataMember]
        public Guid ProductId { get; set; }

        [DataMember]
        public Guid ComponentProductId { get; set; }

        [DataMember]
        public Guid RecipeProductId { get; set; }

        [DataMember]
        public decimal Qty { get; set; }
    }
}
