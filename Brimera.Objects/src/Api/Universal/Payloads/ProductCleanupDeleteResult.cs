/*
 * Outcome for one product of a cleanup delete: its id and name, whether it was deleted, a line
 * count, a reason text and an error trace text.
 */
using System;
using System.Runtime.Serialization;

namespace Brimera.Objects.Api.Universal.Payloads
{
    [DataContract]
    public class ProductCleanupDeleteResult
    {
        [DataMember]
        public Guid ProductId { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public bool Deleted { get; set; }

        [DataMember]
        public int Lines { get; set; }

        [DataMember]
        public string Reason { get; set; }

        [DataMember]
        public string TraceError { get; set; }
    }
}
