/*
 * Asks, on behalf of UserLogin, to make the product history version with ProductHistoryId the
 * current one.
 */
using System;
using System.Runtime.Serialization;

namespace Brimera.Objects.Api.Universal.Payloads
{
    [DataContract]
    public class ProductHistorySetCurrentRequest
    {
        [DataMember]
        public string UserLogin { get; set; }

        [DataMember]
        public Guid ProductHistoryId { get; set; }
    }
}
