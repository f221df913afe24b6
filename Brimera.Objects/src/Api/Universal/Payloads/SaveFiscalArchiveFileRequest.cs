/*
 * Sends one fiscal archive file as a file name with string content, along with the sender's
 * machine name and BrimeraCode.
 */
using System.Runtime.Serialization;

namespace Brimera.Objects.Api.Universal.Payloads
{
    [DataContract]
    public class SaveFiscalArchiveFileRequest
    {
        [DataMember]
        public string FileName { get; set; }

        [DataMember]
        public string Content { get; set; }

        [DataMember]
        public string MachineName { get; set; }

        [DataMember]
        public string BrimeraCode { get; set; }
    }
}
