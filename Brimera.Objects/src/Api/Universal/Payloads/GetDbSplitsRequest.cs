/*
 * Request carrying one flag, IncludeMain, for listing database splits.
 */
using System.Runtime.Serialization;

namespace Brimera.Objects.Api.Universal.Payloads
{
    [DataContract]
    public class GetDbSplitsRequest
    {
        [DataMember]
        public bool IncludeMain { get; set; }
    }
}
