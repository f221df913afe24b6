/*
 * Request to delete one product during cleanup. The product is named by ProductId, and the user
 * login and POS machine name travel with it.
 */
using System;
using System.Runtime.Serialization;

namespace Brimera.Objects.Api.Universal.Payloads
{
    [DataContract]
    public class ProductCleanupDeleteRequest
    {
        [DataMember]
        public string UserLogin { get; set; }

        [DataMember]
        public string PosMachineName { get; set; }

        [DataMember]
        public Guid ProductId { get; set; }
    }
}
