/*
 * Outcome of applying product codes: counts of applied, skipped and renumbered items, a duplicate
 * count, and the ProductCodeItem entries returned with them.
 */
using System.Runtime.Serialization;

namespace Brimera.Objects.Api.Universal.Payloads
{
    [DataContract]
    public class ProductCodeApplyResponse
    {
        [DataMember]
        public int Applied { get; set; }

        [DataMember]
        public int Skipped { get; set; }

        [DataMember]
        public int Renumbered { get; set; }

        [DataMember]
        public int DuplicatesCount { get; set; }

        [DataMember]
        public ProductCodeItem[] Items { get; set; }
    }
}
