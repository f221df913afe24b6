/*
 * Pairs one Product with the array of its Supplier records.
 */
using System.Runtime.Serialization;

namespace Brimera.Objects.Api.Universal.Payloads
{
    [DataContract]
    public class ProductSuppliers
    {
        [DataMember]
        public Product Product { get; set; }

        [DataMember]
        public Supplier[] Suppliers { get; set; }
    }
}
