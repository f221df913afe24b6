/*
 * Asks to duplicate sales location item SourceSalesLocationItemId into item SalesLocationItemId.
 */
using System;
using System.Runtime.Serialization;

namespace Brimera.Objects.Api.Universal.Payloads
{
    [DataContract]
    public class SalesLocationItemDuplicateRequest
    {
        [DataMember]
        public Guid SalesLocationItemId { get; set; }

        [DataMember]
        public Guid SourceSalesLocationItemId { get; set; }
    }
}
