/*
 * Asks to copy configurations from SourceProductId onto the product named by ProductId.
 */
using System;
using System.Runtime.Serialization;

namespace Brimera.Objects.Api.Universal.Payloads
{
    [DataContract]
    public class ProductConfigurationCopyRequest
    {
        [DataMember]
        public Guid SourceProductId { get; set; }

        [DataMember]
        public Guid ProductId { get; set; }
    }
}
