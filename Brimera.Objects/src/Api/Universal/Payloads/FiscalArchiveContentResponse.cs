/*
 * Serializable reply that names an archive file and carries its content as a single string.
 */
using System.Runtime.Serialization;

namespace Brimera.Objects.Api.Universal.Payloads
{
    [DataContract]
    public class FiscalArchiveContentResponse
    {
        [DataMember]
        public string FileName { get; set; }
        [DataMember]
        public string Content { get; set; }
    }
}
