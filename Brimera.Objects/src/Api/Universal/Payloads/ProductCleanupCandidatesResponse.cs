/*
 * Response listing product cleanup candidates, with a count of products left out because of stock.
 */
using System.Runtime.Serialization;

namespace Brimera.Objects.Api.Universal.Payloads
{
    [DataContract]
    public class ProductCleanupCandidatesResponse
    {
        [DataMember]
        public ProductCleanupCandidate[] Candidates { get; set; }

        [DataMember]
        public int ExcludedForStock { get; set; }
    }
}
