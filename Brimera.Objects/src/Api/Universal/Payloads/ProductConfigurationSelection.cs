/*
 * A product id with a set of its configuration ids; the set starts as an empty array.
 */
using System;
using System.Runtime.Serialization;

namespace Brimera.Objects.Api.Universal.Payloads
{
    [DataContract]
    public class ProductConfigurationSelection
    {
        [DataMember]
        public Guid ProductId { get; set; }

        [DataMember]
        public Guid[] Ids { get; set; } = new Guid[0];
    }
}
