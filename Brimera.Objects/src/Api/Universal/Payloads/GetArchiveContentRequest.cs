/*
 * Requests one archive file by name, with the AllowGeneration flag passed along with the name.
 */
using System.Runtime.Serialization;

namespace Brimera.Objects.Api.Universal.Payloads
{
    [DataContract]
    public class GetArchiveContentRequest
    {
        [DataMember]
        public string FileName { get; set; }
        [DataMember]
        public bool AllowGeneration { get; set; }
    }
}
